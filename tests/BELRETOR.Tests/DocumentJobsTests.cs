/*
 * Drives document work through MainForm's private handlers on a new database with the TVA12 and
 * IRV14 templates and a stored IDNO constant. TestSupport's Click calls a handler by name, Get
 * reads a control field by name, Pump waits for a condition, and Answering replies to modal
 * windows and returns the messages they showed. Tab, Doc and Sheet read the selected tab: its Tag
 * dictionary holds "Document" and "DocumentId". Fill writes into the document's data set and
 * pushes it to the page, while Page pulls the page back into the data set, so assertions see what
 * the page holds. Dispose closes the form and removes the database and the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using BELRETOR.Forms;
using BELRETOR.Forms.Data;
using BELRETOR.TaxPayer.GUI;
using DevExpress.XtraBars;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using Xunit;
using static BELRETOR.Tests.TestSupport;

namespace BELRETOR.Tests
{
    /// <summary>
    /// The document jobs run through the main window's handlers, on a fresh database holding the
    /// update-service stand-in's templates, as the administrator with the IDNO constant filled in.
    /// Modal windows the handlers open are answered by TestSupport.Answering.
    /// </summary>
    [Collection("Database")]
    public class DocumentJobsTests : IDisposable
    {
        private const string Idno = "1003600012345";
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".SDF");
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly MainForm main;

        public DocumentJobsTests()
        {
            Directory.CreateDirectory(folder);
            int setId = CreateDatabase(path);
            main = OpenMainForm("TVA12", "IRV14");
            // The constant is stored after the main form opens, and a document created later shows
            // it on the page, as the first test checks.
            FbDataLayer.InsertConstant("Codul fiscal", "IDNO", Idno, (short)FieldType.Text, null, setId);
        }

        public void Dispose()
        {
            main.Dispose();
            File.Delete(path);
            Directory.Delete(folder, true);
        }

        private XtraTabControl Tabs => Get<XtraTabControl>(main, "tabcMain");

        private Dictionary<string, object> Tab => (Dictionary<string, object>)Tabs.SelectedTabPage.Tag;

        private GuiDocument Doc => (GuiDocument)Tab["Document"];

        private WorkSheet Sheet => Tabs.SelectedTabPage.Controls.OfType<WorkSheet>().Single();

        /// <summary>Types into the page, as Load XML writes the data into it.</summary>
        private void Fill(string period, int invoices = 1)
        {
            DataSet data = Doc.DocumentData;
            data.Tables["Fields"].Rows[0]["Period"] = DateTime.Parse(period);
            data.Tables["Fields"].Rows[0]["Taxable"] = 15000.5;
            for (int i = 0; i < invoices; i++)
                data.Tables["Invoices"].Rows.Add(1, "F-" + i, new DateTime(2024, 3, 5), 1000 + i);
            // The data set is pushed into the page because Page() reads values back from the page,
            // not from the data set.
            Doc.LoadDataToPage();
        }

        private DataRow Page()
        {
            Doc.SaveDataFromPage(false);
            return Doc.DocumentData.Tables["Fields"].Rows[0];
        }

        [Fact]
        public void NewDocumentFromTheMenuShowsTheFormWithTheConstants()
        {
            NewDocument(main, "TVA12");

            // The tooltip joins TaxId, version and full name, while the tab text is shortened and
            // ends with "...".
            Assert.Equal("TVA12 (v2) - Declaraţia privind TVA", Tabs.SelectedTabPage.Tooltip);
            Assert.EndsWith("...", Tabs.SelectedTabPage.Text);
            Assert.Equal(TabState.HTMLData, Sheet.State);
            Assert.Equal(Idno, Page()["IDNO"]);
        }

        [Fact]
        public void SaveStoresTheDocumentOnceAndClosingAsksToSave()
        {
            NewDocument(main, "TVA12");
            Fill("2024-03-01");
            BarStaticItem status = Get<BarStaticItem>(main, "barStaticItemProcess");

            Click(main, "barButtonItemSaveToDb_ItemClick");
            // The status caption is set after the save finishes, so the test pumps messages until
            // it reads "Saved".
            Pump(() => status.Caption == Program.Messages["Saved"]);
            Assert.Equal(Program.Messages["Saved"], status.Caption);
            // A second save with no changes still leaves a single stored row. The period is stored
            // as a dd.MM.yyyy string, and a plain save leaves isComplete false.
            Click(main, "barButtonItemSaveToDb_ItemClick");
            DataRow saved = FbDataLayer.GetDocuments(false, null, 0, 100).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { Idno, "01.03.2024", false }, new[] { saved["IDNO"], saved["Period"], saved["isComplete"] });

            var close = new ClosePageButtonEventArgs(Tabs.SelectedTabPage);
            // Cancelling the ask-to-save prompt keeps the tab open. After the period is changed,
            // Yes saves the change and closes the tab, and the one stored row shows the new
            // period.
            Answering(() => Click(main, "tabcMain_CloseButtonClick", close), DialogResult.Cancel);
            Assert.Single(Tabs.TabPages);
            Fill("2024-04-01");
            Answering(() => Click(main, "tabcMain_CloseButtonClick", close), DialogResult.Yes);
            Assert.Empty(Tabs.TabPages);
            Assert.Equal("01.04.2024", FbDataLayer.GetDocuments(false, null, 0, 100).Rows.Cast<DataRow>().Single()["Period"]);
        }

        [Fact]
        public void ValidateTellsWhenThePageValidatePasses()
        {
            NewDocument(main, "TVA12");
            // An empty page shows no message at all. A filled one shows a single message
            // containing the ValidationPased text.
            Assert.Empty(Answering(() => Click(main, "barButtonItemValidate_ItemClick")));

            Fill("2024-03-01");
            List<string> shown = Answering(() => Click(main, "barButtonItemValidate_ItemClick"), DialogResult.OK);
            Assert.Contains(Program.Messages["ValidationPased"], shown.Single());
        }

        [Fact]
        public void CopyOpensTheDataInANewTabSavedAsANewDocument()
        {
            NewDocument(main, "TVA12");
            Fill("2024-03-01");
            Click(main, "barButtonItemSaveToDb_ItemClick");

            Click(main, "barButtonItemCopy_ItemClick");
            Assert.Equal(2, Tabs.TabPages.Count);
            Assert.Equal(new DateTime(2024, 3, 1), Page()["Period"]);
            // The copy's tab has no DocumentId, so saving it inserts a second document instead of
            // overwriting the first.
            Assert.Null(Tab["DocumentId"]);
            Click(main, "barButtonItemSaveToDb_ItemClick");
            Assert.Equal(2, FbDataLayer.GetDocuments(false, null, 0, 100).Rows.Count);
        }

        [Fact]
        public void XmlDataAndSchemaAreSavedAndLoadedBackForeignDataIsRefused()
        {
            string data = Path.Combine(folder, "data.xml"), schema = Path.Combine(folder, "schema.xml");
            // The root element here differs from the document's data set and is used as the
            // foreign file.
            File.WriteAllText(Path.Combine(folder, "other.xml"), "<Other><Fields><Name>x</Name></Fields></Other>");
            NewDocument(main, "TVA12");
            Fill("2024-03-01", 2);
            // Passing a path answers the file dialog with that path.
            Answering(() => Click(main, "btnSaveData_ItemClick"), data);
            Answering(() => Click(main, "btnSaveSchema_ItemClick"), schema);
            Assert.Contains("<InvNo>F-1</InvNo>", File.ReadAllText(data));
            Assert.Contains("name=\"Invoices\"", File.ReadAllText(schema));

            NewDocument(main, "TVA12");
            Answering(() => Click(main, "btnLoadData_ItemClick"), data);
            Assert.Equal(new DateTime(2024, 3, 1), Page()["Period"]);
            Assert.Equal(2, Doc.DocumentData.Tables["Invoices"].Rows.Count);

            List<string> shown = Answering(() => Click(main, "btnLoadData_ItemClick"), Path.Combine(folder, "other.xml"), DialogResult.OK);
            // The IncorectXML text is expected in the second message shown.
            Assert.Contains(Program.Messages["IncorectXML"], shown[1]);
        }

        [Fact]
        public void PrintPreviewSavesAsCompleteAndShowsNumberedBarcodes()
        {
            NewDocument(main, "TVA12");
            // One hundred fifty invoices make the data large enough for the report to need several
            // barcodes.
            Fill("2024-03-01", 150);

            // Entering print preview stores the document with isComplete true and builds a report
            // whose barcodes are numbered from 1.
            Click(main, "btnPrintPreviewMode_ItemClick");
            Assert.Equal(TabState.PrintPreview, Sheet.State);
            Assert.True((bool)FbDataLayer.GetDocuments(false, null, 0, 100).Rows[0]["isComplete"]);
            XtraReport report = Get<XtraReport>(Sheet, "report");
            Assert.NotEmpty(report.Pages);
            int[] numbers = report.Bands.Cast<Band>().SelectMany(b => b.Controls.OfType<DataMatrix.DataMatrix>()).Select(m => m.Position).ToArray();
            Assert.True(numbers.Length > 1);
            Assert.Equal(Enumerable.Range(1, numbers.Length), numbers);

            // Closing a tab in print preview returns it to the HTML page instead of closing it.
            Click(main, "tabcMain_CloseButtonClick", new ClosePageButtonEventArgs(Tabs.SelectedTabPage));
            Assert.Equal(TabState.HTMLData, Sheet.State);
        }

        [Fact]
        public void DocumentsTabListsSearchesOpensAndDeletes()
        {
            NewDocument(main, "TVA12");
            Fill("2024-03-01");
            Click(main, "barButtonItemSaveToDb_ItemClick");

            Click(main, "mDocuments_ItemClick");
            DocumentsSheet sheet = Tabs.SelectedTabPage.Controls.OfType<DocumentsSheet>().Single();
            Pump(() => sheet.DocumentsDataSource != null);
            Assert.Equal(string.Format(Program.Messages["LoadedRows"], 1, 1), Get<Label>(sheet, "labelControlPages").Text);
            // Searching before a document type is chosen shows the SearchImposible message. With a
            // type but a period fragment that matches nothing, it shows NothingFound.
            Assert.Contains(Program.Messages["SearchImposible"], Answering(() => Click(sheet, "simpleButtonSearch_Click"), DialogResult.OK).Single());
            var docType = Get<DevExpress.XtraEditors.LookUpEdit>(sheet, "lookUpEditDocType");
            docType.Text = "TVA12";
            // This places the caret after the typed type text.
            docType.Select(docType.Text.Length, 0);
            Get<DevExpress.XtraEditors.TextEdit>(sheet, "textEditPeriod").Text = "02.";
            Assert.Contains(Program.Messages["NothingFound"], Answering(() => Click(sheet, "simpleButtonSearch_Click"), DialogResult.OK).Single());
            Get<DevExpress.XtraEditors.TextEdit>(sheet, "textEditPeriod").Text = "03.";
            Click(sheet, "simpleButtonSearch_Click");
            Assert.Equal(1, sheet.DocumentsDataSource.Rows.Count);

            Click(main, "barButtonItemShowDoc_ItemClick");
            Assert.Equal(Idno, Page()["IDNO"]);
            // Index 1 is the documents tab, opened after the new document's tab, so the delete
            // acts on the selected row there. No keeps the document and Yes removes it.
            Tabs.SelectedTabPage = (XtraTabPage)Tabs.TabPages[1];
            Answering(() => Click(main, "barButtonItemDeleteDoc_ItemClick"), DialogResult.No);
            Assert.Equal(1, FbDataLayer.GetDocumentsCount());
            Answering(() => Click(main, "barButtonItemDeleteDoc_ItemClick"), DialogResult.Yes);
            Assert.Equal(0, FbDataLayer.GetDocumentsCount());
        }

        [Fact]
        public void StoredDocumentNamingAnotherTypeIsNotRead()
        {
            MemoryStream image = new MemoryStream();
            // The stored data is a compressed binary image of ForeignType, in place of a
            // document's data.
            new BinaryFormatter().Serialize(image, new ForeignType());
            // Made is cleared after the image is written, so the final assertion reflects only
            // what happens while the document is opened.
            ForeignType.Made = false;
            FbDataLayer.InsertDocument(null, (int)FbDataLayer.GetTemplates(false).Select("TaxId = 'TVA12'")[0]["Id"], Zip.Compress(image).ToArray(), Idno, "01.2024", false);

            Click(main, "mDocuments_ItemClick");
            DocumentsSheet sheet = Tabs.SelectedTabPage.Controls.OfType<DocumentsSheet>().Single();
            Pump(() => sheet.DocumentsDataSource != null);
            Assert.Throws<SerializationException>(() => Click(main, "barButtonItemShowDoc_ItemClick"));
            Assert.False(ForeignType.Made);
        }
    }
}
