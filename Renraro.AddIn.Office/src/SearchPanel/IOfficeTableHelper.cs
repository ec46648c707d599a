/*
 * Creates tables with given dimensions, or inserts a picture file or a text value at the current
 * input focus.
 */
using System.Drawing;

namespace Renraro.AddIn.Office.SearchPanel
{
    public interface IOfficeTableHelper
    {
        IOfficeTable InsertTable(int rows, int columns);
        void InsertPictureAtInputFocus(string filename, System.Drawing.Size imageSize);
        void InsertValueAtInputFocus(string value);
    }
}
