/*
 * Loads an object into a DevExpress property grid and sizes the control to fit its visible rows.
 * ApplyObject rebuilds the rows inside BeginInit/EndInit and then calls AutoSizeHeight.
 * AutoSizeHeight recalculates the view and sums each visible row's height through a row operation.
 */
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;

namespace Renraro.Extensions.DevExpress.XtraVerticalGrid
{
    public static class PropertyGridControlExtensions
    {
        public static void ApplyObject(this PropertyGridControl propertyGridControl, object obj)
        {
            propertyGridControl.BeginInit();
            propertyGridControl.Rows.Clear();
            propertyGridControl.SelectedObject = obj;

            propertyGridControl.RetrieveFields(true);
            propertyGridControl.EndInit();
            propertyGridControl.AutoSizeHeight();
        }

        public static void AutoSizeHeight(this PropertyGridControl propertyGridControl)
        {
            var operation = new CalcHeightOperation(propertyGridControl);
            propertyGridControl.ViewInfo.Calc();
            propertyGridControl.RowsIterator.DoLocalOperation(operation, propertyGridControl.Rows);
            // Each visible row adds its height plus 1, and then 3 more is added. Three rows of 20
            // give 63 + 3 = 66.
            propertyGridControl.Height = operation.RowHeight + 3;
        }

        private class CalcHeightOperation : RowOperation
        {
            public int RowHeight;
            PropertyGridControl propGrid;

            public CalcHeightOperation(PropertyGridControl pg)
            {
                RowHeight = 0;
                this.propGrid = pg;
            }
            public override void Execute(BaseRow row)
            {
                // Hidden rows and rows without a visible index add nothing to the height.
                if (row.Visible == false || row.VisibleIndex <= -1)
                    return;
                int height = this.propGrid.ViewInfo.GetVisibleRowHeight(row);
                this.RowHeight += height + 1;
            }
        }
    }
}
