/*
 * Tests that the Excel converter fills a document's master fields and table rows from workbook
 * cells, parsing dates, money, flags, choices and text by type. WriteWorkbook builds a minimal
 * .xlsx by hand, as a zip of Open XML parts, from a map of cell references to values. Convert
 * builds a template of typed fields and one table and turns it into the Excel-mapped document type
 * through serialization. It maps every field to a cell, sets culture and decimal delimiter, runs
 * the conversion and returns the filled DataSet. The thread culture is restored and the workbook
 * deleted whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using System.Threading;
using BELRETOR.ExcelIntegration;
using BELRETOR.Forms;
using BELRETOR.Forms.Data;
using BELRETOR.TaxPayer.ServicesHelper.UpdateServiceReference;
using Xunit;
using Converter = BELRETOR.ExcelToDocument.ExcelToDocument;

namespace BELRETOR.Tests
{
    public class ExcelToDocumentTests
    {
        // Writes an .xlsx with one sheet "Data" holding the given cells (string, double or bool).
        internal static string WriteWorkbook(Dictionary<string, object> cells)
        {
            // A GUID in the name gives every call its own file, so tests that build workbooks at
            // the same time never share one.
            string path = Path.Combine(Path.GetTempPath(), "excel-" + Guid.NewGuid().ToString("N") + ".xlsx");
            const string main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main", rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            StringBuilder sheet = new StringBuilder("<worksheet xmlns=\"" + main + "\"><sheetData>");
            // Cells are grouped into rows by the digits of their reference, so "B12" goes to row
            // 12. Rows are written in ascending order.
            foreach (var row in cells.GroupBy(c => int.Parse(new string(c.Key.Where(char.IsDigit).ToArray()))).OrderBy(g => g.Key))
            {
                sheet.AppendFormat("<row r=\"{0}\">", row.Key);
                // Within a row only the column letters differ, so ordering by length first puts
                // "B10" before "AA10", and equal lengths then sort alphabetically.
                foreach (var cell in row.OrderBy(c => c.Key.Length).ThenBy(c => c.Key))
                    sheet.Append(cell.Value is string ? string.Format("<c r=\"{0}\" t=\"inlineStr\"><is><t xml:space=\"preserve\">{1}</t></is></c>", cell.Key, SecurityElement.Escape((string)cell.Value))
                        : cell.Value is bool ? string.Format("<c r=\"{0}\" t=\"b\"><v>{1}</v></c>", cell.Key, (bool)cell.Value ? 1 : 0)
                        : string.Format(CultureInfo.InvariantCulture, "<c r=\"{0}\"><v>{1}</v></c>", cell.Key, cell.Value));
                sheet.Append("</row>");
            }
            // These are the five parts a minimal package needs: content types, the root
            // relationship to the workbook, the workbook listing sheet "Data" as rId1, the
            // workbook's relationship to sheet1, and the sheet itself.
            var parts = new Dictionary<string, string>
            {
                ["[Content_Types].xml"] = "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>",
                ["_rels/.rels"] = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rel + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>",
                ["xl/workbook.xml"] = "<workbook xmlns=\"" + main + "\" xmlns:r=\"" + rel + "\"><sheets><sheet name=\"Data\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>",
                ["xl/_rels/workbook.xml.rels"] = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rel + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>",
                ["xl/worksheets/sheet1.xml"] = sheet + "</sheetData></worksheet>"
            };
            // The archive's central directory is written when the ZipArchive is disposed, so the
            // file is complete only once this using block ends.
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (var part in parts)
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(part.Key).Open()))
                        writer.Write(part.Value);
            return path;
        }

        // A template with master fields of each type and a table "Rows", mapped to cells of sheet
        // "Data" (table from row 10, columns A and B), filled from the workbook in ro-RO.
        static DataSet Convert(Dictionary<string, object> cells, string cultureName = "ro-RO")
        {
            GuiDocument template = new GuiDocument();
            // Field i is later mapped to cell B(i+1): Period B1, Amount B2, Paid B3, Region B4,
            // Company B5, Signed B6, District B7. Every field gets classifier id 7, the id of the
            // one classifier passed to the converter.
            var types = new[] { ("Period", FieldType.Date), ("Amount", FieldType.Money), ("Paid", FieldType.Flag), ("Region", FieldType.Choice), ("Company", FieldType.Text), ("Signed", FieldType.Date), ("District", FieldType.Choice) };
            foreach (var (name, type) in types)
            {
                Field field = template.DataConfig.AddNewField(null);
                field.Name = name;
                field.Title = name;
                field.Type = type;
                field.LinkedClassifierId = 7;
            }
            Table table = template.DataConfig.AddNewTable();
            table.Name = table.Title = "Rows";
            foreach (var (name, type) in new[] { ("Code", FieldType.Text), ("Sum", FieldType.Number) })
            {
                Field field = template.DataConfig.AddNewField(table);
                field.Name = field.Title = name;
                field.Type = type;
            }

            // The serialize and deserialize round trip turns the GuiDocument into a Document_xl,
            // which carries the ExcelObject mappings. The loop below relies on Fields_xl keeping
            // the order of the types array.
            Document_xl doc = (Document_xl)Document_xl.Deserialize(template.Serialize(), typeof(Document_xl));
            for (int i = 0; i < types.Length; i++)
                doc.DataConfig_xl.Fields_xl[i].ExcelObject = new ExcelObject { Sheet = "Data", Cell = "B" + (i + 1) };
            Table_xl rows = doc.DataConfig_xl.Tables_xl[0];
            // The table is anchored at A10 on sheet "Data". Its fields give only a column letter,
            // so rows are read from row 10 down, with Code in column A and Sum in column B.
            rows.ExcelObject = new ExcelObject { Sheet = "Data", Cell = "A10" };
            rows.TableFields_xl[0].ExcelObject = new ExcelObject { Cell = "A" };
            rows.TableFields_xl[1].ExcelObject = new ExcelObject { Cell = "B" };

            // Each classifier row pairs key text with a value. The first test expects the cell
            // text "Chişinău" to give "0100", the value of the key containing it.
            DataTable data = new DataTable();
            data.Columns.Add("Key", typeof(string));
            data.Columns.Add("Value", typeof(string));
            data.Rows.Add("01 - mun. Bălţi", "0300");
            data.Rows.Add("02 - mun. Chişinău", "0100");
            var classifiers = new List<Classifier> { new Classifier { ClassifierId = 7, ClassifierData = data } };

            string path = WriteWorkbook(cells);
            // The thread culture is kept so the finally block can restore it; Convert changes it
            // for the conversion.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Both the thread and the converter get the culture, while the decimal delimiter
                // is always "," whatever cultureName is. These converter settings stay set after
                // the call.
                Thread.CurrentThread.CurrentCulture = Converter.CurrentCulture = new CultureInfo(cultureName);
                Converter.DecimalDelimiter = ",";
                Converter.ConvertFromExcel(doc, path, classifiers);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                File.Delete(path);
            }
            // DocumentData holds a "Fields" table with the single master row and one table per
            // template table, here "Rows".
            return doc.DocumentData;
        }

        [Fact]
        public void FieldsAndTableRowsComeFromTheirCells()
        {
            // Input uses a dd.MM.yyyy date, money with a space thousands separator and a currency
            // suffix, padded text, and table rows 10 to 12, with row 13 empty before A14.
            DataSet data = Convert(new Dictionary<string, object>
            {
                ["B1"] = "31.12.2023", ["B2"] = "1 234,50 lei", ["B3"] = true, ["B4"] = "Chişinău", ["B5"] = "  SRL Test  ",
                ["A10"] = "R1", ["B10"] = 10.5, ["A11"] = "R2", ["A12"] = "R3", ["B12"] = "-7", ["A14"] = "after the gap"
            });

            DataRow master = data.Tables["Fields"].Rows.Cast<DataRow>().Single();
            Assert.Equal(new DateTime(2023, 12, 31), master["Period"]);
            // "1 234,50 lei" gives 1234.5: the space and the suffix are dropped and "," is read as
            // the decimal delimiter.
            Assert.Equal(1234.5, master["Amount"]);
            Assert.Equal(true, master["Paid"]);
            // The Choice field stores the classifier value "0100", not the cell text "Chişinău".
            Assert.Equal("0100", master["Region"]);
            // The Text field comes back trimmed, without the surrounding spaces.
            Assert.Equal("SRL Test", master["Company"]);
            DataRow[] rows = data.Tables["Rows"].Rows.Cast<DataRow>().ToArray();
            // Reading the table stops at the empty row 13, so "after the gap" in A14 never becomes
            // a row.
            Assert.Equal(new object[] { "R1", "R2", "R3" }, rows.Select(r => r["Code"]));
            // The missing B11 gives 0 for the Number column, and the string "-7" in B12 parses to
            // -7.
            Assert.Equal(new object[] { 10.5, 0d, -7d }, rows.Select(r => r["Sum"]));
            // With en-US the delimiter is still ",", so the same text still gives 1234.5.
            Assert.Equal(1234.5, Convert(new Dictionary<string, object> { ["B2"] = "1 234,50 lei" }, "en-US").Tables["Fields"].Rows[0]["Amount"]);
        }

        [Fact]
        public void UnparsableDateAndEmptyChoiceGiveNoValue()
        {
            // B3 is empty, B6 holds an impossible date (month 13), B7 holds only a space, and A10
            // is absent.
            DataSet data = Convert(new Dictionary<string, object> { ["B3"] = "", ["B5"] = "Text", ["B6"] = "32.13.2023", ["B7"] = " " });

            DataRow master = data.Tables["Fields"].Rows[0];
            // An unparsable date leaves the field DBNull instead of failing the conversion.
            Assert.Equal(DBNull.Value, master["Signed"]);
            Assert.Equal(DBNull.Value, master["District"]);
            // An empty Flag cell gives false, not DBNull.
            Assert.Equal(false, master["Paid"]);
            Assert.Equal("Text", master["Company"]);
            // With A10 empty the first table row already ends the table, so no rows are added.
            Assert.Equal(0, data.Tables["Rows"].Rows.Count);
        }
    }
}
