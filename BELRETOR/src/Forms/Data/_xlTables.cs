/*
 * Wraps existing Table and Field objects in Excel-aware subclasses that each carry their own
 * ExcelObject. The wrapping constructors copy selected properties from the source object. A
 * table's Excel fields are built lazily from its base TableFields on first read and are then
 * cached. ToString on both types shows Title, or Name when Title is blank.
 */
using System;
using System.Collections.Generic;
using BELRETOR.ExcelIntegration;

namespace BELRETOR.Forms.Data
{
    [Serializable]
    public class Table_xl:Table
    {
        public List<Field_xl> tableFields_xl;

        public ExcelObject ExcelObject { get; set; }
        private string name;
        public List<Field_xl> TableFields_xl
        {
            get
            {
                // On the first read, every base field is converted into a Field_xl and the list is
                // stored, so later reads return that same list. Changes made to TableFields after
                // that first read are not picked up.
                return this.tableFields_xl ?? (tableFields_xl = base.TableFields.ConvertAll(field => new Field_xl(field)));
            }
        }

        /// <summary>
        /// This hides the base Name, so a caller holding a Table reference reads the base member,
        /// not this one.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
            }
        }

        public Table_xl ()
        {
        }

        public Table_xl(Table table)
        {
            this.Name = table.Name;
            this.Title = table.Title;
            this.InformixTable = table.InformixTable;
            this.TableFields = table.TableFields;
            this.Container = table.Container;
            // Each wrapper gets a new ExcelObject rather than sharing one with the source table.
            this.ExcelObject = new ExcelObject();
        }

        public override string ToString()
        {
            // A whitespace-only Title, such as "  ", trims to empty, so Name is shown instead.
            return string.IsNullOrEmpty(Title.Trim()) ? Name : Title;
        }
    }

    [Serializable]
    public class Field_xl:Field
    {
        private string name;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
            }
        }

        public ExcelObject ExcelObject { get; set; }

        public Field_xl()
        {
        }

        public Field_xl(Field field)
        {
            this.CalculateFormula = field.CalculateFormula;
            this.Container = field.Container;
            this.Name = field.Name;
            this.Title = field.Title;
            this.Type = field.Type;
            this.IncludeInBarcode = field.IncludeInBarcode;
            this.MaxLenght = field.MaxLenght;
            this.Mask = field.Mask;
            this.DefaultValue = field.DefaultValue;
            this.LinkedClassifierId = field.LinkedClassifierId;
            this.ParameterKey = field.ParameterKey;
            this.IsRequired = field.IsRequired;
            this.InformixField = field.InformixField;
            this.ClientHidden = field.ClientHidden;
            // Like the table wrapper, each field gets its own new ExcelObject.
            ExcelObject = new ExcelObject();
        }
        
        public override string ToString()
        {
            return string.IsNullOrEmpty(Title.Trim()) ? Name : Title;
        }

    }
}
