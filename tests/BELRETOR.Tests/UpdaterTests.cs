/*
 * Drives Updater, FbDataLayer and ConstantInputForm against a database that each test creates in a
 * temporary .SDF file and deletes on Dispose. Template data comes from Catalog. Installing only
 * its first block leaves TVA12 at version 1, and Active builds the envelope for the current TVA12
 * and IRV14. Two tests start UpdateService.exe through StartStandIn: one has it write an update
 * file, and the other has it serve the web service on a free local port. Membership in the
 * Database collection makes xUnit run these tests one after another with the other tests in that
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using BELRETOR.Forms;
using BELRETOR.Forms.Localization;
using BELRETOR.TaxPayer.GUI;
using BELRETOR.TaxPayer.GUI.AppSettingInfo;
using BELRETOR.TaxPayer.ServicesHelper.UpdateServiceReference;
using DevExpress.XtraEditors.Repository;
using Xunit;
using static BELRETOR.Tests.TestSupport;

namespace BELRETOR.Tests
{
    /// <summary>
    /// Templates arriving through the program's Updater from the update-service stand-in's templates file
    /// (TVA12 in versions 1 and 2, IRV14 in version 1), on a fresh database as an administrator.
    /// </summary>
    [Collection("Database")]
    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own randomly named
        /// database file.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".SDF");
        private readonly int setId;

        public UpdaterTests()
        {
            // The id that CreateDatabase returns is used later to read the stored constants.
            setId = CreateDatabase(path);
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        private static UploadEnvelope FirstVersion()
        {
            return new UploadEnvelope { TemplateBlocks = Catalog.Blocks.Take(1).ToArray(), Classifiers = Catalog.Classifiers.ToArray() };
        }

        private static UploadEnvelope Active()
        {
            return Catalog.Envelope(new[] { "TVA12", "IRV14" });
        }

        [Fact]
        public void UpdateListDropsTheInstalledVersionAndUnselectsTaxIdsNotInstalled()
        {
            DataSet all = Updater.GetUpdateList(Catalog.ActiveHeaders());
            // With nothing installed, every offered template is preselected.
            Assert.All(all.Tables["Templates"].Rows.Cast<DataRow>(), r => Assert.True((bool)r["Selected"]));
            Assert.Equal(new[] { "Impozite", "Impozite directe", "Impozitul pe venit" },
                all.Tables["Categories"].Select("Id = 1").Select(r => (string)r["Name"]));

            Updater.UploadTemplatesList(FirstVersion());
            DataTable same = Updater.GetUpdateList(Catalog.Blocks.Select(b => b.Header).ToArray()).Tables["Templates"];
            // After TVA12 version 1 is installed, version 1 is no longer listed and TVA12 2 stays
            // selected as an update. IRV14, never installed, is listed but unselected.
            Assert.Equal(new[] { "TVA12/2/True", "IRV14/1/False" }, same.Rows.Cast<DataRow>().Select(r => r["TaxID"] + "/" + r["Version"] + "/" + r["Selected"]));
            Assert.Equal("Impozitul pe venit", same.Rows[1]["CategoryName"]);
        }

        [Fact]
        public void HeaderWithoutCategoriesIsAnIncorrectUpdateFile()
        {
            var block = new TemplateExportBlock { Header = new TemplateHeader { TaxId = "X1", Version = 1, Categories = new string[0] } };
            // A header with an empty Categories array must throw, with a message starting with the
            // IncorectUpdateFile text.
            Assert.StartsWith(Program.Messages["IncorectUpdateFile"], Assert.ThrowsAny<Exception>(() => Updater.FileGetUpdateData(new[] { block })).Message);
        }

        [Fact]
        public void UpdateFileNamingAnotherTypeIsRefusedUnread()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".upd");
            using (FileStream stream = File.Create(file))
                new BinaryFormatter().Serialize(stream, new ForeignType());
            // Made is reset after writing the file, so it shows only whether reading the file sets
            // it again.
            ForeignType.Made = false;
            Program.Messages = new LocalizationHelper("ro");
            // Answering gets the file path and DialogResult.OK and returns the texts shown. Pump
            // loops until no ProcessBar form is open. The second text must contain FileUpdateFail.
            List<string> shown = Answering(() =>
            {
                new Setup().FileUpdate();
                Pump(() => !Application.OpenForms.OfType<ProcessBar>().Any());
            }, file, DialogResult.OK);
            File.Delete(file);
            Assert.Contains(Program.Messages["FileUpdateFail"], shown[1]);
            Assert.False(ForeignType.Made);
        }

        [Fact]
        public void UpdateFileWrittenByTheStandInIsListedAndStored()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".upd");
            // The process is waited on so the file is complete before it is read.
            StartStandIn(String.Format("UpdateService.exe file \"{0}\" \"{1}\"", file, Templates)).WaitForExit();
            UploadEnvelope env;
            using (FileStream stream = File.OpenRead(file))
                env = (UploadEnvelope)new BinaryFormatter().Deserialize(stream);
            File.Delete(file);

            DataTable listed = Updater.FileGetUpdateData(env.TemplateBlocks).Tables["Templates"];
            Assert.Equal(new[] { "TVA12 2", "IRV14 1" }, listed.Rows.Cast<DataRow>().Select(r => r["TaxID"] + " " + r["Version"]));
            Updater.UploadTemplatesList(env);
            // Once the envelope is stored nothing in it is new, and FileGetUpdateData returns
            // null.
            Assert.Null(Updater.FileGetUpdateData(env.TemplateBlocks));
        }

        [Fact]
        public void StoredEnvelopeGivesLastVersionsCategoriesAndClassifiers()
        {
            // Merging the first version and then the active envelope stores both TVA12 versions.
            // GetTemplatesLastVersion(true) must return only the newest per TaxId, sorted here by
            // TaxId.
            FbDataLayer.MergeTemplatesNewVersion(FirstVersion());
            FbDataLayer.MergeTemplatesNewVersion(Active());

            DataRow[] last = FbDataLayer.GetTemplatesLastVersion(true).Tables[0].Select("", "TaxId");
            Assert.Equal(new[] { "IRV14 1", "TVA12 2" }, last.Select(r => r["TaxId"] + " " + r["Version"]));
            // After sorting, last[1] is TVA12, and its category chain has two names.
            Assert.Equal(new[] { "Impozite", "Impozite indirecte" }, FbDataLayer.GetCategories(Convert.ToInt32(last[1]["CategoryId"])));
            GuiDocument tva = GuiDocument.Deserialize((byte[])last[1]["TemplateData"]);
            Assert.Equal("Corrected", tva.DataConfig.Fields.Last().Name);
            // The stored HTML already has the classifier options filled in.
            Assert.Contains("<option value=\"1700\">r. Cahul</option>", tva.HtmlCode);
            DataTable regions = FbDataLayer.GetClassifierList(1);
            Assert.Equal(4, regions.Rows.Count);
            // Classifier 1 has four rows, and its Value 1700 maps to the display Key r. Cahul.
            Assert.Equal("r. Cahul", regions.Select("Value = '1700'")[0]["Key"]);
        }

        [Fact]
        public void NewConstantsOfTheTemplatesAreListedOnceAndSavedEmpty()
        {
            UploadEnvelope env = Active();
            Updater.UploadTemplatesList(env);
            // True means the templates bring constants that are not stored yet. The data source
            // gets one column per constant, typed by the constant's type.
            Assert.True(ConstantInputForm.CreateDataSource(env.TemplateBlocks));
            Assert.Equal(new[] { "IDNO:String", "Region:String", "VatPayer:Boolean", "Registered:DateTime", "Staff:Int32" },
                ConstantInputForm.DataSource.Columns.Cast<DataColumn>().Select(c => c.ColumnName + ":" + c.DataType.Name));
            // Row 1 is Region, whose combo box gets four items, as many as classifier 1 has rows.
            Assert.Equal(4, ((RepositoryItemComboBox)ConstantInputForm.RowList[1].Properties.RowEdit).Items.Count);

            ConstantInputForm.SaveEmptyStructure();
            DataTable stored = FbDataLayer.GetConstantsList(setId);
            // Key names are sorted ordinally before comparing, so the order in which they are
            // stored does not matter.
            Assert.Equal(new[] { "IDNO", "Region", "Registered", "Staff", "VatPayer" }, stored.Rows.Cast<DataRow>().Select(r => (string)r["KeyName"]).OrderBy(k => k, StringComparer.Ordinal));
            Assert.All(stored.Rows.Cast<DataRow>(), r => Assert.Equal("", r["KeyValue"]));
            Assert.Equal(1, Convert.ToInt32(stored.Select("KeyName = 'Region'")[0]["Classifier_ID"]));
            // After saving, the same templates bring nothing new. An empty block array also gives
            // false.
            Assert.False(ConstantInputForm.CreateDataSource(env.TemplateBlocks));
            Assert.False(ConstantInputForm.CreateDataSource(new TemplateExportBlock[0]));
        }

        [Fact]
        public void UpdateServiceRoundTripStoresTheNewerVersion()
        {
            int port = FreePort();
            Process server = StartStandIn(String.Format("UpdateService.exe serve {0} \"{1}\"", port, Templates));
            // AppSettingsManager.Instance outlives this test, so the URL and AutoProxy are saved
            // here and restored in finally.
            string url = AppSettingsManager.Instance.UpdateServiceUrl;
            bool autoProxy = AppSettingsManager.Instance.AutoProxy;
            AppSettingsManager.Instance.UpdateServiceUrl = "http://127.0.0.1:" + port + "/UpdateService.asmx";
            AppSettingsManager.Instance.AutoProxy = true;
            try
            {
                Updater.UploadTemplatesList(FirstVersion());
                TemplateHeader[] offered;
                DataTable listed = Updater.RemoteGetUpdateData(out offered).Tables["Templates"];
                Assert.Equal(2, offered.Length);
                // Only TVA12 is installed, so it is the only one of the two offered headers that
                // is preselected.
                Assert.Equal("TVA12", listed.Select("Selected = true").Single()["TaxID"]);

                UploadEnvelope env = new MyUpdateService().UploadActiveTemplates(new[] { "TVA12" });
                Assert.Equal(1, env.Classifiers.Single().ClassifierId);
                Assert.Equal("mun. Bălţi", env.Classifiers[0].ClassifierData.Rows[1]["DisplayValue"]);
                Updater.UploadTemplatesList(env);
                // After TVA12 2 is stored, only IRV14 is still offered.
                Assert.Equal("IRV14", Updater.RemoteGetUpdateData(out offered).Tables["Templates"].Rows.Cast<DataRow>().Single()["TaxID"]);

                server.Kill();
                server.WaitForExit();
                // With the server stopped, the remote call must throw WebException.
                Assert.Throws<WebException>(() => Updater.RemoteGetUpdateData(out offered));
            }
            finally
            {
                if (!server.HasExited) server.Kill();
                AppSettingsManager.Instance.UpdateServiceUrl = url;
                AppSettingsManager.Instance.AutoProxy = autoProxy;
            }
        }
    }
}
