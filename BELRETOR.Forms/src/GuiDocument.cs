/*
 * Shows a document's HTML in a WinForms WebBrowser and reads what the user entered back into a
 * DataSet. LoadDocument wraps the content in the resource template, sets it as the browser text
 * and pumps messages until DocumentCompleted fires or a minute passes. SaveDataFromPage can first
 * run the page's validate script, then rebuilds DocumentData from the generated schema and fills
 * one document row plus child rows from marked table rows. Element lookups go through caches of
 * name and id maps kept per element collection, which each save clears so they are rebuilt from
 * the current page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using BELRETOR.Forms.Data;
using BELRETOR.Resources;
using System.Threading;
using BELRETOR.Forms;

namespace BELRETOR.Forms
{
    [Serializable]
    public class GuiDocument : Document
    {
        /// <summary>
        /// Not written to an image; after reading one back, a browser must be assigned again before
        /// any page call.
        /// </summary>
        [NonSerialized]
        private WebBrowser browser;

        /// <summary>
        /// Maps each element collection, by instance, to the first element found under it for each
        /// name attribute, searching depth first.
        /// </summary>
        [NonSerialized]
        private Dictionary<HtmlElementCollection, Dictionary<string, HtmlElement>> cacheControlsNames;

        /// <summary>
        /// Same as the name cache but keyed by element id; it is used to find data tables by their
        /// configured name.
        /// </summary>
        [NonSerialized]
        private Dictionary<HtmlElementCollection, Dictionary<string, HtmlElement>> cacheControlsIds;

        public WebBrowser Browser
        {
            get
            {
                // Fails early rather than returning null, so every page operation needs a browser
                // assigned first.
                if (browser == null) throw new ArgumentNullException("Browser property not initialized");
                return browser;
            }

            set
            {
                browser = value;
            }
        }

        public HtmlDocument WebDocument
        {
            get
            {
                // Goes through Browser so a missing browser reports its own error before the
                // document check.
                if (Browser.Document == null)
                    throw new Exception("Browser HTML Document not loaded");
                return browser.Document;
            }
        }

        /// <summary>
        /// Set by the DocumentCompleted handler and polled by LoadDocument; reset before each load.
        /// </summary>
        bool HtmlLoaded = false;

        public GuiDocument()
        {
            cacheControlsIds = new Dictionary<HtmlElementCollection, Dictionary<string, HtmlElement>>();
            cacheControlsNames = new Dictionary<HtmlElementCollection, Dictionary<string, HtmlElement>>();
        }

        public GuiDocument(WebBrowser browser) : this()
        {
            this.browser = browser;
        }
        
        public void LoadDocument()
        {
            LoadDocument(HtmlCode);
        }

        /// <summary>
        /// {content} is replaced first and $PATH$ afterwards, so a $PATH$ token inside the supplied
        /// content is also replaced with the resource path.
        /// </summary>
        public void LoadDocument(string DocumentText)
        {
            UploadTemplateResources(ResourceAccess.Path);
            DocumentText = ResourceAccess.TemplateHtml.Replace("{content}", DocumentText).Replace("$PATH$", ResourceAccess.Path);

            // Removing before adding keeps exactly one handler attached however often a page is
            // loaded.
            Browser.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(Browser_DocumentCompleted);
            Browser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(Browser_DocumentCompleted);
            // Cleared before the text is set so a true left over from an earlier load cannot end
            // the wait at once.
            HtmlLoaded = false;

            Browser.DocumentText = DocumentText;
            DateTime stamp = DateTime.Now;
            // The wait runs on the UI thread, so DoEvents is what lets the browser load and raise
            // DocumentCompleted; after one minute the flag is forced and a warning shown, so the
            // method returns even if the page is incomplete.
            while (!HtmlLoaded)
            {
                Application.DoEvents();
                Thread.Sleep(10);
                if (DateTime.Now - stamp > TimeSpan.FromMinutes(1))
                {
                    HtmlLoaded = true;
                    DialogBox.Show("Warning", "HTML load time out");    
                }
            }
        }

        void Browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            HtmlLoaded = true;
        }

        public void LoadDataToPage()
        {
            // The generated script is appended to the page HTML so that it runs as part of the
            // loaded page.
            LoadDocument(HtmlCode + GenerateScriptForLoadData());
        }
       
        private Dictionary<string, HtmlElement> HTMLControlsNames(HtmlElementCollection collection)
        {
            // The empty map is stored before filling because the fill methods add straight into
            // the cache entry for the key.
            if (!cacheControlsNames.ContainsKey(collection))
            {
                cacheControlsNames[collection] = new Dictionary<string, HtmlElement>();
                FillCacheControlsNames(collection, collection);
            }
            return cacheControlsNames[collection];

        }

        private Dictionary<string, HtmlElement> HTMLControlsIds(HtmlElementCollection collection)
        {
            if (!cacheControlsIds.ContainsKey(collection))
            {
                cacheControlsIds[collection] = new Dictionary<string, HtmlElement>();
                FillCacheControlsIds(collection, collection);
            }
            return cacheControlsIds[collection];
        }

        private void FillCacheControlsNames(HtmlElementCollection Key, HtmlElementCollection collection)
        {
            // Key stays the top collection through the recursion, so every descendant lands in one
            // map; on a duplicate name the first element seen wins.
            foreach (HtmlElement el in collection)
            {
                if (!string.IsNullOrEmpty(el.Name))
                {
                    if (el != null && !cacheControlsNames[Key].ContainsKey(el.Name))
                        cacheControlsNames[Key].Add(el.Name, el);
                }
                if (el.Children.Count > 0) FillCacheControlsNames(Key, el.Children);
            }
        }

        private void FillCacheControlsIds(HtmlElementCollection Key, HtmlElementCollection collection)
        {
            foreach (HtmlElement el in collection)
            {
                if (!string.IsNullOrEmpty(el.Id))
                {
                    if (el != null && !cacheControlsIds[Key].ContainsKey(el.Id))
                        cacheControlsIds[Key].Add(el.Id, el);
                }
                if (el.Children.Count > 0) FillCacheControlsIds(Key, el.Children);
            }
        }

        private string GetInputTextValue(HtmlElementCollection collection, string NameId)
        {
            // A name with no element gives an empty string rather than an error.
            if (!HTMLControlsNames(collection).ContainsKey(NameId)) return string.Empty;
            HtmlElement el = HTMLControlsNames(collection)[NameId];

            return el.GetAttribute("value");
        }

        private bool GetCheckBoxState(HtmlElementCollection collection, string NameId)
        {
            if (!HTMLControlsNames(collection).ContainsKey(NameId)) return false;
            HtmlElement el = HTMLControlsNames(collection)[NameId];
            // A missing element reads as false; otherwise the checked attribute text must parse as
            // a Boolean such as True or False.
            return bool.Parse(el.GetAttribute("checked"));
        }

        private string GetSelectDisplayValue(HtmlElementCollection collection, string NameId)
        {
            if (!HTMLControlsNames(collection).ContainsKey(NameId)) return string.Empty;
            HtmlElement el = HTMLControlsNames(collection)[NameId];
            HtmlElementCollection options = el.GetElementsByTagName("option");
            // Returns the text of the option whose value equals the select's value: with value 2
            // and options 1 Red and 2 Blue this gives Blue; no value or no match gives an empty
            // string.
            if (string.IsNullOrEmpty(el.GetAttribute("value"))) return string.Empty;
            foreach (HtmlElement op in options)
            {
                if (op.GetAttribute("value") == el.GetAttribute("value"))
                    return op.InnerText;
            }
            return string.Empty;
        }

        public bool SaveDataFromPage()
        {
            return SaveDataFromPage(true);
        }

        public bool Validate()
        {
            // Calls the page's script function validate; a null result converts to false, so a
            // page without a usable result fails validation.
            object result = WebDocument.InvokeScript("validate");
            return Convert.ToBoolean(result);
        }

        public bool SaveDataFromPage(bool ValidateDocumentData)
        {
            if (ValidateDocumentData && !Validate()) return false;

            // The caches are not serialized, so they are null after a document is read back and
            // are recreated here; clearing drops maps built against an earlier page.
            if (cacheControlsIds == null) cacheControlsIds = new Dictionary<HtmlElementCollection, Dictionary<string, HtmlElement>>();
            if (cacheControlsNames == null) cacheControlsNames = new Dictionary<HtmlElementCollection, Dictionary<string, HtmlElement>>();
            cacheControlsIds.Clear();
            cacheControlsNames.Clear();

            // DocumentData is replaced, not merged, so each save reflects only the current page.
            DocumentData = GenerateDataSetSchema();

            // Table 0 holds the single document row with ID 1; every table row added below takes
            // that ID as its ParentID.
            DataRow document = DocumentData.Tables[0].Rows.Add();
            FillElementsValuesToDataRow(WebDocument.Body.Children, DataConfig.Fields, document);
            document["ID"] = 1;

            foreach (BELRETOR.Forms.Data.Table table in DataConfig.Tables)
            {
                // A configured table with no element whose id equals its name is skipped, leaving
                // its data table empty.
                if (!HTMLControlsIds(WebDocument.Body.Children).ContainsKey(table.Name)) continue;

                HtmlElement tableTag = HTMLControlsIds(WebDocument.Body.Children)[table.Name];
                HtmlElementCollection rows = tableTag.GetElementsByTagName("tr");
                foreach (HtmlElement row in rows)
                {
                    // Only rows whose data attribute reads true, in any case, become data rows;
                    // header and other rows are passed over.
                    if (row.GetAttribute("data").ToLower() != "true")
                        continue;

                    DataRow tableRowData = DocumentData.Tables[table.Name].Rows.Add();
                    tableRowData["ParentID"] = DocumentData.Tables[0].Rows[0]["ID"];
                    FillElementsValuesToDataRow(row.Children, table.TableFields, tableRowData);
                }
            }

            DocumentData.Tables[0].Rows[0]["BarcodeData"] = GenerateBarCodeData();

            return true;
        }

        /// <summary>
        /// Each field is read from the element bearing its name in the given collection: a Flag
        /// from name_check, a List stores the selected value plus its option text in name_display,
        /// and other types are cast, with a null cast stored as DBNull.
        /// </summary>
        private void FillElementsValuesToDataRow(HtmlElementCollection collection, IList<Field> Fields, DataRow Row)
        {
            object val;
            foreach (Field fld in Fields)
            {
                // Calculated fields are never read from the page, so their columns keep whatever
                // the schema gives them.
                if (fld.Type == FieldType.Calculated) continue;

                switch (fld.Type)
                {
                    case FieldType.Flag:
                        val = GetCheckBoxState(collection, fld.Name + "_check");
                        break;
                    case FieldType.List:
                        val = GetInputTextValue(collection, fld.Name);
                        Row[fld.Name + "_display"] = GetSelectDisplayValue(collection, fld.Name);
                        break;
                    default:
                        val = fld.CastObjectToType(GetInputTextValue(collection, fld.Name)) ?? DBNull.Value;
                        break;
                }
                Row[fld.Name] = val;
           }
        }

        public static GuiDocument Deserialize(byte[] data)
        {
            // The as cast yields null when the image holds a different document type.
            return Document.Deserialize(data, typeof(GuiDocument)) as GuiDocument;
        }

    }
}
