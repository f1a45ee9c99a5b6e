/*
 * Shows the user list in a grid, edits it in memory and writes it back. On load, LoadData fills
 * the shared dataSource list. Add, edit, set password and removal of unsaved rows change that list
 * and enable Apply, and Apply and OK send the whole list to FbDataLayer.UpdateUsers. Deleting a
 * stored user asks for confirmation and goes to the data layer at once. Editing and deleting
 * stored users keep at least one admin in the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using BELRETOR.Forms;

namespace BELRETOR.TaxPayer.GUI
{
    public partial class UsersForm : DevExpress.XtraEditors.XtraForm
    {
        public UsersForm()
        {
            InitializeComponent();
        }
        List<User> dataSource;
        /// <summary>
        /// The setter binds this same list to the grid, so any change made to the list in place
        /// needs RefreshDataSource before the grid shows it.
        /// </summary>
        public List<User> DataSource
        {
          get { return dataSource; }
          set 
          { 
            dataSource = value;
            gridControlUsers.DataSource = value;
          }
        }

        void LoadData()
        {
          // Going through the property rather than the field also rebinds the grid.
          DataSource = FbDataLayer.GetUsers(null);
        }

        void ApplyChanges()
        {
          // The list is passed by ref, so UpdateUsers can replace the field, but that skips the
          // DataSource setter and does not rebind the grid.
          FbDataLayer.UpdateUsers(ref dataSource);
        }

        User GetSelectedUser()
        {
          // Only the first selected row is used, and null is returned when nothing is selected.
          int[] indexes = gridViewUsers.GetSelectedRows();
          if (indexes.Length > 0)
          {
            // The row handle is mapped to a list index, so sorting or filtering the grid does not
            // pick the wrong user.
            int index = gridViewUsers.GetDataSourceRowIndex(indexes[0]);
            return DataSource[index];
          }
          else return null;
        }
      
        void LoadUserEdit(ref User usr, ref EditUserForm form)
        {
          // Because usr is passed by ref, a null argument comes back to the caller as this new
          // default user.
          if (usr == null)
          usr = new User("", "", false, -1, -1, true);
       
          form.LoginName = usr.Login;
          form.IsAdmin = usr.IsAdmin;
          form.ConstantsSetId = usr.ConstantSetId;
          form.CanImportExcel = usr.CanImportExcel;
        }

        void UnLoadUserEdit(ref EditUserForm form, ref User usr)
        {
          usr.Login = form.LoginName;
          usr.IsAdmin = form.IsAdmin;
          usr.ConstantSetId = form.ConstantsSetId;
          usr.CanImportExcel = form.CanImportExcel;
        }

        /// <summary>
        /// Counts the admins in the current list, including users that are not yet saved.
        /// </summary>
        int CheckForAdmins()
        {
          int count = 0;
          foreach (User usr in dataSource)
          {
            if (usr.IsAdmin)
              count++;
          }
          return count;
        }

        bool CheckForNameExist(User usr)
        {
          foreach (User us in DataSource)
          {
            // Comparing references skips the user being checked, so an edited user never clashes
            // with itself, and logins must match exactly.
            if (us != usr && us.Login == usr.Login)
              return true;
          }
          return false;
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
          // This drops only edits that were never applied, and deletes already sent to the data
          // layer stay.
          DialogResult = DialogResult.Cancel;
          this.Close();
        }

        private void simpleButtonOk_Click(object sender, EventArgs e)
        {
          ApplyChanges();
          // Writes the whole list before closing, whether or not Apply was pressed.
          DialogResult = DialogResult.OK;
          this.Close();
        }

        private void simpleButtonAddNew_Click(object sender, EventArgs e)
        {
          EditUserForm form = new EditUserForm();
          form.ItemsSource = FbDataLayer.GetConstantsSetsList();
          User usr = null;
          LoadUserEdit(ref usr, ref form);
          if (form.ShowDialog() == DialogResult.OK)
          {
            UnLoadUserEdit(ref form, ref usr);
            if (CheckForNameExist(usr))
            {
              // When the login is a duplicate, the new user is dropped and never added to the
              // list.
              BELRETOR.Forms.DialogBox.Show(Program.Messages["UserAllreadyExist"]);
            }
            else
            {
              DataSource.Add(usr);
              gridControlUsers.RefreshDataSource();
              simpleButtonApply.Enabled = true;
            }
          }
          form.Dispose();
        }

        void EditUser()
        {
          EditUserForm form = new EditUserForm();
          form.ItemsSource = FbDataLayer.GetConstantsSetsList();
          User usr = GetSelectedUser();
          if (usr == null)
            return;
          LoadUserEdit(ref usr, ref form);
          if (form.ShowDialog() == DialogResult.OK)
          {
            // Saves the old login so it can be restored if the new one clashes.
            string login = usr.Login;
            UnLoadUserEdit(ref form, ref usr);
            // A login another user already has is refused, and the old one is kept.
            if (CheckForNameExist(usr))
            {
              BELRETOR.Forms.DialogBox.Show(Program.Messages["UserAllreadyExist"]);
              usr.Login = login;
            }
            // For example, if the only admin clears IsAdmin, the count becomes 0 and the flag is
            // set back to true.
            if (CheckForAdmins() < 1)
            {
              BELRETOR.Forms.DialogBox.Show(Program.Messages["MustRemainAtLeastOneAdmin"]);
              usr.IsAdmin = true;
            }
            gridControlUsers.RefreshDataSource();
            simpleButtonApply.Enabled = true;
          }
          form.Dispose();
        }

        private void simpleButtonEdit_Click(object sender, EventArgs e)
        {
          EditUser();
        }

        private void simpleButtonSetPass_Click(object sender, EventArgs e)
        {
          SetPassword dialog = new SetPassword();
          User selUser = GetSelectedUser();
          if (selUser == null)
            return;
          if (dialog.ShowDialog() == DialogResult.OK)
          {
            // The password stays only in memory until Apply or OK.
            selUser.Password = dialog.Password;
            simpleButtonApply.Enabled = true;
          }
          dialog.Dispose();
        }

        private void simpleButtonApply_Click(object sender, EventArgs e)
        {
          ApplyChanges();
          simpleButtonApply.Enabled = false;
        }

        private void gridViewUsers_DoubleClick(object sender, EventArgs e)
        {
          EditUser();
        }

        private void UsersForm_Load(object sender, EventArgs e)
        {
          LoadData();
        }

        private void simpleButtonDelete_Click(object sender, EventArgs e)
        {
          User selUser = GetSelectedUser();
          if (selUser == null)
            return;
          // A user with Id -1 was never saved, so it is removed from the list with no confirmation
          // and no admin check.
          if (selUser.Id == -1)
          {
            dataSource.Remove(selUser);
            gridControlUsers.RefreshDataSource();
          }
          else
          {
            if (MessageBox.Show(Program.Messages["DeleteQuizUser"],
              Program.Messages["Deleting"], MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
              // With two admins, deleting one is allowed, but with one admin the count is 1, which
              // is below 2, so the delete is refused.
              if (selUser.IsAdmin)
                if (CheckForAdmins() < 2)
                {
                  BELRETOR.Forms.DialogBox.Show(Program.Messages["MustRemainAtLeastOneAdmin"]);
                  return;
                }

              // This deletes from storage right away without waiting for Apply, and the Apply
              // button state is left unchanged.
              FbDataLayer.DeleteUser(selUser.Id);
              dataSource.Remove(selUser);
              gridControlUsers.RefreshDataSource();
            }
          }
        }

    }
}
