namespace BELRETOR.TaxPayer.GUI.AppSettingInfo
{
    /// <summary>
    /// The dialog folders of the settings, read from the database on first use.
    /// </summary>
    public static class AppSettingsHelper
    {
        private static AppSettings loaded;

        private static AppSettings Settings
        {
            get
            {
                // The settings dialog replaces the instance; its database values are read again.
                if (loaded != AppSettingsManager.Instance)
                {
                    AppSettingsManager.Instance.LoadAppSettings();
                    loaded = AppSettingsManager.Instance;
                }
                return loaded;
            }
        }

        public static string DefaultLoadXMLPath
        {
            get { return Settings.DefaultLoadXMLPath; }
            set { Settings.DefaultLoadXMLPath = value; }
        }

        public static string DefaultSaveXMLPath
        {
            get { return Settings.DefaultSaveXMLPath; }
            set { Settings.DefaultSaveXMLPath = value; }
        }

        public static string DefaultSaveSchemaXMLPath
        {
            get { return Settings.DefaultSaveSchemaXMLPath; }
            set { Settings.DefaultSaveSchemaXMLPath = value; }
        }

        public static string DefaultUpdatePath
        {
            get { return Settings.DefaultUpdatePath; }
            set { Settings.DefaultUpdatePath = value; }
        }
    }
}
