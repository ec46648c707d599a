using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Renraro.Debug {
	/// <summary>
	/// Simple text window; Show.TextWindow also keeps named instances of it for repeated writes.
	/// </summary>
	public class Text : Form {
		private TextBox textBox;
        private Button butCancel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// A quick way to show a message.
		/// </summary>
		public Text() {
			InitializeComponent();
		}
		
		#region Public Properties

		public String TextValue {
			get {
				return textBox.Text;
			}
			set {
				textBox.Text = value;
				textBox.Select(0,0);
			}
		}

		public void SetFontStyle(Boolean fixedWidthFont) {
			if (fixedWidthFont) textBox.Font = new Font("Courier New", 8, FontStyle.Regular, GraphicsUnit.Point, ((Byte)0));
            else				textBox.Font = new Font("Microsoft Sans Serif", (float)8.25, FontStyle.Regular, GraphicsUnit.Point, ((Byte)0));
		}

		public Boolean WordWrap {
			get { return textBox.WordWrap;}
			set { textBox.WordWrap = value;}
		}
		#endregion Public Properties

		public void Write(string str) {
			// Reassigns the whole text, so each write costs time in proportion to its length and
			// moves the caret back to the start.
			TextValue += str;
		}

		public void WriteLine(string str) {
			// Uses CRLF because a multiline TextBox breaks lines on "\r\n".
			Write(str + "\r\n");
		}

		/// <summary>
		/// If used as a NameObjectCollection this is the NameObjectCollection.GetKey method.
		/// </summary>
		public String FormCaption {
			get {
				// this.Text is the Form caption, not the text box contents.
				return this.Text;
			}
			set {
				this.Text=value;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.textBox = new TextBox();
			this.butCancel = new Button();	
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.Dock = DockStyle.Fill;
			this.textBox.Font = new Font("Microsoft Sans Serif", (float)8.25, FontStyle.Regular, GraphicsUnit.Point, ((Byte)0));
			this.textBox.Location = new Point(0, 0);
			this.textBox.Multiline = true;
			this.textBox.Name = "textBox";
			this.textBox.ScrollBars = ScrollBars.Both;
			this.textBox.Size = new Size(464, 291);
			this.textBox.TabIndex = 0;
			this.textBox.Text = "";
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = DialogResult.Cancel;
			this.butCancel.Location = new Point(552, 336);
			this.butCancel.Name = "butCancel";
			this.butCancel.TabIndex = 1;
			this.butCancel.Text = "Cancel";
			// 
			// Text
			// 
			this.AutoScaleBaseSize = new Size(5, 13);
			this.CancelButton = this.butCancel;
			this.ClientSize = new Size(464, 291);
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.butCancel);
			this.Name = "Text";
			this.Text = "Text";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
