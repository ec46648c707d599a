/*
 * Detects and strips characters that XML cannot carry from strings, and applies that cleanup in
 * place to XDocument trees and to the string columns of DataTables and DataSets. Every variant
 * relies on one compiled regular expression. Documents are walked recursively from the root, and
 * tables row by row.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Xml.Linq;


namespace Renraro.Extensions.Xml
{
    /// <summary>
    /// Summary description for XmlExtensions.
    /// </summary>
    public static class XmlExtensions
    {
        private static readonly Regex REMOVEDINVALIDXMLCHARACTERS =
            new Regex("[^\\x09\\x0A\\x0D\\x20-\\uD7FF\\uE000-\\uFFFD\\u10000-\\u10FFFF]", RegexOptions.Compiled);        
        //Characters to be removed: Anything below 0x20 except 0x9 0xA 0xD. Also 0xFFFE and 0xFFFF and 0xD800 to 0xDFFF


        public static bool HasInvalidXmlCharacters(this string text)
        {
            // Null, empty or whitespace-only text reports no invalid characters.
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            return REMOVEDINVALIDXMLCHARACTERS.IsMatch(text);
        }

        public static string RemoveInvalidXmlCharacters(this string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                // Null and whitespace-only input comes back unchanged, so null never becomes an
                // empty string.
                return text;
            }

            return REMOVEDINVALIDXMLCHARACTERS.Replace(text, "");
        }

        public static void RemoveInvalidXmlCharacters(this DataSet dataSet)
        {
            foreach (DataTable table in dataSet.Tables)
            {
                table.RemoveInvalidXmlCharacters();
            }
        }

        public static void RemoveInvalidXmlCharacters(this XDocument xDocument)
        {
            removeInvalidXmlCharacters(xDocument.Root);
        }

        private static void removeInvalidXmlCharacters(XElement xElement)
        {
            // Only leaf elements have Value rewritten, because setting Value on an element with
            // children would replace those children with text; attributes are cleaned at every
            // level.
            if (!xElement.HasElements)
            {
                xElement.Value = xElement.Value.RemoveInvalidXmlCharacters();
            }

            foreach (var attribute in xElement.Attributes())
            {
                attribute.Value = attribute.Value.RemoveInvalidXmlCharacters();
            }

            foreach (var xElement1 in xElement.Elements())
            {
                removeInvalidXmlCharacters(xElement1);
            }
        }

        public static void RemoveInvalidXmlCharacters(this DataTable dataTable)
        {
            foreach (DataRow dataRow in dataTable.Rows)
            {
                // Reading a deleted row's current values throws DeletedRowInaccessibleException,
                // so such rows are skipped.
                if (dataRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                foreach (DataColumn dataColumn in dataTable.Columns)
                {
                    if (dataColumn.DataType == typeof(string))
                    {
                        object o = dataRow[dataColumn];
                        // DBNull values fail the string test and are left alone; a cell is written
                        // only when its text would change.
                        if (o != null && o is string)
                        {
                            string s = o as string;
                            if (s.HasInvalidXmlCharacters())
                            {
                                dataRow[dataColumn] = s.RemoveInvalidXmlCharacters();
                            }
                        }
                    }
                }
            }

            // AcceptChanges commits every pending change in the table, including edits and
            // deletions made before this call, not just this cleanup.
            dataTable.AcceptChanges();
        }
    }
}
