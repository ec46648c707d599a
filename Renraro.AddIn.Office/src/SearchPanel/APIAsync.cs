/*
 * Runs one web-service call at a time on a background thread, so the UI thread can poll for its
 * result. Each start method stores the operation name in APIMethod and its arguments in Param1 to
 * Param3, then starts a thread on DoWork. DoWork dispatches on APIMethod and writes the return
 * value to Result, or an error text to FailMessage. The caller polls Finished, which clears
 * APIMethod and the thread once the call has ended. Until Finished has returned true, a new start
 * of the same operation is ignored and a start of any other operation throws. AllowOtherProcessing
 * can be called between polls to keep the window message loop running.
 */
using Renraro.AddIn.Office.RenraroAPI;
using Renraro.Win;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using DialogResult = System.Windows.Forms.DialogResult;
namespace Renraro.AddIn.Office.SearchPanel {
    public class APIAsync {
        GetData api;
        /// <summary>
        /// Non-null from the start of a call until Finished first sees the thread end, including
        /// after DoWork has already returned.
        /// </summary>
        System.Threading.Thread bgThread = null;
        public APIAsync(GetData api) {
            this.api = api;
        }
        public void ConnectAsync(string url, string username, string encryptedPassword) {
            // A repeated start of the running operation returns without restarting, and its new
            // arguments are dropped. Any other operation throws while a call is outstanding.
            if (bgThread != null) {
                if (APIMethod == "Connect") return;
                throw new Exception("Still working");
            }
            APIMethod = "Connect";
            Param1 = url;
            Param2 = username;
            Param3 = encryptedPassword;
            this.bgThread = new System.Threading.Thread(this.DoWork);
            bgThread.Start();
        }
        public void GetTypesUsedByASync(int[] itemIDs, string language) {
            if (bgThread != null) {
                if (APIMethod == "GetTypesUsedBy") return;
                throw new Exception("Still working");
            }
            APIMethod = "GetTypesUsedBy";
            Param1 = itemIDs;
            Param2 = language;
            this.bgThread = new System.Threading.Thread(this.DoWork);
            bgThread.Start();
        }
        public void GetSelectableFeaturesASync(string language) {
            if (bgThread != null) {
                if (APIMethod == "GetSelectableFeatures") return;
                throw new Exception("Still working");
            }
            APIMethod = "GetSelectableFeatures";
            Param1 = language;
            this.bgThread = new System.Threading.Thread(this.DoWork);
            bgThread.Start();
        }
        public void GetLanguagesASync() {
            if (bgThread != null) {
                if (APIMethod == "GetLanguages") return;
                throw new Exception("Still working");
            }
            APIMethod = "GetLanguages";
            this.bgThread = new System.Threading.Thread(this.DoWork);
            bgThread.Start();
        }
        /// <summary>
        /// Pumps pending window messages and yields for 1 ms. Any exception from either call is
        /// swallowed.
        /// </summary>
        public void AllowOtherProcessing() {
            try {
                Application.DoEvents();
                System.Threading.Thread.Sleep(1);
            } catch {

            }
        }
        public void SearchASync(string search) {
            if (bgThread != null) {
                if (APIMethod == "Search") return;
                throw new Exception("Still working");
            }
            APIMethod = "Search";
            Param1 = search;
            this.bgThread = new System.Threading.Thread(this.DoWork);
            bgThread.Start();
        }


        /// <summary>
        /// Credentials are set only for a non-blank username, so an empty name connects
        /// anonymously. Result is true only when Discover returns without throwing; otherwise
        /// Result is false and FailMessage holds the exception text.
        /// </summary>
        private void connect(string url, string username, string encryptedPassword) {
            try {
                FailMessage = "";
                api.Url = url;
                if (!String.IsNullOrWhiteSpace(username)) {
                    api.PreAuthenticate = true;
                    api.Credentials = new System.Net.NetworkCredential(username, encryptedPassword);
                }

                api.Discover();

                this.Result = true;
            } catch (Exception ex) {
                this.Result = false;
                FailMessage = "Connect failed: " + ex.ToString();
            }
        }
        /// <summary>
        /// Runs on the background thread. Apart from Connect, a failed call leaves Result at its
        /// previous value, so callers must check FailMessage rather than Result. An APIMethod value
        /// matching no case does nothing.
        /// </summary>
        public void DoWork() {
            FailMessage = "";
            switch (APIMethod) {
                case "Connect":
                    connect((string)Param1, Param2 as string, Param3 as string);
                    break;
                case "GetTypesUsedBy":

                    try {
                        Result = api.GetTypesUsedBy((int[])Param1, (string)Param2);
                    } catch (Exception ex) {
                        FailMessage = "GetTypesUsedBy failed: " + ex.ToString();
                    }
                    break;
                case "GetSelectableFeatures":
                    try {
                        // Interpolation turns a null Param1 into an empty string, where a cast
                        // would pass null.
                        Result = api.GetSelectableFeatures($"{Param1}");
                    } catch (Exception ex) {
                        FailMessage = "GetSelectableFeatures failed: " + ex.ToString();
                    }
                    break;
                case "GetLanguages":
                    try {
                        Result = api.GetLanguages();
                    } catch (Exception ex) {
                        FailMessage = "GetLanguages failed: " + ex.ToString();
                    }
                    break;
                case "Search":
                    try {
                        Result = api.ExecuteQuery((string)Param1);
                    } catch (Exception ex) {
                        FailMessage = "Search failed: " + ex.ToString();
                    }
                    break;
            }


        }
        public string APIMethod { get; set; }
        public object Param1 {
            get; set;
        }
        public object Param2 {
            get; set;
        }
        public object Param3 {
            get; set;
        }
        /// <summary>
        /// Empty after a successful call, because DoWork clears it before dispatching.
        /// </summary>
        public string FailMessage { get; set; }
        /// <summary>
        /// The form is always built with both the given message and FailMessage, and the message is
        /// always traced, but the dialog is shown only when showUI is true.
        /// </summary>
        public void PresentError(string message, bool showUI = false) {
            var infoForm = new PInfoForm() { HideMoreButton = false, Message = message };
            infoForm.AddMessage(FailMessage);
            Trace.WriteLine(message);
            if (showUI) {
                infoForm.ShowDialog();
            }
        }
        public object Result {
            get; private set;
        }
        /// <summary>
        /// Blocks the caller for up to 10 ms per poll. It returns true only once per call: the same
        /// read that sees the thread end also nulls it, so later reads return false.
        /// </summary>
        public bool Finished {
            get {
                if (bgThread != null) {
                    var done = bgThread.Join(10);
                    if (done) {
                        APIMethod = "";
                        bgThread = null;
                    }
                    return done;
                } else
                    return false;
            }
        }
    }
}
