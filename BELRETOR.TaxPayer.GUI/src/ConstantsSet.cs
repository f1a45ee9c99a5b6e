/*
 * Holds a constant set's id, name and up-to-date flag. ToString returns the name, so a list
 * showing the object displays the set's name.
 */
using System;

namespace BELRETOR.TaxPayer.GUI
{
    public class ConstantsSet
    {
        private Int32 id;

        public Int32 ID
        {
            get { return id; }
            set { id = value; }
        }
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private bool isUptoDate;
        public bool IsUptoDate
        {
            get { return isUptoDate; }
            set { isUptoDate = value; }
        }

        #region Описание класса

        /// <summary>
        /// Returns Name unchanged, which is null if it was never assigned.
        /// </summary>
        public override string ToString() {
            return Name;
        }

        #endregion
    }
}
