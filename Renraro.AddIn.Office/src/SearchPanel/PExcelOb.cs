/*
 * Wraps an Excel COM object in AnyClass and retries each method call and property read or write up
 * to five times, pumping window messages between tries. SetUpCulture must run first: it sets a
 * static culture from Excel's UI language, and every wrapper hands that culture to AnyClass. When
 * all five attempts fail, the last error's message and stack trace are shown in a message box. No
 * exception reaches the caller, and calls and reads return null.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Globalization;
using Marshal = System.Runtime.InteropServices.Marshal;
namespace Renraro.AddIn.Office.SearchPanel {
    public class PExcelOb {
        AnyClass OfficeObj;
        /// <summary>
        /// Shared by all instances; stays null until SetUpCulture runs.
        /// </summary>
        public static CultureInfo CultureInfo;

        public static void SetUpCulture(Microsoft.Office.Interop.Excel.Application app) {

            // The UI language setting is a locale identifier, which the CultureInfo constructor
            // accepts directly.
            var id = app.LanguageSettings[Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI];
            CultureInfo = new System.Globalization.CultureInfo(id);
        }

        /// <summary>
        /// Throws when SetUpCulture has not been called, so the culture must be set up before any
        /// wrapper is created.
        /// </summary>
        public PExcelOb(object officeObject) {
            if (CultureInfo == null) {
                throw new Exception("SetUpCulture has not been called");
            }
            OfficeObj = new AnyClass(officeObject) { CultureInfo = CultureInfo };

        }
        public object Invoke(string method, params object[] paramters) {
            String problem = "";
            object result = null;
            var MAX_ATTEMPTS = 5;
            // A success clears problem and leaves the loop. A failure records the error and pumps
            // messages before the next try. Example: two failures then a success leave problem
            // empty, so no message box appears.
            for (int attempt = 0; attempt < MAX_ATTEMPTS; attempt++) {
                try {
                    result = OfficeObj.Invoke(method, paramters);
                    problem = "";
                } catch (Exception ex) {
                    problem = ex.Message + "\r\n" + ex.StackTrace;
                    System.Windows.Forms.Application.DoEvents();
                    continue;
                }
                break;
            }
            if (!String.IsNullOrEmpty(problem)) {
                System.Windows.Forms.MessageBox.Show(problem);
            }
            return result;
        }
        public object this[string name] {
            get {
                String problem = "";
                object result = null;
                var MAX_ATTEMPTS = 5;
                for (int attempt = 0; attempt < MAX_ATTEMPTS; attempt++) {
                    try {
                        result = OfficeObj[name];
                        problem = "";
                    } catch (Exception ex) {
                        problem = ex.Message + "\r\n" + ex.StackTrace;
                        System.Windows.Forms.Application.DoEvents();
                        continue;
                    }
                    break;
                }
                if (!String.IsNullOrEmpty(problem)) {
                    System.Windows.Forms.MessageBox.Show(problem);
                }
                return result;
            }
            // Same retry scheme as the getter, without a return value.
            set {
                String problem = "";
                var MAX_ATTEMPTS = 5;
                for (int attempt = 0; attempt < MAX_ATTEMPTS; attempt++) {
                    try {
                        OfficeObj[name] = value;
                        problem = "";
                    } catch (Exception ex) {
                        problem = ex.Message + "\r\n" + ex.StackTrace;
                        System.Windows.Forms.Application.DoEvents();
                        continue;
                    }
                    break;
                }
                if (!String.IsNullOrEmpty(problem)) {
                    System.Windows.Forms.MessageBox.Show(problem);
                }
            }
        }
    }
}
