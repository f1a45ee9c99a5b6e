/*
 * Checks AppSettings three ways: which properties the settings dialog's PropertyGrid would list,
 * whether values come back unchanged after a save and load through AppSettingsManager, and whether
 * a localized message has text in both languages. The grid's list is reproduced by asking the
 * object's TypeDescriptor converter for its browsable properties, so a converter that hides
 * properties is exercised directly. The file test uses temporary paths and removes them in a
 * finally block.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BELRETOR.Forms.Localization;
using BELRETOR.TaxPayer.GUI;
using BELRETOR.TaxPayer.GUI.AppSettingInfo;
using Xunit;

namespace BELRETOR.Tests
{
    /// <summary>
    /// The settings as the settings dialog's PropertyGrid sees them, and their XML file.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// Returns the property names in the order the converter yields them. Filtering on
        /// BrowsableAttribute.Yes leaves out properties marked non-browsable, and the test below
        /// depends on the order.
        /// </summary>
        private static string[] GridProperties(AppSettings settings)
        {
            return TypeDescriptor.GetConverter(settings)
                .GetProperties(null, settings, new Attribute[] { BrowsableAttribute.Yes })
                .Cast<PropertyDescriptor>().Select(p => p.Name).ToArray();
        }

        [Fact]
        public void ProxyFieldsShowOnlyWhileAutoProxyIsOff()
        {
            var settings = new AppSettings { AutoProxy = true };
            string[] shown = GridProperties(settings);
            // LanguageSelect must come first in the list.
            Assert.Equal("LanguageSelect", shown[0]);
            Assert.Contains("AutoProxy", shown);
            Assert.DoesNotContain("ProxyIP", shown);
            Assert.DoesNotContain("ProxyPassword", shown);

            settings.AutoProxy = false;
            shown = GridProperties(settings);
            // With AutoProxy off, the five proxy entries are the last ones and start at index 7,
            // so exactly seven properties come before AutoProxy. Adding a property ahead of it
            // moves this index.
            Assert.Equal(new[] { "AutoProxy", "ProxyIP", "ProxyPort", "ProxyUser", "ProxyPassword" }, shown.Skip(7).ToArray());
        }

        [Fact]
        public void SettingsComeBackFromTheFileWithTheDatabaseFolderToMoveFrom()
        {
            string file = Path.GetTempFileName();
            string oldDir = Path.GetTempPath();
            string newDir = Directory.CreateDirectory(Path.Combine(oldDir, Guid.NewGuid().ToString())).FullName;
            string lastDir = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                var settings = new AppSettings { LanguageSelect = LanguageTypes.Русский, AutoProxy = false, ProxyIP = "10.0.0.1", ProxyPort = "3128" };
                // The database is in oldDir until the next start; the folder is changed twice before then.
                settings.CurrentDataBaseDirPath = oldDir;
                settings.DataBaseDirPath = newDir;
                // Changing DataBaseDirPath twice checks that CurrentDataBaseDirPath keeps oldDir
                // and does not follow the intermediate newDir. The assertions below expect lastDir
                // and oldDir.
                settings.DataBaseDirPath = lastDir;
                AppSettingsManager.Save(settings, file);

                AppSettings loaded = AppSettingsManager.Load(file);
                // LanguageSelect set to Русский is read back through Language as the code "ru".
                Assert.Equal("ru", loaded.Language);
                Assert.False(loaded.AutoProxy);
                Assert.Equal("10.0.0.1", loaded.ProxyIP);
                Assert.Equal("3128", loaded.ProxyPort);
                Assert.Equal(lastDir, loaded.DataBaseDirPath);
                Assert.Equal(oldDir, loaded.CurrentDataBaseDirPath);
            }
            finally
            {
                File.Delete(file);
                // newDir was created empty by this test, so a non-recursive Directory.Delete is
                // enough.
                Directory.Delete(newDir);
            }
        }

        [Fact]
        public void KeysHaveTheirTextInBothLanguages()
        {
            // "{1}" appearing in each text shows DBMove is a format string taking at least two
            // arguments. NotEqual shows that the ru lookup gives its own text rather than the ro
            // one.
            string ro = new LocalizationHelper("ro")["DBMove"];
            string ru = new LocalizationHelper("ru")["DBMove"];
            Assert.Contains("{1}", ro);
            Assert.Contains("{1}", ru);
            Assert.NotEqual(ro, ru);
        }
    }
}
