using System;
using System.Collections.Generic;

namespace BELRETOR.Forms.Data
{
    /// <summary>
    /// Описание данных документа: поля основной формы и таблицы
    /// </summary>
    [Serializable]
    public class DataConfiguration
    {
        public DataConfiguration()
        {
            Fields = new List<Field>();
            Tables = new List<Table>();
        }

        public List<Field> Fields { get; set; }
        public List<Table> Tables { get; set; }

        public Table AddNewTable()
        {
            Table table = new Table();
            table.Container = this;
            Tables.Add(table);
            return table;
        }

        /// <summary>
        /// Добавляет поле в таблицу, а при Table == null в поля основной формы
        /// </summary>
        public Field AddNewField(Table Table)
        {
            Field field = new Field();
            field.Container = Table;
            (Table == null ? Fields : Table.TableFields).Add(field);
            return field;
        }
    }
}
