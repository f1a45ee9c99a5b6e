using System;
using System.Collections.Generic;

namespace BELRETOR.TaxPayer.GUI
{
    /// <summary>
    ///     Редактирование пользователя: имя, права и набор констант.
    /// </summary>
    public partial class EditUserForm : DevExpress.XtraEditors.XtraForm
    {
        public EditUserForm()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Наборы констант, из которых выбирается набор пользователя.
        /// </summary>
        public List<ConstantsSet> ItemsSource
        {
            set
            {
                comboBoxSets.DataSource = value;
                comboBoxSets.DisplayMember = "Name";
                comboBoxSets.ValueMember = "ID";
            }
        }

        public string LoginName
        {
            get { return textBoxLogin.Text; }
            set { textBoxLogin.Text = value; }
        }

        public bool IsAdmin
        {
            get { return checkBoxIsAdmin.Checked; }
            set { checkBoxIsAdmin.Checked = value; }
        }

        public bool CanImportExcel
        {
            get { return checkBoxCanImportExcel.Checked; }
            set { checkBoxCanImportExcel.Checked = value; }
        }

        /// <summary>
        /// An id that is not in ItemsSource (a new user has -1) selects the first set.
        /// </summary>
        public int ConstantsSetId
        {
            get { return comboBoxSets.SelectedItem != null ? (comboBoxSets.SelectedItem as ConstantsSet).ID : -1; }
            set
            {
                comboBoxSets.SelectedValue = value;
                if (comboBoxSets.SelectedIndex < 0 && comboBoxSets.Items.Count > 0)
                    comboBoxSets.SelectedIndex = 0;
            }
        }
    }
}
