/*
 * Tests Program's start-up steps, called by name through reflection, and the main window's admin
 * rights and automatic-update switch. The constructor keeps the user's settings file text and
 * installs fresh AppSettings in the manager's private singleton. Dispose writes the file back, or
 * deletes it if none existed, and clears the singleton so the next Instance starts anew. Folders
 * made by Folder are deleted at the end. Messages use the "ro" localization, so texts looked up in
 * assertions match what the dialogs show.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BELRETOR.Forms.Localization;
using BELRETOR.TaxPayer.GUI;
using BELRETOR.TaxPayer.GUI.AppSettingInfo;
using DevExpress.XtraBars;
using Xunit;
using static BELRETOR.Tests.TestSupport;

namespace BELRETOR.Tests
{
    /// <summary>
    /// The start jobs through Program's own steps (reached by name) and the main window's rights and
    /// automatic-update switch, on fresh settings; the test user's settings file is put back after each test.
    /// </summary>
    [Collection("Database")]
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// This is the private static field behind AppSettingsManager.Instance; writing it swaps
        /// the settings the program sees.
        /// </summary>
        private static readonly FieldInfo instance = typeof(AppSettingsManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
        private readonly string file = Path.Combine(Application.UserAppDataPath, "AppSettings.xml");
        private readonly string kept;
        private readonly List<string> folders = new List<string>();

        public ProgramTests()
        {
            // null records that no settings file existed before the test.
            kept = File.Exists(file) ? File.ReadAllText(file) : null;
            instance.SetValue(null, new AppSettings());
            Program.Messages = new LocalizationHelper("ro");
            LocalizationHelper.CurrentLocalizationHelper = Program.Messages;
        }

        public void Dispose()
        {
            if (kept == null)
                File.Delete(file);
            else
                File.WriteAllText(file, kept);
            instance.SetValue(null, null);
            folders.ForEach(f => Directory.Delete(f, true));
        }

        /// <summary>
        /// Each call makes a new unique temp folder and records it for deletion in Dispose.
        /// </summary>
        private string Folder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            folders.Add(folder);
            return folder;
        }

        /// <summary>
        /// Calls a private static method of Program by name. Exceptions it throws arrive wrapped in
        /// a TargetInvocationException.
        /// </summary>
        private static object Run(string method, params object[] args)
        {
            return typeof(Program).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        [Fact]
        public void FirstStartWritesTheDatabaseShowsTheAdministratorAndItsLoginWorks()
        {
            string folder = Folder();
            AppSettingsManager.Instance.DataBaseDirPath = folder;
            // UploadDataBase creates the database in the folder and shows a message, answered with
            // OK. shown[0] is that message's text, naming the created administrator.
            List<string> shown = Answering(() => Run("UploadDataBase"), DialogResult.OK);
            Assert.Contains(Program.Messages["AdminCreated"], shown[0]);
            Assert.Contains("Administrator", shown[0]);
            Assert.True(File.Exists(Path.Combine(folder, "EDECLARATION.SDF")));
            Assert.Equal("Administrator", AppSettingsManager.Instance.LastLogin);

            Program.CurrentUser = null;
            // A wrong password returns false and leaves CurrentUser null; "1" is the
            // administrator's first password.
            Assert.False((bool)Run("CheckCredentials", "Administrator", "2"));
            Assert.Null(Program.CurrentUser);
            Assert.True((bool)Run("CheckCredentials", "Administrator", "1"));
            Assert.True(Program.CurrentUser.IsAdmin);
            // Reloading the file shows that LastLogin was saved, not only held in memory.
            Assert.Equal("Administrator", AppSettingsManager.Load(file).LastLogin);
        }

        [Fact]
        public void ChangedDatabaseFolderIsMovedAtTheNextStart()
        {
            string old = Folder(), moved = Folder();
            // A one-byte marker file lets the test check the database arrives unchanged after the
            // move.
            File.WriteAllBytes(Path.Combine(old, "EDECLARATION.SDF"), new byte[] { 7 });
            AppSettingsManager.Instance.CurrentDataBaseDirPath = old;
            AppSettingsManager.Instance.DataBaseDirPath = moved;

            // The current folder differs from the configured one, so the file is moved and the new
            // current path saved.
            Assert.True((bool)Run("CheckMoveDataBase"));
            Assert.False(File.Exists(Path.Combine(old, "EDECLARATION.SDF")));
            Assert.Equal(new byte[] { 7 }, File.ReadAllBytes(Path.Combine(moved, "EDECLARATION.SDF")));
            Assert.Equal(moved, AppSettingsManager.Load(file).CurrentDataBaseDirPath);

            // The path now differs only by a trailing slash. The call is wrapped in Answering to
            // answer any message it shows, and the file stays where it is.
            AppSettingsManager.Instance.DataBaseDirPath = moved + "/";
            Answering(() => Assert.True((bool)Run("CheckMoveDataBase")));
            Assert.Equal(new byte[] { 7 }, File.ReadAllBytes(Path.Combine(moved, "EDECLARATION.SDF")));
        }

        [Fact]
        public void AdministratorItemsAreHiddenFromOtherUsers()
        {
            string path = Path.Combine(Folder(), "db.SDF");
            int setId = CreateDatabase(path);
            FbDataLayer.ChangeUpToDateFlag(setId);
            User admin = Program.CurrentUser;
            // A non-admin user "ion" with password "pw" on the new set.
            var users = new List<User> { new User("ion", "pw", false, -1, setId, false) };
            FbDataLayer.UpdateUsers(ref users);
            using (var main = new MainForm())
            {
                // Reads the visibility of the two admin-only items through their field names.
                Func<string> rights = () => Get<BarItem>(main, "barButtonItemUsers").Visibility + "|" + Get<BarItem>(main, "barButtonItemConstantsSets").Visibility;
                Program.CurrentUser = FbDataLayer.LoginToSystem("ion", "pw");
                Click(main, "MainForm_Load");
                // MainForm_Load applies the current user's rights, so running it again after
                // switching users switches the items: Never for ion, Always for the administrator.
                Assert.Equal("Never|Never", rights());
                Program.CurrentUser = admin;
                Click(main, "MainForm_Load");
                Assert.Equal("Always|Always", rights());
            }
        }

        [Fact]
        public void AutomaticUpdateSwitchIsSavedAndStopsOrStartsTheTimer()
        {
            using (var main = new MainForm())
            {
                Timer timer = Get<Timer>(main, "tmrUpdate");
                // Fresh settings from the constructor start with automatic updates on, so the
                // timer is running.
                Assert.True(timer.Enabled);
                Click(main, "barButtonItemAutoCheckUpd_ItemClick");
                Assert.False(timer.Enabled);
                // Each click both toggles the timer and saves the switch, checked by reloading the
                // file.
                Assert.False(AppSettingsManager.Load(file).AutoUpdate);
                Click(main, "barButtonItemAutoCheckUpd_ItemClick");
                Assert.True(timer.Enabled);
                Assert.True(AppSettingsManager.Load(file).AutoUpdate);
            }
        }
    }
}
