/*
 * Hosts the application's main window, a tabbed workspace where each tab holds either a WorkSheet
 * editing one GuiDocument or the single DocumentsSheet list. Each document tab keeps a Dictionary
 * in its Tag with the keys Document, DocumentId, isComplete, TemplateId and Caption, plus
 * CurrentDocXl after Excel setup, and the save, print, copy, validate and Excel handlers find
 * their target through the selected tab's dictionary. Templates come from FbDataLayer and are laid
 * out as a nested category menu; clicking one builds a GuiDocument, fills in constants and opens a
 * tab. Saves go back through FbDataLayer.InsertDocument, and a before/after byte comparison of the
 * serialized data decides the isComplete flag. Status text flows through NotifyStatus into a
 * BackgroundWorker that shows the status bar and a balloon for about 4.5 seconds; a newer message
 * is stored in ProcessHandler and the running worker is cancelled, while Excel import runs on its
 * own worker and hands its result back to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace BELRETOR.TaxPayer.GUI
{
    using BELRETOR.Forms;
    using BELRETOR.TaxPayer.GUI.AppSettingInfo;
    using DevExpress.XtraBars;
    using DevExpress.XtraTab;
    using DevExpress.XtraTab.ViewInfo;
    using System.Threading;

    /// <summary>
    ///     Главное окно приложения
    /// </summary>
    public partial class MainForm : DevExpress.XtraEditors.XtraForm
    {        
        #region Constructor
        /// <summary>
        ///     Начальные установки
        /// </summary>
        public MainForm()
        {
            // Must run first, because the worker setup and LoadAppSettings use tmrUpdate and
            // barButtonItemAutoCheckUpd, which exist only after the designer code has run.
            InitializeComponent();
            // Creates bGrWorkerNotify and processHandler; NotifyStatus uses both, so this has to
            // happen before anything reports a status.
            InitializeBackGrWorker();
            // Applies the saved auto-update flag and interval, then starts or stops tmrUpdate to
            // match them.
            LoadAppSettings();
        }

        #endregion
        #region Properties

        /// <summary>
        ///     Текущая рабочая станица
        /// </summary>
        private WorkSheet CurrentWorkSheet
        {
            // Returns the first WorkSheet among the selected tab's controls. The result is null
            // when no tab is selected or when the selected tab is the documents list, so callers
            // check for null before using it.
            get
            {
                if (tabcMain.SelectedTabPage!=null)
                {
                    foreach (Control ctrl in tabcMain.SelectedTabPage.Controls)
                        if (ctrl is WorkSheet)
                            return ctrl as WorkSheet;
                }
                return null;
            }
        }

        /// <summary>
        ///     Видимость значка в области уведомлений.
        /// </summary>
        public Boolean NotifyVisible
        {
            // The balloon in bGrWorkerNotify_ProgressChanged is shown only while the icon is
            // visible, and bGrWorkerNotify_RunWorkerCompleted hides the icon again, so setting
            // this to true lasts only until the current notification run ends.
            get
            {
                return notifyIconAutoUpd.Visible;
            }
            set
            {
                notifyIconAutoUpd.Visible = value;
            }
        }

        #endregion
        #region Methods
        #region Private Methods

        /// <summary>
        ///     Инициализирует Background Worker.
        /// </summary>
        private void InitializeBackGrWorker()
        {
            // Cancellation support is needed because NotifyStatus calls CancelAsync to replace a
            // running message. Progress reporting carries the message text to the UI thread, where
            // the handlers can touch controls.
            bGrWorkerNotify = new BackgroundWorker();
            bGrWorkerNotify.WorkerSupportsCancellation = true;
            bGrWorkerNotify.WorkerReportsProgress = true;
            bGrWorkerNotify.DoWork += new DoWorkEventHandler(bGrWorkerNotify_DoWork);
            bGrWorkerNotify.RunWorkerCompleted +=new RunWorkerCompletedEventHandler(bGrWorkerNotify_RunWorkerCompleted);
            bGrWorkerNotify.ProgressChanged += new ProgressChangedEventHandler(bGrWorkerNotify_ProgressChanged);

            // processHandler keeps the newer message between a cancel and the next run. Its
            // NotifyClient event is routed back into NotifyStatus.
            processHandler = new ProcessHandler();
            processHandler.NotifyClient += new OnNotifyClient(processHandler_NotifyClient);
        }

        /// <summary>
        ///     Уведомляет клиента.
        /// </summary>
        /// <param name="message">Сообщение</param>
        private void processHandler_NotifyClient(string message)
        {
            // Passes a message raised by processHandler to NotifyStatus, so it starts a
            // notification run like any other message.
            NotifyStatus(message);
        }

        /// <summary>
        ///     Change notify status.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void bGrWorkerNotify_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // DoWork reports nSec*100/45. Step 0 gives 0, which shows the status bar. The 7–10
            // window is hit only at step 4 (400/45 = 8), so the text and balloon appear once per
            // run, about 0.4 s in. The final 100 matches neither branch.
            if (e.ProgressPercentage == 0)
                barStatusBar.Visible = true;
            else if (e.ProgressPercentage > 7 && e.ProgressPercentage < 10)
            {
                if (e.UserState != null)
                {
                    if (notifyIconAutoUpd.Visible)
                    {
                        notifyIconAutoUpd.BalloonTipText = e.UserState.ToString();
                        // The balloon lasts 4500 ms, about the length of a run of 45 steps × 100
                        // ms.
                        notifyIconAutoUpd.ShowBalloonTip(4500);
                    }
                    // The text stays in barStaticItemProcess after the run; the completed handler
                    // resets only the bar's visibility.
                    barStaticItemProcess.Caption = e.UserState.ToString();
                }
            }
        }

        /// <summary>
        ///     Notify was completed action.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void bGrWorkerNotify_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancelled is true only when DoWork saw CancellationPending, which happens when
            // NotifyStatus arrived with a newer message during this run. NotifyStatus stored that
            // message in processHandler.Message just before cancelling, and processHandler.Notify
            // is called here.
            if (e.Cancelled)
                processHandler.Notify();

            // Runs after both finished and cancelled runs, so the bar and tray icon never stay
            // visible after a run. The next run's first report (0) shows the bar again.
            barStatusBar.Visible = false;
            notifyIconAutoUpd.Visible = false;
        }

        /// <summary>
        ///     Notify thread work.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">DoWorkEventArgs.</param>
        private void bGrWorkerNotify_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the dictionary built by NotifyStatus, with "Seconds" and "Message".
            // Any other argument makes the method do nothing, and the run completes at once.
            var notifyData = e.Argument as Dictionary<string, object>;
            if (notifyData != null)
            {
                BackgroundWorker worker = sender as BackgroundWorker;

                // "Seconds" is used as a count of 100 ms steps, so 45 gives a run of about 4.5 s.
                // Cancellation is checked once per step, so a new message replaces the old one
                // within about 100 ms.
                for (int nSec = 0; nSec < (int)notifyData["Seconds"]; ++nSec)
                {
                    if (worker.CancellationPending == true)
                    {
                        // Setting e.Cancel makes RunWorkerCompleted report Cancelled, which leads
                        // to the processHandler.Notify call.
                        e.Cancel = true;
                        break;
                    }
                    else
                    {
                        // Integer division gives step 0 → 0, step 4 → 8 and step 44 → 97. The
                        // message goes along as UserState on every report but is shown only for
                        // the values 8 and 9.
                        worker.ReportProgress(nSec * 100 / (int)notifyData["Seconds"], notifyData["Message"]);
                        System.Threading.Thread.Sleep(100);
                    }
                }

                // Reported even after a cancel. 100 falls outside both branches of
                // ProgressChanged, so it has no visible effect.
                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Создате новую вкладку.
        /// </summary>
        public void MakeNewTab(Dictionary<string, Object> data)
        {
            // data must contain "Document" and "Caption". The whole dictionary becomes the tab's
            // Tag, which the save, print, copy and Excel handlers later read through the selected
            // tab.
            GuiDocument doc = data["Document"] as GuiDocument;
            // Set before the tab is added. Adding and selecting the tab also fires
            // tabcMain_SelectedPageChanged, which sets the bars again from the WorkSheet state.
            SetToolBarsVisibily(false, true);
            XtraTabPage newTabPage = new XtraTabPage();
            WorkSheet wk = new WorkSheet();
            // The tab label is cut to 150 px, while the full caption goes to Tooltip.
            // DocTemplFindId compares menu captions with that Tooltip, not with the shortened
            // label.
            newTabPage.Text = CutLongText(data["Caption"].ToString());
            newTabPage.Controls.Add(wk);
            wk.Dock = DockStyle.Fill;
            // The sheet starts in HTML data mode, which is the state tabcMain_SelectedPageChanged
            // and the close handler test for.
            wk.ShowHTMLPreviewMode(doc);            
            newTabPage.Tag = data;
            newTabPage.Tooltip = data["Caption"].ToString();
            tabcMain.TabPages.Add(newTabPage);
            // Once selected, the tab is the one CurrentWorkSheet returns and the one all Tag-based
            // handlers act on.
            tabcMain.SelectedTabPage = newTabPage;
        }

        /// <summary>
        /// Урезает текст до указанной ширины.
        /// </summary>
        /// <param name="text">Исходный текст.</param>
        /// <param name="width">Длина в пикселах.</param>
        /// <returns>Строка.</returns>
        private String CutLongText(string text, int width)
        {
            // Measures text with the tab control's font, on a Graphics created from this form's
            // handle.
            Graphics tmpGr = Graphics.FromHwnd(this.Handle);
            // Splits on single spaces only; several spaces in a row give empty words, which are
            // joined back as extra spaces.
            String[] strWords = text.Split(new char[] { ' ' });
            String result = "";
            int i = 0;
            // Adds words one at a time and stops right after the word that makes the text wider
            // than width. That word is kept, so the result can exceed width by one word. For
            // example, if "Annual income" fits but "Annual income return" does not, the text
            // "Annual income return form" becomes "Annual income return...".
            while (i<strWords.Length)
            {
                if (result.Length > 0) result += " ";
                result += strWords[i++];
                if (tmpGr.MeasureString(result, tabcMain.Appearance.Font).Width > width)
                {
                    break;
                }
            }
            tmpGr.Dispose();
            // i equals the word count only when every word was added, so "..." is appended only
            // when words were dropped. A text whose last word crosses the limit is returned whole,
            // without "...".
            return result + ((i == strWords.Length) ? "" : "...");
        }

        /// <summary>
        /// Урезает текст до ширины вкладки.
        /// </summary>
        /// <param name="text">Исходный текст.</param>
        /// <returns>Строка.</returns>
        private String CutLongText(string text)
        {
            // 150 px is the width used for tab captions; template menu captions use 300 px.
            return CutLongText(text, 150);
        }

        /// <summary>
        ///     Устанавливает видимость панелей инструментов
        /// </summary>
        /// <param name="DocsBar">панель инструментов на странице документов</param>
        /// <param name="HTMLBar">панель инструментов</param>
        private void SetToolBarsVisibily(Boolean DocsBar, Boolean HTMLBar)
        {
            // Callers pass (false, true) for an HTML document tab, (true, false) for the documents
            // list, and (false, false) otherwise.
            tbHTMLViewMode.Visible          = HTMLBar;            
            barDocumentTools.Visible        = DocsBar;
            // The Excel button's Enabled state is reset from the user's rights only when the HTML
            // bar is shown. While the bar is hidden, the previous value stays.
            if (HTMLBar) barButtonItemExcel.Enabled = Program.CurrentUser.CanImportExcel;
        }

        /// <summary>
        ///     Уведомляет пользователя о статусе текущей операции
        /// </summary>
        /// <param name="message">сообщение</param>
        public void NotifyStatus(string message)
        {
            //  Инициализируем данные для Background Worker.
            var notifyData = new Dictionary<string, object>();
            // DoWork reads "Seconds" as a number of 100 ms steps, so 45 gives a run of about 4.5
            // s.
            notifyData.Add("Seconds", 45);
            notifyData.Add("Message", message);

            //  Если Background Worker не запущен, то запускаем его.
            if (bGrWorkerNotify.IsBusy != true)
                bGrWorkerNotify.RunWorkerAsync(notifyData);
            else
            {
                //  Заносим новое сообщение в глобальную переменную.
                processHandler.Message = message;
                //  Сообщаем "Background Worker" о необходимости прерывания и ожидания.
                bGrWorkerNotify.CancelAsync();
            }
        }

        /// <summary>
        ///     Получение объекта TemplateExportBlock.
        /// </summary>
        /// <returns>Массив объектов.</returns>
        public List<ServicesHelper.UpdateServiceReference.TemplateExportBlock> UnpackActiveTemplatesArray(byte[] Data)
        {
            // Decompresses Data with Forms.Zip, then deserializes it using a DeserializationBinder
            // built for List<TemplateExportBlock>. If the stream holds some other type, the as
            // cast gives null.
            var bfmt = new BinaryFormatter();
            bfmt.Binder = new BELRETOR.Forms.DeserializationBinder(typeof(List<ServicesHelper.UpdateServiceReference.TemplateExportBlock>));
            return 
                bfmt.Deserialize(Forms.Zip.Decompress(new MemoryStream(Data))) as List<ServicesHelper.UpdateServiceReference.TemplateExportBlock>;
        }

        /// <summary>
        ///     Загружает список активных шаблонов
        /// </summary>
        public void InitializeTemplateList()
        {
            // Removes the links of any earlier build so the menu is not filled twice. Nested
            // sub-menus are created from scratch below.
            if (mDocTemplates.ItemLinks.Count > 0) 
            {
                mDocTemplates.ItemLinks.Clear();
            }
            // Maps a category name to its menu node. The lookup uses the name alone, so two
            // categories with the same name share one node wherever they appear.
            Dictionary<string, BarSubItem> subItems = new Dictionary<string, BarSubItem>();
            // Each row must supply CategoryId, TaxId, Version, FullName and Id.
            DataSet templats = FbDataLayer.GetTemplatesLastVersion(true);
            foreach (DataRow templat in templats.Tables[0].Rows)
            {
                //в этих категориях шаблон уже должен быть, если нет найдём максимально
                //близкую
                string[] cats = FbDataLayer.GetCategories(Convert.ToInt32(templat["CategoryId"]));
                int catPos = -1;
                // cats is walked as a path from the outer to the inner category. The scan starts
                // at the innermost name and stops at the deepest one already in the menu. For
                // example, cats = [A, B, C] with A and B built earlier gives catPos = 1, so only C
                // is created, under B.
                for (int catI = cats.Length - 1; catI >= 0; catI--)
                {
                    if (subItems.ContainsKey(cats[catI]))
                    {
                        catPos = catI;
                        break;
                    }
                }
                // With no match, the chain starts at the root menu and every category in cats is
                // created.
                BarSubItem curr = catPos >= 0 ? subItems[cats[catPos]] : mDocTemplates;
                // New nodes start just below the deepest existing one. Each is added under the
                // previous node and becomes curr, so the template ends up under the last element
                // of cats.
                int firstNew = catPos >= 0 ? catPos + 1 : 0;
                for (int catI = firstNew; catI < cats.Length; catI++)
                {
                    BarSubItem nextItem = new BarSubItem(barManagerMain, cats[catI]);
                    subItems.Add(cats[catI], nextItem);                    
                    curr.AddItem(nextItem);
                    curr = nextItem;
                }
                // For example, TaxId "T1" and Version 3 give "T1 (v3) - " followed by FullName cut
                // to 300 px. item_ItemClick uses this caption as the tab's Caption and Tooltip.
                string templCaption = String.Format("{0} (v{1}) - {2}", templat["TaxId"], templat["Version"], CutLongText(templat["FullName"].ToString(), 300));                
                BarButtonItem item = new BarButtonItem(barManagerMain, templCaption);
                // The template Id travels in Tag. item_ItemClick reads it back with
                // Convert.ToInt16, so ids must fit in a short.
                item.Tag = templat["Id"];
                // barManagerMain_HighlightedLinkChanged shows this full-name Hint when the item is
                // highlighted.
                item.Hint = templat["FullName"].ToString();
                item.ItemClick += new ItemClickEventHandler(item_ItemClick);
                curr.AddItem(item);                
            }
        }

        /// <summary>
        /// Searches the template menu depth-first for the button whose caption equals the selected
        /// tab's Tooltip and returns its Tag as the template id, or 0 when nothing matches. It
        /// needs a selected tab. Any link that is not a BarButtonItem is treated as a BarSubItem
        /// and searched in turn, and a 0 from a branch means the search goes on.
        /// </summary>
        private Int32 DocTemplFindId(BarSubItem items)
        {
            if (items.ItemLinks.Count > 0)
            {
                foreach (BarItemLink itemLink in items.ItemLinks)
                {
                    if (itemLink.Item is BarButtonItem)
                    {
                        if (itemLink.Item.Caption == tabcMain.SelectedTabPage.Tooltip)
                            return Convert.ToInt32(itemLink.Item.Tag);
                    }
                    else
                    {
                        int id;
                        if ((id = DocTemplFindId(itemLink.Item as BarSubItem)) != 0) 
                            return id;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        ///     Сохраняет текущий документ в БД.
        /// </summary>
        /// <returns>true - в случае успешного сохранения.</returns>
        private bool SaveDocumentToDB()
        {
            // The dictionary comes from the selected tab's Tag, which MakeNewTab sets for document
            // tabs.
            var _cDoc = tabcMain.SelectedTabPage != null ?
                            tabcMain.SelectedTabPage.Tag as Dictionary<string, object> : null;
            GuiDocument doc = _cDoc["Document"] as GuiDocument;
            // null for a document never stored. After the first successful insert, the returned id
            // is written back, so later saves pass it.
            int? docId = _cDoc["DocumentId"] as int?;
            // Every code path that creates or updates this entry stores a bool, so the unboxing
            // cast holds.
            bool isComplete =  (bool)_cDoc["isComplete"] ;
            int templId = Convert.ToInt32(_cDoc["TemplateId"]);

            // A snapshot of the data taken before the page's edits are pulled in. It is compared
            // with a second snapshot taken after SaveDataFromPage to see whether anything changed.
            System.IO.MemoryStream docBeforeSave = new System.IO.MemoryStream();
            new BinaryFormatter().Serialize(docBeforeSave, doc.DocumentData);
            byte[] docBuf1 = docBeforeSave.GetBuffer();

            // When SaveDataFromPage returns false, the method returns false without touching the
            // database. SaveDocWithNotify and the close handler treat that as "not saved".
            if (doc != null && doc.SaveDataFromPage(false))
            {
                // The fiscal code and period are read from row 0 of the "Fields" table, the single
                // row LoadConstants adds when the document is created.
                string fiscalCode =
                    doc.FiscalCode.CastObjectToString(doc.DocumentData.Tables["Fields"].Rows[0][doc.FiscalCode.Name]);
                string fiscalPeriod =
                        doc.FiscalPeriod.CastObjectToString(doc.DocumentData.Tables["Fields"].Rows[0][doc.FiscalPeriod.Name]);

                System.IO.MemoryStream memStream = new System.IO.MemoryStream();
                new BinaryFormatter().Serialize(memStream, doc.DocumentData);
                byte[] docBuf2 = memStream.GetBuffer();

                // Any change in the data clears the complete flag. The print preview handler is
                // the only place that sets it back to true.
                var isChanged = !CheckArraysIdentical(docBuf1, docBuf2);
                if (isChanged)
                    isComplete = false;

                // A database error is rethrown as a new exception whose message starts with "Error
                // generating on executing method SaveDocumentToDB: " followed by the original
                // message.
                try
                {
                    // The flag is written back to the tab before the insert, so the tab reflects
                    // it even if the insert throws.
                    _cDoc["isComplete"] = isComplete;
                    // Stores the compressed, serialized DataSet. docId is passed unchanged: null
                    // for a document not yet stored.
                    var curDocId = FbDataLayer.InsertDocument(
                           docId, templId, Zip.Compress(memStream).GetBuffer(), fiscalCode, fiscalPeriod, isComplete
                           );
                    // A result of -1 leaves the stored id unchanged.
                    if (curDocId != -1) _cDoc["DocumentId"] = curDocId;
                }
                catch (Exception ex) { throw new System.Exception("Error generating on executing method SaveDocumentToDB: " + ex.Message); }
            }
            else return false;

            // Reached only after InsertDocument returned without throwing.
            return true;
        }

        /// <summary>
        /// Создает копию открытого документа
        /// </summary>
        private void CopyCurrentDoc()
        {
            // Works on the selected document tab's Tag.
            var _cDoc = tabcMain.SelectedTabPage != null ?
                            tabcMain.SelectedTabPage.Tag as Dictionary<string, object> : null;
            GuiDocument doc = _cDoc["Document"] as GuiDocument;

            // Pulls unsaved edits from the page into DocumentData first, so the copy includes
            // them. The result is ignored, so even a failed page save still copies whatever data
            // is there.
            doc.SaveDataFromPage(false);

            // DataSet.Copy duplicates both structure and rows, and the cloned document gets this
            // copy. Edits in the new tab therefore do not change the source tab's data.
            DataSet newDocData = doc.DocumentData.Copy();
            GuiDocument newDoc = doc.Clone() as GuiDocument;            
            newDoc.DocumentData = newDocData;
            Dictionary<string, object> newData = new Dictionary<string, object>();
            newData.Add("Document", newDoc);
            // A null id and isComplete false make the copy a new, incomplete document. Its first
            // save inserts a record instead of reusing the source's id.
            newData.Add("DocumentId", null);
            newData.Add("isComplete", false);
            newData.Add("Caption", _cDoc["Caption"]);
            // The same boxed short template id is carried over, so Excel setup and load work on
            // the copy with the same template.
            newData.Add("TemplateId", _cDoc["TemplateId"]);
            MakeNewTab(newData);
        }

        /// <summary>
        /// Сравнивает массивы.
        /// </summary>
        /// <param name="b1">Массив байт 1.</param>
        /// <param name="b2">Массив байт 2.</param>
        /// <returns>true - если идентичны.</returns>
        private bool CheckArraysIdentical(byte[] b1, byte[] b2)
        {
            // Arrays of different length differ at once; otherwise the first differing byte ends
            // the scan. For example, {1,2,3} vs {1,2,4} gives false at index 2, and two empty
            // arrays give true.
            if (b1.Length != b2.Length) return false;
            for (int i = 0; i < b1.Length; i++)
            {
                if (b1[i] != b2[i]) return false;
            }
            return true;
        }

        /// <summary>
        ///     Сохраняет документ в БД с оповещением статуса.
        /// </summary>
        private void SaveDocWithNotify()
        {
            try
            {
                // The "Saving" message is soon replaced by the result message. A second
                // NotifyStatus call while the worker runs cancels the run and hands the new text
                // to processHandler.
                NotifyStatus(Program.Messages["Saving"]);

                // Both a false result and an exception end in a status message; nothing is
                // rethrown to the caller.
                if (SaveDocumentToDB())
                    NotifyStatus(Program.Messages["Saved"]);
                else
                    NotifyStatus(Program.Messages["DocumentNotSaved"]);
            }
            catch (System.Exception ex)
            {
                NotifyStatus(ex.Message);
            }
        }

        /// <summary>
        ///     Закрывает текущую вкладку с документом.
        /// </summary>
        private void CloseTab(XtraTabPage page)
        {
            // Disposing the page also disposes the WorkSheet or DocumentsSheet it contains.
            tabcMain.TabPages.Remove(page);
            page.Dispose();
            // Clears only the local parameter; callers keep their own reference.
            page = null;
            // Hides both bars once the last tab is gone.
            if (tabcMain.TabPages.Count == 0) SetToolBarsVisibily(false, false);
        }

        /// <summary>
        ///     Загрузка справочника констант в документ.
        /// </summary>
        /// <param name="doc">Указатель на документ.</param>
        private void LoadConstants(ref GuiDocument doc)
        {
            // Creates one new row for the "Fields" table and fills it with constant values.
            // SaveDocumentToDB later reads fiscal data from row 0, so this row is the document's
            // record.
            var row = doc.DocumentData.Tables["Fields"].NewRow();
            // The constants come from the current user's constant set.
            var tableConsts = FbDataLayer.GetConstantsList(Program.CurrentUser.ConstantSetId);
            foreach (DataRow item in tableConsts.Rows)
            {
                var fieldName = string.Empty;
                // Matches the constant's KeyName to the field with an equal ParameterKey; the
                // first match wins.
                foreach (var field in doc.DataConfig.Fields)
                    if (field.ParameterKey == item["KeyName"].ToString())
                    {
                        fieldName = field.Name;
                        break;
                    }

                // With no matching field, fieldName stays empty, which is no column name, so the
                // constant is skipped. A matching field that has no column is skipped as well.
                if (row.Table.Columns.Contains(fieldName))
                {
                    // An empty value is stored as DBNull, not as an empty string.
                    if (item["KeyValue"].ToString() != "") row[fieldName] = item["KeyValue"];
                    else row[fieldName] = DBNull.Value;
                }
            }
            doc.DocumentData.Tables["Fields"].Rows.Add(row);
            // AcceptChanges marks the filled row as unchanged, so it counts as the starting data
            // rather than as an edit.
            doc.DocumentData.AcceptChanges();
        }

        /// <summary>
        ///     Загружает настройкипприложения.
        /// </summary>
        public void LoadAppSettings()
        {
            // Mirrors the saved flag on the check button.
            barButtonItemAutoCheckUpd.Down = AppSettingsManager.Instance.AutoUpdate;
            // The setting is in minutes, so 15 gives 900000 ms. The Windows Forms Timer rejects an
            // Interval below 1, so the setting must be at least 1.
            tmrUpdate.Interval = AppSettingsManager.Instance.AutoUpdateTime * 60000;
            // Starts or stops the timer to match the flag. This runs from the constructor and
            // again after the settings dialog.
            CheckForAutoUpdate();
        }

        /// <summary>
        ///     Проверяет есть ли обновления.
        /// </summary>
        private void CheckForAutoUpdate()
        {
            // Calling Start on a running timer or Stop on a stopped one changes nothing, so this
            // can be called repeatedly.
            if (AppSettingsManager.Instance.AutoUpdate)
                tmrUpdate.Start();
            else
                tmrUpdate.Stop();
        }

        /// <summary>
        ///     Возвращает WorkSheet элмент из страници вкладки.
        /// </summary>
        /// <param name="page">Страница вкладки.</param>
        /// <returns>WorkSheet или null в случае если на странице вкладки его нет.</returns>
        private WorkSheet TryGetWorkSheet(XtraTabPage page)
        {
            // Returns the first WorkSheet on the page, or null for a null page or a page without
            // one, such as the documents list.
            if (page != null)
                foreach (var item in page.Controls)
                    if (item is WorkSheet)
                        return item as WorkSheet;
            return null;
        }

        #endregion
        #region Public Methods
        /// <summary>
        /// Переключает вкладку в html режим.
        /// </summary>
        /// <param name="page">Вкладка.</param>
        public void ChangeToHtmlState(XtraTabPage page)
        {           
            // Expects a document tab, whose Tag dictionary supplies the GuiDocument.
            var _cDoc = page != null ? 
                            page.Tag as Dictionary<string, object> : null;
            GuiDocument doc = _cDoc["Document"] as GuiDocument;
            SetToolBarsVisibily(false, true);
            // Acts on CurrentWorkSheet, the selected tab's sheet, so page must be the selected
            // tab; the close handler selects it before calling.
            CurrentWorkSheet.ShowHTMLPreviewMode(doc);
        }

        /// <summary>
        ///     Проверяет последний набор констант пользователя.
        ///     Если константы не актуальны (есть более новая версия), то предлогает ее выбрать и сообщает 
        ///     о новинках.
        /// </summary>
        private void CheckForConstants()
        {
            // The set is brought up to date first, and then the user is asked whether to open the
            // constants editor. Answering No keeps the update but does not open the editor.
            if (!FbDataLayer.IsConstantSetUpToDate(Program.CurrentUser.ConstantSetId))
            {
                FbDataLayer.MakeConstantsSetUptoDate(Program.CurrentUser.ConstantSetId);
                if (
                   MessageBox.Show(
                         String.Format(Program.Messages["NewConstants"], Environment.NewLine),
                         Program.Messages["Ahtung"],
                         MessageBoxButtons.YesNo, MessageBoxIcon.Information
                         ) == DialogResult.Yes)
                {
                    // A Setup instance is used here only to open the constants form.
                    var frmSetup = new Setup();
                    frmSetup.ConstantsForm();
                }
            }
        }

        #endregion
        #endregion
        #region Event Handler

        /// <summary>
        ///     Клик по заполненой форме.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void item_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Tag holds the template Id set in InitializeTemplateList.
            string taxId, fullName;
            short docVersion;
            var docData = FbDataLayer.GetTemplateData(Convert.ToInt16(e.Item.Tag), out taxId, out fullName, out docVersion);            
            // Rebuilds the template from the stored data, then gives it the metadata returned with
            // that data.
            GuiDocument doc = GuiDocument.Deserialize(docData);
            doc.TaxId = taxId;
            doc.FullName = fullName;
            doc.Version = docVersion;
            // Fills the single "Fields" row from the user's constants before the tab is shown, so
            // the first view already contains them.
            LoadConstants(ref doc);            

            var newData = new Dictionary<string, Object>();
            newData.Add("Document", doc);
            newData.Add("DocumentId", null);
            newData.Add("isComplete", false);            
            // Stored as a short. bBtnExcelSetup_ItemClick and bBtnExcelLoad_ItemClick unbox it
            // with (short), which fails for any other boxed type.
            newData.Add("TemplateId", Convert.ToInt16(e.Item.Tag));
            // The menu caption becomes the tab caption; DocTemplFindId later matches it back to
            // the menu by this text.
            newData.Add("Caption", e.Item.Caption);
            MakeNewTab(newData);
        }

        /// <summary>
        /// Переключение страниц вкладок
        /// </summary>
        /// <param name="sender">Объект</param>
        /// <param name="e">Параметры события</param>
        private void tabcMain_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            // Sets the toolbars from the kind of sheet the newly selected tab holds.
            if (tabcMain.SelectedTabPage != null)
            {
                foreach (Control ctrl in tabcMain.SelectedTabPage.Controls)
                {
                    if (ctrl is WorkSheet)
                    {
                        // The HTML data state shows the document bar with the save, load and Excel
                        // buttons. Any other WorkSheet state, such as after btnPrintPreviewMode
                        // switches the sheet, hides both bars.
                        if ((ctrl as WorkSheet).State == TabState.HTMLData) SetToolBarsVisibily(false, true);
                        else SetToolBarsVisibily(false, false);
                        break;
                    }
                    if (ctrl is DocumentsSheet)
                    {
                        SetToolBarsVisibily(true, false);
                        // Moves the focus to the list so keyboard input goes there.
                        ctrl.Focus();
                        break;
                    }
                }
            }
            else
                SetToolBarsVisibily(false, false);
        }

        /// <summary>
        /// Обработка нажатия на кнопку "Печать"
        /// </summary>
        /// <param name="sender">Объект</param>
        /// <param name="e">Параметры события</param>
        private void btnPrintPreviewMode_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Does nothing on a tab without a WorkSheet.
            var curSheet = CurrentWorkSheet;
            if (curSheet != null)
            {
                var _cDoc = tabcMain.SelectedTabPage != null ?
                            tabcMain.SelectedTabPage.Tag as Dictionary<string, object> : null;
                GuiDocument doc = _cDoc["Document"] as GuiDocument;
                bool isComplete = (bool)_cDoc["isComplete"];

                // A before-snapshot for change detection, as in SaveDocumentToDB.
                System.IO.MemoryStream docBeforeSave = new System.IO.MemoryStream();
                new BinaryFormatter().Serialize(docBeforeSave, doc.DocumentData);
                byte[] docBuf1 = docBeforeSave.GetBuffer();

                // The preview follows only a successful page save.
                if (doc.SaveDataFromPage(true))
                {
                    System.IO.MemoryStream memStream = new System.IO.MemoryStream();
                    new BinaryFormatter().Serialize(memStream, doc.DocumentData);
                    byte[] docBuf2 = memStream.GetBuffer();
                    // Saves when the data changed or the document is not yet marked complete. An
                    // unchanged document that is already complete is not saved again; an unchanged
                    // incomplete one is saved once and marked complete.
                    var isChanged = !CheckArraysIdentical(docBuf1, docBuf2) || !isComplete;
                    if (isChanged)
                    {
                        // Set before SaveDocumentToDB, which reads the flag. Because the page was
                        // just saved, that method's own before/after comparison normally finds no
                        // change and keeps true.
                        _cDoc["isComplete"] = true;
                        SaveDocumentToDB();
                    }                    
                    // Builds the report and switches the sheet to preview. The toolbars stay
                    // hidden until the close button returns the tab to HTML mode.
                    curSheet.ShowPrintPreviewMode(null, doc.BuildReport());
                    SetToolBarsVisibily(false, false);                    
                }
            }
        }

        /// <summary>
        /// Автоматическое обновление из сети.
        /// </summary>
        /// <param name="sender">Действие.</param>
        /// <param name="e">Аргументы события.</param>
        private void tmrUpdate_Tick(object sender, EventArgs e)
        {
            // The flag is checked again on every tick; turning it off also stops the timer through
            // CheckForAutoUpdate.
            if (AppSettingsManager.Instance.AutoUpdate)
            {
                var setupPack = new Setup();
                setupPack.MakeSilentUpdate();
            }
        }

        /// <summary>
        /// Вызывается при первом открытии основной формы. 
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Агрументы события.</param>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Builds the template menu from the database when the form first loads.
            InitializeTemplateList();
            SetToolBarsVisibily(false, false);
            // User and constant-set management are visible only to administrators.
            if (!Program.CurrentUser.IsAdmin)
            {
                barButtonItemUsers.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                barButtonItemConstantsSets.Visibility = 
                    DevExpress.XtraBars.BarItemVisibility.Never;
            }
            else 
            {
                barButtonItemUsers.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                barButtonItemConstantsSets.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            }
            // May show a dialog as part of startup.
            CheckForConstants();
        }

        /// <summary>
        /// Закрытие вкладки с документом.
        /// </summary>
        /// <param name="sender">Объект, Закрываемая вкладка</param>
        /// <param name="e">Параметры события</param>
        private void tabcMain_CloseButtonClick(object sender, EventArgs e)
        {
            // CloseButtonClick supplies a ClosePageButtonEventArgs that names the page.
            ClosePageButtonEventArgs arg=e as ClosePageButtonEventArgs;
            XtraTabPage pg = arg.Page as XtraTabPage;
            // Selecting the page first is needed because SaveDocumentToDB and ChangeToHtmlState
            // act on the selected tab.
            tabcMain.SelectedTabPage = pg;
            WorkSheet workSheet = TryGetWorkSheet(pg);
            if (workSheet != null)
            {
                // Closing an HTML-data sheet asks whether to save. For a sheet in any other state,
                // the button only returns it to HTML mode. Pages without a sheet, such as the
                // documents list, close at once.
                if (workSheet.State == TabState.HTMLData)
                {
                    Boolean needToClose = true;
                    // No closes without saving, and Cancel leaves the tab open. Yes saves and
                    // closes only if the save succeeded; otherwise a status message is shown and
                    // the tab stays open.
                    switch (MessageBox.Show(Program.Messages["SaveChanges"],
                                  Program.Messages["CloseTemplateTab"],
                              MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                    {
                            case DialogResult.Cancel:
                                return;
                            case DialogResult.Yes:
                                needToClose = SaveDocumentToDB();

                                if (!needToClose)
                                    NotifyStatus(Program.Messages["DocumentNotSaved"]);

                                break;
                    }
                    // Processes pending window messages and pauses 10 ms before the page is
                    // removed.
                    Application.DoEvents();
                    Thread.Sleep(10);
                    if (needToClose) CloseTab(pg);
                }
                else
                {
                    // Returns the tab from print preview to editing instead of closing it.
                    ChangeToHtmlState(pg);
                }
            }
            else CloseTab(pg);
        }

        /// <summary>
        /// Загрузка данных из xml
        /// </summary>
        /// <param name="sender">Объект</param>
        /// <param name="e">Параметры события</param>
        private void btnLoadData_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "XML file|*.xml|All files|*.*";
            dialog.Title = "Load data from file";
            dialog.InitialDirectory = AppSettingsHelper.DefaultLoadXMLPath;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string pathToFile = dialog.FileName;
                // The file's folder is remembered and used as the next InitialDirectory.
                if (Path.GetDirectoryName(pathToFile) != AppSettingsHelper.DefaultLoadXMLPath)
                    AppSettingsHelper.DefaultLoadXMLPath = Path.GetDirectoryName(pathToFile);
                // Loads the file into the selected tab's document.
                var _cDoc = tabcMain.SelectedTabPage != null ?
                            tabcMain.SelectedTabPage.Tag as Dictionary<string, object> : null;
                GuiDocument doc = _cDoc["Document"] as GuiDocument;
                try
                {
                    // A missing document is turned into the same "IncorectXML" exception as a read
                    // failure.
                    if (doc == null) throw new Exception();
                    // Clearing first makes ReadXml replace the rows instead of appending to them.
                    doc.DocumentData.Clear();
                    doc.DocumentData.ReadXml(pathToFile);
                    doc.LoadDataToPage();
                    // Data that fails validation is cleared again after the message is shown.
                    if (!doc.Validate())
                    {
                        doc.DocumentData.Clear();
                        DialogBox.Show(Program.Messages["IncorectXML"]);
                    }
                }
                catch
                {
                    // Any failure, including ReadXml errors, is rethrown as a new Exception that
                    // carries only the IncorectXML message.
                    throw new Exception(Program.Messages["IncorectXML"]);
                }
                
            }
        }

        /// <summary>
        ///     Сохраняет схему данных в XML.
        /// </summary>
        /// <param name="sender">Объект</param>
        /// <param name="e">Параметры события</param>
        private void btnSaveSchema_ItemClick(object sender, ItemClickEventArgs e)
        {
            var dialog = new SaveFileDialog();
            dialog.Title = "Save schema to file";
            dialog.Filter = "XML file|*.xml|All files|*.*";
            dialog.InitialDirectory = AppSettingsHelper.DefaultSaveSchemaXMLPath;
            // The schema is written without pulling page data first, because WriteXmlSchema writes
            // only the DataSet's structure.
            var _cDoc = tabcMain.SelectedTabPage != null ?
                            tabcMain.SelectedTabPage.Tag as Dictionary<string, object> : null;
            GuiDocument doc = _cDoc["Document"] as GuiDocument;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string pathToFile = dialog.FileName;
                // The folder is remembered for the next dialog, as in btnLoadData_ItemClick.
                if (Path.GetDirectoryName(pathToFile) != AppSettingsHelper.DefaultSaveSchemaXMLPath)
                    AppSettingsHelper.DefaultSaveSchemaXMLPath = Path.GetDirectoryName(pathToFile);
                doc.DocumentData.WriteXmlSchema(pathToFile);
            }
        }

        /// <summary>
        /// Сохраняет данные в xml
        /// </summary>
        /// <param name="sender">Объект</param>
        /// <param name="e">Параметры события</param>
        private void btnSaveData_ItemClick(object sender, ItemClickEventArgs e)
        {
            var dialog = new SaveFileDialog();
            dialog.Filter = "XML file|*.xml|All files|*.*";
            dialog.Title = "Save data to file";
            dialog.InitialDirectory = AppSettingsHelper.DefaultSaveXMLPath;
            var _cDoc = tabcMain.SelectedTabPage != null ?
                            tabcMain.SelectedTabPage.Tag as Dictionary<string, object> : null;
            GuiDocument doc = _cDoc["Document"] as GuiDocument;
            // Pulls the page edits into the DataSet first; if that fails, no dialog is shown.
            if (doc.SaveDataFromPage(false))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    string pathToFile = dialog.FileName;
                    if (Path.GetDirectoryName(pathToFile) != AppSettingsHelper.DefaultSaveXMLPath)
                        AppSettingsHelper.DefaultSaveXMLPath = Path.GetDirectoryName(pathToFile);
                    doc.DocumentData.WriteXml(pathToFile);
                }
            }
        }

        /// <summary>
        /// Кнопка сохраненния документа в БД.
        /// </summary>
        /// <param name="sender">object.</param>
        /// <param name="e">EventArgs.</param>
        private void barButtonItemSaveToDb_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Saves with status messages; errors never leave this handler.
            SaveDocWithNotify();
        }

        #region Документы
        /// <summary>
        ///     Открывает(переключается) на страницу с документами.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Параметры.</param>
        private void mDocuments_ItemClick(object sender, ItemClickEventArgs e)
        {
            // At most one documents tab exists. An existing one is found by its DocumentsSheet and
            // reused.
            XtraTabPage page = null;
            if (tabcMain.TabPages.Count > 0)
            {
                foreach (XtraTabPage p in tabcMain.TabPages)
                {
                    // The inner break leaves only the control loop; the check below ends the page
                    // loop.
                    foreach (Control c in p.Controls)
                        if (c is DocumentsSheet)
                        {
                            page = p;
                            break;
                        }
                    if (page != null)
                    {
                        break;
                    }
                }
            }

            if (page == null)
            {
                page = new XtraTabPage();
                // The documents tab gets no Tag, so the Tag-based handlers find nothing to act on
                // there.
                page.Text = CutLongText(Program.Messages["Documents"]);
                DocumentsSheet ds = new DocumentsSheet();
                page.Controls.Add(ds);
                ds.Dock = DockStyle.Fill;
                page.Tooltip = Program.Messages["Documents"];
                tabcMain.TabPages.Add(page);
            }
            // Selecting the tab triggers SelectedPageChanged, which shows the documents bar.
            tabcMain.SelectedTabPage = page;
        }

        /// <summary>
        ///     Открывает документ.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Аргумент.</param>
        private void barButtonItemShowDoc_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The toolbar counterpart of barButtonItemDocView_ItemClick; it acts only when the
            // selected tab holds a DocumentsSheet.
            if (tabcMain.SelectedTabPage != null)
            {
                DocumentsSheet ds = null;
                foreach (object o in tabcMain.SelectedTabPage.Controls)
                    if (o is DocumentsSheet)
                    {
                        ds = o as DocumentsSheet;
                        break;
                    }
                if (ds != null) ds.ViewDocument();
            }
        }

        /// <summary>
        ///     Удаление документа.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Аргументы.</param>
        private void barButtonItemDeleteDoc_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Uses the same lookup as above, then leaves the deletion to the sheet.
            if (tabcMain.SelectedTabPage != null)
            {
                DocumentsSheet ds = null;
                foreach (object o in tabcMain.SelectedTabPage.Controls)
                    if (o is DocumentsSheet)
                    {
                        ds = o as DocumentsSheet;
                        break;
                    }
                if (ds != null) ds.DeleteDocument();
            }
        }
        #endregion

        /// <summary>
        /// Кнопка просмотра документов на панели управления.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void barButtonItemDocView_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Wired to the ppmDocuments popup item; it behaves like
            // barButtonItemShowDoc_ItemClick.
            if (tabcMain.SelectedTabPage != null)
            {
                DocumentsSheet ds = null;
                foreach (object o in tabcMain.SelectedTabPage.Controls)
                    if (o is DocumentsSheet)
                    {
                        ds = o as DocumentsSheet;
                        break;
                    }
                if (ds != null) ds.ViewDocument();
            }
        }

        /// <summary>
        /// Кнопка удаления документов на панели управления.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void barButtonItemDocDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The popup counterpart of barButtonItemDeleteDoc_ItemClick.
            if (tabcMain.SelectedTabPage != null)
            {
                DocumentsSheet ds = null;
                foreach (object o in tabcMain.SelectedTabPage.Controls)
                    if (o is DocumentsSheet)
                    {
                        ds = o as DocumentsSheet;
                        break;
                    }
                if (ds != null) ds.DeleteDocument();
            }
        }

        #region UpdateMenu

        /// <summary>
        ///     Запускает обновление из сети.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Параметры события.</param>
        private void barButtonItemUpdNow_ItemClick(object sender, ItemClickEventArgs e)
        {
            // A manual network update through Setup.RemoteUpdate, independent of the auto-update
            // flag and the timer.
            var setupPack = new Setup();
            setupPack.RemoteUpdate();            
        }

        /// <summary>
        ///     Включает/отключает функцию автоматическоой проверки обновлений.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Параметры события.</param>
        private void barButtonItemAutoCheckUpd_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Flips the stored flag and saves it, then starts or stops tmrUpdate to match.
            var newValue = !AppSettingsManager.Instance.AutoUpdate;
            AppSettingsManager.Instance.AutoUpdate = newValue;
            AppSettingsManager.SaveConfig();
            CheckForAutoUpdate();
        }

        /// <summary>
        ///     Обновляет шаблоны и константы по выбранному файлу.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Параметры события.</param>
        private void barButtonItemFileUpdate_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Updates from a file the user chooses, through Setup.FileUpdate.
            var setupPack = new Setup();
            setupPack.FileUpdate();
            
        }

        #endregion
        #region SettingsMenu

        /// <summary>
        ///     Вызывает окно редактора констант.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Параметры события.</param>
        private void bbmPopConstants_ItemClick(object sender, ItemClickEventArgs e)
        {
            var setupPack = new Setup();
            setupPack.ConstantsForm();
        }

        /// <summary>
        ///     Вызывает окно настроек.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Параметры события.</param>
        private void bbmPopSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Settings are applied again once the dialog closes, so a changed interval or flag
            // takes effect at once.
            AppSettingsManager.ShowConfigForm();
            LoadAppSettings();
        }

        /// <summary>
        /// Показывает подсказку с полным заголовком вкладки.
        /// </summary>
        /// <param name="sender">Объект, выславший сообщение</param>
        /// <param name="e">Параметры сообщения</param>
        private void toolTipCtrlTabCaption_BeforeShow(object sender, DevExpress.Utils.ToolTipControllerShowEventArgs e)
        {
            // ActiveObject is cast to XtraTabPage, and the full, uncut caption stored in Tooltip
            // is shown in place of the shortened tab text.
            e.ToolTip = (toolTipCtrlTabCaption.ActiveObject as XtraTabPage).Tooltip;
            e.Show = true;
        }

        #endregion

        /// <summary>
        /// Переход на соответствующее окно.
        /// </summary>
        /// <param name="sender">Объект</param>
        /// <param name="e">Параметры события</param>
        private void barButtonItemUsers_ItemClick(object sender, ItemClickEventArgs e)
        {
            var usersForm = new UsersForm();
            usersForm.ShowDialog();
        }

        /// <summary>
        /// Создает копию документа (с которым работаем в текущей вкладке) на новой вкладке
        /// </summary>
        /// <param name="sender">Объект</param>
        /// <param name="e">Параметры события</param>
        private void barButtonItemCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opens a copy of the selected document in a new tab.
            CopyCurrentDoc();
        }



        /// <summary>
        /// Вызывает окно смены пароля.
        /// </summary>
        /// <param name="sender">Объект</param>
        /// <param name="e">Параметры события</param>
        private void barButtonItemChangePass_ItemClick(object sender, ItemClickEventArgs e)
        {
            var changePassword = new ChangePassword();
            if (changePassword.ShowDialog() == DialogResult.OK)
            {
                // Reports success only when the dialog returns OK.
                NotifyStatus(Program.Messages["PasswordChanged"]);
            }
        }

        
        /// <summary>
        /// Обработчик закрытия формы.
        /// </summary>
        /// <param name="sender">Действие.</param>
        /// <param name="e">События.</param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling makes the notification worker stop within one 100 ms step instead of
            // going on reporting to a closing form.
            if (bGrWorkerNotify.IsBusy)
                bGrWorkerNotify.CancelAsync();
        }

        /// <summary>
        /// Обработчик события подсвечивание ссылки панели
        /// </summary>
        /// <param name="sender">Действие.</param>
        /// <param name="e">Аргументы события.</param>
        private void barManagerMain_HighlightedLinkChanged(object sender, HighlightedLinkChangedEventArgs e)
        {
            // Null when no link is highlighted; the current hint is then left as it is.
            if (e.Link != null)
            {
                // Hides the previous hint before a new one may be shown.
                this.barManagerMain.GetToolTipController().HideHint();
                // Only items with a hint show one, such as the template buttons, which carry the
                // full template name.
                if (e.Link.Item.Hint.Length > 0)
                    this.barManagerMain.GetToolTipController().ShowHint(e.Link.Item.Hint);
            }
        }

        /// <summary>
        /// Проверка документа в текущей вкладке на соответствие правилам.
        /// </summary>
        /// <param name="sender">Объект</param>
        /// <param name="e">Параметры события</param>
        private void barButtonItemValidate_ItemClick(object sender, ItemClickEventArgs e)
        {
            var curSheet = CurrentWorkSheet;
            if (curSheet != null)
            {
                var _cDoc = tabcMain.SelectedTabPage != null ?
                                tabcMain.SelectedTabPage.Tag as Dictionary<string, object> : null;
                GuiDocument doc = _cDoc["Document"] as GuiDocument;

                // Shows a message only on success; nothing is shown here when Validate returns
                // false.
                if (doc.Validate()) DialogBox.Show(Program.Messages["ValidationPased"]);                
            }
        }

        /// <summary>
        /// Обработчик по нажатию на кнопку Помощь.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Параметры события.</param>
        private void barButtonItemHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The guide is written to the user's application data folder on every click, replacing
            // any earlier copy.
            string targetPath = System.Windows.Forms.Application.UserAppDataPath + "\\User_Guide.pdf";
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            // Reads the guide from a resource embedded in the running assembly.
            Stream stream = asm.GetManifestResourceStream("BELRETOR.TaxPayer.GUI.App_Data.User_Guide.pdf");
            byte[] rawData = new byte[stream.Length];
            // Reads into a buffer sized to the stream's full length.
            stream.Read(rawData, 0, (int)stream.Length);
            try
            {
                System.IO.File.WriteAllBytes(targetPath, rawData);
                // Mono's shell execute does not run the desktop opener: on Unix xdg-open gets the mapped full path.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    System.Diagnostics.Process.Start("xdg-open", "\"" + Path.GetFullPath(targetPath) + "\"");
                else
                    System.Diagnostics.Process.Start(targetPath);
            }
            catch (Exception Ex)
            {
                // Errors while writing or starting the file are shown in a dialog.
                DialogBox.ShowException(Ex);
            }
        }

        /// <summary>
        /// Окно по настройкам констант.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Параметры события.</param>
        private void barButtonItemConstantsSets_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The list of sets is loaded before the modal dialog opens.
            ConstantsSets frm = new ConstantsSets();
            frm.ItemsSource = FbDataLayer.GetConstantsSetsList();
            frm.ShowDialog();
        }

        /// <summary>
        /// Кнопка созднания/настрой конфигурации Excel загрузки/выгрузки.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Параметры события.</param>
        private void bBtnExcelSetup_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Needs a tab with a Tag; on the documents tab, or with no tab, the handler returns.
            var _cDoc = tabcMain.SelectedTabPage != null ?
                            tabcMain.SelectedTabPage.Tag as Dictionary<string, object> : null;
            if (_cDoc == null) return;
            // TemplateId is unboxed as a short, which matches how item_ItemClick stores it.
            short templId = (short)_cDoc["TemplateId"];

            ExcelSetupForm frmExcelSetup = new ExcelSetupForm(templId);
            // An Excel document already cached on the tab is reused, which keeps earlier setup
            // edits.
            if (_cDoc.ContainsKey("CurrentDocXl")) 
                frmExcelSetup.Document = _cDoc["CurrentDocXl"] as Document_xl;
            else
            {
                // Otherwise the template data is loaded and a saved configuration is looked up by
                // TaxId; for example, TaxId "T1" gives "<DefaultExcelConfigPath>\T1.cfg".
                frmExcelSetup.LoadTempateData(templId);

                FileInfo cfgFile = new FileInfo(String.Format("{0}\\{1}.cfg",
                    AppSettingsManager.Instance.DefaultExcelConfigPath, frmExcelSetup.Document.TaxId));
                // Without a file, the form opens with only the template data, and nothing is
                // cached until OK.
                if (cfgFile.Exists)
                {
                    // загрузка конфигурации из файла
                    using (FileStream fs = cfgFile.OpenRead())
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Binder = new BELRETOR.Forms.DeserializationBinder(typeof(BELRETOR.Forms.Data.DataConfiguration_xl));
                        // The file holds a compressed, binary-serialized DataConfiguration_xl, the
                        // same format written further down.
                        MemoryStream unzipStream = Zip.Decompress(fs);
                        BELRETOR.Forms.Data.DataConfiguration_xl config = bf.Deserialize(unzipStream) as BELRETOR.Forms.Data.DataConfiguration_xl;
                        frmExcelSetup.Document.DataConfig_xl = config;
                        // Cached so that later setup or load calls skip the file.
                        _cDoc.Add("CurrentDocXl", frmExcelSetup.Document);
                        fs.Close();
                    }
                }
            }
            // Only OK updates the cache and the file; Cancel leaves both as they were.
            if (frmExcelSetup.ShowDialog(this) == DialogResult.OK)
            {
                // The key may already exist from the cache or the file load above, so the indexer
                // replaces the value; Add is used only when the key is absent.
                if(_cDoc.ContainsKey("CurrentDocXl")) 
                    _cDoc["CurrentDocXl"] = frmExcelSetup.Document;
                else _cDoc.Add("CurrentDocXl", frmExcelSetup.Document);

                //  сохраняем конфигурацию в файл
                DirectoryInfo dirConfig = new DirectoryInfo(AppSettingsManager.Instance.DefaultExcelConfigPath);
                // Creates the configuration folder when it does not exist yet.
                if (!dirConfig.Exists)
                    dirConfig = Directory.CreateDirectory(AppSettingsManager.Instance.DefaultExcelConfigPath);
                // Uses the same path scheme as the lookup above, so the next lookup for this TaxId
                // finds the file. All tabs with that TaxId share it.
                FileInfo cfgFile = new FileInfo(String.Format("{0}\\{1}.cfg", dirConfig.FullName, frmExcelSetup.Document.TaxId));
                // FileMode.Create overwrites an existing configuration.
                using (FileStream fs = new FileStream(cfgFile.FullName, FileMode.Create, FileAccess.ReadWrite))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    MemoryStream memStream = new MemoryStream();
                    bf.Serialize(memStream, frmExcelSetup.Document.DataConfig_xl);
                    byte[] buffer = Zip.Compress(memStream).GetBuffer();
                    fs.Write(buffer, 0, buffer.Length);
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Кнопка по загрузке/выгрузке файла Excel.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Параметры события.</param>
        private void bBtnExcelLoad_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Returns when the selected tab has no Tag.
            var _cDoc = tabcMain.SelectedTabPage != null ?
                            tabcMain.SelectedTabPage.Tag as Dictionary<string, object> : null;
            if (_cDoc == null) return;
            Document_xl curDocXl = null;
            // A cached configuration is used without checking the file.
            if (_cDoc.ContainsKey("CurrentDocXl")) curDocXl = _cDoc["CurrentDocXl"] as Document_xl;
            else
            {
                short templId = (short)_cDoc["TemplateId"];

                ExcelSetupForm frmExcelSetup = new ExcelSetupForm();
                // ExcelSetupForm is used here only to load the template's Excel document; the form
                // is never shown.
                frmExcelSetup.LoadTempateData(templId);
                curDocXl = frmExcelSetup.Document;
                FileInfo cfgFile = new FileInfo(String.Format("{0}\\{1}.cfg",
                    AppSettingsManager.Instance.DefaultExcelConfigPath, curDocXl.TaxId));
                // Without a saved configuration there is nothing to map, so curDocXl becomes null
                // and the message below is shown.
                if (cfgFile.Exists)
                {
                    // загрузка конфигурации из файла
                    using (FileStream fs = cfgFile.OpenRead())
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Binder = new BELRETOR.Forms.DeserializationBinder(typeof(BELRETOR.Forms.Data.DataConfiguration_xl));
                        MemoryStream unzipStream = Zip.Decompress(fs);
                        BELRETOR.Forms.Data.DataConfiguration_xl config = bf.Deserialize(unzipStream) as BELRETOR.Forms.Data.DataConfiguration_xl;
                        curDocXl.DataConfig_xl = config;
                        _cDoc.Add("CurrentDocXl", curDocXl);
                        fs.Close();
                    }
                }
                else curDocXl = null;
            }

            if (curDocXl == null)
            {
                MessageBox.Show(Program.Messages["NoExcelCfg"], Program.Messages["NoExcelCfgTtl"]);
                return;
            }
            
            // The indexer works whether the key was just added, already existed, or was absent.
            _cDoc["CurrentDocXl"] = curDocXl;

            string filePath = string.Empty;
            OpenFileDialog loadDialog = new OpenFileDialog();
            loadDialog.CheckFileExists = true;
            loadDialog.Filter = "Excel files (*.xls,*.xlsx)|*.xls;*.xlsx|All files (*.*)|*.*";
            loadDialog.Multiselect = false;
            if (loadDialog.ShowDialog() == DialogResult.OK) filePath = loadDialog.FileName;
            // Cancelling the dialog leaves filePath empty, and the handler stops here.
            if (string.IsNullOrEmpty(filePath)) return;
            // ProcessBar stays visible until excelWorker_RunWorkerCompleted hides it.
            ProcessBar.Show(String.Format(Program.Messages["ProcessingFile"], loadDialog.SafeFileName));

            // A new worker is created for each import; the field keeps only the latest one.
            excelWorker = new BackgroundWorker();
            excelWorker.DoWork += new DoWorkEventHandler(excelWorker_DoWork);
            excelWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(excelWorker_RunWorkerCompleted);
            // The arguments are packed as [filePath, tab dictionary] and unpacked by index in
            // excelWorker_DoWork.
            excelWorker.RunWorkerAsync(new object[] { filePath, _cDoc });
        }

        private void excelWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted fires after success and after an exception alike, so the progress
            // window always closes, and a failed import is shown.
            ProcessBar.Hide();
            if (e.Error != null)
                DialogBox.ShowException(e.Error);
        }

        /// <summary>
        /// Runs on a worker thread. It converts the Excel file with the tab's Excel configuration,
        /// then replaces the tab document's data with the result. Exceptions end up in e.Error for
        /// the completed handler.
        /// </summary>
        private void excelWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The tab the import was started on comes with the file path, so the worker thread
            // touches no control and the import goes to that tab.
            var _cDoc = ((object[])e.Argument)[1] as Dictionary<string, object>;
            string filePath = ((object[])e.Argument)[0].ToString();
            Document_xl curDocXl = _cDoc["CurrentDocXl"] as Document_xl;
            // The classifiers are read from the database on the worker thread and passed to the
            // conversion.
            var classifiers = FbDataLayer.GetClassifiers();

            // ExcelToDocument takes its options through static members, which are set before each
            // conversion: the decimal delimiter from the settings and the worker thread's culture.
            BELRETOR.ExcelToDocument.ExcelToDocument.DecimalDelimiter = AppSettingsManager.Instance.DecimalDelimiter;
            BELRETOR.ExcelToDocument.ExcelToDocument.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            BELRETOR.ExcelToDocument.ExcelToDocument.ConvertFromExcel(curDocXl, filePath, classifiers);
            
            // Sets the worker thread's culture to whatever ExcelToDocument.CurrentCulture holds
            // after the conversion.
            Thread.CurrentThread.CurrentCulture = BELRETOR.ExcelToDocument.ExcelToDocument.CurrentCulture;
            GuiDocument doc = _cDoc["Document"] as GuiDocument;
            // The document takes the DataSet produced in curDocXl, replacing its previous data.
            doc.DocumentData = curDocXl.DocumentData;
            // LoadDataToPage updates controls, so it runs on the UI thread through Invoke, and
            // DoWork waits until it returns.
            Invoke(new MethodInvoker(doc.LoadDataToPage));
        }

        /// <summary>
        /// Кнопка проверки базы данных на целостность.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Параметры события.</param>
        private void bBtnCheckDataBase_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Runs DbMaster's create, repair and remove steps, in that order, on a file in the
                // TEMP folder. A failure at any step skips the success message and shows the
                // exception instead.
                var dbMaster = new DbMaster();
                // The path is built from the TEMP environment variable joined with a backslash,
                // Windows style.
                string tmpPath = Environment.GetEnvironmentVariable("TEMP") + @"\EDECLARATION.SDF";
                dbMaster.CreateDataBase(tmpPath);
                dbMaster.RapairDatabase(tmpPath);
                dbMaster.RemoveDataBase(tmpPath);
                DialogBox.Show(Program.Messages["DataBaseChecked"]);
            }
            catch (Exception ex)
            {
                DialogBox.ShowException(ex);
            }
        }
        #endregion
    }
}
