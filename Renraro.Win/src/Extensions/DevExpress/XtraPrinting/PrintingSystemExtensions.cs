/*
 * Splits, searches, saves and copies DevExpress printing systems. ToSinglePageDocuments moves each
 * page out of the source into its own new printing system and reapplies the source watermark where
 * its page range calls for it. SavePages writes such documents to numbered files. Tagged bricks
 * are found by their Value text, and Clone round-trips a document through an in-memory native
 * save.
 */
namespace Renraro.Extensions.DevExpress.XtraPrinting
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using global::DevExpress.XtraPrinting;
    using global::DevExpress.XtraPrinting.Drawing;
    using global::DevExpress.XtraPrinting.Native;
    using System.Linq;

    public static class PrintingSystemExtensions
    {
        /// <summary>
        /// Runs only when enumerated, as an iterator. The first step parses the watermark range,
        /// which can throw InvalidPageRange, and it also empties the source's page list. pageIndex
        /// starts at 1 to match the numbers in that range.
        /// </summary>
        public static IEnumerable<PrintingSystem> ToSinglePageDocuments(this PrintingSystemBase printingSystem)
        {
            var pagesWithWatermark = printingSystem.Watermark.PageRangeAsNumbers();
            var pageIndex = 1;

            foreach (var page in DisconnectPages(printingSystem))
            {
                var pageDocument = new PrintingSystem();
                pageDocument.Graph.PageBackColor = printingSystem.Graph.PageBackColor;
                pageDocument.Graph.PageUnit = printingSystem.Graph.PageUnit;
                pageDocument.Graph.BackColor = printingSystem.Graph.BackColor;
                
                if(pageRequiresAWatermark(pagesWithWatermark, pageIndex++))
                {
                    page.AssignWatermark(printingSystem.Watermark);
                }
                
                pageDocument.Pages.Add(page);

                yield return pageDocument;
            }
        }

        /// <summary>
        /// An empty array means no range was given, so every page gets the watermark. Otherwise
        /// only listed pages do; for example, "2-3" marks pages 2 and 3.
        /// </summary>
        private static Boolean pageRequiresAWatermark(Int32[] watermarkPageNumbers, Int32 pageIndex)
            => watermarkPageNumbers.Length == 0 || watermarkPageNumbers.Contains(pageIndex);

        public static IEnumerable<TextBrick> GetRenraroPageNumberLabels(this PrintingSystem printingSystem)
        {
            foreach (Page page in printingSystem.Pages)
            {
                var iterator = new NestedBrickIterator(page);
                while (iterator.MoveNext())
                {
                    if (iterator.CurrentBrick is TextBrick textBrick)
                    {
                        if (String.Compare(textBrick.Value?.ToString() ?? "", "PageNumber", true) == 0)
                        {
                            yield return textBrick;
                        }
                    }
                }
            }
        }
        public static IEnumerable<Page> DisconnectPages(this PrintingSystemBase printingSystem)
        {
            if (null != printingSystem)
            {
                // Pages are copied to an array first so the list is not enumerated while its pages
                // are removed. The removal happens on the first MoveNext, not at call time, and a
                // null printing system yields nothing.
                var pages = printingSystem.Pages.ToArray();
                printingSystem.Pages.RemoveRange(pages);
                foreach (var page in pages)
                {
                    yield return page;
                }
            }
        }
        public static void SavePages(this IEnumerable<PrintingSystem> pageDocuments, string path)
        {
            Directory.CreateDirectory(path);
            var index = 0;
            foreach (var pageDocument in pageDocuments)
            {
                // Files are numbered from zero in enumeration order (0.prnx, 1.prnx and so on),
                // and FileMode.Create overwrites an existing file.
                var filename = path + @"\" + index + ".prnx";
                using (var file = new FileStream(filename, FileMode.Create))
                {
                    pageDocument.SaveDocument(file);
                }
                index++;
            }
        }

        public static PrintingSystemBase Clone(this PrintingSystemBase printingSystem)
        {
            var clonePrintingSystem = new PrintingSystemBase();
            using (var stream = new MemoryStream())
            {
                printingSystem.SaveDocument(stream,
                    new NativeFormatOptions {Compressed = false, ShowOptionsBeforeSave = false});
                // The stream must be rewound after saving, or loading would start reading at its
                // end.
                stream.Position = 0;
                clonePrintingSystem.LoadDocument(stream);
            }

            return clonePrintingSystem;
        }

        /// <summary>
        /// Returns the first page in document order that holds a matching brick, or null if none
        /// does.
        /// </summary>
        public static BrickPagePair FindBrickPagePair(this PrintingSystemBase ps, string tag)
        {
            foreach (PSPage page in ps.Document.Pages)
            {
                var b = page.Find(tag);
                if (null != b)
                {
                    return BrickPagePair.Create(b, page);
                }
            }
            return null;
        }
    }
}
