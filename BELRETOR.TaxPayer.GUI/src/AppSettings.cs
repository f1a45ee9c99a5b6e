/*
 * Holds the user-editable application settings that appear in a property grid, with localized
 * names, descriptions and categories and a fixed display order. Most properties wrap private
 * fields whose initializers supply the defaults. Language derives a two-letter code from
 * LanguageSelect. DataBaseDirPath checks that the folder exists and records the earlier folder in
 * CurrentDataBaseDirPath. The four Default*Path properties are marked XmlIgnore and go through
 * FbDataLayer instead: LoadAppSettings fills them from its settings table, and each later set
 * writes the value back. FolderNameEditorDialog is the folder picker that two path properties
 * open.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;
using BELRETOR.Forms;
using BELRETOR.Forms.Configuration;
using BELRETOR.Forms.Data;
using BELRETOR.Forms.Localization;
using System;
using System.Xml.Serialization;
using System.Data;
using System.Windows.Forms;

namespace BELRETOR.TaxPayer.GUI
{
    /// <summary>
    /// The sorter converter lets the grid list properties by their PropertyOrder values, 1 through
    /// 12, rather than by name.
    /// </summary>
    [TypeConverter(typeof(FilterablePropertyBase.PropertySorter))]
    public class AppSettings : FilterablePropertyBase
    {


        [LocalizedDisplayName("InterfaceLanguage")]
        [LocalizedCategory("AppSettings")]
        [ConfigurationChangeProperty(ConfigurationChangeAction.Moderate)]
        [LocalizedDescription("InterfaceLanguageDescription")]
        [PropertyOrder(1)]
        public LanguageTypes LanguageSelect
        {
            get { return language; }
            set { language = value; }
        }

        [Browsable(false)]
        public string Language
        {
            get
            {
                switch (LanguageSelect)
                {
                    case LanguageTypes.Русский: return "ru";
                    default: return "ro";
                }
            }
        }
        [LocalizedCategory("AppSettings")]
        [ConfigurationChangeProperty(ConfigurationChangeAction.NoAction)]
        [PropertyOrder(2)]
        [LocalizedDescription("UpdateServiceUrlDescription")]
        [LocalizedDisplayName("UpdateServiceUrl")]
        public string UpdateServiceUrl
        {
            get { return updateServiceUrl; }
            set { updateServiceUrl = value; }
        }

        [LocalizedDisplayName("DataBasePath"),
        Editor(typeof(FolderNameEditorDialog), typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("DataBasePathDescription")]
        [LocalizedCategory("AppSettings")]
        [ConfigurationChangeProperty(ConfigurationChangeAction.Moderate)]
        [PropertyOrder(3)]
        public string DataBaseDirPath
        {
            get { return dataBaseDirPath; }
            set
            {
                // A folder that does not exist throws the localized DirectoryNotExist message
                // before any field changes, so both paths stay as they were.
                if (!(new System.IO.DirectoryInfo(value).Exists))
                    throw new Exception(Program.Messages["DirectoryNotExist"]);
                // The folder the file is in is kept until the next start moves it, so a second
                // change before then does not lose it. It is copied before the assignment below.
                if (CurrentDataBaseDirPath == null)
                    CurrentDataBaseDirPath = dataBaseDirPath;
                dataBaseDirPath = value;
            }
        }

        [ConfigurationChangeProperty(ConfigurationChangeAction.NoAction)]
        [Editor(typeof(FolderNameEditorDialog), typeof(System.Drawing.Design.UITypeEditor)),
        LocalizedDescription("ExcelConfigPathDescription"),
        LocalizedCategory("AppSettings")]
        [LocalizedDisplayName("ExcelConfigPath")]
        [PropertyOrder(4)]
        public string DefaultExcelConfigPath
        {
            get { return defaultExcelConfigPath; }
            set { defaultExcelConfigPath = value; }
        }

        [LocalizedDisplayName("DecimalDelimier")]
        [ConfigurationChangeProperty(ConfigurationChangeAction.NoAction)]
        [LocalizedDescription("DecimalDelimierDescription")]
        [LocalizedCategory("AppSettings")]
        [PropertyOrder(5)]
        public string DecimalDelimiter
        {
            get { return decimalDelimiter; }
            set { decimalDelimiter = value; }
        }



        /// <summary>
        /// Holds the folder the database file is in: the first DataBaseDirPath change keeps it here until the next start moves the file.
        /// It is not serialized to the grid.
        /// </summary>
        [Browsable(false)]
        public string CurrentDataBaseDirPath { get; set; }

        [PropertyOrder(6)]
        [ConfigurationChangeProperty(ConfigurationChangeAction.NoAction)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [LocalizedDisplayName("AutoUpdate")]
        [LocalizedDescription("AutoUpdateDescription")]
        [LocalizedCategory("AppSettings")]
        public bool AutoUpdate
        {
            get
            {
                return autoUpdate;
            }
            set
            {
                autoUpdate = value;
            }
        }

        [PropertyOrder(7)]
        [TypeConverter(typeof(System.ComponentModel.Int32Converter))]
        [LocalizedDisplayName("AutoUpdateTime")]
        [LocalizedDescription("AutoUpdateTimeDescription")]
        [LocalizedCategory("AppSettings")]
        [ConfigurationChangeProperty(ConfigurationChangeAction.NoAction)]
        public int AutoUpdateTime
        {
            get
            {
                return autoUpdateTime;
            }
            set
            {
                autoUpdateTime = value;
            }
        }

        [TypeConverter(typeof(BooleanTypeConverter))]
        [LocalizedDisplayName("AutoProxy")]
        [LocalizedDescription("AutoProxyDescription")]
        [LocalizedCategory("AppSettings")]
        [ConfigurationChangeProperty(ConfigurationChangeAction.NoAction)]
        [PropertyOrder(8)]
        public bool AutoProxy
        {
            get
            {
                return autoProxy;
            }
            set
            {
                autoProxy = value;
            }
        }

        [LocalizedCategory("AppSettings"), LocalizedDisplayName("ProxyIP")]
        [LocalizedDescription("ProxyIPDescription")]
        [ConfigurationChangeProperty(ConfigurationChangeAction.NoAction)]
        [PropertyOrder(9)]
        [DynamicPropertyFilter("AutoProxy", "false")]
        public string ProxyIP
        {
            get;
            set;
        }

        [LocalizedCategory("AppSettings"), LocalizedDisplayName("ProxyPort")]
        [LocalizedDescription("ProxyPortDescription")]
        [DynamicPropertyFilter("AutoProxy", "false")]
        [ConfigurationChangeProperty(ConfigurationChangeAction.NoAction)]
        [PropertyOrder(10)]
        public string ProxyPort
        {
            get;
            set;
        }

        [DynamicPropertyFilter("AutoProxy", "false")]
        [LocalizedDisplayName("ProxyUser")]
        [LocalizedDescription("ProxyUserDescription")]
        [LocalizedCategory("AppSettings")]
        [ConfigurationChangeProperty(ConfigurationChangeAction.NoAction)]
        [PropertyOrder(11)]
        public string ProxyUser
        {
            get;
            set;
        }

        [LocalizedCategory("AppSettings")]
        [DynamicPropertyFilter("AutoProxy", "false")]
        [PropertyOrder(12)]
        [LocalizedDescription("ProxyPasswordDescription")]
        [ConfigurationChangeProperty(ConfigurationChangeAction.NoAction)]
        [PasswordPropertyText(true)]
        [LocalizedDisplayName("ProxyPassword")]
        public string ProxyPassword
        {
            get;
            set;
        }

        [Browsable(false)]
        public string LastLogin { get; set; }

        [XmlIgnore, Browsable(false)]
        public string DefaultLoadXMLPath
        {
            get
            {
                return defaultLoadXMLPath;
            }
            set
            {
                // The field is assigned before the write-through call, so the getter already
                // returns the new value while the store is being updated.
                defaultLoadXMLPath = value;
                FbDataLayer.UpdateAppSetting("DefaultLoadXMLPath", value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public string DefaultSaveXMLPath
        {
            get { return defaultSaveXMLPath; }
            set
            {
                defaultSaveXMLPath = value;
                FbDataLayer.UpdateAppSetting("DefaultSaveXMLPath", value);
            }
        }

        [Browsable(false), XmlIgnore]
        public string DefaultSaveSchemaXMLPath
        {
            get { return defaultSaveSchemaXMLPath; }
            set
            {
                defaultSaveSchemaXMLPath = value;
                FbDataLayer.UpdateAppSetting("DefaultSaveSchemaXMLPath", value);
            }
        }

        [Browsable(false), XmlIgnore]
        public string DefaultUpdatePath
        {
            get { return defaultUpdatePath; }
            set
            {
                defaultUpdatePath = value;
                FbDataLayer.UpdateAppSetting("DefaultUpdatePath", value);
            }
        }
         
        /// <summary>
        /// Obtinerea valorii setarilor
        /// </summary>
        public void LoadAppSettings()
        {
            // Each of the four keys is looked up by its Name column. A hit sets only the backing
            // field, so loading triggers no UpdateAppSetting call.
            DataTable dt = FbDataLayer.GetAppSettings();
            // DataTable.Select uses a filter expression. If several rows share a name, only the
            // first is used. A DBNull Value becomes an empty string through ToString.
            DataRow[] dr = dt.Select("Name = 'DefaultLoadXMLPath'");
            if (dr.Length > 0) defaultLoadXMLPath = dr[0]["Value"].ToString();
            else
            {
                // A missing row is filled with the folder of the executable file, and that
                // default is inserted once. The insert reads the property only after the
                // field is set, so the stored and in-memory values match.
                this.defaultLoadXMLPath =
                    System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Application.ExecutablePath));
                FbDataLayer.InsertAppSetting("DefaultLoadXMLPath", this.DefaultLoadXMLPath);

            }
            // The same read-or-insert pattern repeats for the next three keys. For an executable
            // at X\bin\App.exe, each missing key gets X\bin.
            dr = dt.Select("Name = 'DefaultSaveXMLPath'");
            if (dr.Length > 0) defaultSaveXMLPath = dr[0]["Value"].ToString();
            else
            {
                this.defaultSaveXMLPath =
                    System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Application.ExecutablePath));

                FbDataLayer.InsertAppSetting("DefaultSaveXMLPath", this.DefaultSaveXMLPath);
            }
            dr = dt.Select("Name = 'DefaultSaveSchemaXMLPath'");
            if (dr.Length > 0) defaultSaveSchemaXMLPath = dr[0]["Value"].ToString();
            else
            {
                this.defaultSaveSchemaXMLPath =
                    System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Application.ExecutablePath));

                FbDataLayer.InsertAppSetting("DefaultSaveSchemaXMLPath", this.DefaultSaveSchemaXMLPath);
            }
            dr = dt.Select("Name = 'DefaultUpdatePath'");
            if (dr.Length > 0) defaultUpdatePath = dr[0]["Value"].ToString();
            else
            {
                this.defaultUpdatePath =
                    System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Application.ExecutablePath));

                // The getter is read after the field is set, so the inserted value matches memory.
                // Going through the property setter would call UpdateAppSetting for a row not yet
                // inserted.
                FbDataLayer.InsertAppSetting("DefaultUpdatePath", this.DefaultUpdatePath);
            }
        }


        /// <summary>
        /// These initializers are the defaults the grid shows until something assigns the
        /// properties.
        /// </summary>
        private LanguageTypes language = LanguageTypes.Română;
        private string updateServiceUrl = "https://update-service.example/TaxPayerServices/UpdateService.asmx";
        /// <summary>
        /// The database folder starts at the per-user application data path that WinForms derives
        /// for this application.
        /// </summary>
        private string dataBaseDirPath = Application.UserAppDataPath;
        private string defaultExcelConfigPath = Application.StartupPath + "\\FormsConfig";
        private string decimalDelimiter = Application.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
        private bool autoUpdate = true;
        private int autoUpdateTime = 15;
        private bool autoProxy = true;
        /// <summary>
        /// These four stay null until LoadAppSettings fills them.
        /// </summary>
        private string defaultLoadXMLPath;
        private string defaultSaveXMLPath;
        private string defaultSaveSchemaXMLPath;
        private string defaultUpdatePath;
    }

    /// <summary>
    /// This is the editor named by the Editor attributes on DataBaseDirPath and
    /// DefaultExcelConfigPath.
    /// </summary>
    class FolderNameEditorDialog : FolderNameEditor
    {
        protected override void InitializeDialog(FolderBrowser folderBrowser)
        {
            // ShowTextBox adds a text box to the folder browser, so a path can be typed as well as
            // picked.
            folderBrowser.Style = FolderNameEditor.FolderBrowserStyles.ShowTextBox;

        }
    }
}
