using System;

namespace BELRETOR.TaxPayer.GUI
{
    /// <summary>
    ///     Элемент списка классификатора: отображаемый ключ и сохраняемое значение.
    /// </summary>
    public class ComboBoxItem
    {
        public ComboBoxItem(string key, string value, int classifierId)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        ///     Текст классификатора, который видит пользователь.
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        ///     Значение, которое сохраняется в константе.
        /// </summary>
        public string Value { get; private set; }

        public override string ToString()
        {
            return Key;
        }
    }
}
