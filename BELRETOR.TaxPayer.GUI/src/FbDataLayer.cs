/*
 * Reads and writes a local SQL Server Compact database for the tax-payer GUI: tax templates, their
 * categories and classifiers, filled-in documents, users, app settings and sets of template
 * constants. Every public method is static and works through one shared connection held in
 * pMainConnection, so CreateConnection must run before any other call. Each method opens that
 * connection, runs its commands, and closes it again in a finally block, so no method leaves it
 * open for the next. Multi-step writes run inside a transaction that is committed only at the end.
 * Any failure is rethrown as a plain Exception whose message names the method and carries the
 * inner message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using System.Text;
using System.Data.SqlServerCe;
using System.Data;
using BELRETOR.Core;
using BELRETOR.TaxPayer.ServicesHelper.UpdateServiceReference;

namespace BELRETOR.TaxPayer.GUI
{
    /// <summary>
    /// Static-only data access class; all state lives in the shared connection field, so every
    /// method sees the same database once CreateConnection has set it.
    /// </summary>
    public class FbDataLayer
    {
        /// <summary>
        /// The private constructor stops anyone from creating instances, since every member is
        /// static.
        /// </summary>
        private FbDataLayer()
        {
        }

        /// <summary>
        /// The single connection that every method opens and closes; it stays null until
        /// CreateConnection or the setter assigns it.
        /// </summary>
        private static SqlCeConnection pMainConnection = null;

        /// <summary>
        /// Wraps pMainConnection so that any data call made before a connection is assigned fails
        /// with "Incorrect connection" instead of a null reference. The setter accepts null, after
        /// which the getter throws again. Because every method opens and closes this one instance,
        /// calls must not overlap: opening it while another method still holds it open throws.
        /// </summary>
        public static SqlCeConnection MainConection
        {
            get
            {
                if (pMainConnection != null)
                    return pMainConnection;
                else throw new Exception("Incorrect connection");
            }
            set
            {
                pMainConnection = value;
            }
        }
        /// <summary>
        /// Only builds the connection object from the database file path (for example "Data Source
        /// = C:\data\app.sdf"). It does not open it, so a bad path shows up only at the first Open
        /// inside a data method.
        /// </summary>
        public static void CreateConnection(string path)
        {
            String connString = String.Format("Data Source = {0}", path);
            MainConection = new SqlCeConnection(connString);
        }

        /// <summary>
        /// Returns the newest version of every template. The table has the columns Id, TaxId,
        /// FullName, Version and CategoryId, plus TemplateData when LoadData is true. Leaving the
        /// binary TemplateData column out keeps list queries light.
        /// </summary>
        public static DataSet GetTemplatesLastVersion(bool LoadData)
        {
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // The correlated subquery compares each row with the highest Version of its
                    // own TaxId through the Templates alias. For example, if TaxId A has rows with
                    // versions 1, 2 and 3, only the version 3 row passes. If two rows share the
                    // highest version, both are returned.
                    String Uselect = "SELECT Id, TaxId, FullName, " +
                        (LoadData ? "TemplateData, " : "") +
                        "Version, CategoryId FROM dbo_Templates AS Templates WHERE Version IN (SELECT MAX(Version) FROM dbo_Templates WHERE TaxId = Templates.TaxId)";

                    cmd.CommandText = Uselect;

                    SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    adapter.Fill(ds);
                    // Fill always adds a table for a SELECT that returns columns, so an empty
                    // table with zero rows is returned as a normal result rather than thrown.
                    if (ds != null && ds.Tables.Count > 0)
                        return ds;
                    else throw new Exception("No data found!");
                }
            }
            catch (Exception ex)
            {
                // Every method in this class wraps failures this way, including its own "No data
                // found!" throws. Callers see only the base Exception type and the message "Error
                // ... <method>: <inner message>"; the inner exception object is not attached.
                throw new Exception("Error generating on executing method GetTemplatesLastVersion: " + ex.Message);
            }
            finally
            {
                // The state check lets the finally block run even when Open itself failed, and
                // closing here returns the shared connection to the closed state that the next
                // method expects.
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Applies an update envelope: each template block is added as a new row together with its
        /// categories, and each classifier's rows are replaced in full. Existing template rows are
        /// never changed, so older versions stay in the table and GetTemplatesLastVersion picks the
        /// newest one per TaxId.
        /// </summary>
        public static void MergeTemplatesNewVersion(UploadEnvelope newVersionList)
        {
            try
            {
                MainConection.Open();
                // Everything in the envelope runs in one transaction. If any command throws before
                // Commit, the transaction is disposed uncommitted and rolled back, so no partly
                // merged envelope is left behind.
                using (var transaction = MainConection.BeginTransaction())
                {
                    foreach (TemplateExportBlock block in newVersionList.TemplateBlocks)
                    {
                        using (var cmd = MainConection.CreateCommand())
                        {
                            cmd.Transaction = transaction;
                            cmd.CommandType = CommandType.Text;
                            // Insert the new template
                            cmd.CommandText = "INSERT INTO dbo_Templates(TaxId, FullName, TemplateData, Version) " +
                                "VALUES(@TaxId, @FullName, @TemplateData, @Virsion)";
                            // The SQL placeholder is spelled @Virsion, and the parameter name
                            // added here must match that spelling exactly for the Version value to
                            // bind.
                            cmd.Parameters.Add(new SqlCeParameter("@TaxId", block.Header.TaxId));
                            cmd.Parameters.Add(new SqlCeParameter("@FullName", block.Header.FullName));
                            cmd.Parameters.Add(new SqlCeParameter("@TemplateData", block.TemplateData));
                            cmd.Parameters.Add(new SqlCeParameter("@Virsion", block.Header.Version));
                            cmd.ExecuteNonQuery();

                            // Clear the parameter list
                            cmd.Parameters.Clear();
                            // Get the id of the inserted template
                            cmd.CommandText = "SELECT @@IDENTITY";
                            // @@IDENTITY is read on the same connection and transaction right
                            // after the INSERT, so it returns the Id just generated for this
                            // template row.
                            var templateId = cmd.ExecuteScalar();

                            int currentTemplateId = Convert.ToInt32(templateId);
                            // Clear the parameter list
                            cmd.Parameters.Clear();
                            // Set the category
                            cmd.CommandText = "UPDATE dbo_Templates SET CategoryId = @Id WHERE Id = @Id";
                            // The template's CategoryId is set to its own Id. The categories below
                            // are stored under that same Id, so GetCategories(CategoryId) for this
                            // template returns exactly these names.
                            cmd.Parameters.Add(new SqlCeParameter("@Id", currentTemplateId));
                            cmd.ExecuteNonQuery();

                            // Do the inserting
                            foreach (String category in block.Header.Categories)
                            {
                                // Clear the parameter list
                                cmd.Parameters.Clear();
                                // One dbo_Categories row is written per category name, all sharing
                                // the template's Id. A block with an empty Categories list adds no
                                // category rows, and GetCategories for that id then throws "No
                                // data found!".
                                cmd.CommandText = "INSERT INTO dbo_Categories(Id, Name) VALUES(@Id, @Name)";
                                cmd.Parameters.Add(new SqlCeParameter("@Id", currentTemplateId));
                                cmd.Parameters.Add(new SqlCeParameter("@Name", category));
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }

                    foreach (Classifier classifier in newVersionList.Classifiers)
                    {
                        using (var cmd = MainConection.CreateCommand())
                        {
                            cmd.Transaction = transaction;
                            cmd.CommandType = CommandType.Text;
                            // Delete the current classifier if it was already existed
                            cmd.CommandText = @"DELETE FROM Classifiers WHERE IDClassifier = @Id";
                            // Deleting every row for this classifier id before inserting makes the
                            // merge a full replacement. Keys missing from the new data disappear,
                            // and a classifier that arrives again is never duplicated.
                            cmd.Parameters.Add(new SqlCeParameter("@Id", classifier.ClassifierId));
                            cmd.ExecuteNonQuery();

                            cmd.Parameters.Clear();
                            // Insert the new values for the classifier
                            foreach (System.Data.DataRow row in classifier.ClassifierData.Rows)
                            {
                                // The incoming DisplayValue column is stored in Key and KeyValue
                                // is stored in Value. GetClassifiers and GetClassifierList read
                                // these back as Key and Value, so the swap of names has to stay in
                                // step on both sides.
                                cmd.CommandText = "INSERT INTO Classifiers([IDClassifier], [Key], [Value]) VALUES(@Id, @Key, @Value)";
                                cmd.Parameters.Add(new SqlCeParameter("@Id", classifier.ClassifierId));
                                cmd.Parameters.Add(new SqlCeParameter("@Key", row["DisplayValue"]));
                                cmd.Parameters.Add(new SqlCeParameter("@Value", row["KeyValue"]));
                                cmd.ExecuteNonQuery();
                                cmd.Parameters.Clear();
                            }
                        }
                    }
                    // Commit is the last step inside the using block; anything that throws earlier
                    // skips it and leads to the rollback described above.
                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method MergeTemplatesNewVersion: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }

        /// <summary>
        /// Thin shortcut that returns the first table from GetTemplatesLastVersion and passes its
        /// errors through unchanged.
        /// </summary>
        public static DataTable GetTemplates(bool LoadTemplateData)
        {
            return GetTemplatesLastVersion(LoadTemplateData).Tables[0];
        }
        /// <summary>
        /// Loads one template row by Id. It returns TemplateData as a byte array and hands TaxId,
        /// FullName and Version back through the out parameters.
        /// </summary>
        public static byte[] GetTemplateById(short Id, out String pTaxId, out String pFullName, out Int16 pVersion)
        {
            // The out values are set to empty strings and 0 before any database work, so they
            // always hold a defined value, even though the method throws when no row matches.
            pTaxId = pFullName = "";
            pVersion = 0;
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "SELECT * FROM dbo_Templates WHERE Id = @Id";
                    cmd.Parameters.Add(new SqlCeParameter("@Id", Id));

                    SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    adapter.Fill(ds);

                    if (ds != null && ds.Tables.Count > 0)
                    {
                        DataTable tb = ds.Tables[0];
                        if (tb.Rows.Count > 0)
                        {
                            pTaxId = tb.Rows[0]["TaxId"].ToString();
                            pFullName = tb.Rows[0]["FullName"].ToString();
                            pVersion = Convert.ToInt16(tb.Rows[0]["Version"]);
                            // The "as" cast gives null instead of throwing when TemplateData is
                            // DBNull, so a caller may receive null with valid header fields.
                            return tb.Rows[0]["TemplateData"] as byte[];
                        }
                    }
                }
                // This point is reached only when no row matched the Id. The throw is caught by
                // the method's own catch, so the caller sees "Error ... GetTemplateById: No data
                // found!".
                throw new Exception("No data found!");
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method GetTemplateById: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Another name for GetTemplateById with identical behaviour.
        /// </summary>
        public static byte[] GetTemplateData(short Id, out String pTaxId, out String pFullName, out Int16 pVersion)
        {
            return GetTemplateById(Id, out pTaxId, out pFullName, out pVersion);
        }

        /// <summary>
        /// Returns category names, either for one CategoryId or for all categories when the
        /// argument is null.
        /// </summary>
        public static String[] GetCategories(int? CategoryId)
        {
            try
            {
                List<String> catLst = new List<string>();
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    String USql = "";
                    // The filter and its parameter are added only together, so the unfiltered
                    // query never carries a stray @Id parameter.
                    if (CategoryId != null)
                    {
                        USql = "SELECT Name FROM dbo_Categories WHERE Id = @Id";
                        cmd.Parameters.Add(new SqlCeParameter("@Id", CategoryId.Value));
                    }
                    else USql = "SELECT Name FROM dbo_Categories";
                    cmd.CommandText = USql;

                    SqlCeDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // GetString(0) expects a non-null string in Name; a NULL value there
                        // throws, and the catch below wraps that error.
                        catLst.Add(dr.GetString(0));
                    }
                    dr.Close();
                }
                // An empty result is treated as an error, so callers get an exception, never an
                // empty array.
                if (catLst.Count == 0)
                    throw new Exception("No data found!");

                return catLst.ToArray();
            }
            catch (Exception ex)
            {
                throw new Exception("Error occured on executing method GetCategories: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }

        /// <summary>
        /// Saves a document for the logged-in user. When DocumentId is given it updates that row;
        /// when it is null it inserts a new row and links it to the user. The return value is the
        /// document's Id in both cases.
        /// </summary>
        public static int InsertDocument(int? DocumentId, int TemplateID, byte[] DocumentData, String IDNO, String Period, bool isComplete)
        {
            try
            {
                // The current user is read before the connection opens, so a missing login fails
                // before any SQL is run.
                int UserId = Program.CurrentUser.Id;
                object id = null;
                MainConection.Open();
                using (var transaction = MainConection.BeginTransaction())
                {
                    using (var cmd = MainConection.CreateCommand())
                    {
                        cmd.Transaction = transaction;
                        cmd.CommandType = CommandType.Text;
                        string commandText = String.Empty;

                        // The update path leaves CreatedOn and Deleted untouched and does not add
                        // a dbo_UsersDocs link, because the document already has its owner.
                        if (DocumentId != null)
                        {
                            commandText = "UPDATE dbo_Documents SET TemplateId = @TemplateId, DocumentData = @DocumentData, " +
                                "IDNO = @IDNO, Period = @Period, isComplete = @isComplete WHERE Id = @Id";
                            cmd.Parameters.Add(new SqlCeParameter("@Id", DocumentId.Value));
                        }
                        else
                        {
                            commandText = "INSERT INTO dbo_Documents(TemplateId, DocumentData, CreatedOn, IDNO, Period, Deleted, isComplete) " +
                                "VALUES(@TemplateId, @DocumentData, @CreatedOn, @IDNO, @Period, 0, @isComplete)";
                            // CreatedOn is set from the local clock only on insert, and Deleted
                            // starts at 0 so the new row passes the "Deleted < 1" filter in the
                            // list queries.
                            cmd.Parameters.Add(new SqlCeParameter("@CreatedOn", DateTime.Now));
                        }

                        cmd.Parameters.Add(new SqlCeParameter("@TemplateId", TemplateID));
                        cmd.Parameters.Add(new SqlCeParameter("@DocumentData", DocumentData));
                        cmd.Parameters.Add(new SqlCeParameter("@IDNO", IDNO));
                        cmd.Parameters.Add(new SqlCeParameter("@Period", Period));
                        // The bool is stored as 0 or 1: true becomes 1 and false becomes 0.
                        cmd.Parameters.Add(new SqlCeParameter("@isComplete", Convert.ToUInt16(isComplete)));

                        cmd.CommandText = commandText;
                        cmd.ExecuteNonQuery();

                        cmd.Parameters.Clear();

                        // Parameters were cleared above, so the identity query and the link insert
                        // start from an empty parameter list.
                        if (DocumentId != null)
                            id = DocumentId.Value;
                        else
                        {
                            // @@IDENTITY is read inside the same transaction right after the
                            // dbo_Documents insert, so it yields that new document's Id.
                            cmd.CommandText = "SELECT @@IDENTITY";
                            id = cmd.ExecuteScalar();

                            cmd.Parameters.Clear();
                            //add document reference
                            cmd.CommandText = "INSERT INTO dbo_UsersDocs(fk_user, fk_document) VALUES(@UserId, @currentId)";
                            // The dbo_UsersDocs row is what makes the document visible to this
                            // user in GetDocuments and FindDocuments, both of which join on
                            // fk_user. It is written in the same transaction as the document, so
                            // neither row exists without the other.
                            cmd.Parameters.Add(new SqlCeParameter("@UserId", UserId));
                            cmd.Parameters.Add(new SqlCeParameter("@currentId", id));
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                // id holds either the passed DocumentId or the identity value returned as an
                // object, and both convert to int here.
                return Convert.ToInt32(id);
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method InsertDocument: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Returns one page of the current user's documents that are not marked deleted, newest Id
        /// first, optionally limited to a single document Id. The DocumentData column is included
        /// only when LoadDocumentData is true.
        /// </summary>
        public static DataTable GetDocuments(bool LoadDocumentData, int? ID, int pageStart, int pageLength)
        {
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    // TOP takes pageStart + pageLength rows so that the page fits inside the
                    // result, and Fill below then drops the leading rows. For example, pageStart
                    // 20 and pageLength 10 give TOP (30), and rows 20 to 29 of that ordered set
                    // are kept. Only the numbers and the optional column text are formatted into
                    // the SQL; the user and Id values stay as parameters.
                    cmd.CommandText = String.Format("SELECT TOP ({0}) d.Id, d.TemplateId, t.TaxId, t.FullName, t.Version, {1}d.CreatedOn, d.IDNO, d.Period, d.isComplete " +
                    "FROM dbo_Documents as d, dbo_Templates as t, dbo_UsersDocs as ud " +
                    "WHERE t.Id = d.TemplateId and d.Deleted < 1 and ud.fk_document = d.Id and ud.fk_user = @UserId {2} ORDER BY d.Id DESC",
                    pageStart + pageLength,
                    (LoadDocumentData ? "d.DocumentData, " : ""),
                    (ID != null ? " and d.Id = @ID " : ""));
                    
                    cmd.Parameters.Add(new SqlCeParameter("@UserId", Program.CurrentUser.Id));
                    
                    // The @ID parameter is added only when the "and d.Id = @ID" clause was placed
                    // into the text, so the two stay matched.
                    if (ID != null)
                        cmd.Parameters.Add(new SqlCeParameter("@ID", ID.Value));

                    SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    // Fill skips the first pageStart records and keeps at most pageLength of them,
                    // loading them into a table named "Table".
                    adapter.Fill(ds, pageStart, pageLength, "Table");
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        return ds.Tables[0];
                    }
                    else throw new Exception("No data found!");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method GetDocuments: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Returns one page of the current user's documents that are not marked deleted, for one
        /// exact template TaxId, with IDNO and Period matched as substrings. Paging works the same
        /// way as in GetDocuments.
        /// </summary>
        public static DataTable FindDocuments(bool LoadDocData, string TaxId,
            string IDNO, string Period, int pageStart, int pageLength)
        {
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandText = string.Format("SELECT TOP ({0}) d.Id, d.TemplateId, t.TaxId, t.FullName, t.Version, {1}d.CreatedOn, d.IDNO, d.Period, d.isComplete " +
                    "FROM dbo_Documents as d, dbo_Templates as t, dbo_UsersDocs as ud " +
                    "WHERE t.Id = d.TemplateId and t.TaxId = @fTaxId and d.IDNO like @fIDNO and d.Period like @fPeriod " +
                    "and d.Deleted < 1 and ud.fk_user = @UserId and ud.fk_document = d.Id ORDER BY d.Id DESC", pageStart + pageLength, (LoadDocData ? "d.DocumentData, " : ""));

                    cmd.Parameters.Add(new SqlCeParameter("@fTaxId", TaxId));
                    // Each filter is wrapped in % signs, so "123" becomes "%123%". An empty string
                    // becomes "%%%", and null becomes "%%" because String.Format prints null as
                    // nothing. Both of those match any value that is not NULL.
                    cmd.Parameters.Add(new SqlCeParameter("@fIDNO", String.Format("%{0}%", IDNO != String.Empty ? IDNO : "%")));
                    cmd.Parameters.Add(new SqlCeParameter("@fPeriod", String.Format("%{0}%", Period != String.Empty ? Period : "%")));
                    cmd.Parameters.Add(new SqlCeParameter("@UserId", Program.CurrentUser.Id));

                    SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    adapter.Fill(ds, pageStart, pageLength, "Table");
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        return ds.Tables[0];
                    }
                    else throw new Exception("No data found!");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method FindDocuments: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Counts every document not marked deleted, across all users. The list queries, by
        /// contrast, are limited to the current user.
        /// </summary>
        public static int GetDocumentsCount()
        {
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandText = "select count(*) from dbo_Documents where Deleted < 1";
                    var ret_val = cmd.ExecuteScalar();
                    // COUNT(*) always yields a number; the DBNull branch would turn a NULL result
                    // into -1.
                    if (ret_val == DBNull.Value)
                        ret_val = -1;
                    return Convert.ToInt32(ret_val);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method GetDocumentsCount: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Soft delete: the row stays in the table with Deleted = 1, and it drops out of every
        /// query that filters on "Deleted &lt; 1". The statement does not check ownership or
        /// whether the Id exists; an unknown Id simply updates nothing.
        /// </summary>
        public static void DeleteDocument(int ID)
        {
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandText = "UPDATE dbo_Documents SET Deleted = 1 WHERE Id = @Id";
                    cmd.Parameters.Add(new SqlCeParameter("@Id", ID));
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method DeleteDocument: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        #region Users methods
        /// <summary>
        /// Lists users whose isDeleted is 0, or just the one with the given ID. The returned User
        /// objects never carry a password; null is passed in that position.
        /// </summary>
        public static List<User> GetUsers(int? userId)
        {
            List<User> userLst = new List<User>();
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // The ID filter is appended only when userId has a value, and its parameter is
                    // added in the same branch.
                    string commandText = "SELECT ID, Login, isAdmin, Set_ID, canImportExcel FROM dbo_Users WHERE isDeleted = 0";
                    if (userId != null)
                    {
                        commandText += " and ID = @id";
                        cmd.Parameters.Add(new SqlCeParameter("@id", userId.Value));
                    }
                    cmd.CommandText = commandText;
                    SqlCeDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // A NULL Id ends the loop, so any rows after it are not read.
                        object id = dr["Id"];
                        if (id == DBNull.Value)
                            break;
                        // Set_ID and canImportExcel are converted directly, so a NULL in either
                        // column throws and is wrapped by the catch below.
                        User user = new User(dr["Login"].ToString(), null, Convert.ToBoolean(dr["isAdmin"]),
                           Convert.ToInt32(id), Convert.ToInt32(dr["Set_ID"]), Convert.ToBoolean(dr["canImportExcel"]));
                        userLst.Add(user);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method GetUsers: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
            return userLst;
        }
        /// <summary>
        /// Saves each user in the list: users whose Id is -1 are inserted, and all others are
        /// updated by ID. New users get their generated ID written back into the same User object.
        /// There is no transaction, so each statement commits on its own, and users saved before a
        /// failure stay saved.
        /// </summary>
        public static void UpdateUsers(ref List<User> users)
        {
            try
            {
                MainConection.Open();
                foreach (User user in users)
                {
                    using (var cmd = MainConection.CreateCommand())
                    {
                        string commandText = string.Empty;
                        cmd.CommandType = CommandType.Text;
                        // -1 is the marker for a user that has not been stored yet.
                        if (user.Id != -1)
                        {
                            commandText = "UPDATE dbo_Users SET Login = @Login, ";
                            cmd.Parameters.Add(new SqlCeParameter("@Login", user.Login));
                            // The password column is updated only when Password is non-null.
                            // Leaving it null keeps the stored hash, so callers can edit other
                            // fields without knowing the password.
                            if (user.Password != null)
                            {
                                commandText += "usrPass = @Pass, ";
                                cmd.Parameters.Add(new SqlCeParameter("@Pass", SecurityHelper.GetMD5hash(user.Password.ToString())));
                            }
                            commandText += "isAdmin = @isAdmin, Set_ID = @SetId, canImportExcel = @canImportExcel WHERE ID = @UserId";
                            cmd.Parameters.Add(new SqlCeParameter("@isAdmin", Convert.ToInt16(user.IsAdmin)));
                            cmd.Parameters.Add(new SqlCeParameter("@SetId", user.ConstantSetId));
                            cmd.Parameters.Add(new SqlCeParameter("@canImportExcel", user.CanImportExcel));
                            cmd.Parameters.Add(new SqlCeParameter("@UserId", user.Id));
                        }
                        else
                        {
                            // The insert path always hashes Password, so a new user must have a
                            // non-null Password.
                            commandText = "INSERT INTO dbo_Users(Login, usrPass, isAdmin, Set_ID, canImportExcel) " +
                                "VALUES(@Login, @Pass, @isAdmin, @SetId, @canImportExcel)";
                            cmd.Parameters.Add(new SqlCeParameter("@Login", user.Login));
                            cmd.Parameters.Add(new SqlCeParameter("@Pass", SecurityHelper.GetMD5hash(user.Password.ToString())));
                            cmd.Parameters.Add(new SqlCeParameter("@isAdmin", Convert.ToInt16(user.IsAdmin)));
                            cmd.Parameters.Add(new SqlCeParameter("@SetId", user.ConstantSetId));
                            cmd.Parameters.Add(new SqlCeParameter("@canImportExcel", user.CanImportExcel));
                        }

                        cmd.CommandText = commandText;
                        cmd.ExecuteNonQuery();
                        cmd.Parameters.Clear();

                        // The identity is read only after an insert; updated users keep their
                        // existing Id.
                        if (user.Id == -1)
                        {
                            cmd.CommandText = "SELECT @@IDENTITY";
                            var id = cmd.ExecuteScalar();
                            if (id != DBNull.Value)
                                user.Id = Convert.ToInt32(id);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method UpdateUsers: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Hard delete: the row is removed from dbo_Users. GetUsers and LoginToSystem instead
        /// filter on isDeleted = 0, a flag this method does not touch.
        /// </summary>
        public static void DeleteUser(int Id)
        {
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandText = "DELETE FROM dbo_Users WHERE ID = @id";
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add(new SqlCeParameter("@id", Id));
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method DeleteDocument: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Checks a login and password against users whose isDeleted is 0. It returns the matching
        /// User, or null when no row matches.
        /// </summary>
        public static User LoginToSystem(string Login, string Pass)
        {
            User user = null;
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "SELECT ID, isAdmin, Set_ID, canImportExcel FROM dbo_Users WHERE isDeleted = 0 and Login = @Login and usrPass = @Pass";
                    cmd.Parameters.Add(new SqlCeParameter("@Login", Login));
                    // The supplied password goes through the same SecurityHelper.GetMD5hash call
                    // that UpdateUsers and InsertAdminUser use to fill usrPass, so the hashed
                    // values can be compared directly in SQL.
                    cmd.Parameters.Add(new SqlCeParameter("@Pass", SecurityHelper.GetMD5hash(Pass)));
                    SqlCeDataReader dr = cmd.ExecuteReader();
                    // If more than one row matches, each one overwrites user, so the last row read
                    // wins.
                    while (dr.Read())
                    {
                        object id = dr["ID"];
                        if (id == DBNull.Value)
                            break;
                        user = new User(Login, "", Convert.ToBoolean(dr["isAdmin"]), Convert.ToInt32(id), Convert.ToInt32(dr["Set_ID"]),
                            Convert.ToBoolean(dr["canImportExcel"]));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method LoginToSystem: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }

            // null reaching this point means the login failed; it is not treated as an error.
            return user;
        }
        /// <summary>
        /// Creates a constants set named "Default Set" and an administrator account tied to it. It
        /// returns the new user ID and passes the set ID back through setId.
        /// </summary>
        public static int InsertAdminUser(out int setId)
        {
            try
            {
                // InsertConstantsSet opens and closes the shared connection itself, so it must run
                // before Open below; calling it while this method holds the connection open would
                // fail.
                setId = InsertConstantsSet("Default Set");
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "INSERT INTO dbo_Users(Login, usrPass, isAdmin, Set_ID) VALUES(@Login, @Pass, 1, @SetId)";
                    cmd.Parameters.Add(new SqlCeParameter("@Login", "Administrator"));
                    // The fixed login and password are hashed the same way as in UpdateUsers, so
                    // LoginToSystem accepts them.
                    cmd.Parameters.Add(new SqlCeParameter("@Pass", SecurityHelper.GetMD5hash("1")));
                    cmd.Parameters.Add(new SqlCeParameter("@SetId", setId));
                    cmd.ExecuteNonQuery();

                    cmd.Parameters.Clear();
                    cmd.CommandText = "SELECT @@IDENTITY";
                    object id = cmd.ExecuteScalar();
                    if (id != DBNull.Value)
                        return Convert.ToInt32(id);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method InsertAdminUser: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
            // Reached only when @@IDENTITY came back as DBNull, so -1 signals that no ID was
            // obtained.
            return -1;
        }
        #endregion


        #region Constants methods
        /// <summary>
        /// Returns every Name/Value pair from dbo_AppSettings in one table.
        /// </summary>
        public static DataTable GetAppSettings()
        {
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "SELECT [Name], [Value] FROM dbo_AppSettings";
                    SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    adapter.Fill(ds);
                    if (ds != null && ds.Tables.Count > 0)
                        return ds.Tables[0];
                    else throw new Exception("No data found!");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method GetAppSettings: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Adds one setting and returns the number of rows inserted. It does not check for an
        /// existing Name first.
        /// </summary>
        public static int InsertAppSetting(string name, string value)
        {
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "INSERT INTO dbo_AppSettings([Name], [Value]) VALUES(@Name, @Value)";
                    cmd.Parameters.Add(new SqlCeParameter("@Name", name));
                    cmd.Parameters.Add(new SqlCeParameter("@Value", value));
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method InsertAppSetting: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Changes the Value of an existing setting and returns the number of rows changed.
        /// </summary>
        public static int UpdateAppSetting(string name, string value)
        {
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "UPDATE dbo_AppSettings SET [Value] = @Value WHERE [Name] = @Name";
                    cmd.Parameters.Add(new SqlCeParameter("@Name", name));
                    cmd.Parameters.Add(new SqlCeParameter("@Value", value));
                    // A result of 0 means no setting had that Name, which lets the caller fall
                    // back to InsertAppSetting.
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method UpdateAppSetting: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Creates or updates one constant, keyed by the pair KeyName and SetId. It returns true on
        /// success and throws on any failure.
        /// </summary>
        public static bool InsertConstant(string FullName, string KeyName, string KeyValue, short KeyType, int? ClassifierID,
            int SetId)
        {
            try
            {
                MainConection.Open();
                using (var transaction = MainConection.BeginTransaction())
                {
                    using (var cmd = MainConection.CreateCommand())
                    {
                        cmd.Transaction = transaction;
                        cmd.CommandType = CommandType.Text;
                        // The existence check and the write below run in one transaction, so both
                        // steps work against the same view of the table.
                        cmd.CommandText = "SELECT COUNT(*) FROM TemplateConstants WHERE KeyName = @KeyName AND Set_ID = @SetId";
                        cmd.Parameters.Add(new SqlCeParameter("@KeyName", KeyName));
                        cmd.Parameters.Add(new SqlCeParameter("@SetId", SetId));
                        var id = cmd.ExecuteScalar();
                        cmd.Parameters.Clear();

                        // A null ClassifierID is sent as DBNull.Value so that the column is stored
                        // as SQL NULL.
                        object CID = DBNull.Value;
                        if (ClassifierID != null)
                            CID = ClassifierID.Value;
                        // A count above zero means the key already exists in this set. The UPDATE
                        // then changes every row with that KeyName and Set_ID; otherwise a new row
                        // is inserted.
                        if (Convert.ToInt32(id) > 0)
                        {
                            //update
                            cmd.CommandText = "UPDATE TemplateConstants SET FullName = @FullName, KeyValue = @KeyValue, KeyType = @KeyType, " +
                                "Classifier_ID = @ClassifierID WHERE KeyName = @KeyName AND Set_ID = @SetId ";
                            cmd.Parameters.Add(new SqlCeParameter("@FullName", FullName));
                            cmd.Parameters.Add(new SqlCeParameter("@KeyValue", KeyValue));
                            cmd.Parameters.Add(new SqlCeParameter("@KeyType", KeyType));
                            cmd.Parameters.Add(new SqlCeParameter("@ClassifierID", CID));
                            cmd.Parameters.Add(new SqlCeParameter("@KeyName", KeyName));
                            cmd.Parameters.Add(new SqlCeParameter("@SetId", SetId));
                            cmd.ExecuteNonQuery();
                        }
                        else
                        {
                            //insert
                            cmd.CommandText = "INSERT INTO TemplateConstants(FullName, KeyValue, KeyName, KeyType, Classifier_ID, Set_ID) " +
                                "VALUES(@FullName, @KeyValue, @KeyName, @KeyType, @ClassifierID, @SetId)";
                            cmd.Parameters.Add(new SqlCeParameter("@FullName", FullName));
                            cmd.Parameters.Add(new SqlCeParameter("@KeyValue", KeyValue));
                            cmd.Parameters.Add(new SqlCeParameter("@KeyName", KeyName));
                            cmd.Parameters.Add(new SqlCeParameter("@KeyType", KeyType));
                            cmd.Parameters.Add(new SqlCeParameter("@ClassifierID", CID));
                            cmd.Parameters.Add(new SqlCeParameter("@SetId", SetId));
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method InsertConstant: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Bulk version of InsertConstant: each row of dtConstants is created or updated by KeyName
        /// and Set_ID, all inside one transaction. The table must provide the columns FullName,
        /// KeyName, KeyValue, KeyType, Set_ID and Classifier_ID.
        /// </summary>
        public static bool InsertConstants(DataTable dtConstants)
        {
            try
            {
                MainConection.Open();
                using (var transaction = MainConection.BeginTransaction())
                {
                    using (var cmd = MainConection.CreateCommand())
                    {
                        cmd.Transaction = transaction;
                        cmd.CommandType = CommandType.Text;

                        // One command object is reused for every row, so its parameters are
                        // cleared after the check and again after each write.
                        foreach (DataRow row in dtConstants.Rows)
                        {
                            string FullName = row["FullName"].ToString();
                            string KeyName = row["KeyName"].ToString();
                            string KeyValue = row["KeyValue"].ToString();
                            short KeyType = Convert.ToInt16(row["KeyType"]);
                            int SetId = Convert.ToInt32(row["Set_ID"]);
                            // A DBNull Classifier_ID becomes a null int and then DBNull.Value, so
                            // an empty classifier stays NULL in the database.
                            int? ClassifierID =
                                !Convert.IsDBNull(row["Classifier_ID"]) ? Convert.ToInt32(row["Classifier_ID"]) : (int?)null;

                            cmd.CommandText = "SELECT COUNT(*) FROM TemplateConstants WHERE KeyName = @KeyName AND Set_ID = @SetId";
                            cmd.Parameters.Add(new SqlCeParameter("@KeyName", KeyName));
                            cmd.Parameters.Add(new SqlCeParameter("@SetId", SetId));
                            var id = cmd.ExecuteScalar();
                            cmd.Parameters.Clear();

                            object CID = DBNull.Value;
                            if (ClassifierID != null)
                                CID = ClassifierID.Value;
                            if (Convert.ToInt32(id) > 0)
                            {
                                //update
                                cmd.CommandText = "UPDATE TemplateConstants SET FullName = @FullName, KeyValue = @KeyValue, KeyType = @KeyType, " +
                                    "Classifier_ID = @ClassifierID WHERE KeyName = @KeyName AND Set_ID = @SetId ";
                                cmd.Parameters.Add(new SqlCeParameter("@FullName", FullName));
                                cmd.Parameters.Add(new SqlCeParameter("@KeyValue", KeyValue));
                                cmd.Parameters.Add(new SqlCeParameter("@KeyType", KeyType));
                                cmd.Parameters.Add(new SqlCeParameter("@ClassifierID", CID));
                                cmd.Parameters.Add(new SqlCeParameter("@KeyName", KeyName));
                                cmd.Parameters.Add(new SqlCeParameter("@SetId", SetId));
                                cmd.ExecuteNonQuery();
                            }
                            else
                            {
                                //insert
                                cmd.CommandText = "INSERT INTO TemplateConstants(FullName, KeyValue, KeyName, KeyType, Classifier_ID, Set_ID) " +
                                    "VALUES(@FullName, @KeyValue, @KeyName, @KeyType, @ClassifierID, @SetId)";
                                cmd.Parameters.Add(new SqlCeParameter("@FullName", FullName));
                                cmd.Parameters.Add(new SqlCeParameter("@KeyValue", KeyValue));
                                cmd.Parameters.Add(new SqlCeParameter("@KeyName", KeyName));
                                cmd.Parameters.Add(new SqlCeParameter("@KeyType", KeyType));
                                cmd.Parameters.Add(new SqlCeParameter("@ClassifierID", CID));
                                cmd.Parameters.Add(new SqlCeParameter("@SetId", SetId));
                                cmd.ExecuteNonQuery();
                            }
                            // Clearing here gives the next row's count query an empty parameter
                            // list; without it, the parameter names would be added twice.
                            cmd.Parameters.Clear();
                        }
                    }
                    // One commit covers the whole table, so a failing row rolls back every row
                    // before it as well.
                    transaction.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method InsertConstants: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Returns all columns of every constant in the given set. An unknown set id gives an empty
        /// table, not an error.
        /// </summary>
        public static DataTable GetConstantsList(int setId)
        {
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandText = "SELECT * FROM TemplateConstants WHERE Set_ID = @SetId";
                    cmd.Parameters.Add(new SqlCeParameter("@SetId", setId));
                    DataSet ds = new DataSet();
                    SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmd);
                    adapter.Fill(ds);
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        return ds.Tables[0];
                    }
                    else throw new Exception("No data found!");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method GetConstantsList: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Reads all classifier rows and groups them into one Classifier per IDClassifier, each
        /// holding a Key/Value DataTable. Rows of the same id are merged even when they do not come
        /// back next to each other.
        /// </summary>
        public static List<Classifier> GetClassifiers()
        {
            try
            {
                List<Classifier> retlst = new List<Classifier>();
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandText = "SELECT * FROM Classifiers";
                    SqlCeDataReader r = cmd.ExecuteReader();
                    // Each collected object starts with an empty Key/Value table. If the
                    // Classifiers table has no rows, this one empty object is still added at the
                    // end and returned as the only item.
                    Classifier currClfer = new Classifier();
                    currClfer.ClassifierData = new DataTable();
                    currClfer.ClassifierData.Columns.Add("Key", typeof(string));
                    currClfer.ClassifierData.Columns.Add("Value", typeof(string));
                    while (r.Read())
                    {
                        Int16 clsId = Convert.ToInt16(r["IDClassifier"]);
                        // A change of id closes the current group. The data-row check below skips
                        // the very first switch, because the starting object has no rows yet and
                        // can simply take the new id.
                        if (currClfer.ClassifierId != clsId)
                        {
                            if (currClfer.ClassifierData.Rows.Count > 0)
                            {
                                // The index is looked up before the current object is added, so it
                                // finds an earlier group with the incoming id. For example, with
                                // rows (1,a), (1,b), (2,c), (1,d): at c, group 1 is added to the
                                // list and a new group 2 is started. At d, group 2 is added to the
                                // list and group 1 is picked up again at index 0.
                                int index = retlst.FindIndex(clfer =>
                                    (clfer.ClassifierId == clsId));
                                // The Contains check keeps a group that was picked back up from
                                // the list from being added a second time.
                                if (!retlst.Contains(currClfer))
                                    retlst.Add(currClfer);
                                // New classifier found
                                if (index < 0)
                                {
                                    currClfer = new Classifier();
                                    currClfer.ClassifierData = new DataTable();
                                    currClfer.ClassifierData.Columns.Add("Key", typeof(string));
                                    currClfer.ClassifierData.Columns.Add("Value", typeof(string));
                                }
                                else
                                {
                                    currClfer = retlst[index];
                                }
                            }
                            currClfer.ClassifierId = clsId;
                        }

                        // Key and Value are copied in column order, matching the two columns
                        // created above.
                        currClfer.ClassifierData.Rows.Add(new object[] { r["Key"], r["Value"] });
                    }
                    // The last group is added here because the loop only adds a group when the id
                    // changes.
                    if (!retlst.Contains(currClfer))
                        retlst.Add(currClfer);
                }
                return retlst;
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method GetClassifierList: " + ex.Message);
            }
            finally
            {
                // Close is called without the state check used elsewhere; closing an already
                // closed connection does not throw.
                MainConection.Close();
            }
        }

        /// <summary>
        /// Returns the Key/Value rows of one classifier. An unknown id gives an empty table.
        /// </summary>
        public static DataTable GetClassifierList(int ClasifierID)
        {
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandText = "SELECT [Key], [Value] FROM Classifiers WHERE IDClassifier = @Id";
                    cmd.Parameters.Add(new SqlCeParameter("@Id", ClasifierID));
                    DataSet ds = new DataSet();
                    SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmd);
                    adapter.Fill(ds);
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        return ds.Tables[0];
                    }
                    else throw new Exception("No data found!");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method GetClassifierList: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }

        /// <summary>
        /// Inserts a named constants set and returns its generated ID. InsertAdminUser relies on
        /// this method opening and closing the connection itself.
        /// </summary>
        public static int InsertConstantsSet(string name)
        {
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandText = "INSERT INTO dbo_ConstantsSets(SetName) VALUES(@Name)";
                    cmd.Parameters.Add(new SqlCeParameter("@Name", name));
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();
                    cmd.CommandText = "SELECT @@IDENTITY";
                    object retvalue = cmd.ExecuteScalar();
                    // A DBNull identity is turned into an error rather than returning a made-up
                    // id.
                    if (Convert.IsDBNull(retvalue))
                        throw new Exception("Set name was not inserted");
                    else
                        return Convert.ToInt32(retvalue);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method InsertConstantsSet: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Builds a ConstantsSet object for every row in dbo_ConstantsSets, with no filtering.
        /// </summary>
        public static List<ConstantsSet> GetConstantsSetsList()
        {
            try
            {
                MainConection.Open();
                List<ConstantsSet> retLst = new List<ConstantsSet>();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandText = "SELECT ID, SetName, IsUptoDate FROM dbo_ConstantsSets";
                    SqlCeDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        retLst.Add(new ConstantsSet()
                        {
                            ID = Convert.ToInt32(dr["ID"]),
                            Name = dr["SetName"].ToString(),
                            IsUptoDate = Convert.ToBoolean(dr["IsUptoDate"])
                        });
                    }
                    return retLst;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method GetConstantsSetsTable: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Renames a set and sets its IsUptoDate flag directly. It returns true only when a row
        /// with that ID existed and was changed.
        /// </summary>
        public static bool UpdateConstantsSet(int ID, string name, bool IsUptoDate)
        {
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "UPDATE dbo_ConstantsSets SET SetName = @SetName, IsUptoDate = @isUptoDate WHERE ID = @Id";
                    cmd.Parameters.Add(new SqlCeParameter("@SetName", name));
                    cmd.Parameters.Add(new SqlCeParameter("@isUptoDate", IsUptoDate));
                    cmd.Parameters.Add(new SqlCeParameter("@ID", ID));
                    // The return value depends only on the affected row count, so false means the
                    // ID was not found.
                    if (cmd.ExecuteNonQuery() > 0) return true;
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method InsertAdminUser: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Reads the IsUptoDate flag of one set.
        /// </summary>
        public static bool IsConstantSetUpToDate(int setId)
        {
            try
            {
                MainConection.Open();
                using (var cmd = MainConection.CreateCommand())
                {
                    cmd.CommandText = "SELECT IsUptoDate FROM dbo_ConstantsSets WHERE ID = @Id";
                    cmd.Parameters.Add(new SqlCeParameter("@Id", setId));
                    var id = cmd.ExecuteScalar();
                    // For an unknown set id, ExecuteScalar returns null, not DBNull. IsDBNull does
                    // not match null, and Convert.ToBoolean turns null into false. The throw is
                    // reached only when the column itself holds NULL.
                    if (!Convert.IsDBNull(id))
                        return Convert.ToBoolean(id);
                    else
                        throw new Exception("No data found!");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method IsConstantSetUpToDate: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Brings the set setId up to date by copying any constant keys it lacks from the set
        /// currently flagged IsUptoDate. Copied constants take FullName, KeyName, KeyType and
        /// Classifier_ID from the source, but their KeyValue starts empty. Afterwards setId is
        /// flagged, and if no set is flagged at all, nothing is changed.
        /// </summary>
        public static void MakeConstantsSetUptoDate(int setId)
        {
            try
            {
                MainConection.Open();
                using (var transaction = MainConection.BeginTransaction())
                {
                    using (var cmd = MainConection.CreateCommand())
                    {
                        cmd.Transaction = transaction;
                        // Only the first flagged set is used. The reader is closed before the
                        // command is reused, because it cannot run new statements while the reader
                        // is still open.
                        cmd.CommandText = "SELECT ID FROM dbo_ConstantsSets WHERE IsUptoDate = 1";
                        SqlCeDataReader r = cmd.ExecuteReader();
                        int UptoDateSetId = -1;
                        while (r.Read())
                        {
                            UptoDateSetId = Convert.ToInt32(r[0]);
                            break;
                        }
                        r.Close();

                        // When no set carries the flag, UptoDateSetId stays -1 and the whole
                        // copy-and-flag step is skipped.
                        if (UptoDateSetId != -1)
                        {
                            // Add new constants in the current set corresponding to the ones in the UptoDateSet
                            cmd.CommandText = "SELECT * FROM TemplateConstants WHERE Set_ID = @SetId";
                            cmd.Parameters.Add(new SqlCeParameter("@SetId", setId));
                            DataTable existingConstantsTable = new DataTable();
                            SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmd);
                            adapter.Fill(existingConstantsTable);
                            cmd.Parameters.Clear();

                            cmd.CommandText = "SELECT * FROM TemplateConstants WHERE Set_ID = @SetId";
                            cmd.Parameters.Add(new SqlCeParameter("@SetId", UptoDateSetId));
                            DataTable uptodateConstantsTable = new DataTable();
                            adapter = new SqlCeDataAdapter(cmd);
                            adapter.Fill(uptodateConstantsTable);
                            cmd.Parameters.Clear();
                            foreach (DataRow constRow in uptodateConstantsTable.Rows)
                            {
                                string keyName = constRow["KeyName"].ToString();
                                // Single quotes in the key are doubled so that DataTable.Select
                                // parses the filter correctly. For example, O'Key becomes
                                // 'O''Key'. Keys that already exist in the target set are left as
                                // they are.
                                DataRow[] existingConstRow = existingConstantsTable.Select(string.Format("KeyName = '{0}'", keyName.Replace("'", "''")));
                                if (existingConstRow.Length > 0)
                                    continue;
                                cmd.CommandText = "INSERT INTO TemplateConstants(FullName, KeyValue, KeyName, KeyType, Classifier_ID, Set_ID) " +
                                    "VALUES(@FullName, @KeyValue, @KeyName, @KeyType, @ClassifierID, @SetId)";
                                cmd.Parameters.Add(new SqlCeParameter("@FullName", constRow["FullName"]));
                                // New constants start with an empty KeyValue; only their structure
                                // is copied, not the source set's values.
                                cmd.Parameters.Add(new SqlCeParameter("@KeyValue", ""));
                                cmd.Parameters.Add(new SqlCeParameter("@KeyName", constRow["KeyName"]));
                                cmd.Parameters.Add(new SqlCeParameter("@KeyType", constRow["KeyType"]));
                                cmd.Parameters.Add(new SqlCeParameter("@ClassifierID", constRow["Classifier_ID"]));
                                cmd.Parameters.Add(new SqlCeParameter("@SetId", setId));
                                cmd.ExecuteNonQuery();
                                cmd.Parameters.Clear();
                            }
                            // This raises the flag on setId without clearing it on other sets, so
                            // several sets can end up flagged. ChangeUpToDateFlag, by contrast,
                            // leaves exactly one set flagged.
                            cmd.CommandText = "UPDATE dbo_ConstantsSets SET IsUptoDate = 1 WHERE ID = @Id";
                            cmd.Parameters.Add(new SqlCeParameter("@Id", setId));
                            cmd.ExecuteNonQuery();
                        }
                    }
                    // The copies and the flag update commit together, so a failure leaves the set
                    // unchanged.
                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method MakeSetUptoDate: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        /// <summary>
        /// Makes setId the only set flagged IsUptoDate. If that ID does not exist, every set ends
        /// up unflagged.
        /// </summary>
        public static void ChangeUpToDateFlag(int setId)
        {
            try
            {
                MainConection.Open();
                using (var transaction = MainConection.BeginTransaction())
                {
                    using (var cmd = MainConection.CreateCommand())
                    {
                        cmd.Transaction = transaction;
                        // Set isUpToDate flag to 0
                        cmd.CommandText = "UPDATE dbo_ConstantsSets SET IsUptoDate = 0";
                        cmd.ExecuteNonQuery();
                        // Set it to 1 only one this id
                        cmd.CommandText = "UPDATE dbo_ConstantsSets SET IsUptoDate = 1 WHERE ID = @Id";
                        cmd.Parameters.Add(new SqlCeParameter("@Id", setId));
                        cmd.ExecuteNonQuery();
                    }
                    // Nothing is saved until this commit, so an error in the second UPDATE also
                    // undoes the clearing step.
                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating on executing method IsConstantSetUpToDate: " + ex.Message);
            }
            finally
            {
                if (MainConection.State == ConnectionState.Open) MainConection.Close();
            }
        }
        #endregion
    }
}
