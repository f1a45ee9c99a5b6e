/*
 * Shows a user control that lists stored documents in a grid, lets the user filter them by
 * document type, IDNO and period, and opens or deletes the selected one. On construction a
 * BackgroundWorker fetches the template list and an initial page of documents off the UI thread.
 * Its completion handler assigns both tables to the TemplatesDataSource and DocumentsDataSource
 * properties, whose setters bind the look-up editor and the grid. Entering the control either
 * reloads the data or re-runs the search. Each row is tinted by its IsComplete flag. ViewDocument
 * rebuilds the stored DataSet, joins it with its template and passes everything to the main form
 * as a new tab.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using BELRETOR.Forms;

namespace BELRETOR.TaxPayer.GUI
{

    public partial class DocumentsSheet : DevExpress.XtraEditors.XtraUserControl
    {

        #region Fields

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null ;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the controls, then wires the worker, then starts the first load. InitializeWorker
        /// must run before LoadData, because LoadData calls RunWorkerAsync on the worker field and
        /// would hit a null reference otherwise. The data arrives later through
        /// bGrWorkerLoadData_RunWorkerCompleted, so the grid is empty right after construction.
        /// </summary>
        public DocumentsSheet () 
            {

            InitializeComponent () ;
            InitializeWorker () ;
            LoadData () ;

            // The look-up column captions come from two labels whose text is set through the
            // resource manager, so localized resources also localize the drop-down headers. The
            // "FullName" and "TaxId" keys must match the LookUpColumnInfo field names added in
            // InitializeComponent, or the indexer finds no column.
            lookUpEditDocType.Properties.Columns["FullName"].Caption = lbCtrlHidenDocName.Text ;
            lookUpEditDocType.Properties.Columns["TaxId"].Caption = lbCtrlHidenDocType.Text ;

            // These two legend labels use the same end colours as the row gradients in
            // gridViewDocuments_CustomDrawCell. AliceBlue marks complete documents and MistyRose
            // marks incomplete ones, so both places must change together.
            labelComplete.BackColor = System.Drawing.Color.AliceBlue ;
            labelNotComplete.BackColor = System.Drawing.Color.MistyRose ;

            }

        #endregion

        #region Properties

        /// <summary>
        /// Holds the template table and binds it to the document-type look-up. In that editor,
        /// TaxId is the display member and Id is the value member.
        /// </summary>
        public DataTable TemplatesDataSource 
            {

            get
                {
                return tDataSource ;
                }

            set
                {
                tDataSource = value ;
                // Assigning DataSource rebinds the drop-down immediately, so any row set from the
                // worker or from callers shows up in the next popup.
                lookUpEditDocType.Properties.DataSource = tDataSource ;
                }

            }


        /// <summary>
        /// Holds the table shown in the grid. The setter is the single place that rebinds the grid
        /// and refreshes the row-count label, and both the initial load and the search go through
        /// it.
        /// </summary>
        public DataTable DocumentsDataSource
            {
            get
                {
                return dDataSource ;
                }

            set
                {
                dDataSource = value ;
                gridControlDocuments.DataSource = dDataSource ;
                
                // The value must not be null, because Rows.Count is read here. The label formats
                // two numbers: the rows now loaded and the total returned by
                // FbDataLayer.GetDocumentsCount. For example, a 100-row page out of 250 documents
                // passes 100 and 250 to the "LoadedRows" message. Each assignment makes one extra
                // call to the data layer for the total.
                labelControlPages.Text = string.Format ( Program.Messages["LoadedRows"], dDataSource.Rows.Count, FbDataLayer.GetDocumentsCount () ) ;
                }
            }

        #endregion Properties

        #region Overides

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose (bool disposing) 
            {
            // components is only disposed when Dispose is called explicitly and the container
            // exists.
            if ( disposing && components != null ) 
                components.Dispose () ;
            base.Dispose (disposing);
            }

        #endregion Overides

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent () 
            {
            // Designer-generated layout. The grid column FieldName values and the look-up column
            // names set below must match the column names of the DataTables returned by
            // FbDataLayer, because binding is by name.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentsSheet));
            this.textEditPeriod = new DevExpress.XtraEditors.TextEdit();
            this.textEditIDNO = new DevExpress.XtraEditors.TextEdit();
            this.simpleButtonSearch = new DevExpress.XtraEditors.SimpleButton();
            this.labelControlPeriod = new DevExpress.XtraEditors.LabelControl();
            this.labelControlIDNO = new DevExpress.XtraEditors.LabelControl();
            this.labelControlDocType = new DevExpress.XtraEditors.LabelControl();
            this.lookUpEditDocType = new DevExpress.XtraEditors.LookUpEdit();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lbCtrlHidenDocType = new DevExpress.XtraEditors.LabelControl();
            this.lbCtrlHidenDocName = new DevExpress.XtraEditors.LabelControl();
            this.labelComplete = new DevExpress.XtraEditors.LabelControl();
            this.labelNotComplete = new DevExpress.XtraEditors.LabelControl();
            this.gridControlDocuments = new DevExpress.XtraGrid.GridControl();
            this.gridViewDocuments = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnTaxId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnPeriod = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnIDNO = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnCreatedOn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnTemplateName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnVersion = new DevExpress.XtraGrid.Columns.GridColumn();
            this.labelControlPages = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPeriod.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditIDNO.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditDocType.Properties)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDocuments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDocuments)).BeginInit();
            this.SuspendLayout();
            // 
            // textEditPeriod
            // 
            resources.ApplyResources(this.textEditPeriod, "textEditPeriod");
            this.textEditPeriod.Name = "textEditPeriod";
            // 
            // textEditIDNO
            // 
            resources.ApplyResources(this.textEditIDNO, "textEditIDNO");
            this.textEditIDNO.Name = "textEditIDNO";
            // Limits the IDNO box to 13 characters of input.
            this.textEditIDNO.Properties.MaxLength = 13;
            // 
            // simpleButtonSearch
            // 
            resources.ApplyResources(this.simpleButtonSearch, "simpleButtonSearch");
            this.simpleButtonSearch.Name = "simpleButtonSearch";
            this.simpleButtonSearch.Click += new System.EventHandler(this.simpleButtonSearch_Click);
            // 
            // labelControlPeriod
            // 
            resources.ApplyResources(this.labelControlPeriod, "labelControlPeriod");
            this.labelControlPeriod.Name = "labelControlPeriod";
            // 
            // labelControlIDNO
            // 
            resources.ApplyResources(this.labelControlIDNO, "labelControlIDNO");
            this.labelControlIDNO.Name = "labelControlIDNO";
            // 
            // labelControlDocType
            // 
            resources.ApplyResources(this.labelControlDocType, "labelControlDocType");
            this.labelControlDocType.Name = "labelControlDocType";
            // 
            // lookUpEditDocType
            // 
            resources.ApplyResources(this.lookUpEditDocType, "lookUpEditDocType");
            this.lookUpEditDocType.MinimumSize = new System.Drawing.Size(270, 20);
            this.lookUpEditDocType.Name = "lookUpEditDocType";
            // Lets the user clear the document type. An empty selection makes the Search button
            // show "SearchImposible" and makes Enter reload all documents instead of searching.
            this.lookUpEditDocType.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.lookUpEditDocType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookUpEditDocType.Properties.Buttons"))))});
            this.lookUpEditDocType.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("TaxId", "", 100, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.None),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("FullName", "", 500, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.Ascending)});
            // Because the display member is TaxId, lookUpEditDocType.Text holds the TaxId of the
            // chosen template. That text, not the Id value member, is what the search sends to
            // FbDataLayer.FindDocuments.
            this.lookUpEditDocType.Properties.DisplayMember = "TaxId";
            this.lookUpEditDocType.Properties.DropDownItemHeight = 16;
            this.lookUpEditDocType.Properties.ImmediatePopup = true;
            this.lookUpEditDocType.Properties.NullText = resources.GetString("lookUpEditDocType.Properties.NullText");
            this.lookUpEditDocType.Properties.PopupFormMinSize = new System.Drawing.Size(300, 100);
            this.lookUpEditDocType.Properties.PopupWidth = 600;
            // With AutoComplete and ImmediatePopup, typing in the editor completes against the
            // display column and opens the list at once.
            this.lookUpEditDocType.Properties.SearchMode = DevExpress.XtraEditors.Controls.SearchMode.AutoComplete;
            this.lookUpEditDocType.Properties.ShowPopupShadow = false;
            this.lookUpEditDocType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.lookUpEditDocType.Properties.UseCtrlScroll = true;
            this.lookUpEditDocType.Properties.ValueMember = "Id";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            // Row 0 of the panel holds the captions, row 1 holds the inputs and the Search button,
            // and row 2 holds the two hidden labels. Those hidden labels exist only to carry
            // localized captions for the look-up columns.
            this.tableLayoutPanel1.Controls.Add(this.labelControlDocType, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textEditIDNO, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.textEditPeriod, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelControlPeriod, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lookUpEditDocType, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelControlIDNO, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.simpleButtonSearch, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.lbCtrlHidenDocType, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.lbCtrlHidenDocName, 3, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lbCtrlHidenDocType
            // 
            resources.ApplyResources(this.lbCtrlHidenDocType, "lbCtrlHidenDocType");
            this.lbCtrlHidenDocType.Name = "lbCtrlHidenDocType";
            // 
            // lbCtrlHidenDocName
            // 
            resources.ApplyResources(this.lbCtrlHidenDocName, "lbCtrlHidenDocName");
            this.lbCtrlHidenDocName.Name = "lbCtrlHidenDocName";
            // 
            // labelComplete
            // 
            resources.ApplyResources(this.labelComplete, "labelComplete");
            this.labelComplete.Name = "labelComplete";
            // 
            // labelNotComplete
            // 
            resources.ApplyResources(this.labelNotComplete, "labelNotComplete");
            this.labelNotComplete.Name = "labelNotComplete";
            // 
            // gridControlDocuments
            // 
            resources.ApplyResources(this.gridControlDocuments, "gridControlDocuments");
            // 
            // gridControlDocuments.EmbeddedNavigator
            // 
            this.gridControlDocuments.EmbeddedNavigator.Name = "";
            // The grid has one view, gridViewDocuments, and all event handlers and selection calls
            // in this class go through that view.
            this.gridControlDocuments.MainView = this.gridViewDocuments;
            this.gridControlDocuments.Name = "gridControlDocuments";
            this.gridControlDocuments.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDocuments});
            // 
            // gridViewDocuments
            // 
            this.gridViewDocuments.Appearance.FocusedRow.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.gridViewDocuments.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridViewDocuments.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnTaxId,
            this.gridColumnPeriod,
            this.gridColumnIDNO,
            this.gridColumnCreatedOn,
            this.gridColumnTemplateName,
            this.gridColumnVersion});
            this.gridViewDocuments.GridControl = this.gridControlDocuments;
            this.gridViewDocuments.Name = "gridViewDocuments";
            // The grid is read-only. Rows are opened by double-click or through the context menu,
            // never edited in place.
            this.gridViewDocuments.OptionsBehavior.Editable = false;
            this.gridViewDocuments.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewDocuments.OptionsView.ShowGroupPanel = false;
            // Double-click opens the focused document, custom draw tints each cell by completion
            // state, and a right-button release shows the shared context menu.
            this.gridViewDocuments.DoubleClick += new System.EventHandler(this.gridViewDocuments_DoubleClick);
            this.gridViewDocuments.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewDocuments_CustomDrawCell);
            this.gridViewDocuments.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridViewDocuments_MouseUp);
            // 
            // gridColumnTaxId
            // 
            resources.ApplyResources(this.gridColumnTaxId, "gridColumnTaxId");
            this.gridColumnTaxId.FieldName = "TaxId";
            this.gridColumnTaxId.Name = "gridColumnTaxId";
            // 
            // gridColumnPeriod
            // 
            resources.ApplyResources(this.gridColumnPeriod, "gridColumnPeriod");
            this.gridColumnPeriod.FieldName = "Period";
            this.gridColumnPeriod.Name = "gridColumnPeriod";
            // 
            // gridColumnIDNO
            // 
            resources.ApplyResources(this.gridColumnIDNO, "gridColumnIDNO");
            this.gridColumnIDNO.FieldName = "IDNO";
            this.gridColumnIDNO.Name = "gridColumnIDNO";
            // 
            // gridColumnCreatedOn
            // 
            resources.ApplyResources(this.gridColumnCreatedOn, "gridColumnCreatedOn");
            this.gridColumnCreatedOn.FieldName = "CreatedOn";
            this.gridColumnCreatedOn.Name = "gridColumnCreatedOn";
            // 
            // gridColumnTemplateName
            // 
            resources.ApplyResources(this.gridColumnTemplateName, "gridColumnTemplateName");
            // The template-name column binds to FullName, the same column name the look-up uses.
            // ViewDocument also reads FullName from the fetched row as the tab caption.
            this.gridColumnTemplateName.FieldName = "FullName";
            this.gridColumnTemplateName.Name = "gridColumnTemplateName";
            // 
            // gridColumnVersion
            // 
            this.gridColumnVersion.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumnVersion.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.gridColumnVersion, "gridColumnVersion");
            this.gridColumnVersion.FieldName = "Version";
            this.gridColumnVersion.Name = "gridColumnVersion";
            // 
            // labelControlPages
            // 
            resources.ApplyResources(this.labelControlPages, "labelControlPages");
            this.labelControlPages.Name = "labelControlPages";
            // 
            // DocumentsSheet
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControlPages);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.gridControlDocuments);
            this.Controls.Add(this.labelComplete);
            this.Controls.Add(this.labelNotComplete);
            this.MinimumSize = new System.Drawing.Size(603, 526);
            this.Name = "DocumentsSheet";
            // Load and Enter are the control's own events. Enter fires each time focus moves into
            // the sheet, which is what triggers the refresh in DocumentsSheet_Enter.
            this.Load += new System.EventHandler(this.DocumentsSheet_Load);
            this.Enter += new System.EventHandler(this.DocumentsSheet_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.textEditPeriod.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditIDNO.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditDocType.Properties)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDocuments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDocuments)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Creates the worker outside the designer code and connects its two handlers. DoWork runs
        /// on a pool thread. RunWorkerCompleted is raised back on the thread that started the
        /// worker, which here is the UI thread, so it can touch controls.
        /// </summary>
        private void InitializeWorker () 
            {
            bGrWorkerLoadData = new System.ComponentModel.BackgroundWorker () ;

            bGrWorkerLoadData.DoWork += new System.ComponentModel.DoWorkEventHandler (this.bGrWorkerLoadData_DoWork) ;
            bGrWorkerLoadData.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler (this.bGrWorkerLoadData_RunWorkerCompleted) ;
            }

        /// <summary>
        /// Runs after the background load and pushes both tables into the bound properties. An
        /// error from DoWork is rethrown here, on the UI thread. A cancelled run throws instead of
        /// leaving the old data in place. The result must be the dictionary built by DoLoadStuff,
        /// keyed "TemplatesDS" and "DocumentsDS".
        /// </summary>
        private void bGrWorkerLoadData_RunWorkerCompleted (object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) 
            {
            if ( e.Error != null )
                throw e.Error ;

            if ( e.Cancelled == true )
                throw new Exception ( "Canceled" ) ;

            var result = e.Result as Dictionary<string, object> ;

            // Templates are assigned before documents, so the look-up is populated by the time the
            // grid and the row-count label refresh.
            TemplatesDataSource = result["TemplatesDS"] as DataTable ;
            DocumentsDataSource = result["DocumentsDS"] as DataTable ;
            }

        /// <summary>
        /// Runs on the worker thread. It must not touch any control, and only stores the loaded
        /// tables in e.Result for the completion handler.
        /// </summary>
        private void bGrWorkerLoadData_DoWork (object sender, System.ComponentModel.DoWorkEventArgs e) 
            {
            var worker = sender as System.ComponentModel.BackgroundWorker ;

            e.Result = DoLoadStuff ( worker, e ) ;
            }
	
        /// <summary>
        /// Checks for cancellation once, before any query. If cancellation is pending, it marks the
        /// run cancelled and returns null, which makes RunWorkerCompleted throw "Canceled".
        /// Otherwise it fetches the templates and documents with the fixed arguments shown, and
        /// returns them under the two keys the completion handler reads.
        /// </summary>
        private Dictionary<string, object> DoLoadStuff ( System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e ) 
            {
            if ( worker.CancellationPending == true )
                {
                e.Cancel = true ;
                return null ;
                }

            return new Dictionary<string, object> () 
                {
                    { "TemplatesDS", FbDataLayer.GetTemplates ( false ) },
                    { "DocumentsDS", FbDataLayer.GetDocuments ( false, null, 0, 100 ) }
                } ;
            }

        /// <summary>
        /// Starts the asynchronous load. RunWorkerAsync throws if the worker is already running, so
        /// only the constructor calls this directly; later reloads check IsBusy first.
        /// </summary>
        private void LoadData () 
            {
            bGrWorkerLoadData.RunWorkerAsync () ;
            }

        private void CheckComplete () 
            {
            }

        #region Event handlers

        /// <summary>
        /// Searches with the selected type's TaxId text plus the raw IDNO and period text, passing
        /// the same 0 and 100 arguments used for the initial load.
        /// </summary>
        private void simpleButtonSearch_Click ( object sender, EventArgs e ) 
            {
            if ( lookUpEditDocType.Text != string.Empty )
                {
                var Documents = FbDataLayer.FindDocuments ( false, lookUpEditDocType.Text, textEditIDNO.Text, textEditPeriod.Text, 0, 100 ) ;

                // When nothing matches, a message is shown, but the empty table is still assigned
                // below. The grid is therefore cleared and the label reports zero loaded rows.
                if ( Documents.Rows.Count == 0 )
                    BELRETOR.Forms.DialogBox.Show ( Program.Messages["NothingFound"] ) ;

                DocumentsDataSource = Documents ;
                }
            else
                BELRETOR.Forms.DialogBox.Show ( Program.Messages["SearchImposible"] ) ;
            }
        
        private void DocumentsSheet_Load ( object sender, EventArgs e ) 
            {
            }

        /// <summary>
        /// Double-clicking anywhere on the view opens the first selected row, the same as the View
        /// menu entry.
        /// </summary>
        private void gridViewDocuments_DoubleClick ( object sender, EventArgs e ) 
            {
            ViewDocument () ;
            }

        /// <summary>
        /// The mouse location is relative to the grid control, so it is converted to screen
        /// coordinates before the main form's ppmDocuments menu is shown there.
        /// </summary>
        private void gridViewDocuments_MouseUp ( object sender, MouseEventArgs e ) 
            {
            if ( e.Button == MouseButtons.Right )
                Program.MainForm.ppmDocuments.ShowPopup ( gridControlDocuments.PointToScreen ( e.Location ) ) ;
            }

        /// <summary>
        /// Refreshes the list each time the sheet gains focus. With no document type chosen, it
        /// reloads through the worker, and only when the worker is idle, so a second Enter during a
        /// load is ignored rather than raising an exception. With a type chosen, it repeats the
        /// last search by raising the Search button's Click.
        /// </summary>
        private void DocumentsSheet_Enter ( object sender, EventArgs e ) 
            {
            if ( lookUpEditDocType.Text == string.Empty )
                {
                if ( !bGrWorkerLoadData.IsBusy )
                    bGrWorkerLoadData.RunWorkerAsync () ;
                }
            else
                InvokeOnClick ( simpleButtonSearch, new EventArgs () ) ;
            }

        /// <summary>
        /// Paints a vertical gradient behind each cell, from white to AliceBlue for complete rows
        /// and white to MistyRose for incomplete ones. The flag is read from the bound DataView's
        /// table at the data-source index of the cell's row handle, so the colour follows the
        /// underlying row even when the grid is sorted. e.Handled is left false, so the grid still
        /// draws the cell content over this background.
        /// </summary>
        private void gridViewDocuments_CustomDrawCell ( object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e ) 
            {
            var view = sender as GridView ;
            var cellInfo = e.Cell as GridCellInfo ;
            var bounds = e.Bounds ;

            // The view's DataSource is the DataView that the grid builds over DocumentsDataSource,
            // and the cast depends on that. Every document table must also contain an IsComplete
            // column, or this indexer throws.
            var isComplete = ( view.DataSource as DataView ).Table.Rows[view.GetDataSourceRowIndex ( cellInfo.RowHandle )]["IsComplete"] ;

            if ( isComplete != null )
                {
                System.Drawing.Brush brush ;

                if ( Convert.ToBoolean ( isComplete ) )
                    brush = e.Cache.GetGradientBrush ( bounds, System.Drawing.Color.White, System.Drawing.Color.AliceBlue, System.Drawing.Drawing2D.LinearGradientMode.Vertical ) ;
                else
                    brush = e.Cache.GetGradientBrush ( bounds, System.Drawing.Color.White, System.Drawing.Color.MistyRose, System.Drawing.Drawing2D.LinearGradientMode.Vertical ) ;

                e.Graphics.FillRectangle ( brush, bounds ) ;
                }
            }

        #endregion Event handlers

        /// <summary>
        /// Opens the first selected document in a new main-form tab. It does nothing when no row is
        /// selected or when the lookup by Id returns no rows.
        /// </summary>
        public void ViewDocument () 
            {
            int [] Selection = gridViewDocuments.GetSelectedRows () ;
            
            if ( Selection.Length > 0 )
                {
                // Maps the row handle to its data-source index before indexing
                // DocumentsDataSource, so the correct document Id is found under sorting or
                // filtering. The document is then fetched again by that Id, with the first
                // argument set to true, and the first returned row is used.
                var DocumentId = Convert.ToInt32 ( DocumentsDataSource.Rows[gridViewDocuments.GetDataSourceRowIndex ( Selection[0] )]["Id"] ) ;
                var DocumentsDS = FbDataLayer.GetDocuments ( true, DocumentId, 0, 10 ) ;

                if ( DocumentsDS.Rows.Count > 0 )
                    {
                    var documentRow = DocumentsDS.Rows[0] ; 

                    // DocumentData holds a compressed, binary-serialized DataSet. The bytes are
                    // wrapped in a MemoryStream, decompressed by Zip.Decompress, and the resulting
                    // stream is passed to a BinaryFormatter whose binder is built with
                    // typeof(DataSet).
                    var documentBytes = documentRow["DocumentData"] as byte[] ;
                    var bf = new BinaryFormatter () ;
                    bf.Binder = new DeserializationBinder ( typeof ( DataSet ) ) ;
                    var mStream = Zip.Decompress ( new MemoryStream ( documentBytes ) ) ;


                    // The as-cast yields null if the stored object is not a DataSet, and that null
                    // is what gets assigned to Document.DocumentData.
                    var DocumentData = bf.Deserialize ( mStream ) as DataSet ;

                    string TaxId ;
                    string FullName ;
                    Int16 Version ;

                    // Loads the template for the document's TemplateId, returning its layout data
                    // plus TaxId, FullName and Version through out parameters. The layout is
                    // turned into a GuiDocument, and the template metadata and saved values are
                    // then attached to it.
                    var templateData = FbDataLayer.GetTemplateById ( Convert.ToInt16 ( documentRow["TemplateId"] ), out TaxId, out FullName, out Version ) ;
                    var Document = GuiDocument.Deserialize ( templateData ) ;

                    Document.TaxId = TaxId ;
                    Document.FullName = FullName ;
                    Document.Version = Version ;

                    Document.DocumentData = DocumentData ;

                    // MakeNewTab receives everything through this dictionary, so the key names
                    // "Document", "DocumentId", "isComplete", "TemplateId" and "Caption" must
                    // match what it reads.
                    var parameters = new Dictionary<string, object> () ;

                    parameters.Add ( "Document", Document ) ;
                    parameters.Add ( "DocumentId", documentRow["Id"] ) ;
                    parameters.Add ( "isComplete", Convert.ToBoolean ( documentRow["IsComplete"] ) ) ;
                    parameters.Add ( "TemplateId", documentRow["TemplateId"] ) ;
                    parameters.Add ( "Caption", documentRow["FullName"] ) ;

                    Program.MainForm.MakeNewTab ( parameters ) ;
                    }
                }
            }

        /// <summary>
        /// Deletes the first selected document after a Yes/No confirmation. It does nothing when no
        /// row is selected or when the user answers No.
        /// </summary>
        public void DeleteDocument () 
            {
            int [] Selection = gridViewDocuments.GetSelectedRows () ;
            if ( Selection.Length > 0 )
                {
                var DocumentId = Convert.ToInt32 ( DocumentsDataSource.Rows[gridViewDocuments.GetDataSourceRowIndex ( Selection[0] )]["Id"] ) ;

                if ( MessageBox.Show ( Program.Messages["DeleteQuiz"], Program.Messages["Deleting"], MessageBoxButtons.YesNo ) == DialogResult.Yes )
                    {
                    // The database delete runs first and the grid row is removed afterwards. If
                    // DeleteDocument throws, the row stays visible. RemoveAt takes the row out of
                    // the table, and AcceptChanges then clears any pending row states so the table
                    // matches the database.
                    FbDataLayer.DeleteDocument ( DocumentId ) ;
                    DocumentsDataSource.Rows.RemoveAt ( gridViewDocuments.GetDataSourceRowIndex ( Selection[0] ) ) ;
                    DocumentsDataSource.AcceptChanges () ;
                    }
                }
            }

        #region Context menu

        /// <summary>
        /// Context-menu entry that opens the selected document, the same as a double-click.
        /// </summary>
        private void toolStripMenuItemView_Click ( object sender, EventArgs e ) 
            {
            ViewDocument () ;
            }

        /// <summary>
        /// Context-menu entry that deletes the selected document through the confirmation in
        /// DeleteDocument.
        /// </summary>
        private void toolStripMenuItemDelete_Click ( object sender, EventArgs e ) 
            {
            DeleteDocument () ;
            }

        #endregion Context menu
            
        #region Fields

        private DevExpress.XtraEditors.TextEdit textEditPeriod ;
        private DevExpress.XtraEditors.TextEdit textEditIDNO ;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSearch ;
        private DevExpress.XtraEditors.LabelControl labelControlPeriod ;
        private DevExpress.XtraEditors.LabelControl labelControlIDNO ;
        private DevExpress.XtraEditors.LabelControl labelControlDocType ;
        private DevExpress.XtraEditors.LookUpEdit lookUpEditDocType ;
        private DevExpress.XtraGrid.GridControl gridControlDocuments ;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDocuments ;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnTaxId ;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnPeriod ;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnIDNO ;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnCreatedOn ;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1 ;
        private DevExpress.XtraEditors.LabelControl lbCtrlHidenDocType ;
        private DevExpress.XtraEditors.LabelControl lbCtrlHidenDocName ;
        private DevExpress.XtraEditors.LabelControl labelComplete ;
        private DevExpress.XtraEditors.LabelControl labelNotComplete ;

        #endregion

        private DevExpress.XtraGrid.Columns.GridColumn gridColumnTemplateName ;
        private System.Windows.Forms.Label labelControlPages ;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnVersion;
        /// <summary>
        /// Loads templates and documents in the background. It is created in InitializeWorker and
        /// started from the constructor and from DocumentsSheet_Enter.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bGrWorkerLoadData ;
        /// <summary>
        /// Backing field for DocumentsDataSource. ViewDocument and DeleteDocument index its Rows by
        /// data-source row index, so it must be the same table the grid is bound to.
        /// </summary>
        private DataTable dDataSource ;
        /// <summary>
        /// Backing field for TemplatesDataSource, the table bound to the document-type look-up.
        /// </summary>
        private DataTable tDataSource ;

    }

}
