/*
 * Manages a local SQL Server Compact database file. It can copy an embedded database resource out
 * to disk, delete a file, and add to the user's database whatever tables and columns a reference
 * database has that it lacks. The repair reads INFORMATION_SCHEMA metadata table by table through
 * a fresh connection to the reference file and through the shared FbDataLayer.MainConection. For
 * what is missing it issues CREATE TABLE or ALTER TABLE ADD statements. The shared connection is
 * opened when needed and closed once the repair completes.
 */
namespace BELRETOR.TaxPayer.GUI
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Xml.XPath;
    using BELRETOR.TaxPayer;
    using System.Data;
    using System.Data.SqlServerCe;
    using System.Collections.Generic;

    public class DbMaster
    {
        /// <summary>
        /// Reads the whole embedded EDECLARATION.SDF resource into memory with a single Read call,
        /// then writes it to path with File.WriteAllBytes, which replaces any file already there.
        /// </summary>
        public void CreateDataBase(string path)
        {
                Assembly assembly = Assembly.GetExecutingAssembly();

                Stream stream = assembly.GetManifestResourceStream("BELRETOR.TaxPayer.GUI.App_Data.EDECLARATION.SDF"); 
                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, (int)stream.Length);
                stream.Dispose();
                File.WriteAllBytes(path, data);
         }

        /// <summary>
        /// The delete is skipped when no file exists, so a second call with the same path does
        /// nothing.
        /// </summary>
        public void RemoveDataBase(string path)
        {
            FileInfo fi = new FileInfo(path);
            if (fi.Exists)
                fi.Delete();
        }

        /// <summary>
        /// Adds to the user database each table and column that is in the reference database but
        /// missing by name; existing columns are never dropped or changed.
        /// </summary>
        public void RapairDatabase(string etalonDBPath)
        {
         
            // Table names are collected and the reader closed before the loop, because the same
            // etalonCommand is reused for the per-table column queries.
            List<string> tables = new List<string>();
           // The using block disposes the reference connection even when a statement throws; the
           // shared MainConection is closed only by the explicit Close at the end of the method.
           using (SqlCeConnection etalonConnection = CreateConnection(etalonDBPath))
           {
               etalonConnection.Open();
               if (FbDataLayer.MainConection.State != System.Data.ConnectionState.Open)
                   FbDataLayer.MainConection.Open();
               using (SqlCeCommand etalonCommand = etalonConnection.CreateCommand())
               using (SqlCeCommand userCommand = FbDataLayer.MainConection.CreateCommand())
               {
                   etalonCommand.CommandText = "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES";
                   SqlCeDataReader reader = etalonCommand.ExecuteReader();
                   while (reader.Read())
                       tables.Add(reader.GetString(0));
                   reader.Close();
                   foreach (string table in tables)
                   {
                       etalonCommand.CommandText = "SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @tableName";
                       userCommand.CommandText = "SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @tableName";
                       // A fresh @tableName parameter is added on each pass and cleared once that
                       // table's columns are handled, so each command carries exactly one
                       // parameter per query.
                       etalonCommand.Parameters.Add(new SqlCeParameter("@tableName", table));
                       userCommand.Parameters.Add(new SqlCeParameter("@tableName", table));

                       DataSet etalonDataSet = new DataSet();
                       DataSet userDataSet = new DataSet();

                       SqlCeDataAdapter etalonAdapter = new SqlCeDataAdapter(etalonCommand);
                       SqlCeDataAdapter userAdapter = new SqlCeDataAdapter(userCommand);
                       etalonAdapter.Fill(etalonDataSet);
                       userAdapter.Fill(userDataSet);
                       DataTable etalonTable = etalonDataSet.Tables[0];
                       DataTable userTable = userDataSet.Tables[0];
                       // A table the user database lacks is created with its first column.
                       bool tableMissing = userTable.Rows.Count == 0;
                       // Each reference column is looked up by name among the user table's
                       // columns, and only names not found there produce a statement, so running
                       // the repair a second time adds nothing.
                       foreach (DataRow etalonRow in etalonTable.Rows)
                       {
                           object columnName = etalonRow["COLUMN_NAME"];
                           DataRow[] userRow = userTable.Select(String.Format("COLUMN_NAME = '{0}'", columnName));
                           if (userRow.Length > 0)
                               continue;
                           if (FbDataLayer.MainConection.State != System.Data.ConnectionState.Open)
                               FbDataLayer.MainConection.Open();
                           SqlCeCommand upCommand = FbDataLayer.MainConection.CreateCommand();
                           // isVarchar decides whether a default value is wrapped in quotes.
                           // Columns with a character octet length, other than image, get DEFAULT
                           // 'value'; all others get DEFAULT value as stored.
                           bool isVarchar = etalonRow["CHARACTER_OCTET_LENGTH"] != DBNull.Value && !"image".Equals(etalonRow["DATA_TYPE"].ToString());
                           // Character and binary types keep their declared length, e.g. nvarchar(100).
                           string dataType = etalonRow["DATA_TYPE"].ToString();
                           if (dataType.EndsWith("char") || dataType.EndsWith("binary"))
                               dataType += "(" + etalonRow["CHARACTER_MAXIMUM_LENGTH"] + ")";
                           try
                           {
                               // Example: table T is absent from the user database, and the
                               // reference has Id (int, not nullable, no default) and Name
                               // (nvarchar, length 50, nullable, default abc). The first pass
                               // yields CREATE TABLE T (Id int  NOT NULL) and the second yields
                               // ALTER TABLE T ADD Name nvarchar(50) DEFAULT 'abc' .
                               upCommand.CommandText = String.Format(
                            tableMissing ? "CREATE TABLE {0} ({1} {2} {3} {4})" : "ALTER TABLE {0} ADD {1} {2} {3} {4}",
                            etalonRow["TABLE_NAME"],
                            etalonRow["COLUMN_NAME"],
                            dataType,
                            Convert.ToBoolean(etalonRow["COLUMN_HASDEFAULT"])
                                ? (isVarchar ? String.Format("DEFAULT '{0}'", etalonRow["COLUMN_DEFAULT"]) : String.Format("DEFAULT {0}", etalonRow["COLUMN_DEFAULT"]))
                                : "",
                            "YES".Equals(etalonRow["IS_NULLABLE"]) ? "" : "NOT NULL");

                               upCommand.ExecuteNonQuery();
                               // Cleared only after the statement runs without error, so later
                               // missing columns are added by ALTER TABLE to the table just
                               // created.
                               tableMissing = false;
                           }
                           finally
                           {
                               if(upCommand!=null)
                                   upCommand.Dispose();
                           }
                       }

                       etalonCommand.Parameters.Clear();
                       userCommand.Parameters.Clear();
                   }
               }

               etalonConnection.Close();

               // Closes the shared connection whatever its state was before the repair started.
               if (FbDataLayer.MainConection.State == System.Data.ConnectionState.Open)
                   FbDataLayer.MainConection.Close();
        }
        }
        /// <summary>
        /// The connection string sets only Data Source, and the connection is returned unopened.
        /// </summary>
        protected SqlCeConnection CreateConnection(string path)
        {
                return new SqlCeConnection(String.Format("Data Source = {0}", path));
        }
    }
}
