/*
 * Holds the shared text marker given to columns that match no known form.
 */
namespace Renraro.ImporterStandardItems
{
    public static class ImporterStandardItemsConstants
    { 
        public static string NotRecognized = "<Not recognized>";

    }
}
