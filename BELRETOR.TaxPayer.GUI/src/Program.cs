/*
 * Starts the desktop application and runs a fixed startup sequence before the main window appears.
 * Main first sets up the global exception and exit handlers and the localized messages. It then
 * moves the database file if its folder setting changed, unpacks resources, and on first run
 * extracts the embedded database and creates an administrator. After the single-instance check it
 * tests the connection, checks a temporary database, and loops the login dialog. Static fields
 * hold the logged-in user, the admin user and the lazily created main form, which other code reads
 * through properties. Any exception during startup is shown in a dialog, and the application then
 * ends without opening the main form.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using BELRETOR.Forms;
using BELRETOR.Forms.Utility;
using BELRETOR.Resources;
using System.Data.Common;
using BELRETOR.Forms.Localization;
using System.Xml.Serialization;
using System.Resources;
using BELRETOR.TaxPayer.GUI.AppSettingInfo;

namespace BELRETOR.TaxPayer.GUI
{
    static class Program
    {
        #region AdminUser
        private static User adminUser;

        /// <summary>
        /// Created on first read and reused after that, so every caller gets the same window that
        /// Main passes to Application.Run.
        /// </summary>
        public static MainForm MainForm
        {
            get
            {
                if(pMainForm == null)
                {
                    pMainForm = new MainForm();
                }

                return pMainForm;
            }
        }
        public static User AdminUser
        {
            get { return adminUser; }
            set { adminUser = value; }
        }

        #endregion
        #region CurrentUser

        private static User currentUser;


        public static User CurrentUser
        {
            get { return currentUser; }
            set { currentUser = value; }
        }
        #endregion

        private static MainForm pMainForm =null;

        #region Messages

        private static LocalizationHelper messages;

        public static LocalizationHelper Messages
        {
            get { return Program.messages; }
            set { Program.messages = value; }
        }
        #endregion

        public static bool runApp = false;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            
            // Messages must exist before the try block, because the startup steps below build
            // their error texts from it.
            Messages = new LocalizationHelper(AppSettingsManager.Instance.Language);
            LocalizationHelper.CurrentLocalizationHelper = Messages;

            try
            {
                // False means the user cancelled the overwrite prompt, so startup stops without
                // any message.
                if (!CheckMoveDataBase())
                    return;
                #region UploadResources
                ResourceAccess.UploadResources(ResourceAccess.Path);
                #endregion

                // Runs after the move check: if a moved file already sits at DataBasePath, nothing
                // is extracted, while the reverse order would extract a fresh database and then
                // trigger the overwrite prompt.
                UploadDataBase();
            
                if (SingleApplication.CanRun())
                {
                    Exception ex;
                    // The connection is only opened and closed as a test, and any failure to open
                    // is reported as the database being in use.
                    if (!InitializeDBConnection(out ex))
                        throw new Exception(Messages["DatabaseIsUsed"], ex);
                    CheckDB();
                    // Login returns false when the dialog is closed without OK, and Main then
                    // returns and the process ends.
                    if (Login())
                        Application.Run(MainForm);
                }
            }
            catch (Exception ex)
            {
                DialogBox.ShowException("Ошибка", "Ошибка в блоке инициализации приложения", "", ex);
            }
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Exceptions on the UI thread that reach this handler are shown in a dialog instead of
            // ending the application.
            DialogBox.ShowException(e.Exception);
        }

        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            ResourceAccess.Dispose();
        } 

        

        /// <summary>
        /// The dialog is filled in with the last successful login and shown again after each
        /// rejected attempt. It returns true on valid credentials and false as soon as the dialog
        /// closes with any result other than OK.
        /// </summary>
        private static bool Login()
        {
            LoginForm loginForm = new LoginForm();
            loginForm.Login = AppSettingsManager.Instance.LastLogin;

            bool askAgain = true;
            while (askAgain)
            {   
                if (loginForm.ShowDialog() == DialogResult.OK)
                {
                    if (CheckCredentials(loginForm.Login, loginForm.Password))
                    {
                        askAgain = false;
                        return true;
                    }
                    else
                    {
                        DialogBox.Show(Messages["LoginFails"]);
                    }
                }
                else
                    askAgain = false;
            }

            return false;
        }

        /// <summary>
        /// A null user from LoginToSystem means the credentials were rejected. On success, the user
        /// becomes the current user, and also the admin user when IsAdmin is set. The login name is
        /// saved so that the next start fills it in.
        /// </summary>
        private static bool CheckCredentials(string login, string pass)
        {
            User user = FbDataLayer.LoginToSystem(login, pass);
            if (user != null)
            {
                currentUser = user;
                if (user.IsAdmin)
                    adminUser = user;

                AppSettingsManager.Instance.LastLogin = user.Login;
                AppSettingsManager.SaveConfig();

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Creates a throwaway database in the TEMP folder, repairs it and removes it. Any
        /// exception goes to the catch block in Main.
        /// </summary>
        private static void CheckDB()
        {
            DbMaster db = new DbMaster();
            string tmp = Environment.GetEnvironmentVariable("TEMP") + "\\EDECLARATION.SDF";
            db.CreateDataBase(tmp);
            db.RapairDatabase(tmp);
            db.RemoveDataBase(tmp);
        }

        /// <summary>
        /// Returns false only when the user picks the third option. A null recorded folder means
        /// there is no earlier location, so startup continues.
        /// </summary>
        private static bool CheckMoveDataBase()
        {
            string path = AppSettingsManager.Instance.CurrentDataBaseDirPath;
            string newPath = AppSettingsManager.Instance.DataBaseDirPath;
            if (path == null)
                return true;
            path += "\\EDECLARATION.SDF";
            // The recorded location differs from the configured one, so the file is moved. Full
            // paths are compared without case, so the same folder written with different casing
            // or a trailing slash is no move.
            if (String.Compare(Path.GetFullPath(path), Path.GetFullPath(DataBasePath), true) != 0)
            {
                // A recorded location whose file is gone is a hard error rather than a fresh
                // start.
                if (!File.Exists(path))
                    throw new Exception(Messages["DataBaseFileNotFound"]);
                // res stays 0 when nothing exists at the destination, so the copy then runs
                // without a prompt.
                int res = 0;
                if (File.Exists(DataBasePath))
                {
                    
                    PSTaskDialog.cTaskDialog.ForceEmulationMode = true;
                    // The three labels are separated by pipes, and the code reads the result as
                    // their index. 0 overwrites the destination. 1 keeps the existing destination
                    // file but still records the new folder and deletes the old file. 2 cancels
                    // startup.
                    res = PSTaskDialog.cTaskDialog.ShowCommandBox(Messages["Settings"], Messages["OverrideFileMsg"], string.Format(Messages["DBMove"], Environment.NewLine + path + Environment.NewLine, Environment.NewLine + newPath), string.Format("{0}|{1}|{2}", Messages["OverrideDB"], Messages["ChangeDB"], Messages["CancelOverrideDB"]), false);
                }
                bool delete = true;
                if (res == 2)
                    return false;
                if (res == 0)
                {
                    try
                    {
                        File.Copy(path, DataBasePath, true);
                    }
                    catch(Exception ex)
                    {
                        throw new Exception(Messages["CopyFails"], ex);
                    }
                }
                // The new folder is recorded before the delete, so a failed delete still leaves
                // both paths equal and the move is not attempted again.
                AppSettingsManager.Instance.CurrentDataBaseDirPath = AppSettingsManager.Instance.DataBaseDirPath;
                AppSettingsManager.SaveConfig();

                // The old file is removed after an overwrite and after choosing to keep the
                // destination.
                if (delete)
                {
                    try
                    {
                        File.Delete(path);
                    }
                    catch(Exception ex)
                    {
                        throw new Exception(Messages["DeleteFails"], ex);
                    }
                }
                    return true;
            }
            else
                return true;
        }


        /// <summary>
        /// Built from the configured folder on every read, so it follows any change to that
        /// setting.
        /// </summary>
        public static string DataBasePath
        {

            get { return AppSettingsManager.Instance.DataBaseDirPath+"\\EDECLARATION.SDF"; }
        }


        /// <summary>
        /// Runs only when no file exists at DataBasePath. It writes the embedded database bytes
        /// there with a single Read call, then seeds the administrator account.
        /// </summary>
        private static void UploadDataBase()
        {
            if (File.Exists(DataBasePath))
                return;
            Assembly asm = Assembly.GetExecutingAssembly();

            Stream str = asm.GetManifestResourceStream("BELRETOR.TaxPayer.GUI.App_Data.EDECLARATION.SDF");
            byte[] data = new byte[str.Length];
            str.Read(data, 0, (int)str.Length);
            str.Dispose();
            File.WriteAllBytes(DataBasePath, data);

            InsertData();
        }

        /// <summary>
        /// A result of -1 from InsertAdminUser means the account could not be created. Otherwise
        /// the admin is kept in memory with an empty password and becomes the suggested login.
        /// </summary>
        private static void InsertData()
        {


            Exception ex;
            if (!InitializeDBConnection(out ex))
                throw new Exception(Messages["DatabaseIsUsed"], ex);
            int setId;
            int adminId = FbDataLayer.InsertAdminUser(out setId);
            if (adminId != -1)
            {
                AdminUser = new User("Administrator", string.Empty, true, adminId, setId, true);
                AppSettingsManager.Instance.LastLogin = "Administrator";
                DialogBox.Show(Messages["CloseTemplateTab"], Messages["AdminCreated"], string.Format(Messages["DefaultCredentials"], Environment.NewLine + Environment.NewLine, AdminUser.Login + Environment.NewLine, 1));
            }
            else
                throw new Exception(Messages["AdminFail"]);
        }



        /// <summary>
        /// Reports failure through the out parameter instead of throwing. The finally block closes
        /// the connection if it is open, so callers get a connection that is created but closed.
        /// </summary>
        public static bool InitializeDBConnection(out Exception ex)
        {
            ex = null;
            bool result = true;
            try
            {

                FbDataLayer.CreateConnection(DataBasePath);

                FbDataLayer.MainConection.Open();
            }
            catch (Exception e)
            {
                ex = e;
                result = false;
            }
            finally
            {
                if (FbDataLayer.MainConection != null)
                    if (FbDataLayer.MainConection.State == System.Data.ConnectionState.Open)
                        FbDataLayer.MainConection.Close();
            }
            return result;
        }
    }
}
