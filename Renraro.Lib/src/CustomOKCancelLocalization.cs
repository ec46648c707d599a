/*
 * Supplies DevExpress localized strings that replace only the message box OK and Cancel button
 * captions with caller-chosen text, and defers every other string id to the base localizer.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Renraro
{
    public class CustomOKCancelLocalization : Localizer
    {
        /// <summary>
        /// The only constructor always assigns both fields, replacing these initial values.
        /// </summary>
        private readonly string _ok = "Continue";
        private readonly string _cancel = "Close";

        public CustomOKCancelLocalization( string ok, string cancel )
        {
            this._ok = ok;
            this._cancel = cancel;
        }
        public override string GetLocalizedString( StringId id )
        {
            switch ( id )
            {
                case StringId.XtraMessageBoxOkButtonText:
                    return _ok;
                case StringId.XtraMessageBoxCancelButtonText:
                    return _cancel;
                default:
                    return base.GetLocalizedString( id );
            }
        }
    }
}
