/*
 * Maps a running Office application object to a helper for Word, Excel or PowerPoint, and to a
 * matching name. Create returns object, so callers must cast; an unrecognised application yields
 * null from Create and "Unknown" from AppType.
 */
namespace Renraro.AddIn.Office.SearchPanel
{
    public static class POfficeHelperFactory
    {
        public static object Create(object application)
        {
            if (application is Microsoft.Office.Interop.Word.Application)
                return new PWordHelper(application);
            if (application is Microsoft.Office.Interop.Excel.Application)
                return new PExcelHelper(application);
            if (application is Microsoft.Office.Interop.PowerPoint.Application)
                return new PPowerPointHelper(application);
            return null;
        }

        public static string AppType(object application)
        {
            if (application is Microsoft.Office.Interop.Word.Application)
                return "Word";
            if (application is Microsoft.Office.Interop.Excel.Application)
                return "Excel";
            if (application is Microsoft.Office.Interop.PowerPoint.Application)
                return "PowerPoint";
            return "Unknown";
        }
    }
}
