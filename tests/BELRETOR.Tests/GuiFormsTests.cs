/*
 * Drives the program's dialogs through their OK handlers against a fresh database per test. The
 * constructor creates a uniquely named .SDF file in the temp folder and Dispose deletes it. The
 * "Database" collection keeps these tests from running alongside the other database tests. Text
 * boxes are filled by control name, and OK is pressed by calling the handler named
 * "buttonOk_Click" through Click.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using BELRETOR.Forms.Data;
using BELRETOR.TaxPayer.GUI;
using BELRETOR.TaxPayer.ServicesHelper.UpdateServiceReference;
using Xunit;
using static BELRETOR.Tests.TestSupport;

namespace BELRETOR.Tests
{
    /// <summary>
    /// The program's dialogs driven through their OK handlers on a fresh database, as an
    /// administrator logged in at first start.
    /// </summary>
    [Collection("Database")]
    public class GuiFormsTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".SDF");

        public GuiFormsTests()
        {
            CreateDatabase(path);
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        private static void ClickOk(Form form)
        {
            Click(form, "buttonOk_Click");
        }

        private static void Type(Form form, string textBox, string text)
        {
            // Looks the text box up by name among the form's own Controls collection.
            form.Controls[textBox].Text = text;
        }

        [Fact]
        public void ChangePasswordChecksTheOldPasswordAndTheRepeatedNewOne()
        {
            using (var form = new ChangePassword())
            {
                // The old password is wrong; the fresh database's administrator password is "1".
                // So OK leaves DialogResult at None.
                Type(form, "textBoxOldPassword", "2");
                Type(form, "textBoxNewPassword", "secret");
                Type(form, "textBoxConfirm", "secret");
                ClickOk(form);
                Assert.Equal(DialogResult.None, form.DialogResult);

                Type(form, "textBoxOldPassword", "1");
                // Now the old password is right but the confirmation differs, so the dialog stays
                // open and the old password still logs in.
                Type(form, "textBoxConfirm", "secre");
                ClickOk(form);
                Assert.Equal(DialogResult.None, form.DialogResult);
                Assert.NotNull(FbDataLayer.LoginToSystem("Administrator", "1"));

                Type(form, "textBoxConfirm", "secret");
                ClickOk(form);
                // Only when both checks pass does the dialog return OK and store the new password.
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Assert.Null(FbDataLayer.LoginToSystem("Administrator", "1"));
            Assert.NotNull(FbDataLayer.LoginToSystem("Administrator", "secret"));
        }

        [Fact]
        public void UpdateFormReturnsOnlyTheTicked()
        {
            // GetUpdateList gives a "Templates" table with a "Selected" column; the test unticks
            // the first template.
            DataSet updates = Updater.GetUpdateList(new[]
            {
                new TemplateHeader { TaxId = "VEN12", FullName = "VAT", Version = 2, Categories = new[] { "Taxes" } },
                new TemplateHeader { TaxId = "IRV14", FullName = "Income", Version = 1, Categories = new[] { "Taxes" } }
            });
            using (var form = new UpdateForm())
            {
                form.DataSource = updates.Tables["Templates"];
                form.DataSource.Rows[0]["Selected"] = false;
                ClickOk(form);
                Assert.Equal(DialogResult.OK, form.DialogResult);
                // result holds only the rows still ticked, so only IRV14 remains.
                Assert.Equal(new[] { "IRV14" }, Array.ConvertAll(form.result, row => row["TaxID"].ToString()));
            }
        }
        [Fact]
        public void ExcelSetupPutsTheTypedCellsIntoTheTemplatesExcelMap()
        {
            // Merging one catalog template means GetTemplates returns exactly one row, TVA12.
            FbDataLayer.MergeTemplatesNewVersion(Catalog.Envelope(new[] { "TVA12" }));
            short id = Convert.ToInt16(FbDataLayer.GetTemplates(false).Rows[0]["Id"]);
            using (var form = new ExcelSetupForm(id))
            {
                Click(form, "ExcelSetupForm_Load");
                DataConfiguration_xl map = form.Document.DataConfig_xl;
                var grid = (DataGridView)form.Controls["dataGridViewMap"];
                // Grid rows list the master fields first, then each table's own row followed by
                // its field rows. So row "table" is the table and "table + 1" is its first field.
                int table = map.Fields_xl.Count;
                grid.Rows[0].Cells[1].Value = "Sheet1";
                // The padded " B2 " is stored trimmed, as "B2".
                grid.Rows[0].Cells[2].Value = " B2 ";
                grid.Rows[table].Cells[1].Value = "Facturi";
                grid.Rows[table].Cells[2].Value = "A10";
                grid.Rows[table + 1].Cells[2].Value = "C";
                // A table field's sheet cell is read-only; its column is read on the table's
                // sheet.
                Assert.True(grid.Rows[table + 1].Cells[1].ReadOnly);
                ClickOk(form);

                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("TVA12", form.Document.TaxId);
                Assert.Equal("Sheet1", map.Fields_xl[0].ExcelObject.Sheet);
                Assert.Equal("B2", map.Fields_xl[0].ExcelObject.Cell);
                Assert.Equal("Facturi", map.Tables_xl[0].ExcelObject.Sheet);
                Assert.Equal("A10", map.Tables_xl[0].ExcelObject.Cell);
                Assert.Equal("C", map.Tables_xl[0].TableFields_xl[0].ExcelObject.Cell);
            }
        }
    }
}
