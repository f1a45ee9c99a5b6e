using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace BELRETOR.TaxPayer.GUI
{
    /// <summary>
    ///     Список доступных обновлений шаблонов с отметкой выбранных.
    /// </summary>
    public partial class UpdateForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        ///     Строки шаблонов, отмеченные пользователем (заполняется по OK).
        /// </summary>
        public DataRow[] result = null;

        public UpdateForm()
        {
            InitializeComponent();
            dataGridViewTemplates.AutoGenerateColumns = false;
        }

        /// <summary>
        ///     Таблица "Templates" из Updater.GetUpdateList (Selected, TaxID, Version, FullName, CategoryName).
        /// </summary>
        public DataTable DataSource
        {
            get { return dataGridViewTemplates.DataSource as DataTable; }
            set { dataGridViewTemplates.DataSource = value; }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            dataGridViewTemplates.EndEdit();
            List<DataRow> rows = new List<DataRow>();
            foreach (DataRow row in DataSource.Rows)
                if (Convert.ToBoolean(row["Selected"]))
                    rows.Add(row);
            result = rows.ToArray();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
