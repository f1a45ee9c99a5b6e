/*
 * Tests the Settings and Help menu jobs against a fresh database per test, logged in as the
 * administrator. The constructor creates the database, keeps the default constants set's id in
 * setId, and selects the "ro" messages that assertions compare with. Dialogs opened by a handler
 * are answered by Answering callbacks in the order they appear. The list it returns holds the
 * shown texts in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using BELRETOR.Forms.Localization;
using BELRETOR.TaxPayer.GUI;
using BELRETOR.TaxPayer.GUI.AppSettingInfo;
using BELRETOR.TaxPayer.ServicesHelper.UpdateServiceReference;
using DevExpress.XtraGrid;
using DevExpress.XtraVerticalGrid;
using Xunit;
using static BELRETOR.Tests.TestSupport;

namespace BELRETOR.Tests
{
    /// <summary>
    /// The Settings and Help menu jobs through the handlers and dialogs the menu items open, on a fresh
    /// database as the administrator. Change password is in GuiFormsTests, the database check in DataLayerTests.
    /// </summary>
    [Collection("Database")]
    public class SettingsJobsTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".SDF");
        private readonly int setId;

        public SettingsJobsTests()
        {
            setId = CreateDatabase(path);
            Program.Messages = new LocalizationHelper("ro");
            LocalizationHelper.CurrentLocalizationHelper = Program.Messages;
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        /// <summary>
        /// Setting DialogResult on a modal dialog closes it with Cancel.
        /// </summary>
        private static void Close(Form form)
        {
            form.DialogResult = DialogResult.Cancel;
        }

        /// <summary>The editor of the constants editor's row for the constant key.</summary>
        private static T Editor<T>(Form form, string key) where T : Control
        {
            // The editors sit in the grid's first child control, a TableLayoutPanel. Each is in
            // column 1, on the row whose index matches the grid row bound to the key. The cast
            // fails if the editor is of another type.
            VGridControl grid = Get<VGridControl>(form, "vgData");
            int row = grid.Rows.ToList().FindIndex(r => r.Properties.FieldName == key);
            return (T)((TableLayoutPanel)grid.Controls[0]).GetControlFromPosition(1, row);
        }

        [Fact]
        public void ConstantsEditorGivesEachTypeItsEditorWithTheStoredValueAndOkStoresTheEdits()
        {
            // With no constants yet, opening the editor shows only the NotFoundAnyConstant
            // message.
            Assert.Contains(Program.Messages["NotFoundAnyConstant"], Answering(() => new Setup().ConstantsForm(), Close).Single());

            // Uploading two templates and saving the empty constants structure gives the editor
            // rows to show.
            UploadEnvelope env = Catalog.Envelope(new[] { "TVA12", "IRV14" });
            Updater.UploadTemplatesList(env);
            ConstantInputForm.CreateDataSource(env.TemplateBlocks);
            ConstantInputForm.SaveEmptyStructure();
            Answering(() => new Setup().ConstantsForm(), form =>
            {
                Editor<TextBox>(form, "IDNO").Text = "1003600012345";
                // Index 2 of the Region list is stored as "1700" and shown as "r. Cahul".
                Editor<ComboBox>(form, "Region").SelectedIndex = 2;
                Editor<CheckBox>(form, "VatPayer").Checked = true;
                Editor<DateTimePicker>(form, "Registered").Checked = true;
                Editor<DateTimePicker>(form, "Registered").Value = new DateTime(2024, 3, 1);
                Editor<TextBox>(form, "Staff").Text = "12";
                form.DialogResult = DialogResult.OK;
            });
            var stored = FbDataLayer.GetConstantsList(setId).Rows.Cast<System.Data.DataRow>().ToDictionary(r => (string)r["KeyName"], r => (string)r["KeyValue"]);
            // Values are stored as strings: the flag as "true" and the date as "01.03.2024".
            Assert.Equal("1003600012345|1700|true|01.03.2024|12", string.Join("|", new[] { "IDNO", "Region", "VatPayer", "Registered", "Staff" }.Select(k => stored[k])));

            string preset = null;
            Answering(() => new Setup().ConstantsForm(), form =>
            {
                // Reopening the editor shows the stored values: the Region list shows its text,
                // the picker its date.
                preset = string.Join("|", Editor<TextBox>(form, "IDNO").Text, Editor<ComboBox>(form, "Region").Text, Editor<CheckBox>(form, "VatPayer").Checked,
                    Editor<DateTimePicker>(form, "Registered").Value.ToString("yyyy-MM-dd"), Editor<TextBox>(form, "Staff").Text);
                Close(form);
            });
            Assert.Equal("1003600012345|r. Cahul|True|2024-03-01|12", preset);
        }

        [Fact]
        public void ConstantsSetIsAddedAndRenamed()
        {
            // The form is shown before its handlers are called.
            using (var form = new ConstantsSets { ItemsSource = FbDataLayer.GetConstantsSetsList() })
            {
                form.Show();
                Get<TextBox>(form, "textBoxName").Text = "Filiala Nord";
                Click(form, "buttonAdd_Click");
                Assert.Equal("Filiala Nord", Get<ListBox>(form, "listBoxSets").SelectedItem.ToString());
                Get<TextBox>(form, "textBoxName").Text = "Filiala Sud";
                Click(form, "buttonRename_Click");
            }
            // The renamed set replaces "Filiala Nord", and the default set is kept.
            Assert.Equal(new[] { "Default Set", "Filiala Sud" }, FbDataLayer.GetConstantsSetsList().Select(s => s.Name));
        }

        [Fact]
        public void UsersFormAddsAUserRefusesATakenLoginAndKeepsTheLastAdministrator()
        {
            // A second constants set, assigned to the new user, checks that the user's set is
            // saved.
            int branch = FbDataLayer.InsertConstantsSet("Branch");
            using (var form = new UsersForm())
            {
                form.Show();
                GridControl grid = Get<GridControl>(form, "gridControlUsers");
                // Add new opens an EditUserForm, filled and confirmed here.
                Answering(() => Click(form, "simpleButtonAddNew_Click"), f =>
                {
                    var user = (EditUserForm)f;
                    user.LoginName = "ion";
                    user.ConstantsSetId = branch;
                    user.DialogResult = DialogResult.OK;
                });
                // Row 1 is the new user, row 0 the administrator. The password dialog acts on the
                // current row.
                grid.CurrentCell = grid.Rows[1].Cells[0];
                Answering(() => Click(form, "simpleButtonSetPass_Click"), f =>
                {
                    Get<TextBox>(f, "textBoxPassword").Text = "pw";
                    Get<TextBox>(f, "textBoxConfirm").Text = "pw";
                    Click(f, "buttonOk_Click");
                });

                // The first callback answers the edit form and Close answers the message box that
                // follows. So shown[1] is the message's text.
                List<string> shown = Answering(() => Click(form, "simpleButtonAddNew_Click"), f =>
                {
                    ((EditUserForm)f).LoginName = "ion";
                    f.DialogResult = DialogResult.OK;
                }, Close);
                Assert.Contains(Program.Messages["UserAllreadyExist"], shown[1]);
                // Renaming ion to the taken login "Administrator" is refused in the same way.
                shown = Answering(() => Click(form, "simpleButtonEdit_Click"), f =>
                {
                    ((EditUserForm)f).LoginName = "Administrator";
                    f.DialogResult = DialogResult.OK;
                }, Close);
                Assert.Contains(Program.Messages["UserAllreadyExist"], shown[1]);

                // On the administrator's row, both removing admin rights and deleting are refused
                // because it is the last administrator.
                grid.CurrentCell = grid.Rows[0].Cells[0];
                shown = Answering(() => Click(form, "simpleButtonEdit_Click"), f =>
                {
                    ((EditUserForm)f).IsAdmin = false;
                    f.DialogResult = DialogResult.OK;
                }, Close);
                Assert.Contains(Program.Messages["MustRemainAtLeastOneAdmin"], shown[1]);
                shown = Answering(() => Click(form, "simpleButtonDelete_Click"), f => f.DialogResult = DialogResult.Yes, Close);
                Assert.Contains(Program.Messages["MustRemainAtLeastOneAdmin"], shown[1]);
                // OK writes the edits to the database; the checks after the using block read them
                // back.
                Click(form, "simpleButtonOk_Click");
            }
            Assert.True(FbDataLayer.LoginToSystem("Administrator", "1").IsAdmin);
            User ion = FbDataLayer.LoginToSystem("ion", "pw");
            Assert.False(ion.IsAdmin);
            Assert.Equal(branch, ion.ConstantSetId);
            // Only the administrator and ion exist, so the refused attempts stored nothing.
            Assert.Equal(2, FbDataLayer.GetUsers(null).Count());
        }

        [Fact]
        public void SettingsDialogRefusesAMissingDatabaseFolderAndOkSavesTheFile()
        {
            // The settings file is kept and restored in finally, and the singleton cleared,
            // because OK saves the file.
            string file = Path.Combine(Application.UserAppDataPath, "AppSettings.xml");
            string kept = File.Exists(file) ? File.ReadAllText(file) : null;
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Exception refused = null;
            try
            {
                Answering(() => AppSettingsManager.ShowConfigForm(), dialog =>
                {
                    var settings = (AppSettings)All(dialog).OfType<PropertyGrid>().Single().SelectedObject;
                    try
                    {
                        // The property is set through TypeDescriptor, the way the PropertyGrid
                        // sets it. The setter's exception may arrive wrapped, so the innermost one
                        // is kept.
                        TypeDescriptor.GetProperties(settings)["DataBaseDirPath"].SetValue(settings, missing);
                    }
                    catch (Exception ex)
                    {
                        refused = ex.GetBaseException();
                    }
                    // Other settings are still edited, and OK saves them even after the refused
                    // folder.
                    settings.AutoUpdateTime = 30;
                    dialog.DialogResult = DialogResult.OK;
                });
                Assert.Equal(Program.Messages["DirectoryNotExist"], refused.Message);
                // The refused folder was not applied.
                Assert.NotEqual(missing, AppSettingsManager.Instance.DataBaseDirPath);
                Assert.Equal(30, AppSettingsManager.Load(file).AutoUpdateTime);
            }
            finally
            {
                if (kept == null)
                    File.Delete(file);
                else
                    File.WriteAllText(file, kept);
                typeof(AppSettingsManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }

        [Fact]
        public void HelpWritesTheUserGuidePdfAndOpensIt()
        {
            string guide = Path.Combine(Application.UserAppDataPath, "User_Guide.pdf");
            File.Delete(guide);
            // The MainForm is made without running its constructor. SuppressFinalize stops the
            // finalizer from running on that uninitialized object.
            var main = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
            GC.SuppressFinalize(main);
            // An xdg-open of the test's own, first on PATH, writes down the file it is asked to open.
            string bin = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            string opened = Path.Combine(bin, "opened");
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            string oldPath = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + oldPath);
            try
            {
                Answering(() => Click(main, "barButtonItemHelp_ItemClick"));
                // Pump waits until the script has written the opened path.
                Pump(() => File.Exists(opened) && new FileInfo(opened).Length > 0);
            }
            finally
            {
                // PATH is restored even when the handler or wait fails.
                Environment.SetEnvironmentVariable("PATH", oldPath);
            }
            // The written guide begins with the "%PDF" header, and the opened path is that guide.
            Assert.Equal("%PDF", Encoding.ASCII.GetString(File.ReadAllBytes(guide), 0, 4));
            Assert.Equal(guide, File.ReadAllText(opened).Trim());
            File.Delete(guide);
            Directory.Delete(bin, true);
        }
    }
}
