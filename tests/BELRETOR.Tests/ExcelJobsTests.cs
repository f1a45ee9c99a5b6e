/*
 * Runs Excel mapping and Excel import through MainForm's handlers on a new database with the TVA12
 * template, with one new TVA12 document open. The Excel configuration folder is pointed at a
 * temporary folder, so the map saved by SetUpMap lands there as TVA12.cfg. The first test reads
 * the saved file back and shows the map in another tab. The second needs a map before importing,
 * imports a workbook through the ProcessBar worker, and checks the page and the stored document.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using BELRETOR.Forms;
using BELRETOR.Forms.Data;
using BELRETOR.TaxPayer.GUI;
using BELRETOR.TaxPayer.GUI.AppSettingInfo;
using DevExpress.XtraTab;
using Xunit;
using static BELRETOR.Tests.TestSupport;

namespace BELRETOR.Tests
{
    /// <summary>
    /// Excel setup and Excel import through the main window's handlers, on a fresh database holding
    /// the update-service stand-in's TVA12 template, as the administrator (allowed to import Excel).
    /// </summary>
    [Collection("Database")]
    public class ExcelJobsTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".SDF");
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly MainForm main;

        public ExcelJobsTests()
        {
            CreateDatabase(path);
            main = OpenMainForm("TVA12");
            // The folder is never created here, so Dispose removes it only if saving a map made
            // it.
            AppSettingsManager.Instance.DefaultExcelConfigPath = folder;
            // Reading Handle forces the window handle to exist before any handler or background
            // worker runs.
            Assert.NotEqual(IntPtr.Zero, main.Handle);
            NewDocument(main, "TVA12");
        }

        public void Dispose()
        {
            main.Dispose();
            File.Delete(path);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        private Dictionary<string, object> Tab => (Dictionary<string, object>)Get<XtraTabControl>(main, "tabcMain").SelectedTabPage.Tag;

        private static DataGridView Grid(Form form) => (DataGridView)form.Controls["dataGridViewMap"];

        /// <summary>Excel > Setup: fields IDNO..Taxable on B1..B4 of "Data", VatPayer on B5 of the first sheet, invoices from A10 (number A, amount C).</summary>
        private void SetUpMap()
        {
            // The callback receives the mapping form. Column 1 of the grid is the sheet and column
            // 2 the cell. Rows 0 to 3 go to B1 to B4 on "Data", row 7 to B5 with no sheet, row 9
            // is the table start A10, and rows 10 and 12 are the column letters.
            Answering(() => Click(main, "bBtnExcelSetup_ItemClick"), form =>
            {
                DataGridView grid = Grid(form);
                for (int i = 0; i < 4; i++)
                {
                    grid.Rows[i].Cells[1].Value = "Data";
                    grid.Rows[i].Cells[2].Value = "B" + (i + 1);
                }
                grid.Rows[7].Cells[2].Value = "B5";
                grid.Rows[9].Cells[1].Value = "Data";
                grid.Rows[9].Cells[2].Value = "A10";
                grid.Rows[10].Cells[2].Value = "A";
                grid.Rows[12].Cells[2].Value = "C";
                ((Button)form.Controls["buttonOk"]).PerformClick();
            });
        }

        [Fact]
        public void ExcelSetupSavesTheMapAsTaxIdCfgAndShowsItAgainInANewTab()
        {
            SetUpMap();

            DataConfiguration_xl map;
            using (FileStream file = File.OpenRead(Path.Combine(folder, "TVA12.cfg")))
                map = (DataConfiguration_xl)new BinaryFormatter { Binder = new DeserializationBinder(typeof(DataConfiguration_xl)) }.Deserialize(Zip.Decompress(file));
            // Nine field entries come first, with unmapped ones showing as ":" and row 7's B5 as
            // the eighth. The table's four columns follow, with only the first and third mapped.
            Assert.Equal(new[] { "Data:B1", "Data:B2", "Data:B3", "Data:B4", ":", ":", ":", ":B5", ":" }, map.Fields_xl.Select(f => f.ExcelObject.Sheet + ":" + f.ExcelObject.Cell));
            Assert.Equal("Data:A10", map.Tables_xl[0].ExcelObject.Sheet + ":" + map.Tables_xl[0].ExcelObject.Cell);
            Assert.Equal(new[] { "A", "", "C", "" }, map.Tables_xl[0].TableFields_xl.Select(f => f.ExcelObject.Cell));

            NewDocument(main, "TVA12");
            // The new tab has no CurrentDocXl yet, so the grid shown next must have been filled
            // from TVA12.cfg. Cancel leaves the file unchanged.
            Assert.False(Tab.ContainsKey("CurrentDocXl"));
            string[] shown = null;
            Answering(() => Click(main, "bBtnExcelSetup_ItemClick"), form =>
            {
                shown = Grid(form).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value + ":" + r.Cells[2].Value).ToArray();
                form.DialogResult = DialogResult.Cancel;
            });
            Assert.Equal(new[] { "Data:B1", "Data:B2", "Data:B3", "Data:B4" }, shown.Take(4));
            Assert.Equal(new[] { ":B5", "Data:A10", ":A" }, new[] { shown[7], shown[9], shown[10] });
        }

        [Fact]
        public void ExcelImportNeedsAMapThenFillsThePageThroughTheWorkerForSaving()
        {
            string title = null;
            // With no map saved, the first window shown is titled NoExcelCfgTtl, and OK dismisses
            // it.
            Answering(() => Click(main, "bBtnExcelLoad_ItemClick"), form => { title = form.Text; form.DialogResult = DialogResult.OK; });
            Assert.Equal(Program.Messages["NoExcelCfgTtl"], title);

            SetUpMap();
            // The region is written as text, and the page is expected to hold the code "0100" for
            // it.
            string workbook = ExcelToDocumentTests.WriteWorkbook(new Dictionary<string, object>
            {
                ["B1"] = "1003600012345", ["B2"] = "2024-03-31", ["B3"] = "mun. Chişinău", ["B4"] = 12345.5, ["B5"] = true,
                ["A10"] = "F-1", ["C10"] = 100.25, ["A11"] = "F-2", ["C11"] = 7d
            });
            try
            {
                // The import opens one ProcessBar. The test pumps messages until it closes, and
                // the finally block deletes the workbook even if a check fails.
                Answering(() => Click(main, "bBtnExcelLoad_ItemClick"), workbook);
                Assert.Single(Application.OpenForms.OfType<ProcessBar>());
                Pump(() => !Application.OpenForms.OfType<ProcessBar>().Any());
            }
            finally
            {
                File.Delete(workbook);
            }

            GuiDocument doc = (GuiDocument)Tab["Document"];
            // A text box showing the IDNO with no Invoke needed shows that the worker's values
            // reached the page on the form's thread.
            Assert.Contains(All(doc.Browser).OfType<TextBox>(), box => box.Text == "1003600012345" && !box.InvokeRequired);
            doc.SaveDataFromPage(false);
            DataRow master = doc.DocumentData.Tables["Fields"].Rows[0];
            Assert.Equal(new object[] { "1003600012345", new DateTime(2024, 3, 31), "0100", 12345.5, true },
                new[] { master["IDNO"], master["Period"], master["Region"], master["Taxable"], master["VatPayer"] });
            Assert.Equal(new object[] { "F-1", 100.25, "F-2", 7d },
                doc.DocumentData.Tables["Invoices"].Rows.Cast<DataRow>().SelectMany(r => new[] { r["InvNo"], r["InvAmount"] }));

            Click(main, "barButtonItemSaveToDb_ItemClick");
            // The save is waited for until a stored row appears. The period read from the page is
            // then stored as a dd.MM.yyyy string.
            Pump(() => FbDataLayer.GetDocuments(false, null, 0, 100).Rows.Count > 0);
            DataRow saved = FbDataLayer.GetDocuments(false, null, 0, 100).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "1003600012345", "31.03.2024" }, new[] { saved["IDNO"], saved["Period"] });
        }
    }
}
