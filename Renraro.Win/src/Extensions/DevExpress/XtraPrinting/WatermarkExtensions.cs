/*
 * Parses a watermark page range string such as "1,3-5" into a sorted array of page numbers.
 * Elements are separated by commas. An element containing "-" is an inclusive range, and anything
 * else is a single page. A malformed element, zero as a single page, or a page listed twice throws
 * the nested InvalidPageRange, while a null or empty string yields an empty array.
 */
namespace Renraro.Extensions.DevExpress.XtraPrinting
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::DevExpress.XtraPrinting.Drawing;

    public static class WatermarkExtensions
    {
        public static Int32[] PageRangeAsNumbers(this Watermark watermark)
        {
            var pageRange = new PageRange(watermark.PageRange);
            return pageRange.Pages;    
        }
        
    }
    
    public class PageRange
    {
        private const String RANGE_DELIMITER = "-";

        public PageRange(string pageRange)
        {
            initalize(pageRange);
        }

        /// <summary>
        /// Stays empty when the range string is null or empty, which callers read as no page
        /// restriction.
        /// </summary>
        private Int32[] pages = new Int32[] { };

        public Int32[] Pages => this.pages;

        private void initalize(String pageRange)
        {
            if (!String.IsNullOrEmpty(pageRange))
            {
                var parsedPages = getPagesFromRange(pageRange);
                // Distinct keeps the first of each value in order, so the two sequences differ
                // only when a page repeats. For example, "1-3,2" sorts to 1,2,2,3 and throws.
                if(!parsedPages.SequenceEqual(parsedPages.Distinct()))
                {
                    throw new InvalidPageRange("Invalid definition of range, there are duplicates in range");
                }

                this.pages = parsedPages;
            }
        }

        private Int32[] getPagesFromRange(String pageRange)
        {
            var pageList = new List<Int32>();
            // Int32.TryParse accepts surrounding white space, so "1, 3" parses. An empty element,
            // as in "1,,3", fails to parse and throws.
            var rangeElements = pageRange.Split(',');
            foreach (var rangeElement in rangeElements)
            {
                if (isPageRange(rangeElement))
                {
                    pageList.AddRange(getPageRange(rangeElement));
                }
                else
                {
                    pageList.Add(getSinglePage(rangeElement)); 
                }
            }
            pageList.Sort();
            return pageList.ToArray();
        }

        private Int32 getSinglePage(String pageNumberString)
        {
            Int32 pageNumber;
            if(Int32.TryParse(pageNumberString, out pageNumber))
            {
                if (pageNumber == 0)
                {
                    throw new InvalidPageRange("End range is not present"); 
                }
            }
            else
            {
                throw new InvalidPageRange("Invalid definition of range, only numbers can be in specified in a range");
            }
            return pageNumber;
        }

        private IEnumerable<Int32> getPageRange(String range)
        {
            // A negative number cannot be given this way: "-5" splits into "" and "5", and the
            // empty start fails to parse.
            var rangeParts = range.Split(new String[] { RANGE_DELIMITER }, StringSplitOptions.None);
            if (rangeParts.Length != 2)
            {
                throw new InvalidPageRange("Invalid definition of range, to many \"-\" symbols");
            }

            Int32 from;
            if (!(Int32.TryParse(rangeParts[0], out from)))
            {
                throw new InvalidPageRange("Start range was not a number");
            }

            Int32 to;
            if (!(Int32.TryParse(rangeParts[1], out to)))
            {
                throw new InvalidPageRange("End range was not a number");
            }

            if (from > to)
            {
                throw new InvalidPageRange("Start range is higher then End range!");
            }
            
            // The range is inclusive, so "3-5" gives 5-3+1 = 3 pages (3, 4 and 5), and "4-4" gives
            // just 4.
            Int32 range_length = (to - (from)) + 1;

            return Enumerable.Range(from, range_length);
        }

        private Boolean isPageRange(String pageAndPageRange)
        {
            return pageAndPageRange.Contains(RANGE_DELIMITER);
        }

        public class InvalidPageRange : Exception
        {
            public InvalidPageRange(String message) : base(message)
            {
                
            }
        }
    }
}
