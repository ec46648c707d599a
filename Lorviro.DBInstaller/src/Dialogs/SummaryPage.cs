/*
 * Activate builds the summary text from wizard state: GetSummary's output for DatabaseProperties,
 * then each stored message as a header line and a text block. Execute hands a new cancellation
 * token to a new DBSetupBase and runs the subclass's Run as a Task whose progress callback only
 * enqueues lines. The UI thread moves those lines into txtProgress about every 50 ms while it
 * keeps processing window messages. The cancellation field is set when Execute starts and cleared
 * when the task ends, so RequestCancel has an effect only during that wait.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;
using Renraro.Win.Wizard;

namespace Lorviro.DBInstaller.Dialogs
{
    /// <summary>
    /// Base of the last setup and upgrade pages: shows the summary and the warnings, and on Next runs the
    /// setup or upgrade on a worker thread while its progress is shown. Cancel stops it at the next
    /// database command.
    /// </summary>
    public abstract class SummaryPage : WizardControlBase
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox txtSummary;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.TextBox txtProgress;

        private CancellationTokenSource cancellation;

        protected SummaryPage()
        {
            InitializeComponent();
        }

        protected abstract string Banner { get; }

        protected abstract string GetSummary(DatabaseProperties dbProps);

        protected abstract void Run(DBSetupBase setup, Action<string> updateProgress, Version version);

        public override void Activate()
        {
            base.Activate();

            this.Wizard.BannerText = Banner;
            var dbProps = this.Wizard.State["DatabaseProperties"] as DatabaseProperties;
            string text = GetSummary(dbProps);
            if (this.Wizard.State["Messages"] is Messages messages)
            {
                foreach (Message message in messages)
                    text += Environment.NewLine + Environment.NewLine + message.Header + Environment.NewLine + message.Text;
            }
            // Replacing CRLF with LF first, and then every LF with Environment.NewLine, gives
            // uniform breaks without doubling them. For example, "a\r\nb\nc" becomes "a\nb\nc" and
            // then "a\r\nb\r\nc" on Windows, which a multiline TextBox needs in order to show
            // separate lines.
            this.txtSummary.Text = text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine) + Environment.NewLine + Environment.NewLine + "Click Next to start.";
        }

        /// <summary>
        /// Returns null, so the page stays and shows the log; a failure is thrown on to the wizard.
        /// </summary>
        public override WizardControlBase Execute()
        {
            var dbProps = this.Wizard.State["DatabaseProperties"] as DatabaseProperties;
            // The worker only calls Enqueue, and only the UI thread dequeues and writes to
            // txtProgress, so this queue is the one object both threads share.
            var lines = new ConcurrentQueue<string>();
            cancellation = new CancellationTokenSource();
            var setup = new DBSetupBase(this.Wizard.State, cancellation.Token);
            // A version text that Version cannot parse throws here, before the buttons are
            // disabled or any work starts.
            Version version = new Version(dbProps.Version);

            this.Wizard.NextEnabled = false;
            this.Wizard.PreviousEnabled = false;
            // An exception thrown by Run stays stored in the task until GetResult below.
            var work = System.Threading.Tasks.Task.Run(() => Run(setup, lines.Enqueue, version));
            while (!work.IsCompleted)
            {
                showProgress(lines);
                // Processing window messages keeps the page painted and lets a Cancel click reach
                // RequestCancel while Execute has not yet returned.
                Application.DoEvents();
                Thread.Sleep(50);
            }
            // From here on RequestCancel does nothing, because the task has already finished.
            cancellation = null;
            // The window was closed (Cancel) while the work ran.
            if (IsDisposed)
                return null;
            // Drains lines that were queued after the loop's last pass, so the log is complete
            // before the result line is written.
            showProgress(lines);
            try
            {
                // GetResult rethrows the task's own exception rather than an AggregateException,
                // so the wizard receives the original exception type.
                work.GetAwaiter().GetResult();
            }
            catch
            {
                this.txtProgress.AppendText("Failed." + Environment.NewLine);
                // Turning both buttons back on lets the user go back or run again; the bare throw
                // keeps the original stack trace.
                this.Wizard.NextEnabled = true;
                this.Wizard.PreviousEnabled = true;
                throw;
            }
            this.txtProgress.AppendText("Done." + Environment.NewLine);
            this.Wizard.AbortCaption = "&Close";
            return null;
        }

        public override void RequestCancel()
        {
            cancellation?.Cancel();
        }

        private void showProgress(ConcurrentQueue<string> lines)
        {
            // Checked for each line because DoEvents can close and dispose the page between
            // passes.
            while (!IsDisposed && lines.TryDequeue(out string line))
                this.txtProgress.AppendText(line + Environment.NewLine);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.txtSummary = new System.Windows.Forms.TextBox();
            this.lblProgress = new System.Windows.Forms.Label();
            this.txtProgress = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtSummary
            // 
            this.txtSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSummary.Location = new System.Drawing.Point(16, 8);
            this.txtSummary.Multiline = true;
            this.txtSummary.Name = "txtSummary";
            this.txtSummary.ReadOnly = true;
            this.txtSummary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSummary.Size = new System.Drawing.Size(528, 150);
            this.txtSummary.TabIndex = 0;
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new System.Drawing.Point(16, 164);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.TabIndex = 1;
            this.lblProgress.Text = "Progress";
            // 
            // txtProgress
            // 
            this.txtProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProgress.Location = new System.Drawing.Point(16, 180);
            this.txtProgress.Multiline = true;
            this.txtProgress.Name = "txtProgress";
            this.txtProgress.ReadOnly = true;
            this.txtProgress.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtProgress.Size = new System.Drawing.Size(528, 100);
            this.txtProgress.TabIndex = 2;
            // 
            // SummaryPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtSummary);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.txtProgress);
            this.Name = "SummaryPage";
            this.Size = new System.Drawing.Size(560, 290);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
