/*
 * Splits a rectangle's width into named columns laid out left to right with a fixed gap between
 * them. Fixed columns keep their own width, and the other columns share what is left evenly.
 * Adding columns or changing the rectangle or the gap marks the layout stale, and the next
 * GetRectFor recomputes the shared widths before it measures. Each column rectangle spans the full
 * height and starts at the rectangle's X plus the widths and gaps of the columns added before it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Renraro.Drawing
{
    /// <summary>
    /// Summary description for ColumnSpaceAllocator.
    /// </summary>
    public class ColumnSpaceAllocator
    {
        private Rectangle rectangle;
        private int interColumnGap;
        /// <summary>
        /// Every mutator sets this and calculateRectangles clears it, so the widths are only
        /// recomputed when a rectangle is asked for.
        /// </summary>
        private bool recalculateRegions = false;

        /// <summary>
        /// Width per column name: fixed columns hold their positive width, and variable columns
        /// hold -1 until allocated, then their allocated width negated.
        /// </summary>
        private Dictionary<string, int> columns = new Dictionary<string, int>();
        /// <summary>
        /// Keeps the order of registration, which the dictionary does not guarantee, for working
        /// out each column's left edge.
        /// </summary>
        private LinkedList<string> namesInOrder = new LinkedList<string>();

        public ColumnSpaceAllocator()
        {
        }

        public ColumnSpaceAllocator(Rectangle rectangle, int interColumnGap)
        {
            this.rectangle = rectangle;
            this.interColumnGap = interColumnGap;
        }

        public Rectangle Rectangle
        {
            get { return rectangle; }
            set
            {
                rectangle = value;
                recalculateRegions = true;
            }
        }

        public int InterColumnGap
        {
            get { return interColumnGap; }
            set
            {
                interColumnGap = value;
                recalculateRegions = true;
            }
        }

        public void AddFixedColumn(int width, string columnName)
        {
            // A name that already exists makes Dictionary.Add throw before the order list is
            // touched, so the two collections stay in step.
            columns.Add(columnName, width);
            namesInOrder.AddLast(columnName);
            recalculateRegions = true;
        }

        public void AddVariableColumn(string columnName)
        {
            columns.Add(columnName, -1);
            namesInOrder.AddLast(columnName);
            recalculateRegions = true;
        }

        public void Clear()
        {
            columns.Clear();
            namesInOrder.Clear();
            recalculateRegions = true;
        }

        public Rectangle GetRectFor(string columnName)
        {
            if (recalculateRegions)
            {
                calculateRectangles();
            }

            // Math.Abs turns a variable column's negative stored width back into its size; an
            // unknown name throws KeyNotFoundException.
            var columnWidth = Math.Abs(columns[columnName]);
            var startX = 0;
            foreach (var currentColumn in namesInOrder)
            {
                if (currentColumn == columnName)
                {
                    break;
                }

                startX += Math.Abs(columns[currentColumn]) + interColumnGap;
            }

            return new Rectangle(rectangle.X + startX, rectangle.Y, columnWidth, rectangle.Height);
        }

        public Rectangle GetUnionRectFor(string[] columns)
        {
            // Rectangle.Empty marks that no column has been measured yet; an empty array returns
            // it unchanged.
            var toReturn = Rectangle.Empty;
            foreach (var column in columns)
            {
                if (toReturn == Rectangle.Empty)
                {
                    toReturn = GetRectFor(column);
                }
                else
                {
                    toReturn = Rectangle.Union(toReturn, GetRectFor(column));
                }
            }

            return toReturn;
        }


        private void calculateRectangles()
        {
            //calculate size of fixed columns and gaps.
            var occupiedSize = 0;
            var variableColumns = new List<string>();
            foreach (var column in columns)
            {
                // A width of zero or less counts as variable here, so AddFixedColumn with 0
                // behaves like AddVariableColumn.
                if (column.Value > 0)
                {
                    occupiedSize += column.Value + interColumnGap;
                }
                else
                {
                    variableColumns.Add(column.Key);
                }
            }

            var remainingWidth = rectangle.Width - occupiedSize;
            // Example: width 100, gap 4, fixed widths 20 and 30, two variable columns gives 100 −
            // 58 − 4 = 38, so 19 each; at width 101 the odd pixel goes to the first variable
            // column visited.
            remainingWidth -= (variableColumns.Count - 1) * interColumnGap;
            // When no width remains, variable columns keep their earlier stored width, which is -1
            // (width 1) if they were never allocated.
            if (remainingWidth > 0 && variableColumns.Count > 0)
            {
                int sizePerColumn = remainingWidth / variableColumns.Count;
                var extrasLeft = remainingWidth % variableColumns.Count;
                foreach (var column in variableColumns)
                {
                    int extraAlloc = sizePerColumn;
                    if (extrasLeft > 0)
                    {
                        extraAlloc++;
                        extrasLeft--;
                    }

                    //We set it as negative to indicate it is variable.
                    columns[column] = -extraAlloc;
                }
            }

            recalculateRegions = false;
        }
    }
}
