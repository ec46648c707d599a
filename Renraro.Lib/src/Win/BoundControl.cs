using System.ComponentModel;
using System.Windows.Forms;

namespace Renraro.Win
{
    /// <summary>
    /// Summary description for UserControl with slightly modified out-of-the-box behaviour. 
    /// The difference is caused by the added 'Source' property and the 'Source' awareness 
    /// </summary>
    public class BoundControl : UserControl, IBound
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        BindingSource bSrc;
        /// <summary>
        /// With bind true, every data binding on this control is cleared first; derived overrides
        /// can then add fresh bindings.
        /// </summary>
        public virtual void UpdateControls( bool bind )
        {
            if ( bind )
                Renraro.Win.BindingSource.ClearAllDataBindings( this );
        }

        /// <summary>
        /// Refresh without clearing the existing bindings.
        /// </summary>
        public void UpdateControls()
        {
            UpdateControls( false );
        }

        public BindingSource BindingSource
        {
            get
            {
                return bSrc;
            }
            set
            {
                // Assigning the same source again does nothing.
                if ( bSrc == value )
                    return;

                bSrc = value;
                // Takes over the source's BindingContext, so this control and the source share
                // one.
                if (bSrc != null && BindingContext != bSrc.BindingContext)
					BindingContext = bSrc.BindingContext;

                // Order matters: old bindings are cleared through UpdateControls(true) before the
                // child controls are attached to the new source.
                UpdateControls( true );
                Renraro.Win.BindingSource.AttachChildControls( this, true );
            }
        }

        protected BindingSource BSrc
        {
            get
            {
                return bSrc;
            }
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing ) {
                if ( components != null ) {
                    components.Dispose();
                }
                // Bindings are removed on dispose, after the designer components.
                Renraro.Win.BindingSource.ClearAllDataBindings( this );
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
            this.Name = "BoundControl";
        }
        #endregion

        public BoundControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
    }
}
