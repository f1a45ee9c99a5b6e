using System;
using System.Drawing;
using System.Windows.Forms;
using BELRETOR.Forms;
using BELRETOR.Forms.Data;
using BELRETOR.ExcelIntegration;

namespace BELRETOR.TaxPayer.GUI
{
    /// <summary>
    ///     Настройка соответствия полей шаблона ячейкам Excel: для поля - лист и ячейка,
    ///     для таблицы - лист и ячейка первой строки, для поля таблицы - колонка.
    /// </summary>
    public partial class ExcelSetupForm : DevExpress.XtraEditors.XtraForm
    {
        private short templateId = -1;

        public ExcelSetupForm()
        {
            InitializeComponent();
        }

        public ExcelSetupForm(short templateId) : this()
        {
            this.templateId = templateId;
        }

        /// <summary>
        ///     Шаблон с настройкой Excel (DataConfig_xl).
        /// </summary>
        public Document_xl Document { get; set; }

        /// <summary>
        ///     Загружает шаблон из базы данных.
        /// </summary>
        public void LoadTempateData(short templId)
        {
            string taxId, fullName;
            short version;
            byte[] data = FbDataLayer.GetTemplateData(templId, out taxId, out fullName, out version);
            Document = Document_xl.Deserialize(data, typeof(Document_xl)) as Document_xl;
            Document.TaxId = taxId;
            Document.FullName = fullName;
            Document.Version = version;
        }

        private void ExcelSetupForm_Load(object sender, EventArgs e)
        {
            if (Document == null)
                LoadTempateData(templateId);
            Text = String.Format("{0} - {1}", Text, Document.TaxId);
            foreach (Field_xl field in Document.DataConfig_xl.Fields_xl)
                AddRow(field.ToString(), field.ExcelObject, false, false);
            foreach (Table_xl table in Document.DataConfig_xl.Tables_xl)
            {
                AddRow(table.ToString(), table.ExcelObject, false, true);
                foreach (Field_xl field in table.TableFields_xl)
                    AddRow("    " + field.ToString(), field.ExcelObject, true, false);
            }
        }

        /// <summary>
        /// A table's fields take their sheet and first row from the table, so only their column is
        /// typed.
        /// </summary>
        private void AddRow(string title, ExcelObject excelObject, bool isTableField, bool isTable)
        {
            int index = dataGridViewMap.Rows.Add(title, isTableField ? null : excelObject.Sheet, excelObject.Cell);
            DataGridViewRow row = dataGridViewMap.Rows[index];
            row.Tag = excelObject;
            if (isTable)
                row.DefaultCellStyle.Font = new Font(dataGridViewMap.Font, FontStyle.Bold);
            if (isTableField)
            {
                row.Cells[columnSheet.Index].ReadOnly = true;
                row.Cells[columnSheet.Index].Style.BackColor = SystemColors.Control;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            dataGridViewMap.EndEdit();
            foreach (DataGridViewRow row in dataGridViewMap.Rows)
            {
                ExcelObject excelObject = row.Tag as ExcelObject;
                if (!row.Cells[columnSheet.Index].ReadOnly)
                    excelObject.Sheet = CellText(row, columnSheet);
                excelObject.Cell = CellText(row, columnCell);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private static string CellText(DataGridViewRow row, DataGridViewColumn column)
        {
            object value = row.Cells[column.Index].Value;
            return value == null ? string.Empty : value.ToString().Trim();
        }
    }
}
