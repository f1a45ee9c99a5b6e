using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using BELRETOR.Forms;
using BELRETOR.Forms.Data;
using BELRETOR.Forms.Localization;
using BELRETOR.Resources;
using BELRETOR.TaxPayer.GUI;
using BELRETOR.TaxPayer.GUI.AppSettingInfo;
using DevExpress.XtraBars;
using DevExpress.XtraTab;
using UpdateService;
using Xunit;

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
            Environment.SetEnvironmentVariable("MONO_BROWSER_ENGINE", "webkit");
            new DbMaster().CreateDataBase(path);
            FbDataLayer.CreateConnection(path);
            int setId;
            FbDataLayer.InsertAdminUser(out setId);
            Program.CurrentUser = FbDataLayer.LoginToSystem("Administrator", "1");
            Program.Messages = new LocalizationHelper("ro");
            Updater.UploadTemplatesList(new TemplateCatalog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "templates.xml")).Envelope(new[] { "TVA12" }));
            ResourceAccess.UploadResources(ResourceAccess.Path);
            AppSettingsManager.Instance.DefaultExcelConfigPath = folder;
            typeof(Program).GetField("pMainForm", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            main = Program.MainForm;
            main.InitializeTemplateList();
            Assert.NotEqual(IntPtr.Zero, main.Handle);
            NewDocument();
        }

        public void Dispose()
        {
            main.Dispose();
            File.Delete(path);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        private T Get<T>(string field)
        {
            return (T)main.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
        }

        private void Click(string handler, BarItem item = null)
        {
            main.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, new ItemClickEventArgs(item, null) });
        }

        /// <summary>Formulare > Impozite > Impozite indirecte > TVA12.</summary>
        private void NewDocument()
        {
            BarItem item = Get<BarSubItem>("mDocTemplates");
            while (item is BarSubItem) item = ((BarSubItem)item).ItemLinks[0].Item;
            Click("item_ItemClick", item);
        }

        private static void Pump(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 20000)
                Application.DoEvents();
        }

        private Dictionary<string, object> Tab => (Dictionary<string, object>)Get<XtraTabControl>("tabcMain").SelectedTabPage.Tag;

        /// <summary>Runs the handler and gives each modal window it opens, in turn, to the next answer.</summary>
        private void Answering(string handler, params Action<Form>[] answers)
        {
            var queue = new Queue<Action<Form>>(answers);
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (modal != null && queue.Count > 0) queue.Dequeue()(modal);
                };
                timer.Start();
                Click(handler);
            }
            Assert.Empty(queue);
        }

        private static DataGridView Grid(Form form) => (DataGridView)form.Controls["dataGridViewMap"];

        /// <summary>Excel > Setup: fields IDNO..Taxable on B1..B4 of "Data", VatPayer on B5 of the first sheet, invoices from A10 (number A, amount C).</summary>
        private void SetUpMap()
        {
            Answering("bBtnExcelSetup_ItemClick", form =>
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
            Assert.Equal(new[] { "Data:B1", "Data:B2", "Data:B3", "Data:B4", ":", ":", ":", ":B5", ":" }, map.Fields_xl.Select(f => f.ExcelObject.Sheet + ":" + f.ExcelObject.Cell));
            Assert.Equal("Data:A10", map.Tables_xl[0].ExcelObject.Sheet + ":" + map.Tables_xl[0].ExcelObject.Cell);
            Assert.Equal(new[] { "A", "", "C", "" }, map.Tables_xl[0].TableFields_xl.Select(f => f.ExcelObject.Cell));

            NewDocument();
            Assert.False(Tab.ContainsKey("CurrentDocXl"));
            string[] shown = null;
            Answering("bBtnExcelSetup_ItemClick", form =>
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
            Answering("bBtnExcelLoad_ItemClick", form => { title = form.Text; form.DialogResult = DialogResult.OK; });
            Assert.Equal(Program.Messages["NoExcelCfgTtl"], title);

            SetUpMap();
            string workbook = ExcelToDocumentTests.WriteWorkbook(new Dictionary<string, object>
            {
                ["B1"] = "1003600012345", ["B2"] = "2024-03-31", ["B3"] = "mun. Chişinău", ["B4"] = 12345.5, ["B5"] = true,
                ["A10"] = "F-1", ["C10"] = 100.25, ["A11"] = "F-2", ["C11"] = 7d
            });
            try
            {
                Answering("bBtnExcelLoad_ItemClick", form =>
                {
                    IEnumerable<Control> all = form.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>()));
                    all.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = workbook;
                    all.OfType<Button>().First(b => b.Text.Contains("Open")).PerformClick();
                });
                Assert.Single(Application.OpenForms.OfType<ProcessBar>());
                Pump(() => !Application.OpenForms.OfType<ProcessBar>().Any());
            }
            finally
            {
                File.Delete(workbook);
            }

            GuiDocument doc = (GuiDocument)Tab["Document"];
            Func<Control, IEnumerable<Control>> all = null;
            all = c => new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(all));
            Assert.Contains(all(doc.Browser).OfType<TextBox>(), box => box.Text == "1003600012345" && !box.InvokeRequired);
            doc.SaveDataFromPage(false);
            DataRow master = doc.DocumentData.Tables["Fields"].Rows[0];
            Assert.Equal(new object[] { "1003600012345", new DateTime(2024, 3, 31), "0100", 12345.5, true },
                new[] { master["IDNO"], master["Period"], master["Region"], master["Taxable"], master["VatPayer"] });
            Assert.Equal(new object[] { "F-1", 100.25, "F-2", 7d },
                doc.DocumentData.Tables["Invoices"].Rows.Cast<DataRow>().SelectMany(r => new[] { r["InvNo"], r["InvAmount"] }));

            Click("barButtonItem3_ItemClick_1");
            Pump(() => FbDataLayer.GetDocuments(false, null, 0, 100).Rows.Count > 0);
            DataRow saved = FbDataLayer.GetDocuments(false, null, 0, 100).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "1003600012345", "31.03.2024" }, new[] { saved["IDNO"], saved["Period"] });
        }
    }
}
