/*
 * Removes each page of the given collection from a page list one at a time. Elements are cast to
 * Page, so any other element type throws InvalidCastException.
 */
namespace Renraro.Extensions.DevExpress.XtraPrinting
{
    using System.Collections;
    using System.Collections.Generic;
    using global::DevExpress.XtraPrinting;

    public static class PageListExtensions
    {
        public static void RemoveRange(this PageList pageList, ICollection pages)
        {
            foreach (Page page in pages)
            {
                pageList.Remove(page);
            }
        }
    }
}
