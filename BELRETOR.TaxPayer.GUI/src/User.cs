using System;

namespace BELRETOR.TaxPayer.GUI
{
    /// <summary>
    /// Пользователь
    /// </summary>
    public class User
    {
        private String login;
        /// <summary>
        /// Имя пользователя
        /// </summary>
        public String Login
        {
            get { return login; }
            set { login = value; }
        }
        /// <summary>
        /// Password is typed as Object. This class only stores and returns it, with no conversion
        /// or check.
        /// </summary>
        private Object password;
        /// <summary>
        /// Пароль пользователя
        /// </summary>
        public Object Password
        {
            get { return password; }
            set { password = value; }
        }
        private Boolean isAdmin;
        /// <summary>
        /// Признак администратора
        /// </summary>
        public Boolean IsAdmin
        {
            get { return isAdmin; }
            set { isAdmin = value; }
        }
        private Int32 id;
        /// <summary>
        /// ID пользователя
        /// </summary>
        public Int32 Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// The constant form passes Program.CurrentUser.ConstantSetId to every constant load and
        /// insert, so this decides which set is read and written.
        /// </summary>
        private Int32 constantSetId;
        /// <summary>
        /// Текущий набор констант пользователя
        /// </summary>
        public Int32 ConstantSetId
        {
            get { return constantSetId; }
            set { constantSetId = value; }
        }
        private Boolean canImportExcel;
        /// <summary>
        /// Признак наличия прав на импорт шаблонов и обновлений из Excel-файла
        /// </summary>
        public Boolean CanImportExcel
        {
            get { return canImportExcel; }
            set { canImportExcel = value; }
        }

        public User()
        { }
        /// <summary>
        /// All six fields are assigned here. The parameterless constructor leaves them at their
        /// defaults: null, false and 0.
        /// </summary>
        public User(String login, Object password, Boolean isAdmin, Int32 id, Int32 constantSetId , Boolean canImportExcel)
        {
            this.login = login;
            this.password = password;
            this.isAdmin = isAdmin;
            this.id = id;
            this.constantSetId = constantSetId;
            this.CanImportExcel = canImportExcel;
        }
    }
}
