/*
 * Lets a user edit a ClientConfigInfo: a direct SQL connection string or a web service URL, a host
 * name and a ribbon colour. OnLoad fills the colour list and then updateForm copies config into
 * the controls and snapshots the org* fields. updateClientConfig copies the controls back into the
 * same config instance. OK applies the edits and Cancel writes the snapshot back, and both raise
 * ConfigInfoChanged. Load replaces config from a file, and Save As writes the current screen
 * values to one.
 */
using System;
using Renraro.Formatters;
using Renraro.Logging;
using Renraro.Model;
using Renraro.Security;
using System.IO;
using System.Windows.Forms;

namespace Renraro.Admin
{
	public class ClientConfig : Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TextBox webServiceUrlFF;
		private System.Windows.Forms.Button butSaveAs;
		private System.Windows.Forms.Button butLoad;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.GroupBox directSqlGroupBox;
		private System.Windows.Forms.GroupBox webServiceGroupBox;
		private System.Windows.Forms.Label label1;
		private Renraro.Win.SqlDatabaseConnector sqlDatabaseConnector;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox hostNameFF;
		private System.Windows.Forms.RadioButton directSqlServerConnectionRadio;
		private System.Windows.Forms.RadioButton webServiceRadio;
		private System.Windows.Forms.GroupBox gbRibbonColor;
		private System.Windows.Forms.ComboBox cbColors;
		private System.Windows.Forms.Label lblPickColor;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Snapshot taken by updateForm and written back by resetClientConfig; these stay null
		/// until updateForm has run once.
		/// </summary>
		private string orgConnectionString;
		private string orgWebServiceUrl;
		private string orgHostName;
		private string orgRibbonColor;
		/// <summary>
		/// A fresh instance lets the form work before ConfigInfo is assigned; the ConfigInfo setter
		/// swaps in a different instance.
		/// </summary>
		private ClientConfigInfo config = new ClientConfigInfo();

		public ClientConfig()
		{
			// Must run before initBindings, which binds to controls created here.
			InitializeComponent();
			this.cbColors.FormattingEnabled = true;
			this.initBindings();
			// The host name page is taken out of view, but hostNameFF is still loaded from and
			// written back to the config.
			this.tabControl1.TabPages.Remove(this.tabPage2);
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Positions and texts come from the form's resources. Both radio buttons sit on tabPage1,
		/// not inside the group boxes they enable, so turning a box off never disables its own
		/// radio. webServiceRadio gets the group box's Left and Top added to its resource position
		/// to sit over the box.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientConfig));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.directSqlServerConnectionRadio = new System.Windows.Forms.RadioButton();
			this.butSaveAs = new System.Windows.Forms.Button();
			this.butLoad = new System.Windows.Forms.Button();
			this.webServiceGroupBox = new System.Windows.Forms.GroupBox();
			this.webServiceRadio = new System.Windows.Forms.RadioButton();
			this.webServiceUrlFF = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.directSqlGroupBox = new System.Windows.Forms.GroupBox();
			this.gbRibbonColor = new System.Windows.Forms.GroupBox();
			this.cbColors = new System.Windows.Forms.ComboBox();
			this.lblPickColor = new System.Windows.Forms.Label();
			this.sqlDatabaseConnector = new Renraro.Win.SqlDatabaseConnector();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.hostNameFF = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.butCancel = new System.Windows.Forms.Button();
			this.butOK = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.webServiceGroupBox.SuspendLayout();
			this.directSqlGroupBox.SuspendLayout();
			this.gbRibbonColor.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.TabStop = false;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.directSqlServerConnectionRadio);
			this.tabPage1.Controls.Add(this.butSaveAs);
			this.tabPage1.Controls.Add(this.butLoad);
			this.tabPage1.Controls.Add(this.webServiceGroupBox);
			this.tabPage1.Controls.Add(this.directSqlGroupBox);
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// directSqlServerConnectionRadio
			// 
			resources.ApplyResources(this.directSqlServerConnectionRadio, "directSqlServerConnectionRadio");
			this.directSqlServerConnectionRadio.Checked = true;
			this.directSqlServerConnectionRadio.Name = "directSqlServerConnectionRadio";
			this.directSqlServerConnectionRadio.TabStop = true;
			this.directSqlServerConnectionRadio.UseVisualStyleBackColor = true;
			// 
			// butSaveAs
			// 
			resources.ApplyResources(this.butSaveAs, "butSaveAs");
			this.butSaveAs.Name = "butSaveAs";
			this.butSaveAs.Click += new System.EventHandler(butSaveAs_Click);
			// 
			// butLoad
			// 
			resources.ApplyResources(this.butLoad, "butLoad");
			this.butLoad.Name = "butLoad";
			this.butLoad.Click += new System.EventHandler(butLoad_Click);
			// 
			// webServiceGroupBox
			// 
			resources.ApplyResources(this.webServiceGroupBox, "webServiceGroupBox");
			this.tabPage1.Controls.Add(this.webServiceRadio);
			this.webServiceGroupBox.Controls.Add(this.webServiceUrlFF);
			this.webServiceGroupBox.Controls.Add(this.label1);
			this.webServiceGroupBox.Name = "webServiceGroupBox";
			this.webServiceGroupBox.TabStop = false;
			// 
			// webServiceRadio
			// 
			resources.ApplyResources(this.webServiceRadio, "webServiceRadio");
			this.webServiceRadio.Left += this.webServiceGroupBox.Left;
			this.webServiceRadio.Top += this.webServiceGroupBox.Top;
			this.webServiceRadio.BringToFront();
			this.webServiceRadio.Name = "webServiceRadio";
			this.webServiceRadio.UseVisualStyleBackColor = true;
			// 
			// webServiceUrlFF
			// 
			resources.ApplyResources(this.webServiceUrlFF, "webServiceUrlFF");
			this.webServiceUrlFF.Name = "webServiceUrlFF";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// directSqlGroupBox
			// 
			resources.ApplyResources(this.directSqlGroupBox, "directSqlGroupBox");
			this.directSqlGroupBox.Controls.Add(this.gbRibbonColor);
			this.directSqlGroupBox.Controls.Add(this.sqlDatabaseConnector);
			this.directSqlGroupBox.Name = "directSqlGroupBox";
			this.directSqlGroupBox.TabStop = false;
			// 
			// gbRibbonColor
			// 
			this.gbRibbonColor.Controls.Add(this.cbColors);
			this.gbRibbonColor.Controls.Add(this.lblPickColor);
			resources.ApplyResources(this.gbRibbonColor, "gbRibbonColor");
			this.gbRibbonColor.Name = "gbRibbonColor";
			this.gbRibbonColor.TabStop = false;
			// 
			// cbColors
			// 
			resources.ApplyResources(this.cbColors, "cbColors");
			this.cbColors.FormattingEnabled = true;
			this.cbColors.Name = "cbColors";
			this.cbColors.SelectedIndexChanged += new System.EventHandler(CbColors_SelectedIndexChanged);
			// 
			// lblPickColor
			// 
			resources.ApplyResources(this.lblPickColor, "lblPickColor");
			this.lblPickColor.Name = "lblPickColor";
			// 
			// sqlDatabaseConnector
			// 
			resources.ApplyResources(this.sqlDatabaseConnector, "sqlDatabaseConnector");
			this.sqlDatabaseConnector.ConnectionString = "Data Source=\"\";Integrated Security=SSPI";
			this.sqlDatabaseConnector.DatabaseCaption = "Database:";
			this.sqlDatabaseConnector.Name = "sqlDatabaseConnector";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.hostNameFF);
			this.tabPage2.Controls.Add(this.label3);
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// hostNameFF
			// 
			resources.ApplyResources(this.hostNameFF, "hostNameFF");
			this.hostNameFF.Name = "hostNameFF";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// butCancel
			// 
			resources.ApplyResources(this.butCancel, "butCancel");
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Name = "butCancel";
			this.butCancel.Click += new System.EventHandler(butCancel_Click);
			// 
			// butOK
			// 
			resources.ApplyResources(this.butOK, "butOK");
			this.butOK.Name = "butOK";
			this.butOK.UseVisualStyleBackColor = true;
			this.butOK.Click += new System.EventHandler(butOK_Click);
			// 
			// ClientConfig
			// 
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.butCancel;
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.butCancel);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ClientConfig";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(ClientConfig_MouseDown);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.webServiceGroupBox.ResumeLayout(false);
			this.webServiceGroupBox.PerformLayout();
			this.directSqlGroupBox.ResumeLayout(false);
			this.gbRibbonColor.ResumeLayout(false);
			this.gbRibbonColor.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.ResumeLayout(false);

		}
		private void initBindings()
		{
			// Each group box is enabled only while its radio button is checked, so only the chosen
			// route can be edited.
			directSqlGroupBox.DataBindings.Add("Enabled", directSqlServerConnectionRadio, "Checked");
			webServiceGroupBox.DataBindings.Add("Enabled", webServiceRadio, "Checked");
		}

		private void addColorsToColorComboBox()
		{
			cbColors.ValueMember = "Value";
			cbColors.DisplayMember = "DisplayName";
			// None is left out so it can never be picked; each item keeps the enum value and shows
			// its display name.
			foreach(int i in Enum.GetValues(typeof(RibbonColor)))
			{
				if((RibbonColor)i == RibbonColor.None) continue;
				cbColors.Items.Add(new ComboBoxItem((RibbonColor)i));
			}
		}

		private void CbColors_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBoxItem c = (ComboBoxItem) cbColors.SelectedItem;
		}

		// SELECTING BUTTONS
		private void butSaveAs_Click(object sender, EventArgs e)
		{
			SaveFileDialog saveAsDialog = new SaveFileDialog();
			saveAsDialog.DefaultExt = "." + fileExt;
			// With the defaults this gives DefaultExt ".xml" and the filter "Config Files
			// (*.xml)|*.xml|All files (*.*)|*.*".
			saveAsDialog.Filter = fileExtDescr + "(*." + fileExt + ")|*." + fileExt + "|All files (*.*)|*.*";
			if (saveAsDialog.ShowDialog() == DialogResult.OK)
			{
				// The using block closes the stream once SaveTo returns.
				using (Stream saveAsStream = saveAsDialog.OpenFile())
				{
					// Form values are copied into config first, so the file holds what is on
					// screen rather than the last applied state.
					updateClientConfig();
					config.SaveTo(saveAsStream);
				}
			}
		}
		private void butLoad_Click(object sender, EventArgs e)
		{
			OpenFileDialog loadDialog = new OpenFileDialog();
			loadDialog.DefaultExt = "." + fileExt;
			loadDialog.Filter = fileExtDescr + "(*." + fileExt + ")|*." + fileExt + "|All files (*.*)|*.*";
			if (loadDialog.ShowDialog() == DialogResult.OK)
			{
				string fileName = loadDialog.FileName;
				// Assigning through the property refreshes the form and raises ConfigInfoChanged.
				ConfigInfo = ClientConfigInfo.CreateFrom(fileName);
			}
		}
		private string fileExt = "xml";
		private string fileExtDescr = "Config Files ";

		public void SetFileDialogOptions(string fileExtension, string fileExtensionDescription)
		{
			// Leading or trailing dots and spaces are stripped, so ".xml" becomes "xml", giving
			// DefaultExt ".xml" and the filter "*.xml".
			fileExt = fileExtension.Trim(new char[]{'.', ' '});
			fileExtDescr = fileExtensionDescription;
		}
		private void butOK_Click(object sender, EventArgs e)
		{
			// The event is raised before DialogResult is set and the form closes, so handlers see
			// the new values while the dialog is still open.
			this.applyChanges();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		/// <summary>
		/// ConfigInfoChanged fires twice here: once with plain args from updateClientConfig, then
		/// with UpdateCurrentHost set.
		/// </summary>
		private void applyChanges()
		{
			updateClientConfig();
			ConfigInfoChangedEventArgs args = new ConfigInfoChangedEventArgs(config);
			args.UpdateCurrentHost = true;
			onConfigInfoChanged(args);
		}


		/// <summary>
		/// Reads as "" unless direct SQL is chosen, so only the selected route is stored.
		/// </summary>
		private string connectionString
		{
			get
			{
				if (directSqlServerConnectionRadio.Checked)
					return sqlDatabaseConnector.ConnectionString;

				return "";
			}
			set
			{
				sqlDatabaseConnector.ConnectionString = value;
				// A non-empty value selects direct SQL; an empty one clears that choice.
				if (value != "")
					directSqlServerConnectionRadio.Checked = true;
				else
					directSqlServerConnectionRadio.Checked = false;
			}
		}

		private string webServiceUrl
		{
			get
			{
				if (webServiceRadio.Checked)
					return webServiceUrlFF.Text;

				return "";
			}
			set
			{
				webServiceUrlFF.Text = value;
				// A non-empty URL selects the web service route.
				webServiceRadio.Checked = (value != "");
			}
		}

		private void updateForm()
		{
			connectionString = config.ConnectionString;
			webServiceUrl = config.WebServiceUrl;
			hostNameFF.Text = config.HostName;

			// Items are matched on the fixed, language-independent name. If config.RibbonColor
			// matches no item, for example null, the previous selection stays.
			foreach (ComboBoxItem cbi in cbColors.Items)
			{
				if(ColorHelper.GetRibbonColorAsString(cbi.Value) == config.RibbonColor)
				{
					cbColors.SelectedItem = cbi;
					break;
				}
			}

			// The originals are read back through the properties, so an unselected route is kept
			// as "". Cancel restores these values.
			this.orgConnectionString = connectionString;
			this.orgWebServiceUrl = webServiceUrl;
			this.orgHostName = hostNameFF.Text;
			ComboBoxItem c = (ComboBoxItem) cbColors.SelectedItem;
			// With nothing selected, Blue is used.
			this.orgRibbonColor = ColorHelper.GetRibbonColorAsString(c != null ? c.Value : RibbonColor.Blue);
		}
		/// <summary>
		/// Values come through the connectionString and webServiceUrl properties, so the route not
		/// selected is stored as "".
		/// </summary>
		private void updateClientConfig()
		{
			config.ConnectionString = connectionString;
			config.WebServiceUrl = webServiceUrl;
			config.HostName = hostNameFF.Text;
			ComboBoxItem c = (ComboBoxItem) cbColors.SelectedItem;
			config.RibbonColor = ColorHelper.GetRibbonColorAsString(c != null ? c.Value : RibbonColor.Blue);
			// This raises ConfigInfoChanged on every call, Save As included.
			onConfigInfoChanged();
		}

		/// <summary>
		/// Raises the event only once, unlike applyChanges. The snapshot holds "" for whichever
		/// route was unselected when the form was filled.
		/// </summary>
		private void resetClientConfig()
		{
			config.ConnectionString = this.orgConnectionString;
			config.WebServiceUrl = this.orgWebServiceUrl;
			config.HostName = this.orgHostName;
			config.RibbonColor = this.orgRibbonColor;
			ConfigInfoChangedEventArgs args = new ConfigInfoChangedEventArgs(config);
			// Cancel raises the event with UpdateSesInfo, while OK uses UpdateCurrentHost.
			args.UpdateSesInfo = true;
			onConfigInfoChanged(args);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			// The colours must be in the list before updateForm, or no item can be matched and
			// selected.
			this.addColorsToColorComboBox();
			this.updateForm();
		}

		public ClientConfigInfo ConfigInfo
		{
			// Returns the live instance, so a caller holding it sees every later edit the form
			// makes.
			get { return config; }
			set
			{
				// Only a different instance refreshes the form; assigning the same one does
				// nothing.
				if (config == value) return;
 
				config = value;
				this.updateForm();
				onConfigInfoChanged();
			}
		}

		/// <summary>
		/// The args carry the config instance itself, not a copy made here.
		/// </summary>
		public event EventHandler<ConfigInfoChangedEventArgs> ConfigInfoChanged;

		private void onConfigInfoChanged()
		{
			onConfigInfoChanged(new ConfigInfoChangedEventArgs(config));
		}
		private void onConfigInfoChanged(ConfigInfoChangedEventArgs e)
		{
			// With no subscribers this does nothing.
			ConfigInfoChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Starts true to match the designer, where the web service controls are visible.
		/// </summary>
		private bool webServiceConnectionEnabled = true;

		public bool WebServiceConnectionEnabled
		{
			get
			{
				return webServiceConnectionEnabled;
			}

			set
			{
				// Returning early keeps repeated sets from changing Height by 80 more than once.
				if(webServiceConnectionEnabled == value) return;

				this.webServiceGroupBox.Visible = value;
				this.webServiceRadio.Visible = value;
				// When web service is hidden, the direct SQL radio is left out of the tab order.
				this.directSqlServerConnectionRadio.TabStop = value;
				if(value)
				{
					// The form grows and shrinks by the same amount, so toggling back and forth
					// returns it to its first height.
					this.Height += 80;
				}
				else
				{
					this.Height -= 80;
					// Hidden web service settings are unchecked, so webServiceUrl reads as "".
					webServiceRadio.Checked = false;
				}
				webServiceConnectionEnabled = value;
			}
		}

		private void ClientConfig_MouseDown(object sender, MouseEventArgs e)
		{

		}

		private void butCancel_Click(object sender, EventArgs e)
		{
			// The button's DialogResult is Cancel, so the form closes after this runs. Escape also
			// reaches this handler through CancelButton, but closing from the title bar does not.
			this.resetClientConfig();
		}

		/// <summary>
		/// The property names match the ValueMember and DisplayMember set on cbColors.
		/// </summary>
		public class ComboBoxItem
		{
			public string DisplayName
			{
				// Computed on each read from the localised text rather than stored.
				get { return ColorHelper.GetRibbonColorDisplayName(this.Value); }
			}
			public RibbonColor Value
			{
				get;
				// Set only by the constructor, so an item's colour never changes after it is
				// added.
				private set;
			}
			public ComboBoxItem(RibbonColor color)
			{
				this.Value = color;
			}
		}
	}
}
