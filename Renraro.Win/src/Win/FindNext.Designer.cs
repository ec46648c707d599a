namespace Renraro.Win {
  partial class FindNext {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    private void InitializeComponent() {
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.posAndMaxIndicator = new DevExpress.XtraEditors.TextEdit();
      this.teSearchValue = new DevExpress.XtraEditors.TextEdit();
      this.beButtons = new DevExpress.XtraEditors.ButtonEdit();
      this.tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.posAndMaxIndicator.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.teSearchValue.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.beButtons.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 3;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel1.Controls.Add(this.posAndMaxIndicator, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.teSearchValue, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.beButtons, 2, 0);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 2;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(382, 139);
      this.tableLayoutPanel1.TabIndex = 0;
      // 
      // posAndMaxIndicator
      // 
      this.posAndMaxIndicator.EditValue = "0 of 0";
      this.posAndMaxIndicator.Enabled = false;
      this.posAndMaxIndicator.Location = new System.Drawing.Point(266, 0);
      this.posAndMaxIndicator.Margin = new System.Windows.Forms.Padding(0);
      this.posAndMaxIndicator.Name = "posAndMaxIndicator";
      this.posAndMaxIndicator.Properties.Appearance.BackColor = System.Drawing.Color.White;
      this.posAndMaxIndicator.Properties.Appearance.Options.UseBackColor = true;
      this.posAndMaxIndicator.Properties.Appearance.Options.UseTextOptions = true;
      this.posAndMaxIndicator.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.posAndMaxIndicator.Properties.AutoHeight = false;
      this.posAndMaxIndicator.Size = new System.Drawing.Size(56, 23);
      this.posAndMaxIndicator.TabIndex = 1;
      // 
      // teSearchValue
      // 
      this.teSearchValue.Dock = System.Windows.Forms.DockStyle.Fill;
      this.teSearchValue.Location = new System.Drawing.Point(0, 0);
      this.teSearchValue.Margin = new System.Windows.Forms.Padding(0);
      this.teSearchValue.Name = "teSearchValue";
      this.teSearchValue.Properties.AutoHeight = false;
      this.teSearchValue.Size = new System.Drawing.Size(266, 23);
      this.teSearchValue.TabIndex = 0;
      this.teSearchValue.EditValueChanged += new System.EventHandler(this.teSearchValue_EditValueChanged);
      this.teSearchValue.KeyUp += new System.Windows.Forms.KeyEventHandler(this.teSearchValue_KeyUp);
      // 
      // beButtons
      // 
      this.beButtons.EditValue = "";
      this.beButtons.Location = new System.Drawing.Point(322, 0);
      this.beButtons.Margin = new System.Windows.Forms.Padding(0);
      this.beButtons.Name = "beButtons";
      this.beButtons.Properties.AutoHeight = false;
      this.beButtons.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Down),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close)});
      this.beButtons.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.beButtons.Size = new System.Drawing.Size(60, 23);
      this.beButtons.TabIndex = 1;
      this.beButtons.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beButtons_ButtonPressed);
      // 
      // FindNext
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "FindNext";
      this.Size = new System.Drawing.Size(382, 139);
      this.tableLayoutPanel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.posAndMaxIndicator.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.teSearchValue.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.beButtons.Properties)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private DevExpress.XtraEditors.TextEdit teSearchValue;
    private DevExpress.XtraEditors.ButtonEdit beButtons;
    private DevExpress.XtraEditors.TextEdit posAndMaxIndicator;
  }
}
