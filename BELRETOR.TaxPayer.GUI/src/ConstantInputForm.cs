/*
 * Builds a modal vertical-grid editor for the constants of the current user's constant set and
 * writes their values through FbDataLayer. The work is split across static calls that share two
 * static fields. LoadDataSource fills RowList from constants already stored for the set.
 * CreateDataSource fills it only with template-declared constants the set does not yet hold.
 * ShowInput or SaveEmptyStructure then reads RowList, so one of the two fill calls must come
 * first. Each EditorRow carries its Field in Tag, which supplies the name, key, type and
 * classifier used when saving.
 */
using BELRETOR.Forms;
using BELRETOR.Forms.Data;
using BELRETOR.TaxPayer.ServicesHelper.UpdateServiceReference;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;

namespace BELRETOR.TaxPayer.GUI {
   /// <summary>
   /// The constructor is private, so ShowInput is the only place a form instance is created; all
   /// other members are static and act on the shared fields.
   /// </summary>
   public class ConstantInputForm : XtraForm {

       /// <summary>
       /// One column per constant, named by its parameter key. It is shared by every caller and
       /// reset to null after each save.
       /// </summary>
       private static DataTable dataSource = null;
       private System.ComponentModel.IContainer components = null;
       /// <summary>
       /// Shared list of editor rows built by LoadDataSource or CreateDataSource. It stays set
       /// until a save completes without throwing.
       /// </summary>
       private static List<EditorRow> rowList = null;

       private DevExpress.XtraVerticalGrid.VGridControl vgData;
       private DevExpress.XtraEditors.PanelControl panelControl1;
       private DevExpress.XtraEditors.SimpleButton btnCancel;
       private DevExpress.XtraEditors.SimpleButton btnOk;

       /// <summary>
       /// Список строк редактора констант
       /// </summary>
       public static List<EditorRow> RowList {
           get { return rowList; }
           set { rowList = value; }
       }

       /// <summary>
       /// Наборная таблица полей для хранения констант
       /// </summary>
       public static DataTable DataSource {
           get { return dataSource; }
           set { dataSource = value; }
       }

       private ConstantInputForm() {
           InitializeComponent();
       }

       protected override void Dispose(bool disposing) {
           if (disposing && (components != null)) {
               components.Dispose();
           }
           base.Dispose(disposing);
       }

       private void InitializeComponent() {
           System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConstantInputForm));
           this.vgData = new DevExpress.XtraVerticalGrid.VGridControl();
           this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
           this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
           this.btnOk = new DevExpress.XtraEditors.SimpleButton();
           ((System.ComponentModel.ISupportInitialize)(this.vgData)).BeginInit();
           ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
           this.panelControl1.SuspendLayout();
           this.SuspendLayout();
           // 
           // vgData
           // 
           this.vgData.Appearance.RowHeaderPanel.Options.UseTextOptions = true;
           this.vgData.Appearance.RowHeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
           resources.ApplyResources(this.vgData, "vgData");
           this.vgData.Name = "vgData";
           // 
           // panelControl1
           // 
           this.panelControl1.Controls.Add(this.btnCancel);
           this.panelControl1.Controls.Add(this.btnOk);
           resources.ApplyResources(this.panelControl1, "panelControl1");
           this.panelControl1.Name = "panelControl1";
           // 
           // btnCancel
           // 
           resources.ApplyResources(this.btnCancel, "btnCancel");
           this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
           this.btnCancel.Name = "btnCancel";
           // 
           // btnOk
           // 
           resources.ApplyResources(this.btnOk, "btnOk");
           this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
           this.btnOk.Name = "btnOk";
           // 
           // ConstantInputForm
           // 
           resources.ApplyResources(this, "$this");
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
           this.Controls.Add(this.vgData);
           this.Controls.Add(this.panelControl1);
           this.MaximizeBox = false;
           this.MinimizeBox = false;
           this.Name = "ConstantInputForm";
           this.ShowIcon = false;
           ((System.ComponentModel.ISupportInitialize)(this.vgData)).EndInit();
           ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
           this.panelControl1.ResumeLayout(false);
           this.ResumeLayout(false);
       }

       /// <summary>
       /// Сохранение пустой структуры констант. Используется при загрузке шаблонов из БД, чтобы
       /// в дальнейшем использовать для отображения объявленных но не определенных констант
       /// </summary>
       public static void SaveEmptyStructure() {
           Field docField;
           String fullName;
           String keyName;
           String keyValue;
           Int16 keyType;
           Int32? linkedClassifierId;

           // Inserts every declared constant with an empty value, so the set records it without a
           // value until the user supplies one.
           foreach (EditorRow row in RowList) {
               docField = row.Tag as Field;
               // A row whose Tag is not a Field aborts the loop, and the shared state is then not
               // cleared.
               if (docField == null) throw new Exception("Incorrect conversion on saving template constant " + row.Properties.Caption);

               fullName = docField.ToString();
               keyName = docField.ParameterKey;
               // The FieldType enum is stored as its Int16 code, the same code LoadDataSource
               // reads back from KeyType.
               keyType = (Int16)docField.Type;
               keyValue = "";
               linkedClassifierId = docField.LinkedClassifierId;

               if (!FbDataLayer.InsertConstant(fullName, keyName, keyValue, keyType, linkedClassifierId, Program.CurrentUser.ConstantSetId)) {
                   throw new Exception(String.Format("Error on saving template constant:{0}FullName - {1}{0}KeyValue - {2}", Environment.NewLine, fullName, keyValue));
               }
               // Выставление статуса актуальности печатных форм для сохраняемых констант
               FbDataLayer.ChangeUpToDateFlag(Program.CurrentUser.ConstantSetId);
           }
           // Cleared so the next fill call starts from nothing; ShowInput does the same.
           RowList = null;
           DataSource = null;
       }

       /// <summary>
       /// Отображение формы для ввода значений констант для текущего списка констант набора констант и их сохранение в базу
       /// </summary>
       public static void ShowInput() {
           using (ConstantInputForm inputForm = new ConstantInputForm()) {

               // The same EditorRow objects from RowList are placed in the grid, so edits land in
               // row.Properties.Value and are read back from there below.
               inputForm.vgData.Rows.AddRange(RowList.ToArray());

               // Only OK saves. Cancel skips the loop but still clears the shared state below.
               if (inputForm.ShowDialog() == DialogResult.OK) {
                   // Pumps pending window messages before the database loop starts.
                   Application.DoEvents();

                   String fullName;
                   String keyName;
                   String keyValue;
                   Int16 keyType;
                   Int32? linkedClassifierId = null;

                   foreach (EditorRow row in inputForm.vgData.Rows) {
                       Field docField = row.Tag as Field;
                       if (docField == null) throw new Exception("Incorrect conversion on saving template constant " + row.Properties.Caption);

                       fullName = docField.ToString();
                       keyName = docField.ParameterKey;
                       keyType = (Int16)docField.Type;
                       linkedClassifierId = docField.LinkedClassifierId;

                       // A descriptedEnum row holds a ComboBoxItem rather than a raw value, so its
                       // inner Value is converted; an unselected row converts null.
                       switch (docField.Type) {
                           case FieldType.descriptedEnum:
                               keyValue = docField.CastObjectToString(row.Properties.Value == null ? null : (row.Properties.Value as ComboBoxItem).Value);
                               break;
                           default:
                               keyValue = docField.CastObjectToString(row.Properties.Value);
                               break;
                       }
                       // A failed insert throws before the cleanup below, leaving RowList and
                       // DataSource set.
                       if (!FbDataLayer.InsertConstant(fullName, keyName, keyValue, keyType, linkedClassifierId, Program.CurrentUser.ConstantSetId)) {
                           throw new Exception(String.Format("Error on saving template constant:{0}FullName - {1}{0}KeyValue - {2}", Environment.NewLine, fullName, keyValue));
                       }
                   }
               }
               // Runs after both OK and Cancel.
               RowList = null;
               DataSource = null;
           }
       }

       /// <summary>
       /// Загрузка списка констант из БД. Каждая загруженная константа преобразуется в специальный контрол. Также создание наборных данных для
       /// отображения таблицы значений констант и хранения загружаемых констант
       /// </summary>
       public static void LoadDataSource() {
           // Replaces any list left by an earlier fill call.
           RowList = new List<EditorRow>();
           List<DataColumn> columns = new List<DataColumn>();

           // One row per stored constant, with KeyType, KeyName, FullName, Classifier_ID and
           // KeyValue columns read below.
           DataTable dtConstants = FbDataLayer.GetConstantsList(Program.CurrentUser.ConstantSetId);   // Загрузка списка констант из БД
           DataColumn dc;
           DataConfiguration docConfig;
           Field docField;
           FieldType ft;
           EditorRow editorRow;

           foreach (DataRow dr in dtConstants.Rows) {       // Цикл по списку констант из БД

               // A new DataConfiguration and table are made for each constant only to obtain a
               // Field that can convert values according to its type.
               docConfig = new DataConfiguration();           // Создание вспомогательного экземпляра класса DataConfiguration для определения типов параметров
               docField = docConfig.AddNewField(docConfig.AddNewTable());
               ft = (FieldType)Convert.ToInt32(dr["KeyType"]);    // Определение типа параметра константы

               docField.Type = ft;
               docField.ParameterKey = dr["KeyName"].ToString();
               docField.Title = dr["FullName"].ToString();
               docField.LinkedClassifierId = Convert.ToInt16(dr["Classifier_ID"]);

               editorRow = new EditorRow(docField.ParameterKey);
               editorRow.Properties.Caption = docField.Title;
               editorRow.MaxCaptionLineCount = 0;
               editorRow.Tag = docField;

               // Each type gets a matching column type and grid editor. The stored KeyValue is
               // converted by the Field and shown as the initial value.
               switch (ft) {        // В зависимости от типа параметра константы создается контрол и задается тип колонки наборных данных для константы
                   case FieldType.date:
                       dc = new DataColumn(docField.ParameterKey, typeof(DateTime));
                       RepositoryItemDateEdit dateCont = new RepositoryItemDateEdit();
                       editorRow.Properties.Value = docField.CastObjectToType(dr["KeyValue"]);
                       editorRow.Properties.RowEdit = dateCont;
                       break;
                   case FieldType.boolean:
                       dc = new DataColumn(docField.ParameterKey, typeof(Boolean));
                       RepositoryItemCheckEdit boolCont = new RepositoryItemCheckEdit();
                       editorRow.Properties.Value = docField.CastObjectToType(dr["KeyValue"]);
                       editorRow.Properties.RowEdit = boolCont;
                       break;
                   case FieldType.numeric:
                   case FieldType.integer:
                       // Both numeric and integer map to an Int32 column with a numeric edit
                       // format.
                       dc = new DataColumn(docField.ParameterKey, typeof(Int32));
                       RepositoryItemTextEdit numCont = new RepositoryItemTextEdit();
                       numCont.EditFormat.FormatType = FormatType.Numeric;
                       editorRow.Properties.RowEdit = numCont;
                       editorRow.Properties.Value = docField.CastObjectToType(dr["KeyValue"]);
                       break;
                   case FieldType.descriptedEnum:
                       dc = new DataColumn(docField.ParameterKey, typeof(String));
                       // Options come from the classifier linked to the constant, each row giving
                       // a Key and a Value.
                       DataTable dtClassifiers = FbDataLayer.GetClassifierList(docField.LinkedClassifierId);
                       RepositoryItemComboBox descCont = new RepositoryItemComboBox();
                       descCont.TextEditStyle = TextEditStyles.DisableTextEditor;
                       descCont.Items.BeginUpdate();
                       String classifierValue;
                       String storedValue;
                       ComboBoxItem defaultItem;
                       foreach (DataRow classifier in dtClassifiers.Rows) {
                           // Items keep Key, Value and classifier id; ShowInput later saves the
                           // item's Value.
                           defaultItem = new ComboBoxItem(classifier["Key"].ToString(), classifier["Value"].ToString(), docField.LinkedClassifierId);

                           classifierValue = docField.CastObjectToString(classifier["Value"]);
                           storedValue = docField.CastObjectToString(dr["KeyValue"]);
                           // The stored value and each classifier Value are both converted to
                           // strings by the Field before comparing. The matching item becomes the
                           // selection; if none match, the row starts empty, and if several match,
                           // the last one wins.
                           if (classifierValue == storedValue) editorRow.Properties.Value = defaultItem;
                           descCont.Items.Add(defaultItem);
                       }
                       descCont.Items.EndUpdate();
                       editorRow.Properties.RowEdit = descCont;
                       break;
                   default:
                       dc = new DataColumn(docField.ParameterKey, typeof(String));
                       RepositoryItemTextEdit textCont = new RepositoryItemTextEdit();
                       editorRow.Properties.Value = docField.CastObjectToType(dr["KeyValue"]);
                       editorRow.Properties.RowEdit = textCont;
                       break;
               }
               RowList.Add(editorRow);
               columns.Add(dc);
           }
           // На основе списка наборных данных констант создается наборная таблица полей для хранения констант
           DataSource = new DataTable();
           DataSource.Columns.AddRange(columns.ToArray());
       }

       /// <summary>
       /// Функция, возвращающая true, если константа отсутствует в загруженных данных, и false - если есть в загруженных данных. 
       /// Как побочный эффект - вставка констант в загруженный набор констант по умолчанию, если отсутствовала и в БД
       /// </summary>
       /// <param name="dtConstants">Загруженные константы по умолчанию</param>
       /// <param name="docField">Проверяемая константа</param>
       private static bool CheckConstant(DataTable dtConstants, Field docField) {
           // Single quotes are doubled for the DataTable filter syntax, so a key O'K becomes
           // KeyName = 'O''K'.
           DataRow[] drs = dtConstants.Select(String.Format("KeyName = '{0}'", docField.ParameterKey.Replace("'", "''")));
           if (drs.Length > 0) {
               DataRow storedConstant = drs[0];
               // A key already stored keeps its stored KeyValue but is written again with this
               // template field's name, type and classifier for the current set.
               FbDataLayer.InsertConstant(docField.ToString(), docField.ParameterKey, storedConstant["KeyValue"].ToString(), (Int16)docField.Type, docField.LinkedClassifierId, Program.CurrentUser.ConstantSetId);
               // False tells CreateDataSource that no editor row is needed.
               return false;
           }
           // True means the set has no value for this key yet, so the user must be asked.
           return true;
       }

       /// <summary>
       /// Создает список контрольных элементов для управления константами и инициализации их наборов данных
       /// </summary>
       /// <param name="pTemplateList">Набор шаблонов документов, составляющих пакет обновлений</param>
       public static Boolean CreateDataSource(TemplateExportBlock[] pTemplateList) {

           // Returns false with RowList and DataSource left untouched.
           if (pTemplateList == null || pTemplateList.Length == 0) return false;

           // Constants already stored for the set, passed to CheckConstant to decide which
           // template fields are new.
           DataTable dtConstants = FbDataLayer.GetConstantsList(Program.CurrentUser.ConstantSetId);   // Загрузка списка констант из БД
           List<DataColumn> columns = new List<DataColumn>();
           List<String> columnNames = new List<String>();

           RowList = new List<EditorRow>();

           foreach (TemplateExportBlock tb in pTemplateList) {

               // Each template is deserialized from TemplateData, and its DataConfig fields are
               // scanned for constants.
               GuiDocument doc = GuiDocument.Deserialize(tb.TemplateData);
               DataColumn dc;
               EditorRow editorRow;
               
               // Загрузка списка констант из загружаемых шаблонов документов
               foreach (Field docField in doc.DataConfig.Fields) {

                   // Custom-typed fields and fields without a parameter key are never treated as
                   // constants.
                   if (docField.Type != FieldType.custom && !String.IsNullOrEmpty(docField.ParameterKey)) {
                       // columnNames removes duplicate keys across all templates, so the first
                       // field with a key wins. Because && short-circuits, CheckConstant and its
                       // insert run only when the key has not already been added.
                       if (!columnNames.Contains(docField.ParameterKey) && CheckConstant(dtConstants, docField)) {

                           editorRow = new EditorRow(docField.ParameterKey);
                           editorRow.Tag = docField;
                           // The caption is the Field's ToString, the same text ShowInput and
                           // SaveEmptyStructure save as FullName.
                           editorRow.Properties.Caption = docField.ToString();
                           editorRow.MaxCaptionLineCount = 0;

                           // Unlike LoadDataSource, no initial Value is set, so every new row
                           // starts empty.
                           switch (docField.Type) {
                               case FieldType.date:
                                   dc = new DataColumn(docField.ParameterKey, typeof(System.DateTime));
                                   RepositoryItemDateEdit dateCont = new RepositoryItemDateEdit();
                                   editorRow.Properties.RowEdit = dateCont;
                                   break;
                               case FieldType.boolean:
                                   dc = new DataColumn(docField.ParameterKey, typeof(Boolean));
                                   RepositoryItemCheckEdit boolCont = new RepositoryItemCheckEdit();
                                   editorRow.Properties.RowEdit = boolCont;
                                   break;
                               case FieldType.numeric:
                               case FieldType.integer:
                                   dc = new DataColumn(docField.ParameterKey, typeof(Int32));
                                   RepositoryItemTextEdit numCont = new RepositoryItemTextEdit();
                                   numCont.EditFormat.FormatType = FormatType.Numeric;
                                   editorRow.Properties.RowEdit = numCont;
                                   break;
                               case FieldType.descriptedEnum:
                                   dc = new DataColumn(docField.ParameterKey, typeof(String));
                                   DataTable dtClassifiers = FbDataLayer.GetClassifierList(docField.LinkedClassifierId);
                                   RepositoryItemComboBox descCont = new RepositoryItemComboBox();
                                   descCont.TextEditStyle = TextEditStyles.DisableTextEditor;
                                   descCont.Items.BeginUpdate();
                                   // All classifier items are offered, with none selected.
                                   foreach (DataRow dr in dtClassifiers.Rows) {
                                       descCont.Items.Add(new ComboBoxItem(dr["Key"].ToString(), dr["Value"].ToString(), docField.LinkedClassifierId));
                                   }
                                   descCont.Items.EndUpdate();
                                   editorRow.Properties.RowEdit = descCont;
                                   break;
                               default:
                                   dc = new DataColumn(docField.ParameterKey, typeof(String));
                                   RepositoryItemTextEdit textCont = new RepositoryItemTextEdit();
                                   editorRow.Properties.RowEdit = textCont;
                                   break;
                           }
                           RowList.Add(editorRow);
                           columns.Add(dc);
                           columnNames.Add(dc.ColumnName);
                       }
                   }
               }
           }
           // No new constants: RowList is reset and false is returned, and DataSource keeps
           // whatever it held before.
           if (columns.Count == 0) {
               RowList = null;
               return false;
           }
           else {
               // На основе списка наборных данных констант создается наборная таблица полей для хранения констант
               DataSource = new DataTable();
               DataSource.Columns.AddRange(columns.ToArray());
               return true;
           }
       }
   }
}
