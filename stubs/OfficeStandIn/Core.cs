// Stand-in for the Office host (Microsoft.Office.Core), for running the add-in here: the shared enums and the UI language setting.
using System.Globalization;

namespace Microsoft.Office.Core
{
    public enum MsoTriState { msoTrue = -1, msoFalse = 0, msoCTrue = 1 }

    public enum MsoScaleFrom { msoScaleFromTopLeft = 0 }

    public enum MsoShapeType { msoPicture = 13, msoTextBox = 17, msoTable = 19 }

    public enum MsoTextOrientation { msoTextOrientationHorizontal = 1 }

    public enum MsoAppLanguageID { msoLanguageIDUI = 2 }

    public enum MsoCTPDockPosition { msoCTPDockPositionRight = 2 }

    public class LanguageSettings
    {
        /// <summary>The host's UI language is the current UI culture; the result is its LCID.</summary>
        public int this[MsoAppLanguageID id] => CultureInfo.CurrentUICulture.LCID;
    }
}
