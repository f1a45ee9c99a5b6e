/*
 * Exercises GuiDocument, the declaration template, through one sample built by SampleDocument:
 * seven main-form fields covering each FieldType, plus a Rows table with three fields. The tests
 * check the DataSet schema generated from the configuration, the HTML form assembled from resource
 * snippets, serialization and cloning, the JavaScript that loads saved values into the page, and
 * the text conversions in Field. The HTML tests need the embedded resources unpacked to
 * ResourceAccess.Path first, and SampleDocument does this only once per process.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BELRETOR.Forms;
using BELRETOR.Forms.Data;
using BELRETOR.Resources;
using Xunit;

namespace BELRETOR.Tests
{
    /// <summary>A declaration template: a field of each type on the main form and a table of rows.</summary>
    static class SampleDocument
    {
        /// <summary>
        /// Lazy runs UploadResources at most once however many tests call UnpackResources. Its
        /// default mode is thread-safe, so tests running in parallel do not unpack twice. The bool
        /// is only a value for Lazy to hold.
        /// </summary>
        static readonly Lazy<bool> unpacked = new Lazy<bool>(() => { ResourceAccess.UploadResources(ResourceAccess.Path); return true; });

        public static void UnpackResources()
        {
            // Reading Value is what triggers the unpack on the first call.
            bool done = unpacked.Value;
        }

        public static GuiDocument Create()
        {
            GuiDocument doc = new GuiDocument();
            doc.TaxId = "TVA12";
            doc.Version = 3;
            DataConfiguration config = doc.DataConfig;
            Add(config, null, "Period", FieldType.Date, "Perioada");
            Add(config, null, "Amount", FieldType.Money, "Suma");
            // Count gets an empty title. The HTML test expects <td>Count</td>, so the field name
            // is used as the label.
            Add(config, null, "Count", FieldType.Number, "");
            Add(config, null, "Corrected", FieldType.Flag, "Corectată");
            // Region, and Country in the table, both link classifier 7, the only id that
            // Classifier accepts.
            Add(config, null, "Region", FieldType.List, "Raion").LinkedClassifierId = 7;
            Add(config, null, "Name", FieldType.Text, "Denumirea").MaxLenght = 40;
            Add(config, null, "Total", FieldType.Calculated, "Total").CalculateFormula = "Amount * 2";
            Table rows = config.AddNewTable();
            rows.Name = "Rows";
            Add(config, rows, "Code", FieldType.Text, "Cod");
            Add(config, rows, "Country", FieldType.List, "Țara").LinkedClassifierId = 7;
            Add(config, rows, "Paid", FieldType.Flag, "Achitat");
            // The schema is generated after every field and the table have been added, so
            // DocumentData covers the whole configuration.
            doc.DocumentData = doc.GenerateDataSetSchema();
            return doc;
        }

        static Field Add(DataConfiguration config, Table table, string name, FieldType type, string title)
        {
            Field field = config.AddNewField(table);
            field.Name = name;
            field.Type = type;
            field.Title = title;
            return field;
        }

        /// <summary>
        /// Classifier supplier for BuildHtmlForm. It asserts that it is asked only for id 7 and
        /// returns two code/name pairs, which the form renders as option elements.
        /// </summary>
        public static Dictionary<string, string> Classifier(short id)
        {
            Assert.Equal(7, id);
            return new Dictionary<string, string> { { "MD", "Moldova" }, { "RO", "România" } };
        }
    }

    public class TemplateTests
    {
        [Fact]
        public void DataSetSchemaHoldsKeysRelationsDisplayColumnsAndExpressions()
        {
            // Main fields go into the Fields table, which has an auto-increment ID and a byte[]
            // BarcodeData column. Money and Number both map to double. A List field gets an extra
            // string column with a _display suffix. A Calculated field's formula becomes the
            // column Expression, and Title becomes Caption.
            DataSet data = SampleDocument.Create().GenerateDataSetSchema();

            DataTable fields = data.Tables["Fields"], rows = data.Tables["Rows"];
            Assert.True(fields.Columns["ID"].AutoIncrement);
            Assert.Equal(typeof(byte[]), fields.Columns["BarcodeData"].DataType);
            Assert.Equal(typeof(DateTime), fields.Columns["Period"].DataType);
            Assert.Equal(typeof(double), fields.Columns["Amount"].DataType);
            Assert.Equal(typeof(double), fields.Columns["Count"].DataType);
            Assert.Equal(typeof(bool), fields.Columns["Corrected"].DataType);
            Assert.Equal(typeof(string), fields.Columns["Region_display"].DataType);
            Assert.Equal("Amount * 2", fields.Columns["Total"].Expression);
            Assert.Equal("Denumirea", fields.Columns["Name"].Caption);
            // Table columns keep field order with ParentID first. Country_display follows Country
            // directly.
            Assert.Equal(new[] { "ParentID", "Code", "Country", "Country_display", "Paid" }, rows.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // The relation is named after the table and joins Fields.ID to Rows.ParentID.
            DataRelation relation = data.Relations["Rows"];
            Assert.Same(fields.Columns["ID"], relation.ParentColumns.Single());
            Assert.Same(rows.Columns["ParentID"], relation.ChildColumns.Single());
        }

        [Fact]
        public void HtmlFormIsBuiltFromTheFieldSnippetsWithClassifierOptions()
        {
            SampleDocument.UnpackResources();
            GuiDocument doc = SampleDocument.Create();
            doc.DataConfig.Fields[0].Readonly = true;

            string html = doc.BuildHtmlForm(SampleDocument.Classifier);

            // Splitting on the RO option and subtracting one counts its occurrences. The count is
            // two, one for Region and one for Country, since both are filled from classifier 7.
            Assert.Equal(2, html.Split(new[] { "<option value=\"RO\">România</option>" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("<td>Perioada</td>", html);
            Assert.Contains("<td>Count</td>", html);
            Assert.Contains("display:none", html);
            // A Flag field renders as a checkbox named with a _check suffix, plus a hidden input
            // that holds the value, initially false.
            Assert.Contains("name=\"Corrected_check\"", html);
            Assert.Contains("<input type=\"hidden\" name=\"Corrected\" value=\"false\"", html);
            Assert.Contains("maxlength=\"40\"", html);
            Assert.Contains("onclick=\"AddNewRow('Rows')\"", html);
            // The table body opens with a hidden row named template, ahead of any data rows.
            Assert.Contains("<tbody id=\"Rows\"><tr name=\"template\" style=\"display: none\"><td><input type=\"text\" name=\"Code\"", html);
            // A Calculated field gets no input on the form.
            Assert.DoesNotContain("name=\"Total\"", html);
            // No snippet placeholder may be left unreplaced in the final HTML.
            Assert.DoesNotMatch(@"\{(name|value|readonly|display|maxlength|options)\}", html);
        }

        [Fact]
        public void SerializeDeserializeAndCloneKeepConfigurationHtmlAndReports()
        {
            SampleDocument.UnpackResources();
            GuiDocument doc = SampleDocument.Create();
            doc.HtmlCode = doc.BuildHtmlForm(SampleDocument.Classifier);
            doc.Reports.Add(new Report("Anexa"));
            doc.Resources["logo.png"] = new byte[] { 1, 2, 3 };

            // Both the byte round trip and Clone must reproduce the configuration, HTML, reports,
            // resources and data schema. The same checks run for each copy.
            foreach (GuiDocument copy in new[] { GuiDocument.Deserialize(doc.Serialize()), (GuiDocument)doc.Clone() })
            {
                Assert.Equal(Describe(doc.DataConfig), Describe(copy.DataConfig));
                Assert.Equal(7, copy.DataConfig.Tables[0].TableFields[1].LinkedClassifierId);
                Assert.Equal(doc.HtmlCode, copy.HtmlCode);
                // A new document already holds a report named Report, so the added Anexa is
                // second.
                Assert.Equal(new[] { "Report", "Anexa" }, copy.Reports.Select(r => r.Name));
                // Reports are compared by the bytes of their streams, which Read copies out.
                Assert.Equal(Read(doc.Reports[1]), Read(copy.Reports[1]));
                Assert.Equal(new byte[] { 1, 2, 3 }, copy.Resources["logo.png"]);
                Assert.NotNull(copy.DocumentData.Tables["Rows"]);
            }
        }

        [Fact]
        public void LoadScriptWritesValuesInThePageFormats()
        {
            GuiDocument doc = SampleDocument.Create();
            // Rows.Add() with no values still assigns the auto-increment ID, which the child row
            // then takes as its ParentID.
            DataRow main = doc.DocumentData.Tables["Fields"].Rows.Add();
            main["Period"] = new DateTime(2024, 3, 5);
            main["Amount"] = 1234.5;
            main["Corrected"] = true;
            main["Name"] = "O'Neil";
            DataRow row = doc.DocumentData.Tables["Rows"].Rows.Add();
            row["ParentID"] = main["ID"];
            row["Country"] = "d'Ivoire";

            string script = doc.GenerateScriptForLoadData();

            // Dates are written as dd.MM.yyyy, so 5 March 2024 gives 05.03.2024. Doubles use a dot
            // as the decimal separator, and the unset Count gives an empty string.
            Assert.Contains("SetInputTextValue('Period', '05.03.2024');", script);
            Assert.Contains("SetInputTextValue('Amount', '1234.5');", script);
            Assert.Contains("SetInputTextValue('Count', '');", script);
            // A true Flag first checks the _check box and then sets the hidden value, with CRLF
            // between the two statements.
            Assert.Contains("SetCheckBoxState('Corrected_check');\r\nSetInputTextValue('Corrected', 'true');", script);
            // A single quote in a value is escaped with a backslash so it stays inside the
            // JavaScript string literal.
            Assert.Contains("SetInputTextValue('Name', 'O\\'Neil');", script);
            Assert.Contains("var newrow = AddNewRow('Rows');", script);
            Assert.Contains("setListValue(null, ctrl, 'd\\'Ivoire');", script);
            // Paid in the child row was never set and is written as 'false'.
            Assert.Contains("ctrl.value = 'false';", script);
        }

        [Fact]
        public void PageTextAndTypedValuesConvertBothWays()
        {
            Field money = new Field { Type = FieldType.Decimal }, date = new Field { Type = FieldType.date }, flag = new Field { Type = FieldType.boolean };

            Assert.Equal(-0.1, money.CastObjectToType("-0.1"));
            Assert.Equal("-0.1", money.CastObjectToString(-0.1));
            Assert.Equal("12", money.CastObjectToString(12));
            // Text holding a comma and a unit gives null rather than an exception.
            Assert.Null(money.CastObjectToType("12,5 lei"));
            // A date written by CastObjectToString reads back as the same date. The ISO form
            // 2023-12-31 does not parse and gives null.
            Assert.Equal(new DateTime(2023, 12, 31), date.CastObjectToType(date.CastObjectToString(new DateTime(2023, 12, 31))));
            Assert.Null(date.CastObjectToType("2023-12-31"));
            Assert.Equal(false, flag.CastObjectToType("False"));
            Assert.Null(flag.CastObjectToType(" "));
            // DBNull converts to an empty string.
            Assert.Equal("", flag.CastObjectToString(DBNull.Value));
        }

        /// <summary>
        /// Flattens a configuration into name:type:title:formula strings: main fields first, then
        /// table fields, then table names. Two configurations can then be compared as arrays.
        /// </summary>
        static string[] Describe(DataConfiguration config)
        {
            return config.Fields.Concat(config.Tables.SelectMany(t => t.TableFields))
                .Select(f => f.Name + ":" + f.Type + ":" + f.Title + ":" + f.CalculateFormula)
                .Concat(config.Tables.Select(t => t.Name)).ToArray();
        }

        static byte[] Read(Report report)
        {
            // CopyTo reads ReportStream from its current position to the end.
            System.IO.MemoryStream copy = new System.IO.MemoryStream();
            report.ReportStream.CopyTo(copy);
            return copy.ToArray();
        }
    }
}
