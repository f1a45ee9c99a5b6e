/*
 * Gathers template updates and turns them into a Templates and Categories DataSet that keeps only
 * templates whose version differs from the locally stored one. Updates come either from the remote
 * update web service or from template blocks passed in. GetUpdateList does the shared work for
 * both sources, matching local rows from FbDataLayer.GetTemplatesLastVersion by TaxID and Version.
 * SetConstants asks the user about entering new constants, and UploadTemplatesList hands an
 * envelope to FbDataLayer for merging. MyUpdateService points the service proxy class at the
 * configured URL and applies either the system proxy or a manually configured one.
 */
namespace BELRETOR.TaxPayer.GUI
{
    using System;
    using System.Data;
    using BELRETOR.TaxPayer.GUI.AppSettingInfo;
    using System.Net;
    using System.Windows.Forms;
    using BELRETOR.TaxPayer.ServicesHelper.UpdateServiceReference;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Web.Services;



    public class Updater
    {
        /// <summary>
        /// When CreateDataSource reports new constants, the empty structure is saved whichever
        /// button is pressed. Only Yes also reloads the data and opens the input form, after
        /// DoEvents has processed pending window messages.
        /// </summary>
        public static void SetConstants(TemplateExportBlock[] templatesData)
        {         
            if (ConstantInputForm.CreateDataSource(templatesData))
            {
                if (MessageBox.Show(String.Format(Program.Messages["NewConstants"],Environment.NewLine), Program.Messages["Ahtung"], MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                {
                    Application.DoEvents();
                    ConstantInputForm.SaveEmptyStructure();
                    ConstantInputForm.LoadDataSource();
                    ConstantInputForm.ShowInput();
                }
                else
                    ConstantInputForm.SaveEmptyStructure();
            }
        }

        /// <summary>
        /// Returns null and leaves selectedTemplates null when the server offers no templates.
        /// Otherwise selectedTemplates gets the whole server list, even though GetUpdateList may
        /// still return null when every template matches its local version.
        /// </summary>
        public static DataSet RemoteGetUpdateData(out TemplateHeader[] selectedTemplates)
        {
            selectedTemplates = null;
            TemplateHeader[] newVersions = new MyUpdateService().GetActiveTemplatesList();

            if (newVersions == null || newVersions.Length == 0)//нет доступных обновлений
            {
                return null;
            }
            else if (newVersions != null)
            {
                selectedTemplates = newVersions;
                return GetUpdateList(newVersions);
            }
            else
                return null;
        }

        /// <summary>
        /// Uses only the Header of each block. Any failure in GetUpdateList is rethrown as a plain
        /// Exception whose message is the IncorectUpdateFile text followed by the inner message.
        /// </summary>
        public static DataSet FileGetUpdateData(TemplateExportBlock[] templatesData)
        {
            TemplateHeader[] newVersions = new TemplateHeader[templatesData.Length];
            int counter = 0;
            foreach (var tmpl in templatesData)
            {
                newVersions[counter++] = tmpl.Header;
            }
            if (newVersions.Length == 0)//нет доступных обновлений
            {
                return null;
            }
            else if (newVersions != null)
            {
                try
                {
                    return GetUpdateList(newVersions);
                }
                catch (Exception ex)
                {
                    throw new Exception(Program.Messages["IncorectUpdateFile"] + ex.Message);
                }
            }
            else
                return null;
        }

        /// <summary>
        /// The two tables are linked by a running index: the n-th header gets CategoryId n, and
        /// each of its category names becomes a Categories row with Id n. The template's
        /// CategoryName is its last category.
        /// </summary>
        public static DataSet GetUpdateList(TemplateHeader[] newVersions)
        {
            try
            {
                DataSet updateData = new DataSet();

                DataTable templates = new DataTable("Templates");
                templates.Columns.Add(new DataColumn("Selected", typeof(bool)));
                templates.Columns.Add(new DataColumn("TaxID", typeof(String)));
                templates.Columns.Add(new DataColumn("Version", typeof(Int32)));
                templates.Columns.Add(new DataColumn("FullName", typeof(String)));
                templates.Columns.Add(new DataColumn("CategoryId", typeof(Int32)));
                templates.Columns.Add(new DataColumn("CategoryName", typeof(String)));
                updateData.Tables.Add(templates);

                templates = new DataTable("Categories");
                templates.Columns.Add(new DataColumn("Id", typeof(Int32)));
                templates.Columns.Add(new DataColumn("Name", typeof(String)));
                updateData.Tables.Add(templates);

                int count = 0;

                foreach (TemplateHeader template in newVersions)
                {
                    // An empty Categories array throws here, and the catch below hands that on to
                    // the caller.
                    updateData.Tables["Templates"].Rows.Add(true, template.TaxId, template.Version, template.FullName, count,template.Categories[template.Categories.Length-1]);

                    foreach (String categoryName in template.Categories)
                        updateData.Tables["Categories"].Rows.Add(count, categoryName);

                    count++;
                }

                updateData.AcceptChanges();

                // With no local templates, nothing is filtered, and every row keeps Selected =
                // true.
                DataTable localDataTable = FbDataLayer.GetTemplatesLastVersion(false).Tables[0];
                if (localDataTable.Rows.Count > 0)
                {
                    List<int> forDelete = new List<int>();

                    for (int i = 0; i < updateData.Tables["Templates"].Rows.Count; i++)
                    {
                        DataRow row = updateData.Tables["Templates"].Rows[i];
                        // Only the first local row with the same TaxID is compared. Example: local
                        // A v3 and B v2, server A v3, B v4 and C v1 gives this result: A is
                        // removed, B stays selected, and C stays but is unselected.
                        DataRow[] localRows = localDataTable.Select(String.Format("TaxID = '{0}'", row["TaxID"].ToString()));
                        if (localRows.Length > 0)
                        {
                            if (Convert.ToInt32(localRows[0]["Version"]) == Convert.ToInt32(row["Version"]))
                                forDelete.Add(i);
                        }
                        else
                            updateData.Tables["Templates"].Rows[i]["Selected"] = false;
                    }

                    // Indexes are removed from the highest down so that the lower indexes still
                    // waiting in forDelete keep pointing at the right rows. A template's
                    // Categories rows are found by its CategoryId before the template row itself
                    // is removed.
                    for (int i = forDelete.Count - 1; i >= 0; i--)
                    {
                        DataRow[] deleteCategoryRow = updateData.Tables["Categories"].Select(String.Format("Id = '{0}'", updateData.Tables["Templates"].Rows[forDelete[i]]["CategoryId"]));
                        foreach (DataRow row in deleteCategoryRow)
                            updateData.Tables["Categories"].Rows.Remove(row);
                        updateData.Tables["Templates"].Rows.RemoveAt(forDelete[i]);
                    }
                    updateData.AcceptChanges();
                }
                // Null tells the caller that nothing is left to offer after filtering.
                if (updateData.Tables["Templates"].Rows.Count > 0)
                    return updateData;
                return null;
            }
            catch
            {
                throw;
            }
        }

        public static void UploadTemplatesList(UploadEnvelope templatesData)
        {
            FbDataLayer.MergeTemplatesNewVersion(templatesData);
        }
    }

    public class MyUpdateService: BELRETOR.TaxPayer.ServicesHelper.UpdateServiceReference.UpdateService
    {
        /// <summary>
        /// The URL has to be set before SetProxy runs, because SetProxy builds a Uri from it.
        /// </summary>
        public MyUpdateService()
        {
            this.Url = AppSettingsManager.Instance.UpdateServiceUrl;
            SetProxy();
        }

        public void SetProxy()
        {
            Uri uri = new Uri(this.Url);
            WebProxy proxy;
            // With AutoProxy, the system default proxy is applied only when it routes this URL
            // elsewhere. When GetProxy returns the URL itself, the URL bypasses the proxy and
            // Proxy is left unchanged.
            if (AppSettingsManager.Instance.AutoProxy)
            {
                proxy = WebProxy.GetDefaultProxy();
                if (proxy.GetProxy(uri) != uri)
                    this.Proxy = new WebProxy(proxy.GetProxy(uri));
            }
            else
            {
                // ProxyPort must parse as an integer, or Int32.Parse throws a FormatException out
                // of the constructor. The configured user name and password are attached as the
                // proxy credentials.
                proxy = new WebProxy(AppSettingsManager.Instance.ProxyIP, Int32.Parse(AppSettingsManager.Instance.ProxyPort));
                proxy.Credentials = new NetworkCredential(AppSettingsManager.Instance.ProxyUser, AppSettingsManager.Instance.ProxyPassword);
                this.Proxy = proxy;
            }
        }
    }
}
