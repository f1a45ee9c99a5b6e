/*
 * Tests that a document's HTML form, hosted in a WebBrowser on a form, round-trips its data. The
 * constructor builds a document with one master field of each type plus a "Lines" table, generates
 * its HTML, and attaches the browser. Each test calls LoadPage to build fresh data and write it
 * into the page, then saves it back or validates. The constructor sets the engine variable and
 * unpacks resources before any browser or HTML is made.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using BELRETOR.Forms;
using BELRETOR.Forms.Data;
using BELRETOR.Resources;
using Xunit;

namespace BELRETOR.Tests
{
    /// <summary>
    /// A document's HTML form in Mono's WebBrowser (engine mono-webkit): data written into the page by
    /// LoadDataToPage and read back by SaveDataFromPage.
    /// </summary>
    public class GuiDocumentTests : IDisposable
    {
        private readonly Form form = new Form();
        private readonly GuiDocument doc = new GuiDocument();

        public GuiDocumentTests()
        {
            // This is set before the WebBrowser below is created so that the browser uses the
            // engine named in the summary.
            Environment.SetEnvironmentVariable("MONO_BROWSER_ENGINE", "webkit");
            // The page resources are unpacked before BuildHtmlForm refers to them.
            ResourceAccess.UploadResources(ResourceAccess.Path);
            doc.TaxId = "TEST";
            doc.Version = 1;
            Add(null, "Name", FieldType.Text);
            Add(null, "Amount", FieldType.Number);
            Add(null, "Since", FieldType.Date);
            Add(null, "Resident", FieldType.Flag);
            // Region's options come from the lambda passed to BuildHtmlForm: "1" is North, "2" is
            // South.
            Add(null, "Region", FieldType.List).LinkedClassifierId = 1;
            Table lines = doc.DataConfig.AddNewTable();
            lines.Name = "Lines";
            Add(lines, "Item", FieldType.Text);
            Add(lines, "Qty", FieldType.Number);
            Add(lines, "Paid", FieldType.Flag);
            // The lambda ignores the classifier id and returns the same two options for any list.
            doc.HtmlCode = doc.BuildHtmlForm(id => new Dictionary<string, string> { { "1", "North" }, { "2", "South" } });

            WebBrowser browser = new WebBrowser { Dock = DockStyle.Fill };
            form.Controls.Add(browser);
            doc.Browser = browser;
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private Field Add(Table table, string name, FieldType type)
        {
            Field field = doc.DataConfig.AddNewField(table);
            field.Name = name;
            field.Type = type;
            return field;
        }

        private DataRow LoadPage(string name)
        {
            // A fresh schema on every call means a second LoadPage starts from empty data.
            // Tables[0] is the master table.
            doc.DocumentData = doc.GenerateDataSetSchema();
            DataRow master = doc.DocumentData.Tables[0].Rows.Add();
            master["Name"] = name;
            master["Amount"] = 12.5;
            master["Since"] = new DateTime(2024, 3, 1);
            master["Resident"] = true;
            master["Region"] = "2";
            // The leading null fills ParentID, which the next line sets to the master row's ID;
            // the saved rows show it as 1.
            doc.DocumentData.Tables["Lines"].Rows.Add(null, "Bolts", 3.0, true);
            doc.DocumentData.Tables["Lines"].Rows.Add(null, "Nuts", 7.0, false);
            foreach (DataRow row in doc.DocumentData.Tables["Lines"].Rows) row["ParentID"] = master["ID"];
            doc.LoadDataToPage();
            return master;
        }

        [Fact]
        public void SaveDataFromPageReadsBackWhatLoadDataToPageWrote()
        {
            // Apostrophes in the name check that quoting survives writing into and reading from
            // the page.
            LoadPage("ACME 'Ltd'");

            Assert.True(doc.SaveDataFromPage());

            DataRow saved = doc.DocumentData.Tables[0].Rows[0];
            Assert.Equal("ACME 'Ltd'", saved["Name"]);
            Assert.Equal(12.5, saved["Amount"]);
            Assert.Equal(new DateTime(2024, 3, 1), saved["Since"]);
            Assert.Equal(true, saved["Resident"]);
            Assert.Equal("2", saved["Region"]);
            // Saving also fills Region_display with the text of the chosen option.
            Assert.Equal("South", saved["Region_display"]);
            DataRowCollection rows = doc.DocumentData.Tables["Lines"].Rows;
            Assert.Equal(2, rows.Count);
            Assert.Equal(new object[] { 1, "Bolts", 3.0, true }, rows[0].ItemArray);
            Assert.Equal(new object[] { 1, "Nuts", 7.0, false }, rows[1].ItemArray);
            // Saving also produces non-empty barcode bytes.
            Assert.NotEmpty((byte[])saved["BarcodeData"]);
        }

        [Fact]
        public void ValidateAnswersWhatThePageValidateReturns()
        {
            // The page's validation function is rewritten to fail on an empty Name. This relies on
            // the generated HTML containing "return true;".
            doc.HtmlCode = doc.HtmlCode.Replace("return true;", "return document.getElementsByName('Name')[0].value != '';");

            LoadPage("");
            Assert.False(doc.Validate());
            // SaveDataFromPage returns false when the page's validation fails.
            Assert.False(doc.SaveDataFromPage());

            LoadPage("ACME");
            Assert.True(doc.Validate());
        }
    }
}
