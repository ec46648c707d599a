using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Renraro.Win.Wizard;

namespace Renraro.Win
{
    /// <summary>
    /// Window that hosts a WizardLayout and steps through wizard pages. Next runs the page's Execute and
    /// shows the page it returns (null keeps the current page); Previous goes back through the pages shown
    /// before; Abort asks the page to cancel and closes the window.
    /// </summary>
    public class WizardDialog : Form, IWizard
    {
        private System.ComponentModel.IContainer components = null;
        private Renraro.Win.Wizard.WizardLayout wizardLayout;

        private IWizardLayout layout;
        private WizardControlBase wizardControl;
        private readonly Stack<WizardControlBase> history = new Stack<WizardControlBase>();
        private readonly Hashtable state = new Hashtable();

        public WizardDialog()
        {
            InitializeComponent();
            MinimumSize = Size;  // the layout's room for the pages; a smaller window size set later is held at this
            WizardLayout = wizardLayout;
        }

        public bool NextEnabled { get => layout.Next.Enabled; set => layout.Next.Enabled = value; }
        public bool NextVisible { get => layout.Next.Visible; set => layout.Next.Visible = value; }
        public string NextCaption { get => layout.Next.Text; set => layout.Next.Text = value; }

        public bool PreviousEnabled { get => layout.Previous.Enabled; set => layout.Previous.Enabled = value; }
        public bool PreviousVisible { get => layout.Previous.Visible; set => layout.Previous.Visible = value; }
        public string PreviousCaption { get => layout.Previous.Text; set => layout.Previous.Text = value; }

        public bool AbortEnabled { get => layout.Abort.Enabled; set => layout.Abort.Enabled = value; }
        public bool AbortVisible { get => layout.Abort.Visible; set => layout.Abort.Visible = value; }
        public string AbortCaption { get => layout.Abort.Text; set => layout.Abort.Text = value; }

        public string BannerText { get => layout.BannerText; set => layout.BannerText = value; }

        public IDictionary State => state;

        /// <summary>
        /// Shows the page in the layout's container and activates it. Previous is enabled while there is a
        /// page to go back to; the page may change the buttons in Activate.
        /// </summary>
        public WizardControlBase WizardControl
        {
            get => wizardControl;
            set
            {
                if (wizardControl != null)
                    layout.WizardContainer.Controls.Remove(wizardControl);
                wizardControl = value;
                if (value == null)
                    return;
                value.Dock = DockStyle.Fill;
                layout.WizardContainer.Controls.Add(value);
                NextEnabled = true;
                PreviousEnabled = history.Count > 0;
                value.Activate();
            }
        }

        public IWizardLayout WizardLayout
        {
            get => layout;
            set
            {
                if (layout != null)
                {
                    layout.Next.Click -= onNext;
                    layout.Previous.Click -= onPrevious;
                    layout.Abort.Click -= onAbort;
                }
                layout = value;
                layout.Next.Click += onNext;
                layout.Previous.Click += onPrevious;
                layout.Abort.Click += onAbort;
            }
        }

        /// <summary>
        /// An exception from the page's Execute is shown and the page stays.
        /// </summary>
        public void NextClick()
        {
            WizardControlBase next;
            try
            {
                next = wizardControl.Execute();
            }
            catch (Exception ex)
            {
                Do.ShowException(ex);
                return;
            }
            if (next == null || IsDisposed)
                return;
            history.Push(wizardControl);
            WizardControl = next;
        }

        public void PreviousClick()
        {
            if (history.Count == 0)
                return;
            WizardControlBase previous = history.Pop();
            previous.Rollback();
            WizardControl = previous;
        }

        public void AbortClick()
        {
            wizardControl?.RequestCancel();
            Close();
        }

        public void ClearWizardHistory()
        {
            history.Clear();
        }

        /// <summary>
        /// Holds the window at its MinimumSize, as Windows does (Mono's Form doesn't).
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
            => base.SetBoundsCore(x, y, Math.Max(width, MinimumSize.Width), Math.Max(height, MinimumSize.Height), specified);

        private void onNext(object sender, EventArgs e) => NextClick();

        private void onPrevious(object sender, EventArgs e) => PreviousClick();

        private void onAbort(object sender, EventArgs e) => AbortClick();

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.wizardLayout = new Renraro.Win.Wizard.WizardLayout();
            this.SuspendLayout();
            // 
            // wizardLayout
            // 
            this.wizardLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardLayout.Location = new System.Drawing.Point(0, 0);
            this.wizardLayout.Name = "wizardLayout";
            this.wizardLayout.TabIndex = 0;
            // 
            // WizardDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = this.wizardLayout.Size;  // the layout's size from its resources: room for the pages
            this.Controls.Add(this.wizardLayout);
            this.Name = "WizardDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
