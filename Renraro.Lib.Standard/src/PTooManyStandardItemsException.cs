/*
 * License exception whose constructor passes a localized message and a localized help text to its
 * base.
 */
using Renraro.Localization;

namespace Renraro {
    public class PTooManyStandardItemsException : PLicenseException {
        public PTooManyStandardItemsException() : base(LOC.TEXT(LOC.ID.Excep_TooManyStandardItems), LOC.TEXT(LOC.ID.Excep_TooManyStandardItems_Help)) { }
    }
}
