/*
 * Checks that LOC.TEXT fills a text's named placeholder from its arguments and throws when the
 * argument count does not match.
 */
using System;
using Renraro.Localization;
using Xunit;

namespace Renraro.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void Text_FillsNamedPlaceholders_AndRejectsWrongArgumentCount()
        {
            Assert.Equal("Selected 5 rows", LOC.TEXT(LOC.ID.ActionExecuteInContext_SelectedNoOfItems, 5));
            Assert.Throws<Exception>(() => LOC.TEXT(LOC.ID.ActionExecuteInContext_SelectedNoOfItems));
        }
    }
}
