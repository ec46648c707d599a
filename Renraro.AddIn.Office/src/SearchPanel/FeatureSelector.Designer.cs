namespace Renraro.AddIn.Office.SearchPanel
{
    partial class FeatureSelector
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.list = new DevExpress.XtraTreeList.TreeList();
            this.colDisplay = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.BSrc = new System.Windows.Forms.BindingSource(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnUndo = new System.Windows.Forms.Button();
            this.btnNone = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnAll = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.list)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BSrc)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // list
            // 
            this.list.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colDisplay});
            this.tableLayoutPanel1.SetColumnSpan(this.list, 4);
            this.list.DataMember = "Features";
            this.list.DataSource = this.BSrc;
            this.list.Dock = System.Windows.Forms.DockStyle.Fill;
            this.list.KeyFieldName = "Value";
            this.list.Location = new System.Drawing.Point(3, 32);
            this.list.Name = "list";
            this.list.OptionsBehavior.Editable = false;
            this.list.OptionsMenu.EnableColumnMenu = false;
            this.list.OptionsMenu.EnableFooterMenu = false;
            this.list.OptionsView.ShowCheckBoxes = true;
            this.list.OptionsView.ShowIndicator = false;
            this.list.OptionsView.ShowRoot = false;
            this.list.Size = new System.Drawing.Size(276, 442);
            this.list.TabIndex = 4;
            this.list.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.list_AfterCheckNode);
            // 
            // colDisplay
            // 
            this.colDisplay.FieldName = "Display";
            this.colDisplay.Name = "colDisplay";
            this.colDisplay.OptionsColumn.AllowEdit = false;
            this.colDisplay.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.colDisplay.Visible = true;
            this.colDisplay.VisibleIndex = 0;
            this.colDisplay.Width = 415;
            // 
            // BSrc
            // 
            this.BSrc.DataSource = typeof(FeatureList);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.btnUndo, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.list, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnNone, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnAll, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(282, 477);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // btnUndo
            // 
            this.btnUndo.AutoSize = true;
            this.btnUndo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnUndo.Location = new System.Drawing.Point(144, 3);
            this.btnUndo.MinimumSize = new System.Drawing.Size(40, 0);
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Size = new System.Drawing.Size(43, 23);
            this.btnUndo.TabIndex = 8;
            this.btnUndo.Text = "Undo";
            this.btnUndo.UseVisualStyleBackColor = true;
            this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
            // 
            // btnNone
            // 
            this.btnNone.AutoSize = true;
            this.btnNone.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnNone.Location = new System.Drawing.Point(49, 3);
            this.btnNone.MinimumSize = new System.Drawing.Size(40, 0);
            this.btnNone.Name = "btnNone";
            this.btnNone.Size = new System.Drawing.Size(43, 23);
            this.btnNone.TabIndex = 5;
            this.btnNone.Text = "None";
            this.btnNone.UseVisualStyleBackColor = true;
            this.btnNone.Click += new System.EventHandler(this.btnNone_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 8);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Select:";
            // 
            // btnAll
            // 
            this.btnAll.AutoSize = true;
            this.btnAll.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnAll.Location = new System.Drawing.Point(98, 3);
            this.btnAll.MinimumSize = new System.Drawing.Size(40, 0);
            this.btnAll.Name = "btnAll";
            this.btnAll.Size = new System.Drawing.Size(40, 23);
            this.btnAll.TabIndex = 7;
            this.btnAll.Text = "All";
            this.btnAll.UseVisualStyleBackColor = true;
            this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
            // 
            // FeatureSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FeatureSelector";
            this.Size = new System.Drawing.Size(282, 477);
            ((System.ComponentModel.ISupportInitialize)(this.list)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BSrc)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraTreeList.TreeList list;
        public System.Windows.Forms.BindingSource BSrc;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colDisplay;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnNone;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnAll;
        private System.Windows.Forms.Button btnUndo;
    }
}
