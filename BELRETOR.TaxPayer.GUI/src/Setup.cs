/*
 * Runs template updates for the GUI on four background workers: a remote check against the update
 * service, a read of an update file the user picks, a save of chosen templates, and a silent
 * automatic update. Each public entry point shows a progress bar or tray notice and then starts a
 * worker. The worker's DoWork calls a Do method off the UI thread and puts its return value in
 * e.Result, and RunWorkerCompleted then runs back on the UI thread to hide progress, report errors
 * and pass the result on. The remote and file paths both show the shared UpdateForm so the user
 * can pick rows, and both end in SaveTemplatesData, which starts the save worker. Data moves
 * between stages in string-keyed dictionaries, so the keys written on one side must match the keys
 * read on the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using BELRETOR.TaxPayer.ServicesHelper;
using System.IO;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Data.OleDb;
using BELRETOR.Forms;
using System.Data;
using BELRETOR.TaxPayer.ServicesHelper.UpdateServiceReference;
using BELRETOR.Forms.Data;
using System.Data.SqlClient;
using System.Xml.XPath;
using BELRETOR.TaxPayer.GUI.AppSettingInfo;


namespace BELRETOR.TaxPayer.GUI
{
    public class Setup
    {
        /// <summary>
        /// One instance per kind of work is reused for every run, and
        /// BackgroundWorker.RunWorkerAsync throws InvalidOperationException while that worker is
        /// still busy, so starting the same operation twice before the first one completes fails.
        /// </summary>
        private BackgroundWorker bGrWorkerRemoteUpdate;
        private BackgroundWorker bGrWorkerLocalUpdate;
        private BackgroundWorker bGrWorkerSaveUpdates;
        private BackgroundWorker bGrWorkerAutoUpdate;

        /// <summary>
        /// Static, so all Setup instances share one form. The property creates it lazily. The
        /// remote path disposes the form and sets this field to null after use, so the next access
        /// builds a new form; the file path keeps the same form.
        /// </summary>
        private static UpdateForm updateForm = null;

        public static UpdateForm UpdateForm
        {
            get
            {
                if (updateForm == null)
                    updateForm = new UpdateForm();
                return updateForm;
            }
            set { updateForm = value; }
        }

        public Setup()
        {
            InitializeWorkers();
        }
        /// <summary>
        /// The finalizer runs only when the collector reclaims the instance, and it only asks for
        /// cancellation. The Do methods check CancellationPending once, at their start, so a
        /// request that arrives later does not stop work already under way.
        /// </summary>
        ~Setup()
        {
            CancelWorkingThreads();
        }

        #region Initialize

        /// <summary>
        /// Each handler pair must be attached before the first RunWorkerAsync, and the constructor
        /// ensures that. WorkerSupportsCancellation must be true, otherwise CancelAsync throws
        /// InvalidOperationException.
        /// </summary>
        private void InitializeWorkers()
        {
            bGrWorkerRemoteUpdate = new BackgroundWorker();
            bGrWorkerRemoteUpdate.WorkerSupportsCancellation = true;
            bGrWorkerRemoteUpdate.DoWork += new DoWorkEventHandler(bGrWorkerRemoteUpdate_DoWork);
            bGrWorkerRemoteUpdate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bGrWorkerRemoteUpdate_RunWorkerCompleted);

            bGrWorkerLocalUpdate = new BackgroundWorker();
            bGrWorkerLocalUpdate.WorkerSupportsCancellation = true;
            bGrWorkerLocalUpdate.DoWork += new DoWorkEventHandler(bGrWorkerLocalUpdate_DoWork);
            bGrWorkerLocalUpdate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bGrWorkerLocalUpdate_RunWorkerCompleted);

            bGrWorkerSaveUpdates = new BackgroundWorker();
            bGrWorkerSaveUpdates.WorkerSupportsCancellation = true;
            bGrWorkerSaveUpdates.DoWork += new DoWorkEventHandler(bGrWorkerSaveUpdates_DoWork);
            bGrWorkerSaveUpdates.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bGrWorkerSaveUpdates_RunWorkerCompleted);

            bGrWorkerAutoUpdate = new BackgroundWorker();
            bGrWorkerAutoUpdate.WorkerSupportsCancellation = true;
            bGrWorkerAutoUpdate.DoWork += new DoWorkEventHandler(bGrWorkerAutoUpdate_DoWork);
            bGrWorkerAutoUpdate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bGrWorkerAutoUpdate_RunWorkerCompleted);
        }

        /// <summary>
        /// CancelAsync only sets CancellationPending on the worker; only workers that are busy get
        /// a request.
        /// </summary>
        private void CancelWorkingThreads()
        {
            if (bGrWorkerRemoteUpdate.IsBusy)
                bGrWorkerRemoteUpdate.CancelAsync();
            if (bGrWorkerLocalUpdate.IsBusy)
                bGrWorkerLocalUpdate.CancelAsync();
            if (bGrWorkerSaveUpdates.IsBusy)
                bGrWorkerSaveUpdates.CancelAsync();
            if (bGrWorkerAutoUpdate.IsBusy)
                bGrWorkerAutoUpdate.CancelAsync();
        }
        #endregion

        #region AutoUpdate BGworker

        /// <summary>
        /// Any outcome without an error posts the TempatesUpdated message. The template list and
        /// constants are refreshed only when an envelope came back; otherwise the tray notice is
        /// hidden again.
        /// </summary>
        private void bGrWorkerAutoUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string notification = string.Empty;
            if (e.Error != null) notification = e.Error.Message;
            else notification = Program.Messages["TempatesUpdated"];

            Program.MainForm.NotifyStatus(notification);

            // Reading RunWorkerCompletedEventArgs.Result throws when Error is set or the run was
            // cancelled, so Result is read only after both are ruled out.
            UploadEnvelope env = e.Error != null || e.Cancelled ? null : e.Result as UploadEnvelope;
            if (env != null)
            {
                Program.MainForm.InitializeTemplateList();
                Updater.SetConstants(env.TemplateBlocks);
            }
            else Program.MainForm.NotifyVisible = false;
        }
        private void bGrWorkerAutoUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            e.Result = DoAutoUpdate(worker, e);
        }
        /// <summary>
        /// Asks Updater for the current update data, collects the TaxId of every row in the
        /// Templates table whose Selected column is true, and uploads only those. For example, rows
        /// flagged true, false, true send two tax ids to UploadActiveTemplates. It returns null
        /// when there is no data or nothing is selected, which the completed handler treats as
        /// nothing to refresh.
        /// </summary>
        private UploadEnvelope DoAutoUpdate(BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return null;
            }
            try
            {
                TemplateHeader[] headers;
                DataSet result = Updater.RemoteGetUpdateData(out headers);
                if (result == null)
                    return null;

                List<string> updateList = new List<string>();
                foreach (DataRow row in result.Tables["Templates"].Rows)
                    if (Convert.ToBoolean(row["Selected"]))
                        updateList.Add(row["TaxId"].ToString());

                if (updateList.Count > 0)
                {
                    MyUpdateService updateService = new MyUpdateService();
                    UploadEnvelope env = updateService.UploadActiveTemplates(updateList.ToArray());
                    Updater.UploadTemplatesList(env);
                    return env;
                }
                return null;
            }
            catch (Exception exc)
            {
                // The outer message becomes e.Error.Message, which is the text the completed
                // handler posts as the status notification.
                throw new Exception("Auto update fail. Check internet connection", exc);
            }
        }
        #endregion

        #region SaveUpdate BGworker

        /// <summary>
        /// Hides the progress bar that SaveTemplatesData showed. An error is reported in a dialog,
        /// and a successful result goes on to ComputeSaveUpdates.
        /// </summary>
        private void bGrWorkerSaveUpdates_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ProcessBar.Hide();
            if (e.Error != null)
            {
                // Mono drops an exception thrown from a RunWorkerCompleted handler, so the three
                // handlers show it themselves.
                DialogBox.ShowException(new Exception(Program.Messages["ErrorSavingUpdates"] + " :" + e.Error.Message));
                return;
            }
            if (e.Cancelled)
                throw new Exception("Thread Canceled");

            ComputeSaveUpdates(e.Result);
        }
        private void bGrWorkerSaveUpdates_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            e.Result = DoSaveUpdStuff(worker, e);
        }

        /// <summary>
        /// Reads the dictionary built by SaveTemplatesData under the keys updateList and Envelope.
        /// A null envelope comes from the remote path, and the templates are then fetched from the
        /// service by tax id. An envelope comes from the file path, and it is then trimmed locally
        /// by GetEnvelope. Either way the resulting envelope goes to Updater.UploadTemplatesList
        /// and is returned for the completed handler.
        /// </summary>
        UploadEnvelope DoSaveUpdStuff(BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return null;
            }
            Dictionary<string, object> args = e.Argument as Dictionary<string, object>;
            List<string> updateList = args["updateList"] as List<string>;
            UploadEnvelope env = args["Envelope"] as UploadEnvelope;
            MyUpdateService updateService = new MyUpdateService();
            if (env == null)
                env = updateService.UploadActiveTemplates(updateList.ToArray());
            else env = GetEnvelope(env, updateList);
            Updater.UploadTemplatesList(env);
            return env;
        }

        /// <summary>
        /// Builds a new envelope that keeps only the template blocks whose header TaxId is in
        /// updateList. For each kept template it deserializes the GuiDocument and, for every field
        /// that is not a formula, adds the first classifier in the source envelope whose
        /// ClassifierId equals the field's LinkedClassifierId. A field with no match adds nothing.
        /// A classifier linked from two fields or two templates is added once per link.
        /// </summary>
        private UploadEnvelope GetEnvelope(UploadEnvelope env, List<string> updateList)
        {
            UploadEnvelope resEnv = new UploadEnvelope();
            List<TemplateExportBlock> tBlocks = new List<TemplateExportBlock>();
            List<Classifier> classifiers = new List<Classifier>();

            foreach (TemplateExportBlock block in env.TemplateBlocks)
            {
                if (updateList.Contains(block.Header.TaxId))
                {

                    tBlocks.Add(block);
                    GuiDocument doc = GuiDocument.Deserialize(block.TemplateData);
                    foreach (Field field in doc.DataConfig.Fields)
                    {
                        if(field.Type == FieldType.Formula)
                            continue;
                        
                        foreach (Classifier classifier in env.Classifiers)
                        {
                            if (classifier.ClassifierId == field.LinkedClassifierId)
                            {
                                classifiers.Add(classifier);
                                break;
                            }
                        }
                    }
                }
            }

            resEnv.TemplateBlocks = tBlocks.ToArray();
            resEnv.Classifiers = classifiers.ToArray();
            return resEnv;
        }


        /// <summary>
        /// Shows the number of uploaded templates in the UploadedUpdates message, then rebuilds the
        /// main form's template list and sets constants from the same blocks.
        /// </summary>
        private void ComputeSaveUpdates(object result)
        {
            UploadEnvelope env = result as UploadEnvelope;
            DialogBox.Show(Program.Messages["UploadingUpdates"], Program.Messages["Ahtung"], String.Format(Program.Messages["UploadedUpdates"], env.TemplateBlocks.Length));

            Program.MainForm.InitializeTemplateList();
            Updater.SetConstants(env.TemplateBlocks);
        }
        #endregion

        #region LocalUpdate_BGworker

        /// <summary>
        /// Same pattern as the save handler. A failed file read or deserialization arrives here as
        /// e.Error and is shown in a dialog after the FileUpdateFail text.
        /// </summary>
        private void bGrWorkerLocalUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ProcessBar.Hide();
            if (e.Error != null)
            {
                DialogBox.ShowException(new Exception(Program.Messages["FileUpdateFail"] + e.Error.Message));
                return;
            }
            if (e.Cancelled)
                throw new Exception("Thread Canceled");

            ComputeLocalResult(e.Result);
        }
        private void bGrWorkerLocalUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            e.Result = DoLocalStuff(worker, e);
        }

        /// <summary>
        /// e.Argument is the file path passed by FileUpdate. The whole file is read into memory and
        /// deserialized with BinaryFormatter, whose binder is given the UploadEnvelope type.
        /// Updater then builds the update DataSet from the file's template blocks. Both objects are
        /// returned under the keys that ComputeLocalResult reads.
        /// </summary>
        object DoLocalStuff(BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return null;
            }

            Byte[] buffer = File.ReadAllBytes(e.Argument.ToString());
            BinaryFormatter bF = new BinaryFormatter();
            bF.Binder = new DeserializationBinder(typeof(UploadEnvelope));
            UploadEnvelope env = bF.Deserialize(new MemoryStream(buffer)) as UploadEnvelope;
            DataSet result = Updater.FileGetUpdateData(env.TemplateBlocks);


            return new Dictionary<string, object>() 
            {
                {"UploadEnvelope", env},
                {"UpdateData", result}
            };
        }

        /// <summary>
        /// When the Templates table has rows, the user picks from it in UpdateForm. The chosen rows
        /// are matched by their TaxID column against the envelope's block headers, so only tax ids
        /// present in the file survive. For example, if rows A and C are picked and the file holds
        /// A and B, the list is [A]. The file's envelope is passed on, so the save worker filters
        /// it locally instead of calling the service.
        /// </summary>
        private void ComputeLocalResult(object result)
        {
            Dictionary<string, object> vars = result as Dictionary<string, object>;
            UploadEnvelope env = vars["UploadEnvelope"] as  UploadEnvelope;
            DataSet dS = vars["UpdateData"] as DataSet;
            if (dS != null && dS.Tables["Templates"].Rows.Count > 0)
            {
                // Going through the property creates the form if needed, which is why the lines
                // below can use the field directly.
                UpdateForm.DataSource = dS.Tables["Templates"];

                if (UpdateForm.ShowDialog() == DialogResult.OK)
                {
                    Application.DoEvents();
                    if (updateForm.result != null && updateForm.result.Length > 0)
                    {
                        ProcessBar.Show("Saving updates");
                        List<string> updateTaxList = new List<string>();
                        foreach (DataRow row in updateForm.result)
                        {
                            foreach (TemplateExportBlock block in env.TemplateBlocks)
                            {
                                if (block.Header.TaxId == row["TaxID"].ToString())
                                {
                                    updateTaxList.Add(block.Header.TaxId);
                                    break;
                                }
                            }
                        }
                        SaveTemplatesData(updateTaxList, env);
                    }
                }
            }
            else
            {
                DialogBox.Show(Program.Messages["UpdateNotNecesary"]);
            }
        }
        #endregion

        #region RemoteUpdate_BGworker

        /// <summary>
        /// Same pattern again; a service failure in DoRemoteStuff appears here as e.Error.
        /// </summary>
        private void bGrWorkerRemoteUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ProcessBar.Hide();
            if (e.Error != null)
            {
                DialogBox.ShowException(new Exception(Program.Messages["ErrorGettingRemote"] + e.Error.Message));
                return;
            }
            if (e.Cancelled)
                throw new Exception("Thread Canceled");

            ComputeRemoteResult(e.Result);
        }
        private void bGrWorkerRemoteUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            e.Result = DoRemoteStuff(worker, e);
        }

        /// <summary>
        /// Only fetches the update data and the template headers from the service; nothing is
        /// uploaded until the user has chosen rows.
        /// </summary>
        object DoRemoteStuff(BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return null;
            }
            TemplateHeader[] tH = null;
            DataSet dS = Updater.RemoteGetUpdateData(out tH);
            return new Dictionary<string, object>() 
            {
                {"TemplateHeader", tH},
                {"UpdateData", dS}
            };
        }

        /// <summary>
        /// Works like ComputeLocalResult, but the chosen rows are matched against the service's
        /// template headers. It passes a null envelope, so the save worker downloads the chosen
        /// templates from the service.
        /// </summary>
        private void ComputeRemoteResult(object result)
        {
            Dictionary<string, object> vars = result as Dictionary<string, object>;
            TemplateHeader[] tH = vars["TemplateHeader"] as TemplateHeader[];
            DataSet dS = vars["UpdateData"] as DataSet;
            if (dS != null && dS.Tables["Templates"].Rows.Count > 0)
            {
                UpdateForm.DataSource = dS.Tables["Templates"];
                if (UpdateForm.ShowDialog() == DialogResult.OK)
                {
                    // The selected rows are copied into a new array before the form is disposed,
                    // and the field is then set to null so the next access to UpdateForm builds a
                    // fresh dialog.
                    DataRow[] updateRows = (DataRow[])updateForm.result.Clone();
                    updateForm.Dispose();
                    updateForm = null;
                    if (updateRows != null && updateRows.Length > 0)
                    {
                        List<string> updateTaxList = new List<string>();
                        foreach (DataRow row in updateRows)
                        {
                            foreach (TemplateHeader header in tH)
                            {
                                if (header.TaxId == row["TaxID"].ToString())
                                {
                                    updateTaxList.Add(header.TaxId);
                                    break;
                                }
                            }
                        }
                        SaveTemplatesData(updateTaxList, null);
                    }
                }
            }
            else
            {
                DialogBox.Show(Program.Messages["UpdateNotNecesary"]);
            }
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Packs its arguments under the exact keys that DoSaveUpdStuff reads. A null env means the
        /// templates are downloaded by tax id, and a non-null env means they are taken from that
        /// envelope. The list is used as given and is not checked here.
        /// </summary>
        public void SaveTemplatesData(List<string> updateList, UploadEnvelope env)
        {
            ProcessBar.Show(Program.Messages["SavingUpdates"]);
            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("updateList", updateList);
            args.Add("Envelope", env);
            bGrWorkerSaveUpdates.RunWorkerAsync(args);
        }

        /// <summary>
        /// The progress bar stays up until the remote completed handler hides it.
        /// </summary>
        public void RemoteUpdate()
        {
            ProcessBar.Show(Program.Messages["ReadingDataFromServer"]);
            bGrWorkerRemoteUpdate.RunWorkerAsync();
        }

        /// <summary>
        /// Cancelling the file dialog returns without starting anything. The folder of the chosen
        /// file becomes the new default update path whenever it differs, so the next dialog opens
        /// there.
        /// </summary>
        public void FileUpdate()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = AppSettingsHelper.DefaultUpdatePath;
            if (ofd.ShowDialog() != DialogResult.OK)
                return;
            string fileName = ofd.FileName;
            if (Path.GetDirectoryName(fileName) != AppSettingsHelper.DefaultUpdatePath)
                AppSettingsHelper.DefaultUpdatePath = Path.GetDirectoryName(fileName);
            ProcessBar.Show(Program.Messages["ReadingDataFromFile"]);
            bGrWorkerLocalUpdate.RunWorkerAsync(ofd.FileName);
        }

        /// <summary>
        /// The input form opens only when loading found at least one constant row; otherwise the
        /// user is told there is none.
        /// </summary>
        public void ConstantsForm()
        {
            ConstantInputForm.LoadDataSource();
            if (ConstantInputForm.RowList.Count > 0)
                ConstantInputForm.ShowInput();
            else DialogBox.Show(Program.Messages["NotFoundAnyConstant"]);
        }

        /// <summary>
        /// No progress bar and no dialogs are shown on this path; the tray notice shown here is
        /// hidden again by the completed handler when no envelope came back.
        /// </summary>
        public void MakeSilentUpdate()
        {
            Program.MainForm.NotifyVisible = true;
            bGrWorkerAutoUpdate.RunWorkerAsync();
        }
        #endregion
    }
}
