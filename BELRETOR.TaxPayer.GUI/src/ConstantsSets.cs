using System;
using System.Collections.Generic;

namespace BELRETOR.TaxPayer.GUI
{
    /// <summary>
    ///     Список наборов констант: добавление и переименование.
    /// </summary>
    public partial class ConstantsSets : DevExpress.XtraEditors.XtraForm
    {
        public ConstantsSets()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Наборы констант из базы данных.
        /// </summary>
        public List<ConstantsSet> ItemsSource
        {
            get { return listBoxSets.DataSource as List<ConstantsSet>; }
            set
            {
                listBoxSets.DataSource = null;
                listBoxSets.DataSource = value;
            }
        }

        private void listBoxSets_SelectedIndexChanged(object sender, EventArgs e)
        {
            var set = listBoxSets.SelectedItem as ConstantsSet;
            if (set != null)
                textBoxName.Text = set.Name;
            buttonRename.Enabled = set != null;
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            bool hasName = textBoxName.Text.Trim().Length > 0;
            buttonAdd.Enabled = hasName;
            buttonRename.Enabled = hasName && listBoxSets.SelectedItem != null;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            int id = FbDataLayer.InsertConstantsSet(textBoxName.Text.Trim());
            ItemsSource = FbDataLayer.GetConstantsSetsList();
            SelectSet(id);
        }

        private void buttonRename_Click(object sender, EventArgs e)
        {
            var set = listBoxSets.SelectedItem as ConstantsSet;
            FbDataLayer.UpdateConstantsSet(set.ID, textBoxName.Text.Trim(), set.IsUptoDate);
            ItemsSource = FbDataLayer.GetConstantsSetsList();
            SelectSet(set.ID);
        }

        private void SelectSet(int id)
        {
            foreach (ConstantsSet set in ItemsSource)
                if (set.ID == id)
                    listBoxSets.SelectedItem = set;
        }
    }
}
