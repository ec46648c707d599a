/*
 * Lets a user control serve as the drop-down of a DevExpress popup container editor. On first use
 * it wraps itself in a PopupContainerControl and keeps that container afterwards. AssignAsPopupTo
 * gives that container to the editor's repository item, then raises AssignedAsPopup so that
 * overrides or subscribers can set up the editor.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Renraro.Win
{
	public class XPopupControlBase : System.Windows.Forms.UserControl
	{
        private System.ComponentModel.Container components;
		private PopupContainerControl popupControl;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose( disposing );
		}

        public XPopupControlBase() : base()
        {
            InitializeComponent();
        }

		public void AssignAsPopupTo(PopupContainerEdit popupContainerEdit) 
		{
			// Forwards the editor's Properties, so both overloads share one path.
			AssignAsPopupTo(popupContainerEdit.Properties);
		}

		public void AssignAsPopupTo(DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit popupContainerEditRepositoryItem) 
		{
			popupContainerEditRepositoryItem.PopupControl = this.PopupControl;
			this.OnAssignedAsPopup(popupContainerEditRepositoryItem);
		}

		protected PopupContainerControl PopupControl 
		{
			get {
				// The container takes this control's current size before Dock is set to Fill; from
				// then on, this control follows the container's size.
				if (popupControl == null) 
				{
					popupControl = new PopupContainerControl();
					popupControl.Controls.Add(this);
					popupControl.Width = this.Width;
					popupControl.Height = this.Height;
					this.Dock = DockStyle.Fill;
				}
				return popupControl;
			}
		}

		public delegate void AssignedAsPopupEventHandler(
			object sender, DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit popupProperties);
		
		/// <summary>
		/// Runs after PopupControl is assigned, so handlers see the repository item already linked.
		/// </summary>
		protected virtual void OnAssignedAsPopup(DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit popupProperties) 
		{
			if (AssignedAsPopup != null)
				AssignedAsPopup(this, popupProperties);
		}

		public event AssignedAsPopupEventHandler AssignedAsPopup;
	}
}
