/*
 * Checks FbDataLayer's document, user, constant and repair operations against a new SQL Server
 * Compact file for each test. TestSupport.CreateDatabase returns the default constants set, and
 * the logged-in administrator is captured right after it. FbDataLayer and Program.CurrentUser are
 * static, so the "Database" collection runs these classes one after another, and a test that logs
 * in another user must log the administrator back in. Dispose deletes the file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using BELRETOR.TaxPayer.GUI;
using BELRETOR.TaxPayer.ServicesHelper.UpdateServiceReference;
using Xunit;

namespace BELRETOR.Tests
{
    /// <summary>
    /// The data layer on a fresh database written from the embedded reference, as at first start:
    /// the administrator and the default constants set are inserted by FbDataLayer itself.
    /// </summary>
    [Collection("Database")]
    public class DataLayerTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".SDF");
        private readonly User admin;
        private readonly int setId;

        public DataLayerTests()
        {
            setId = TestSupport.CreateDatabase(path);
            // The administrator is kept here so that LogIn can restore it after a test has acted
            // as another user.
            admin = Program.CurrentUser;
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        private static void LogIn(User user)
        {
            // CurrentUser is static, so the Program type is looked up by name in FbDataLayer's
            // assembly and set through reflection with a null target.
            typeof(FbDataLayer).Assembly.GetType("BELRETOR.TaxPayer.GUI.Program").GetProperty("CurrentUser").SetValue(null, user);
        }

        private static int AddTemplate(string taxId)
        {
            // A template with the given TaxId is merged at version 1 with one byte of data. Its Id
            // is then read back by filtering GetTemplates on that TaxId; the filter is built by
            // concatenation, and the TaxIds used here contain no quote.
            FbDataLayer.MergeTemplatesNewVersion(new UploadEnvelope
            {
                TemplateBlocks = new[]
                {
                    new TemplateExportBlock
                    {
                        Header = new TemplateHeader { TaxId = taxId, FullName = taxId + " form", Version = 1, Categories = new[] { "Taxes" } },
                        TemplateData = new byte[] { 1 }
                    }
                },
                Classifiers = new Classifier[0]
            });
            // Taking element [0] assumes that exactly one template carries this TaxId.
            return (int)FbDataLayer.GetTemplates(false).Select("TaxId = '" + taxId + "'")[0]["Id"];
        }

        [Fact]
        public void DocumentsAreSavedListedPerUserFoundAndSoftDeleted()
        {
            int vat = AddTemplate("TVA12"), income = AddTemplate("IRV14");
            int first = FbDataLayer.InsertDocument(null, vat, new byte[] { 1 }, "1003600012345", "01.2024", false);
            int second = FbDataLayer.InsertDocument(null, income, new byte[] { 2 }, "1002600099999", "02.2024", true);
            // Passing an existing Id saves over that document and returns the same Id, so the
            // later reads see its third data, period and complete flag.
            Assert.Equal(first, FbDataLayer.InsertDocument(first, vat, new byte[] { 3 }, "1003600012345", "03.2024", true));

            var other = new List<User> { new User("ion", "pw", false, -1, setId, false) };
            FbDataLayer.UpdateUsers(ref other);
            LogIn(other[0]);
            // This document belongs to the second user. While that user is logged in, the listing
            // shows only this one row.
            FbDataLayer.InsertDocument(null, vat, new byte[] { 4 }, "1003600012345", "01.2024", false);
            Assert.Single(FbDataLayer.GetDocuments(false, null, 0, 100).Rows);
            LogIn(admin);

            DataTable own = FbDataLayer.GetDocuments(true, null, 0, 100);
            // The order is second, first, although first was saved again after second was
            // inserted.
            Assert.Equal(new[] { second, first }, own.Rows.Cast<DataRow>().Select(r => (int)r["Id"]));
            DataRow saved = FbDataLayer.GetDocuments(true, first, 0, 10).Rows[0];
            Assert.Equal(new byte[] { 3 }, (byte[])saved["DocumentData"]);
            Assert.Equal("03.2024", saved["Period"]);
            Assert.True((bool)saved["isComplete"]);
            Assert.Equal((short)vat, (short)saved["TemplateId"]);
            // The last two arguments are offset and count: a count of 1 returns one row, and an
            // offset of 1 skips second and leaves first.
            Assert.Single(FbDataLayer.GetDocuments(false, null, 0, 1).Rows);
            Assert.Equal(first, ((DataRow)Assert.Single(FbDataLayer.GetDocuments(false, null, 1, 100).Rows))["Id"]);
            // The offset of 1 goes past the only TVA12 match, so nothing comes back.
            Assert.Empty(FbDataLayer.FindDocuments(false, "TVA12", "", "", 1, 100).Rows);

            // "3600" is a fragment inside the IDNO of first, and "02." matches only the IRV14
            // period.
            Assert.Equal(first, FbDataLayer.FindDocuments(false, "TVA12", "3600", "", 0, 100).Rows[0]["Id"]);
            Assert.Empty(FbDataLayer.FindDocuments(false, "TVA12", "", "02.", 0, 100).Rows);
            Assert.Equal(second, FbDataLayer.FindDocuments(false, "IRV14", "", "02.", 0, 100).Rows[0]["Id"]);

            // The count includes the second user's document, which gives 3. After the delete it
            // drops to 2, and second is gone from the listing.
            Assert.Equal(3, FbDataLayer.GetDocumentsCount());
            FbDataLayer.DeleteDocument(second);
            Assert.Equal(2, FbDataLayer.GetDocumentsCount());
            Assert.Equal(first, ((DataRow)Assert.Single(FbDataLayer.GetDocuments(false, null, 0, 100).Rows))["Id"]);
        }

        [Fact]
        public void UsersAreAddedEditedAndDeleted()
        {
            // An Id of -1 marks a new user. UpdateUsers inserts the user and writes the new Id
            // back through the ref list.
            var users = new List<User> { new User("ion", "secret", false, -1, setId, false) };
            FbDataLayer.UpdateUsers(ref users);
            Assert.NotEqual(-1, users[0].Id);
            Assert.NotNull(FbDataLayer.LoginToSystem("ion", "secret"));

            users[0].Login = "maria";
            users[0].CanImportExcel = true;
            // A null password on update leaves the stored one in place, as the login with "secret"
            // on the following lines shows.
            users[0].Password = null;
            FbDataLayer.UpdateUsers(ref users);
            User edited = FbDataLayer.GetUsers(users[0].Id).Single();
            Assert.Equal("maria", edited.Login);
            Assert.True(edited.CanImportExcel);
            Assert.False(edited.IsAdmin);
            Assert.NotNull(FbDataLayer.LoginToSystem("maria", "secret"));

            users[0].Password = "new";
            FbDataLayer.UpdateUsers(ref users);
            Assert.Null(FbDataLayer.LoginToSystem("maria", "secret"));
            Assert.NotNull(FbDataLayer.LoginToSystem("maria", "new"));

            FbDataLayer.DeleteUser(users[0].Id);
            // The administrator made with the database is the only user left.
            Assert.Equal(new[] { "Administrator" }, FbDataLayer.GetUsers(null).Select(u => u.Login));
        }

        [Fact]
        public void ConstantsAreKeptPerSetAndASetIsMadeUpToDate()
        {
            FbDataLayer.InsertConstant("Fiscal code", "IDNO", "1003", 1, null, setId);
            // A second insert of the same key in the same set leaves one row holding the later
            // value.
            FbDataLayer.InsertConstant("Fiscal code", "IDNO", "1004", 1, null, setId);
            FbDataLayer.InsertConstant("District", "CUATM", "0100", 7, 3, setId);
            DataTable constants = FbDataLayer.GetConstantsList(setId);
            Assert.Equal("1004", constants.Select("KeyName = 'IDNO'").Single()["KeyValue"]);

            constants.Rows[0]["KeyValue"] = "2000";
            // Saving the edited table updates the existing rows instead of adding new ones, so the
            // set still has two rows. The check reads Rows[0] again, so it relies on the list
            // order staying the same.
            FbDataLayer.InsertConstants(constants);
            Assert.Equal(2, FbDataLayer.GetConstantsList(setId).Rows.Count);
            Assert.Equal("2000", FbDataLayer.GetConstantsList(setId).Rows[0]["KeyValue"]);

            // setId is flagged up to date. The new set holds only IDNO, so it is expected to be
            // out of date.
            FbDataLayer.ChangeUpToDateFlag(setId);
            int newSet = FbDataLayer.InsertConstantsSet("Branch");
            FbDataLayer.InsertConstant("Fiscal code", "IDNO", "5555", 1, null, newSet);
            Assert.True(FbDataLayer.IsConstantSetUpToDate(setId));
            Assert.False(FbDataLayer.IsConstantSetUpToDate(newSet));

            // Making the set up to date keeps its own IDNO value, adds the missing CUATM key with
            // an empty value and setId's classifier 3, and leaves setId at two rows.
            FbDataLayer.MakeConstantsSetUptoDate(newSet);
            DataTable made = FbDataLayer.GetConstantsList(newSet);
            Assert.Equal("5555", made.Select("KeyName = 'IDNO'").Single()["KeyValue"]);
            DataRow added = made.Select("KeyName = 'CUATM'").Single();
            Assert.Equal("", added["KeyValue"]);
            Assert.Equal(3, Convert.ToInt32(added["Classifier_ID"]));
            Assert.True(FbDataLayer.IsConstantSetUpToDate(newSet));
            Assert.Equal(2, FbDataLayer.GetConstantsList(setId).Rows.Count);
        }

        [Fact]
        public void RepairAddsTablesAndColumnsMissingFromTheUserDatabase()
        {
            FbDataLayer.MainConection.Open();
            using (SqlCeCommand cmd = FbDataLayer.MainConection.CreateCommand())
            {
                // A column and a table are dropped straight in the file so that the database looks
                // like it lacks part of the schema. GetUsers then throws.
                foreach (string sql in new[] { "ALTER TABLE dbo_Users DROP COLUMN canImportExcel", "ALTER TABLE dbo_ConstantsSets DROP COLUMN SetName", "DROP TABLE dbo_UsersDocs" })
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
            FbDataLayer.MainConection.Close();
            Assert.ThrowsAny<Exception>(() => FbDataLayer.GetUsers(null));

            string reference = path + ".ref";
            var master = new DbMaster();
            // A reference database is written beside the test file and used to repair the database
            // FbDataLayer is connected to, then removed.
            master.CreateDataBase(reference);
            master.RapairDatabase(reference);
            master.RemoveDataBase(reference);

            // The restored canImportExcel column reads true for the administrator.
            Assert.True(FbDataLayer.GetUsers(null).Single().CanImportExcel);
            FbDataLayer.MainConection.Open();
            using (SqlCeCommand cmd = FbDataLayer.MainConection.CreateCommand())
            {
                cmd.CommandText = "SELECT COLUMN_NAME, CHARACTER_MAXIMUM_LENGTH FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME IN ('dbo_UsersDocs', 'dbo_ConstantsSets')";
                DataTable columns = new DataTable();
                new SqlCeDataAdapter(cmd).Fill(columns);
                // Each name is joined with its maximum length, so only SetName carries a number
                // (100). The other columns have no length, and only their names appear.
                Assert.Equal(new[] { "ID", "IsUptoDate", "SetName100", "fk_user", "fk_document" },
                    columns.Rows.Cast<DataRow>().Select(r => r["COLUMN_NAME"] + "" + r["CHARACTER_MAXIMUM_LENGTH"]));
            }
            FbDataLayer.MainConection.Close();
        }
    }
}
