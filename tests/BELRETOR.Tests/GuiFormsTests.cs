using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BELRETOR.TaxPayer.GUI;
using BELRETOR.TaxPayer.ServicesHelper.UpdateServiceReference;
using Xunit;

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
            new DbMaster().CreateDataBase(path);
            FbDataLayer.CreateConnection(path);
            int setId;
            FbDataLayer.InsertAdminUser(out setId);
            typeof(FbDataLayer).Assembly.GetType("BELRETOR.TaxPayer.GUI.Program").GetProperty("CurrentUser")
                .SetValue(null, FbDataLayer.LoginToSystem("Administrator", "1"));
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        private static void ClickOk(Form form)
        {
            form.GetType().GetMethod("buttonOk_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { form, EventArgs.Empty });
        }

        private static void Type(Form form, string textBox, string text)
        {
            form.Controls[textBox].Text = text;
        }

        [Fact]
        public void ChangePasswordChecksTheOldPasswordAndTheRepeatedNewOne()
        {
            using (var form = new ChangePassword())
            {
                Type(form, "textBoxOldPassword", "2");
                Type(form, "textBoxNewPassword", "secret");
                Type(form, "textBoxConfirm", "secret");
                ClickOk(form);
                Assert.Equal(DialogResult.None, form.DialogResult);

                Type(form, "textBoxOldPassword", "1");
                Type(form, "textBoxConfirm", "secre");
                ClickOk(form);
                Assert.Equal(DialogResult.None, form.DialogResult);
                Assert.NotNull(FbDataLayer.LoginToSystem("Administrator", "1"));

                Type(form, "textBoxConfirm", "secret");
                ClickOk(form);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Assert.Null(FbDataLayer.LoginToSystem("Administrator", "1"));
            Assert.NotNull(FbDataLayer.LoginToSystem("Administrator", "secret"));
        }

        [Fact]
        public void UpdateFormReturnsOnlyTheTicked()
        {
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
                Assert.Equal(new[] { "IRV14" }, Array.ConvertAll(form.result, row => row["TaxID"].ToString()));
            }
        }
    }
}
