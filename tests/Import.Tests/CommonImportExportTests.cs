/*
 * Pins three helper behaviours of the common import/export code: limits read from configuration
 * with per-repository defaults, splitting of strings whose separators were escaped, and
 * culture-aware conversion of values to import text.
 */
using System;
using System.Globalization;
using Lorviro.Api.Queries;
using Renraro.CommonImportExport;
using Xunit;

namespace Renraro.Tests
{
    public class CommonImportExportTests
    {
        [Fact]
        public void Limits_come_from_config_else_from_the_repository_default()
        {
            Assert.Equal(1000, CommonLimits.GetMax(Repository.Supplier, MaxKind.MaxZipSize));
            Assert.Equal(1073741824, CommonLimits.GetMax(Repository.Master, MaxKind.MaxZipSize));
            Assert.Equal(250000, CommonLimits.GetMax(Repository.Supplier, MaxKind.MaxFilledCellCount));
            // Assert.Throws requires exactly Exception, not a subclass, so an undefined repository
            // value such as 9 must raise the base type.
            Assert.Throws<Exception>(() => CommonLimits.GetMax((Repository)9, MaxKind.MaxBinaryFileSize));
        }

        [Fact]
        public void Escaped_separators_survive_a_split()
        {
            var joined = StringUtil.EscapeSemicolons("a;b") + ";" + StringUtil.EscapePipes("c|d");
            // The semicolon split unescapes only semicolons, so the escaped pipe keeps its
            // backslash in the second part.
            Assert.Equal(new[] { "a;b", @"c\|d" }, StringUtil.SplitStringOnSemiColon(joined));
            Assert.Equal(new[] { "x", "c|d" }, StringUtil.SplitStringOnPipe(@"x|c\|d"));
        }

        [Fact]
        public void Import_strings_escape_the_separator_and_use_the_culture()
        {
            var de = CultureInfo.GetCultureInfo("de-DE");
            Assert.Equal(@"a\;b", ValueUtil.ToImportString("a;b", de));
            Assert.Equal("2,5", ValueUtil.ToImportString(2.5, de));
            Assert.Null(ValueUtil.ToImportString(null, de));
            // A null list element is shown as (No value) and 2.0 prints as 2, and the two are
            // joined by a semicolon.
            Assert.Equal("(No value);2", ValueUtil.ToDisplay(new System.Collections.Generic.List<object> { null, 2.0 }));
        }
    }
}
