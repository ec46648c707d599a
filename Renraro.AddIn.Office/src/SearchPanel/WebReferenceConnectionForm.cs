/*
 * Lets the user edit a web service connection in a dialog. On load, ConnectionDetails fills the
 * text boxes. OK validates the input and replaces ConnectionDetails with a new object built from
 * the fields. The password is passed through as loaded unless it was edited, in which case the
 * SHA-256 hash of the typed text is used. Test builds a GetData client from the entered values and
 * runs a query, reporting success or failure in a message box.
 */
using Renraro.AddIn.Office.RenraroAPI;
using Renraro.Media;
using Renraro.Utils;
using Renraro.Win;
using System;
using System.Windows.Forms;

namespace Renraro.AddIn.Office.SearchPanel {
    /// <summary>
    /// Popup to display connection details for a WebService used in the current setup
    /// </summary>
    public partial class WebReferenceConnectionForm : DevExpress.XtraEditors.XtraForm {
        /// <summary>
        /// Set by the TextChanged handler once the password box is edited after load.
        /// </summary>
        private bool _passwordChanged = false;
        public WebReferenceConnectionForm() {
            InitializeComponent();
        }

        public WebServiceConnection ConnectionDetails { get; set; }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            if (ConnectionDetails != null) {
                txtName.Text = ConnectionDetails.Name;
                txtUrl.Text = ConnectionDetails.Url;
                txtUsername.Text = ConnectionDetails.Username;
                txtPassword.Text = ConnectionDetails.Password;
            }
            // The handler is attached after the boxes are filled, so loading the stored password
            // does not count as an edit.
            txtPassword.TextChanged += TxtPassword_TextChanged;
        }

        string ConnectionName {
            get => txtName.Text;
        }
        string Url {
            get => txtUrl.Text;
        }
        string Username {
            get => txtUsername.Text;
        }
        /// <summary>
        /// An unedited, non-empty password is returned as loaded. An edited or empty one is
        /// returned as the SHA-256 hash of the box text, so an empty box gives the hash of an empty
        /// string.
        /// </summary>
        string Password {
            get {
                if (!string.IsNullOrEmpty(txtPassword.Text) && !_passwordChanged) {
                    return txtPassword.Text;
                } else
                    return HashUtil.ComputeSha256Hash(txtPassword.Text);
            }
        }

        private void TxtPassword_TextChanged(object sender, EventArgs e) {
            _passwordChanged = true;
        }

        /// <summary>
        /// A failed validation keeps the dialog open. Setting DialogResult closes a modal dialog
        /// with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            if (!validate())
                return;

            ConnectionDetails = new WebServiceConnection { Name = ConnectionName, Url = Url, Username = Username, Password = Password };

            this.DialogResult = DialogResult.OK;
        }
        private void btnCancel_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Credentials are sent only with a non-blank username, and any exception is reported as
        /// the same generic failure.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e) {
            if (!validate()) return;
            try {
                var api = new GetData { Url = Url };
                if (!String.IsNullOrWhiteSpace(Username)) {
                    api.PreAuthenticate = true;
                    api.Credentials = new System.Net.NetworkCredential(Username, Password);
                }
                api.ExecuteQuery("<GetVersion />");
                MessageBox.Show("Test succeeded");
            } catch (Exception) {
                MessageBox.Show("Test failed. Please check Url and if credentials are correct.");
            }
        }

        /// <summary>
        /// Checks run in order, and the first failure shows a message, selects and focuses its
        /// field, and returns false.
        /// </summary>
        private bool validate() {
            if (String.IsNullOrEmpty(txtName.Text)) {
                MessageBox.Show("Name cannot be empty.");
                txtName.SelectAll();
                txtName.Focus();
                return false;
            }
            if (String.IsNullOrEmpty(txtUrl.Text)) {
                MessageBox.Show("Url cannot be empty.");
                txtUrl.SelectAll();
                txtUrl.Focus();
                return false;
            }
            // Only absolute URIs pass, so a relative address such as a bare path is rejected.
            if (Uri.TryCreate(txtUrl.Text, UriKind.Absolute, out _) == false) {
                MessageBox.Show("Url is not valid.");
                txtUrl.SelectAll();
                txtUrl.Focus();
                return false;
            }
            // A password with a blank username is rejected, because the connection uses a password
            // only together with a username.
            if (!String.IsNullOrEmpty(txtPassword.Text) && String.IsNullOrWhiteSpace(txtUsername.Text)) {
                MessageBox.Show("Use of password requires a username to be specified.");
                txtUsername.SelectAll();
                txtUsername.Focus();
                return false;
            }
            return true;
        }
    }
}
