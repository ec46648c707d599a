/*
 * Maps the seven DevExpress message box button captions (OK, Cancel, Abort, Retry, Ignore, Yes,
 * No) to texts returned by MSG methods, and lets the base localizer answer every other string id.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Renraro
{
    public class LocalizerDevExpress : Localizer
    {
        /// <summary>
        /// Each button case calls its MSG method on every lookup; nothing is cached here, so the
        /// caption is whatever MSG returns at that moment.
        /// </summary>
        public override string GetLocalizedString( StringId id )
        {
            switch ( id )
            {
                case StringId.XtraMessageBoxOkButtonText:
                    return MSG.LocalizerDevExpress_OK();
                case StringId.XtraMessageBoxCancelButtonText:
                    return MSG.LocalizerDevExpress_Cancel();
                case StringId.XtraMessageBoxAbortButtonText:
                    return MSG.LocalizerDevExpress_Abort();;
                case StringId.XtraMessageBoxRetryButtonText:
                    return MSG.LocalizerDevExpress_Retry();
                case StringId.XtraMessageBoxIgnoreButtonText:
                    return MSG.LocalizerDevExpress_Ignore();
                case StringId.XtraMessageBoxYesButtonText:
                    return MSG.LocalizerDevExpress_Yes();
                case StringId.XtraMessageBoxNoButtonText:
                    return MSG.LocalizerDevExpress_No();
                // Any id not listed above, including all non-button strings, falls through to the
                // base implementation.
                default:
                    return base.GetLocalizedString( id );
            }
        }
    }
}
