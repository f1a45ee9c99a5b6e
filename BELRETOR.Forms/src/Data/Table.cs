/*
 * Describes one multi-row table of a template: its names, its InformixTable and the Field columns
 * it holds.
 */
using System;
using System.Collections.Generic;

namespace BELRETOR.Forms.Data
{
    /// <summary>
    /// Описание многострочной таблицы шаблона
    /// </summary>
    [Serializable]
    public class Table
    {
        public Table()
        {
            Title = String.Empty;
            // The list starts empty, so columns can be added without a null check.
            TableFields = new List<Field>();
        }

        public string Name { get; set; }
        public string Title { get; set; }
        public string InformixTable { get; set; }
        public List<Field> TableFields { get; set; }
        public DataConfiguration Container { get; set; }
    }
}
