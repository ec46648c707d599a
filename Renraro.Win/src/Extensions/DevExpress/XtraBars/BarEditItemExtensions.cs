/*
 * Adds two helpers to DevExpress bar items: hit-testing a bar editor at a screen point, and
 * setting or clearing a one-line super tooltip.
 */
using System;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraBars.ToolTipItems;

namespace Renraro.Extensions.DevExpress.XtraBars
{
    public static class BarEditItemExtensions
    {
        public static EditHitInfo CalcHitInfo(
           this BarEditItem barEditItem, Point screenPos)
        {
            // Hit-testing uses the manager's pressed link. Without one, or without an editor, an
            // empty hit info is returned.
            var link = barEditItem.Manager.PressedLink;
            if (link == null) return EditHitInfo.Empty;
            var pos = link.ScreenToLinkPoint(screenPos);
            var repItem = barEditItem.Edit;
            if (repItem == null) return EditHitInfo.Empty;
            // A fresh view info is laid out over the link's bounds with a screen graphics context,
            // then queried with the point in link coordinates.
            using (var graphicsHandle = Graphics.FromHwnd(IntPtr.Zero))
            {
                var info = repItem.CreateViewInfo();
                info.Bounds = link.Bounds;
                info.CalcViewInfo(graphicsHandle);
                return info.CalcHitInfo(pos);
            }
        }

        public static void ToolTip(this BarItem item, string caption)
        {
            if (item == null) return;
            // A null or empty caption removes the tooltip. Any other caption replaces the existing
            // tip with a new single-item one.
            if (string.IsNullOrEmpty(caption))
            {
                item.SuperTip = null;
            }
            else
            {
                SuperToolTip tt = new SuperToolTip();
                ToolTipItem c = new ToolTipItem();
                c.Text = caption;
                tt.Items.Add(c);
                item.SuperTip = tt;
            }
        }
    }
}
