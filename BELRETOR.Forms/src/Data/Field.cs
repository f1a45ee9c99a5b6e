/*
 * Describes one template field, either a main-form field or a table column. It converts values
 * between the text shown on the page and typed data: CastObjectToType reads text or stored data
 * into DateTime, double, bool or string according to Type, and CastObjectToString writes it back
 * in the same formats, so that text it produces can be read again.
 */
using System;
using System.Globalization;

namespace BELRETOR.Forms.Data
{
    /// <summary>
    /// Описание поля шаблона (поле основной формы или колонка таблицы)
    /// </summary>
    [Serializable]
    public class Field
    {
        /// <summary>
        /// Формат даты в тексте страницы
        /// </summary>
        private const string DateFormat = "dd.MM.yyyy";

        /// <summary>
        /// Title starts empty rather than null, so ToString falls back to Name until a title is
        /// given.
        /// </summary>
        public Field()
        {
            Title = String.Empty;
        }

        public string Name { get; set; }
        public string Title { get; set; }
        public FieldType Type { get; set; }
        public Table Container { get; set; }
        public string CalculateFormula { get; set; }
        public bool IncludeInBarcode { get; set; }
        public int MaxLenght { get; set; }
        public string Mask { get; set; }
        public string DefaultValue { get; set; }
        public int LinkedClassifierId { get; set; }
        public string ParameterKey { get; set; }
        public bool IsRequired { get; set; }
        public bool Readonly { get; set; }
        public bool ClientHidden { get; set; }
        public string InformixField { get; set; }

        /// <summary>
        /// Приводит значение (текст страницы или значение данных) к типу поля: DateTime, double, bool или string.
        /// Пустой или нераспознанный текст дает null.
        /// </summary>
        public object CastObjectToType(object Value)
        {
            // Both null and DBNull count as no value.
            if (Value == null || Value == DBNull.Value) return null;
            string text = Value as string;
            if (text != null)
            {
                // Text is trimmed first, so whitespace-only text gives null just like empty text.
                text = text.Trim();
                if (text.Length == 0) return null;
            }

            switch (Type)
            {
                case FieldType.Date:
                    DateTime date;
                    // A value that is not a string is converted directly, so a stored DateTime
                    // passes through unchanged.
                    if (text == null) return Convert.ToDateTime(Value, CultureInfo.InvariantCulture);
                    // Only the exact dd.MM.yyyy form is accepted. A one-digit day or a trailing
                    // time gives null rather than an exception.
                    return DateTime.TryParseExact(text, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? (object)date : null;
                case FieldType.Number:
                case FieldType.Money:
                    double number;
                    if (text == null) return Convert.ToDouble(Value, CultureInfo.InvariantCulture);
                    // Float style with invariant culture accepts a sign, a point and an exponent:
                    // "1e3" gives 1000, "1,5" gives null, and thousands separators are refused.
                    return Double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (object)number : null;
                case FieldType.Flag:
                    bool flag;
                    if (text == null) return Convert.ToBoolean(Value, CultureInfo.InvariantCulture);
                    // Boolean.TryParse accepts "true" or "false" in any case. Any other word gives
                    // null.
                    return Boolean.TryParse(text, out flag) ? (object)flag : null;
                default:
                    // Text fields return the trimmed text.
                    return text ?? Convert.ToString(Value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Текст страницы для значения поля, в формате который читает CastObjectToType. Для null - пустая строка.
        /// </summary>
        public string CastObjectToString(object Value)
        {
            // Going through CastObjectToType first means unreadable text also gives an empty
            // string.
            object value = CastObjectToType(Value);
            if (value == null) return String.Empty;
            if (value is DateTime) return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            // "R" writes enough digits for the invariant parse above to give back the same double.
            if (value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            // The lowercase words are read back by Boolean.TryParse.
            if (value is bool) return (bool)value ? "true" : "false";
            return (string)value;
        }

        public override string ToString()
        {
            return String.IsNullOrWhiteSpace(Title) ? Name : Title;
        }
    }
}
