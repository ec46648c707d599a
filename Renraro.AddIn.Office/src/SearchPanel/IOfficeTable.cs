/*
 * Works with a table by row and column index: it can measure a cell, insert a value, or insert an
 * image at a preferred size.
 */
using System.Drawing;

namespace Renraro.AddIn.Office.SearchPanel
{
    public interface IOfficeTable
    {
        SizeF GetCellSize(int rowIndex, int columnIndex);
        void InsertObject(int rowIndex, int columnIndex, object value);
        void InsertImage(int rowIndex, int columnIndex, Image image, Size preferedDisplaySize);
    }
}
