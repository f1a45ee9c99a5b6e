using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Serialization;

[assembly: InternalsVisibleTo("BELRETOR.Tests")]

namespace BELRETOR.TaxPayer.GUI.AppSettingInfo
{
    /// <summary>
    /// The program's settings, kept as XML in the user's application-data folder.
    /// </summary>
    public static class AppSettingsManager
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(AppSettings));
        private static AppSettings instance;

        private static string ConfigPath
        {
            get { return Path.Combine(Application.UserAppDataPath, "AppSettings.xml"); }
        }

        /// <summary>
        /// Loaded from the settings file on first use; defaults when there is none yet.
        /// </summary>
        public static AppSettings Instance
        {
            get
            {
                if (instance == null)
                    instance = Load(ConfigPath);
                return instance;
            }
        }

        public static void SaveConfig()
        {
            Save(Instance, ConfigPath);
        }

        /// <summary>
        /// Shows the settings in a PropertyGrid over a copy; OK takes the copy and saves it.
        /// </summary>
        public static void ShowConfigForm()
        {
            var text = new StringWriter();
            serializer.Serialize(text, Instance);
            var copy = (AppSettings)serializer.Deserialize(new StringReader(text.ToString()));

            using (var form = new Form())
            {
                // Categorized (not alphabetical) keeps the PropertyOrder of the settings.
                var grid = new PropertyGrid { Dock = DockStyle.Fill, PropertySort = PropertySort.Categorized, SelectedObject = copy, ToolbarVisible = false };
                // A changed value may show or hide other properties (AutoProxy and the proxy fields).
                grid.PropertyValueChanged += delegate { grid.Refresh(); };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                var cancel = new Button { Text = Program.Messages["Cancel"], DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30, Padding = new Padding(4) };
                buttons.Controls.Add(ok);
                buttons.Controls.Add(cancel);
                form.Controls.Add(grid);
                form.Controls.Add(buttons);
                form.Text = Program.Messages["Settings"];
                form.Size = new System.Drawing.Size(520, 480);
                form.StartPosition = FormStartPosition.CenterParent;
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK)
                    return;
            }
            instance = copy;
            SaveConfig();
        }

        internal static AppSettings Load(string path)
        {
            if (!File.Exists(path))
                return new AppSettings();
            using (var stream = File.OpenRead(path))
                return (AppSettings)serializer.Deserialize(stream);
        }

        internal static void Save(AppSettings settings, string path)
        {
            using (var stream = File.Create(path))
                serializer.Serialize(stream, settings);
        }
    }
}
