/*
 * Entry point that opens the wizard window at 600 by 450 on the Start page and shows any failure
 * through Do.ShowException.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Renraro;
using Renraro.Win;
using Renraro.Win.Wizard;

namespace Lorviro.DBInstaller {
    public class AppClass {

        [STAThread]
        static void Main() {
            // Registered before Application.Run so that exceptions thrown on the UI thread while
            // the wizard runs go to Do.ShowException; the try block below only covers exceptions
            // that escape window setup or Run.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

            Application.EnableVisualStyles();

            try {

                WizardDialog wd = new WizardDialog();

                wd.Text = APP.ProductVersionName;

                wd.FormBorderStyle = FormBorderStyle.Sizable;
                wd.Size            = new Size(600, 450);

                wd.WizardControl = new Dialogs.Start();

                Application.Run(wd);

            } catch (Exception ex) {
                Do.ShowException(ex);
            }

        }

        
        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            Do.ShowException(e.Exception);
        }
    }
}
