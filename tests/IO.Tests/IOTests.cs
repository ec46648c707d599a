/*
 * These tests cover the spreadsheet, CSV and fixed-width readers and writers. They round-trip a
 * table through xlsx, fill an xlsx template's placeholders, and select data by context strings
 * across sheets and columns. They also parse quoted CSV fields and write fixed-width lines back.
 * Most tests export to a MemoryStream and rewind it to position 0 before reading, because the
 * readers start from the stream's current position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using Renraro.IO;
using Xunit;

namespace Renraro.Tests
{
    public class IOTests
    {
        [Theory]
        [InlineData("sheet.xlsx")]
        public void ExcelExportThenImportGivesTheTableBack(string fileName)
        {
            var table = new DataTable("Items");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Price", typeof(double));
            table.Columns.Add("Since", typeof(DateTime));
            // A leading apostrophe must come back as part of the text, and both a date with a time
            // and a bare date must keep their values.
            table.Rows.Add("'quoted", 2.5, new DateTime(2024, 3, 1, 12, 30, 0));
            table.Rows.Add("Bolt", 7.0, new DateTime(1999, 12, 31));

            var stream = new MemoryStream();
            PExcel.ExportByFileFormat(table, fileName, stream);
            stream.Position = 0;
            DataTable read = PExcel.Import(null, null, stream);

            // The import must restore the table name and the column types, not just the cell text.
            Assert.Equal("Items", read.TableName);
            Assert.Equal(new[] { typeof(string), typeof(double), typeof(DateTime) },
                new[] { read.Columns[0].DataType, read.Columns[1].DataType, read.Columns[2].DataType });
            Assert.Equal(table.Rows[0].ItemArray, read.Rows[0].ItemArray);
            Assert.Equal(table.Rows[1].ItemArray, read.Rows[1].ItemArray);
        }

        /// <summary>
        /// The template has "Total" in row 4, and two data rows fill rows 3 and 4. With "I",
        /// "Total" is expected at row 5, so rows are inserted; with "O", row 5 is expected empty,
        /// so the data overwrote "Total".
        /// </summary>
        [Theory]
        [InlineData("1//I/D", "Total", false)]
        [InlineData("1//O/D", null, false)]
        [InlineData("1//I/D", "Total", true)]
        public void ExcelExportIntoTemplateFillsPlaceholders(string context, string belowData, bool inlineStrings)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string template = Path.Combine(dir, "template.xlsx"), output = Path.Combine(dir, "out.xlsx");
            var templateBook = PExcelFactory.CreateWorkbook();
            var sheet = templateBook.Worksheets.Add();
            // "{=Title}" is filled from the value dictionary, and "{Name}" marks where the Name
            // column's rows start.
            sheet.Cells[1, 1].Value = "{=Title}";
            sheet.Cells[3, 2].Value = "{Name}";
            sheet.Cells[4, 2].Value = "Total";
            using (var fs = File.Create(template))
                templateBook.SaveAs(fs, NativeExcel.XlFileFormat.xlOpenXMLWorkbook);
            // The third case rewrites the saved template so its cells hold inline strings instead
            // of shared-string references, so placeholders must be found in both forms.
            if (inlineStrings)
                using (var zip = new ZipArchive(File.Open(template, FileMode.Open), ZipArchiveMode.Update))
                using (var entry = zip.GetEntry("xl/worksheets/sheet1.xml").Open())
                {
                    // The shared strings 0, 1, 2 become inline strings in the cells.
                    string xml = new StreamReader(entry).ReadToEnd(), texts = "{=Title}|{Name}|Total";
                    // The entry is truncated before rewriting, so no old bytes remain after the
                    // new XML.
                    entry.SetLength(0);
                    using (var w = new StreamWriter(entry))
                        w.Write(Regex.Replace(xml, "t=\"s\"><v>(\\d)</v>", m => "t=\"inlineStr\"><is><t>" + texts.Split('|')[int.Parse(m.Groups[1].Value)] + "</t></is>"));
                }
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Rows.Add("Ann");
            table.Rows.Add("Bob");

            PExcel2.Export(output, table, context, template, new Dictionary<string, object> { { "Title", "Stock" } });

            var result = PExcelFactory.GetWorksheet(output);
            Assert.Equal("Stock", result.Cells[1, 1].Value);
            Assert.Equal("Ann", result.Cells[3, 2].Value);
            Assert.Equal("Bob", result.Cells[4, 2].Value);
            Assert.Equal(belowData, result.Cells[5, 2].Value);
        }

        [Fact]
        public void ExcelSelectReadsEveryRowOfATableThatStartsBelowRow1()
        {
            var table = new DataTable("Data");
            table.Columns.Add("Name");
            table.Rows.Add("Nut");
            table.Rows.Add("Bolt");
            table.Rows.Add("Washer");
            var stream = new MemoryStream();
            // The table is written starting at B2, not at row 1, and selecting column B must still
            // return all three rows in order.
            PExcel2.Export(stream, table, "Data/B2/I/D", "", null);
            stream.Position = 0;

            DataTable read = PExcel2.Select(stream, "Data/B:B/1/0");
            Assert.Equal(3, read.Rows.Count);
            Assert.Equal("Washer", read.Rows[2][0]);
        }

        [Fact]
        public void CsvKeepsQuotedSeparatorInsideTheField()
        {
            // The first data row has a comma inside quotes and two empty quoted fields; the empty
            // fields must come back as null, and Price must parse as a double, with "7" read as
            // 7.0.
            string csv = "Name,Note,Price,City\r\n\"Smith, John\",\"\",2.5,\"\"\r\nBolt,x,7,Aarhus\r\n";
            DataTable read = PCsv.Select(new MemoryStream(Encoding.UTF8.GetBytes(csv)), "1/,/\"/.", "");

            Assert.Equal(4, read.Columns.Count);
            Assert.Equal("Smith, John", read.Rows[0]["Name"]);
            Assert.True(read.Rows[0].IsNull("Note") && read.Rows[0].IsNull("City"));
            Assert.Equal(2.5, read.Rows[0]["Price"]);
            Assert.Equal(7.0, read.Rows[1]["Price"]);
        }

        /// <summary>
        /// The workbook is saved as xlsx into memory and rewound, so a built-in-memory book can be
        /// read through the same Select path.
        /// </summary>
        private static DataTable select(NativeExcel.IWorkbook book, string context)
        {
            var stream = new MemoryStream();
            book.SaveAs(stream, NativeExcel.XlFileFormat.xlOpenXMLWorkbook);
            stream.Position = 0;
            return PExcel2.Select(stream, context);
        }

        [Fact]
        public void ExcelSelectMergesSheetsWhoseSameColumnHoldsNumbersAndText()
        {
            // Column A holds numbers on S1 and text on S2, so the merged column must accept both;
            // the text row comes last.
            var book = PExcelFactory.CreateWorkbook();
            var first = book.Worksheets.Add(); first.Name = "S1";
            first.Cells[1, 1].Value = "Code"; first.Cells[2, 1].Value = 5; first.Cells[3, 1].Value = 7;
            var second = book.Worksheets.Add(); second.Name = "S2";
            second.Cells[1, 1].Value = "Code"; second.Cells[2, 1].Value = "A-12";
            DataTable read = select(book, "S1,S2/A:A/0/0");

            Assert.Equal(3, read.Rows.Count);
            Assert.Equal("A-12", read.Rows[2]["Code"]);
        }

        [Fact]
        public void ExcelExportRightKeepsARowWithAnEmptyFirstValue()
        {
            var table = new DataTable("Data");
            table.Columns.Add("Name"); table.Columns.Add("Qty", typeof(int));
            table.Rows.Add("Bolt", 7);
            table.Rows.Add("", 3);
            var stream = new MemoryStream();

            PExcel2.Export(stream, table, "Data/A1/I/R", "", null);

            stream.Position = 0;
            // The assertion expects the second row's Qty (3) at row 2, column 3, so with "R" each
            // table row lands in its own column. The row with an empty Name must still be written.
            Assert.Equal(3.0, Convert.ToDouble(PExcelFactory.GetWorksheet(stream).Cells[2, 3].Value));
        }

        [Fact]
        public void ExcelSelectOfOneColumnWithABlankHeaderKeepsItsValues()
        {
            var book = PExcelFactory.CreateWorkbook();
            var sheet = book.Worksheets.Add(); sheet.Name = "Data";
            // Row 1 is left empty, so the column has no header text, yet both values below it must
            // be read.
            sheet.Cells[2, 2].Value = "Nut"; sheet.Cells[3, 2].Value = "Bolt";
            DataTable read = select(book, "Data/B:B/0/0");

            Assert.Equal(new object[] { "Nut", "Bolt" }, new[] { read.Rows[0][0], read.Rows[1][0] });
        }

        [Fact]
        public void FixedWidthWritesBackTheLinesItRead()
        {
            string text = "Name Qty Note" + Environment.NewLine + "Bolt 7   long text";
            DataTable read = PFixedWidth.Select(new MemoryStream(Encoding.UTF8.GetBytes(text)), "5,9/1");
            var written = new MemoryStream();

            // Writing with the same context must give back the exact text, apart from a leading
            // byte-order mark the writer may add.
            PFixedWidth.Write(read, written, "5,9/1");

            Assert.Equal(text, Encoding.UTF8.GetString(written.ToArray()).TrimStart('\uFEFF'));
            // a line whose trailing spaces were stripped
            read = PFixedWidth.Select(new MemoryStream(Encoding.UTF8.GetBytes(text + Environment.NewLine + "Nut")), "5,9/1");
            // A short line that ends before the later columns gives DBNull for those fields, not
            // empty strings.
            Assert.Equal(new object[] { "Nut", DBNull.Value, DBNull.Value }, read.Rows[1].ItemArray);
        }
    }
}
