/*
 * Builds a delimited, optionally quoted list of values in one StringBuilder and can read that text
 * back out as integers, strings or a one-column DataTable. The input can be integer, string or
 * object arrays, a column of an IList (read through PAnyRowList), a DataTable or a DataView. Each
 * constructor calls one From overload, and each From overload clears the buffer and rewrites it.
 * The From overloads also store the separator and quote they used (the integer overloads store
 * only the separator), so that ToList, ToIntArray and Clone later parse with the same characters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Renraro.Data;

namespace Renraro.Collections
{
    //*************************************************************************
    public class StringList
    {
        /// <summary>
        /// Defaults used by the overloads that take no separator or quote; the instance fields
        /// below start with the same values.
        /// </summary>
        private const Char SEPARATOR = ',';
        private const Char QUOTE = '\'';
        /// <summary>
        /// Holds the whole formatted list; ToString returns it as is, and every From overload
        /// resets its Length to 0 before writing.
        /// </summary>
        private StringBuilder SBL;

        //*************************************************************************
        public override String ToString()
        {
            return this.SBL.ToString();
        }

        /// <summary>
        /// Remembered so that parsing and Clone use the characters the text was built with; a quote
        /// of '\0' means values were written without quotes.
        /// </summary>
        private Char separator = ',';
        private Char quote = '\'';

        //*************************************************************************
        public StringList()
        {
            this.SBL = new StringBuilder();
        }

        //*************************************************************************
        public StringList(String stringListFormattedString)
            : this(stringListFormattedString, ',', '\'')
        {
        }

        //*************************************************************************
        public StringList(String stringListFormattedString, Char separator, Char quote)
        {
            // Takes the given text as already formatted and does not check it; separator and quote
            // only describe how it should be parsed later.
            this.SBL = new StringBuilder(stringListFormattedString);
            this.separator = separator;
            this.quote = quote;
        }


        //*************************************************************************
        public StringList(Int32[] values)
            : this()
        {
            this.From(values);
        }

        //*************************************************************************
        public StringList(Int32[] values, Char separator)
            : this()
        {
            this.From(values, separator);
        }

        //*************************************************************************
        public StringList(String[] values)
            : this()
        {
            this.From(values);
        }

        //*************************************************************************
        public StringList(String[] values, Char separator, Char quote)
            : this()
        {
            this.From(values, separator, quote);
        }

        //*************************************************************************
        public StringList(Object[] values, Char separator, Char quote)
            : this()
        {
            this.From(values, separator, quote);
        }

        //*************************************************************************
        public StringList(IList iList, String columnName)
            : this()
        {
            this.From(iList, columnName);
        }

        //*************************************************************************
        public StringList(IList iList, String columnName, Char separator)
            : this()
        {
            this.From(iList, columnName, separator);
        }

        //*************************************************************************
        public StringList(IList iList, String columnName, Char separator, Char quote)
            : this()
        {
            this.From(iList, columnName, separator, quote);
        }

        //*************************************************************************
        public StringList(DataTable table, String columnName)
            : this()
        {
            this.From(table, columnName);
        }

        //*************************************************************************
        public StringList(DataTable table, String columnName, Char separator)
            : this()
        {
            this.From(table, columnName, separator);
        }

        //*************************************************************************
        public StringList(DataTable table, String columnName, Char separator, Char quote)
            : this()
        {
            this.From(table, columnName, separator, quote);
        }

        //*************************************************************************
        public StringList(DataView view, String columnName)
            : this()
        {
            this.From(view, columnName);
        }

        //*************************************************************************
        public StringList(DataView view, String columnName, Char separator)
            : this()
        {
            this.From(view, columnName, separator);
        }

        //*************************************************************************
        public StringList(DataView view, String columnName, Char separator, Char quote)
            : this()
        {
            this.From(view, columnName, separator, quote);
        }


        //*************************************************************************
        public StringList From(Int32[] values)
        {
            // Joins with the default comma; the integer overloads never write quotes.
            this.From(values, StringList.SEPARATOR);

            return this;
        }

        // We make a variant which has the valuelist as the first argument since it will fit most cases
        //*************************************************************************
        public StringList From(Int32[] values, Char separator)
        {
            // Only the separator is stored here; the quote field keeps whatever value it had
            // before.
            this.separator = separator;

            // Clearing first makes From a full replacement, so calling it twice on one instance
            // does not concatenate the two lists.
            this.SBL.Length = 0;

            if (values.Length > 0)
            {
                // Capacity is only a size hint of about seven characters per value, for example 3
                // values reserve 21; the builder still grows if the numbers are longer.
                this.SBL.EnsureCapacity(values.Length * 7);
                // The first value is written before the loop so that the separator goes only
                // between items: [4, 15, 9] gives "4,15,9", and an empty array leaves the text
                // empty.
                this.SBL.Append(values[0]);
                for (Int32 i = 1; i < values.Length; i++)
                {
                    this.SBL.Append(separator);
                    this.SBL.Append(values[i]);
                }
            }

            return this;
        }

        //*************************************************************************
        public StringList From(String[] values)
        {
            this.From(values, StringList.SEPARATOR, StringList.QUOTE);

            return this;
        }

        // We make a variant which has the valuelist as the first argument since it will fit most cases
        //*************************************************************************
        public StringList From(String[] values, Char separator, Char quote)
        {
            // Array covariance lets the string array be passed as an object array to the shared
            // writer.
            object[] vs = values;
            this.fromObjects(vs, separator, quote);

            return this;
        }

        // We make a variant which has the valuelist as the first argument since it will fit most cases
        //*************************************************************************
        public StringList From(Object[] values, Char separator, Char quote)
        {
            this.fromObjects(values, separator, quote);

            return this;
        }

        // We make a local variant which does the work for all the external functions above - and now by using separate types
        // we still don't get extra boxing values
        //*************************************************************************
        private void fromObjects(Object[] values, Char separator, Char quote)
        {
            this.separator = separator;
            this.quote = quote;

            this.SBL.Length = 0;

            if (values.Length > 0)
            {
                // A quote of '\0' selects the plain branch, where each value is written through
                // its ToString with no quoting or escaping.
                if (quote == 0)
                {
                    this.SBL.EnsureCapacity(values.Length * 7);
                    this.SBL.Append(values[0]);
                    for (Int32 i = 1; i < values.Length; i++)
                    {
                        this.SBL.Append(separator);
                        this.SBL.Append(values[i]);
                    }
                }
                else
                {
                    // Only the runtime type of the first element decides whether every element is
                    // escaped, so the array is treated as all strings or all non-strings.
                    Boolean isString = values[0].GetType() == typeof(String);
                    // Nine characters per value leaves room for the two quote characters on top of
                    // the plain estimate.
                    this.SBL.EnsureCapacity(values.Length * 9);
                    this.SBL.Append(quote);
                    // Strings have each quote character doubled before being wrapped, so ["a",
                    // "b'c"] with ',' and '\'' becomes 'a','b''c'; non-string values are wrapped
                    // in quotes without escaping.
                    this.SBL.Append(isString ? values[0].ToString().Replace(quote.ToString(), quote.ToString() + quote.ToString()) : values[0]);
                    this.SBL.Append(quote);
                    for (Int32 i = 1; i < values.Length; i++)
                    {
                        this.SBL.Append(separator);
                        this.SBL.Append(quote);
                        this.SBL.Append(isString ? values[i].ToString().Replace(quote.ToString(), quote.ToString() + quote.ToString()) : values[i]);
                        this.SBL.Append(quote);
                    }
                }
            }
        }



        //*************************************************************************
        public StringList From(IList iList, String columnName)
        {
            // The list is wrapped in PAnyRowList so that rows and the named column can be reached
            // by index in the shared writer below.
            PAnyRowList list = new PAnyRowList((Object)iList);
            return this.from(list, columnName);
        }

        // We make a variant which has the valuelist as the first argument since it will fit most cases
        //*************************************************************************
        public StringList From(IList iList, String columnName, Char separator)
        {
            PAnyRowList list = new PAnyRowList((Object)iList);
            return this.from(list, columnName, separator);
        }

        // We make full control function
        //*************************************************************************
        public StringList From(IList iList, String columnName, Char separator, Char quote)
        {
            PAnyRowList list = new PAnyRowList((Object)iList);
            return this.from(list, columnName, separator, quote);
        }


        //*************************************************************************
        private StringList from(PAnyRowList list, String columnName)
        {
            return this.from(list, columnName, StringList.SEPARATOR);
        }

        // We make a variant which has the valuelist as the first argument since it will fit most cases
        //*************************************************************************
        private StringList from(PAnyRowList list, String columnName, Char separator)
        {
            // Chooses the quote from the column's property type: value-type columns are written
            // bare, and other columns, such as strings, are quoted.
            if (list.Count > 0)
            {
                PAnyColumn col = list[0].GetColumn(columnName);
                if (col.PropertyType.IsValueType)
                {
                    this.from(list, columnName, separator, '\0');
                }
                else
                {
                    this.from(list, columnName, separator, StringList.QUOTE);
                }
            }
            else
            {
                // With no rows nothing is written; the default quote is only recorded for later
                // parsing.
                this.from(list, columnName, separator, StringList.QUOTE);
            }

            return this;
        }

        // We make a local variant which does the work for all the external functions above - and now by using separate types
        // we still don't get extra boxing values
        //*************************************************************************
        private StringList from(PAnyRowList list, String columnName, Char separator, Char quote)
        {
            this.separator = separator;
            this.quote = quote;

            this.SBL.Length = 0;

            if (list.Count > 0)
            {
                // The column is looked up once on the first row and the same column object is used
                // to read every row.
                PAnyColumn col = list[0].GetColumn(columnName);

                if (quote == 0)
                {
                    this.SBL.EnsureCapacity(list.Count * 7);
                    for (Int32 i = 0; i < list.Count; i++)
                    {
                        // The separator goes before each item after the first, so n rows give n-1
                        // separators.
                        if (i > 0)
                        {
                            this.SBL.Append(separator);
                        }

                        this.SBL.Append(list[i][col]);
                    }
                }
                else
                {
                    // Escaping depends on the column's declared type, not on each value, so all
                    // rows get the same treatment.
                    Boolean isString = col.PropertyType == typeof(String);
                    this.SBL.EnsureCapacity(list.Count * 9);
                    for (Int32 i = 0; i < list.Count; i++)
                    {
                        if (i > 0)
                        {
                            this.SBL.Append(separator);
                        }

                        this.SBL.Append(quote);
                        // Doubles embedded quote characters in string values, so that a parser
                        // that knows the quote can find the end of each field.
                        this.SBL.Append(isString ? list[i][col].ToString().Replace(quote.ToString(), quote.ToString() + quote.ToString()) : list[i][col]);
                        this.SBL.Append(quote);
                    }
                }
            }

            return this;
        }


        //*************************************************************************
        public StringList From(DataTable table, String columnName)
        {
            return this.From(table, columnName, StringList.SEPARATOR);
        }

        // We make a variant which has the valuelist as the first argument since it will fit most cases
        //*************************************************************************
        public StringList From(DataTable table, String columnName, Char separator)
        {
            // A column that holds a value type is written without quotes; any other column type is
            // written with the default quote.
            DataColumn col = table.Columns[columnName];

            if (col.DataType.IsValueType)
            {
                return this.From(table, columnName, separator, '\0');
            }

            return this.From(table, columnName, separator, StringList.QUOTE);
        }

        // We make full control function
        //*************************************************************************
        public StringList From(DataTable table, String columnName, Char separator, Char quote)
        {
            this.separator = separator;
            this.quote = quote;

            this.SBL.Length = 0;

            if (table.Rows.Count > 0)
            {
                DataColumn col = table.Columns[columnName];

                if (quote == 0)
                {
                    this.SBL.EnsureCapacity(table.Rows.Count * 7);
                    for (Int32 i = 0; i < table.Rows.Count; i++)
                    {
                        // Rows marked deleted are skipped because their current values cannot be
                        // read.
                        if ((table.Rows[i].RowState & DataRowState.Deleted) > 0)
                        {
                            continue;
                        }

                        // The buffer length decides about the separator instead of the loop index,
                        // because skipped deleted rows mean the first value written may not come
                        // from row 0.
                        if (this.SBL.Length > 0)
                        {
                            this.SBL.Append(separator);
                        }

                        this.SBL.Append(table.Rows[i][col]);
                    }
                }
                else
                {
                    // The column's DataType decides escaping for every row, the same way as the
                    // list overload.
                    Boolean isString = col.DataType == typeof(String);
                    this.SBL.EnsureCapacity(table.Rows.Count * 9);

                    for (Int32 i = 0; i < table.Rows.Count; i++)
                    {
                        if ((table.Rows[i].RowState & DataRowState.Deleted) > 0)
                        {
                            continue;
                        }

                        if (this.SBL.Length > 0)
                        {
                            this.SBL.Append(separator);
                        }

                        this.SBL.Append(quote);
                        this.SBL.Append(isString ? table.Rows[i][col].ToString().Replace(quote.ToString(), quote.ToString() + quote.ToString()) : table.Rows[i][col]);
                        this.SBL.Append(quote);
                    }
                }
            }

            return this;
        }


        //*************************************************************************
        public StringList From(DataView view, String columnName)
        {
            return this.From(view, columnName, StringList.SEPARATOR);
        }

        // We make a variant which has the valuelist as the first argument since it will fit most cases
        //*************************************************************************
        public StringList From(DataView view, String columnName, Char separator)
        {
            // The column is resolved through the view's underlying table, since the view itself
            // has no column collection.
            DataColumn col = view.Table.Columns[columnName];

            if (col.DataType.IsValueType)
            {
                return this.From(view, columnName, separator, '\0');
            }

            return this.From(view, columnName, separator, StringList.QUOTE);
        }

        // We make full control function
        //*************************************************************************
        public StringList From(DataView view, String columnName, Char separator, Char quote)
        {
            this.separator = separator;
            this.quote = quote;

            this.SBL.Length = 0;

            if (view.Count > 0)
            {
                DataColumn col = view.Table.Columns[columnName];

                if (quote == 0)
                {
                    this.SBL.EnsureCapacity(view.Count * 7);
                    // Walks only the rows the view currently exposes, in the view's order, so its
                    // filter and sort shape the result.
                    for (Int32 i = 0; i < view.Count; i++)
                    {
                        if (i > 0)
                        {
                            this.SBL.Append(separator);
                        }

                        // Each DataRowView is turned back into its DataRow to read the column by
                        // DataColumn.
                        this.SBL.Append(view[i].Row[col]);
                    }
                }
                else
                {
                    Boolean isString = col.DataType == typeof(String);
                    this.SBL.EnsureCapacity(view.Count * 9);
                    for (Int32 i = 0; i < view.Count; i++)
                    {
                        if (i > 0)
                        {
                            this.SBL.Append(separator);
                        }

                        this.SBL.Append(quote);
                        this.SBL.Append(isString ? view[i].Row[col].ToString().Replace(quote.ToString(), quote.ToString() + quote.ToString()) : view[i].Row[col]);
                        this.SBL.Append(quote);
                    }
                }
            }

            return this;
        }

        //*************************************************************************
        public Int32[] ToIntArray()
        {
            // Parses with the stored separator; it fails on quoted text, because Int32.Parse
            // cannot read a field such as '5'.
            return StringList.ToIntArray(this.SBL.ToString(), this.separator);
        }

        //*************************************************************************
        public List<String> ToList()
        {
            // The stored separator and quote are passed on, so the text is split with the
            // characters it was built with.
            return Renraro.Utils.Parse.Split(this.SBL.ToString(), this.separator, this.quote);
        }

        //*************************************************************************
        public ArrayList ToArrayList()
        {
            return new ArrayList(this.ToList());
        }

        //*************************************************************************
        public String[] ToStringArray()
        {
            // Every element comes from a List<String>, so the typed copy into a String array
            // works.
            return (String[])this.ToArrayList().ToArray(typeof(String));
        }

        //*************************************************************************
        public Object[] ToObjectArray()
        {
            // The elements stay strings even if the list was built from numbers, because parsing
            // goes through ToList.
            return (Object[])this.ToArrayList().ToArray(typeof(Object));
        }

        //*************************************************************************
        public DataTable ToDataTable(String columnName)
        {
            // Values come back from text, so their runtime type is String and the new column is a
            // string column.
            Object[] values = this.ToObjectArray();
            DataTable table = new DataTable();

            // An empty list gives a table with no columns and no rows, so callers cannot expect
            // columnName to exist in that case.
            if (values.Length > 0)
            {
                // The column type is taken from the first value and applies to all rows added
                // after it.
                table.Columns.Add(columnName, values[0].GetType());

                foreach (Object value in values)
                {
                    table.Rows.Add(new Object[] { value });
                }
            }

            return table;
        }

        //*************************************************************************
        public StringList Clone()
        {
            // Copies the current text and both formatting characters, so later From calls on
            // either instance do not affect the other.
            return new StringList(this.SBL.ToString(), this.separator, this.quote);
        }


        //*************************************************************************
        public static Int32[] ToIntArray(String stringList, Char separator)
        {
            // An empty string gives an empty array rather than one empty field that Int32.Parse
            // would reject.
            if (stringList.Length == 0)
            {
                return new Int32[0];
            }

            // The array is sized as the count from Parse.Count plus one, one slot for each field
            // the loop reads.
            Int32[] values = new Int32[Renraro.Utils.Parse.Count(stringList, separator) + 1];

            Int32 start = 0;
            Int32 end = 0;
            for (Int32 i = 0; i < values.Length; i++)
            {
                // Each pass finds the next separator after start; when there is none, the field
                // runs to the end of the string. For "4,15,9" the fields are [0,1), [2,4) and
                // [5,7), giving 4, 15 and 9.
                end = stringList.IndexOf(separator, start);
                if (end < 0)
                {
                    end = stringList.Length;
                }

                // Int32.Parse throws FormatException for an empty or non-numeric field, for
                // example one produced by two separators in a row.
                values[i] = Int32.Parse(stringList.Substring(start, end - start));
                // Start moves one past the separator just found, to the first character of the
                // next field.
                start = end + 1;
            }

            return values;
        }
        #region Casting options for easier usage

        //Casting options for easier usage
        public static explicit operator String(StringList stringList)
        {
            return stringList.ToString();
        }

        /// <summary>
        /// Treats the string as already formatted text, with the default comma and single quote.
        /// </summary>
        public static explicit operator StringList(String stringList)
        {
            return new StringList(stringList);
        }

        public static explicit operator ArrayList(StringList stringList)
        {
            return stringList.ToArrayList();
        }

        /// <summary>
        /// Goes through the string-array constructor, so each element is quoted and any embedded
        /// quotes are doubled.
        /// </summary>
        public static explicit operator StringList(String[] values)
        {
            return new StringList(values);
        }
        #endregion
    }
}
