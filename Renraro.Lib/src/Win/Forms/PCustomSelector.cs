/*
 * Shows a read-only text box beside a small combo box that acts as a button. Clicking or dropping
 * down the button passes the current DataValue to the assigned ISelectorForm through SelectItem
 * and stores the result. SelectionChanged is raised when that result differs from the old value.
 * Setting DataValue, and the Load event, refresh the shown text through GetValue. The refresh
 * happens only once the selector form, both member names and a non-null value are present.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Renraro.Win.Forms
{
	public class PCustomSelector : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private ISelectorForm	selectorForm;
		private System.Windows.Forms.ComboBox comboButton;
		private System.Windows.Forms.TextBox combo;

		private object			z_dataValue;
		private string			z_displayMember;
		private string			z_valueMember;

		public PCustomSelector()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public object SelectorForm
		{
			get{return selectorForm;}
			// The cast means an object that does not implement ISelectorForm throws
			// InvalidCastException here.
			set{selectorForm = (ISelectorForm)value;}
		}

		public object DisplayValue
		{
			get{return combo.Text;}
			set{combo.Text = value.ToString();}
		}

		public object DataValue
		{
			get{return z_dataValue;}
			set{z_dataValue = value; updateDisplayValue();}
		}

		private void updateDisplayValue()
		{
			// If any piece is missing, the text keeps its old contents.
			if(selectorForm!=null && DisplayMember != null && DisplayMember != "" && ValueMember != null && ValueMember != "" && DataValue != null)
			{
				DisplayValue = selectorForm.GetValue(DisplayMember, ValueMember, DataValue);
			}
		}

		public string DisplayMember
		{
			get{return z_displayMember;}
			set{z_displayMember = value;}
		}

		public string ValueMember
		{
			get{return z_valueMember;}
			set{z_valueMember = value;}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboButton = new System.Windows.Forms.ComboBox();
            this.combo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // comboButton
            // 
            this.comboButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.comboButton.DropDownWidth = 1;
            this.comboButton.Location = new System.Drawing.Point(236, 0);
            this.comboButton.MaxDropDownItems = 1;
            this.comboButton.Name = "comboButton";
            this.comboButton.Size = new System.Drawing.Size(20, 21);
            this.comboButton.TabIndex = 0;
            this.comboButton.DropDown += new System.EventHandler(this.combo_DropDown);
            this.comboButton.Click += new System.EventHandler(this.combo_Click);
            // 
            // combo
            // 
            this.combo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.combo.BackColor = System.Drawing.SystemColors.HighlightText;
            this.combo.Location = new System.Drawing.Point(0, 0);
            this.combo.Name = "combo";
            this.combo.ReadOnly = true;
            this.combo.Size = new System.Drawing.Size(237, 20);
            this.combo.TabIndex = 1;
            this.combo.Text = "";
            // 
            // PCustomSelector
            // 
            this.Controls.Add(this.combo);
            this.Controls.Add(this.comboButton);
            this.Name = "PCustomSelector";
            this.Size = new System.Drawing.Size(256, 20);
            this.Load += new System.EventHandler(this.PCustomSelector_Load);
            this.ResumeLayout(false);

        }
        #endregion

		private void combo_Click(object sender, System.EventArgs e)
		{
			object oldValue = DataValue;

			DataValue = selectorForm.SelectItem(ValueMember, DataValue);

			// Object != compares references, so two separately boxed ints of 5 count as a change.
			if(DataValue != oldValue)
				OnSelectionChanged();
		}

		private void combo_DropDown(object sender, System.EventArgs e)
		{
			string oldValue = DataValue != null ? DataValue.ToString() : null;

			DataValue = selectorForm.SelectItem(ValueMember, DataValue);

			// Compares string forms instead, so 5 and "5" count as the same and raise no event.
			if(oldValue != (DataValue != null ? DataValue.ToString() : null))
				OnSelectionChanged();
		}

		public event EventHandler SelectionChanged;

		private void OnSelectionChanged()
		{
			if(SelectionChanged!=null)
				SelectionChanged(this, new System.EventArgs());
		}

		private void PCustomSelector_Load(object sender, System.EventArgs e)
		{
			updateDisplayValue();
		}
	}
}
