/*
 * Adds Excel-aware views of a data configuration's fields and tables. Each list is built lazily by
 * wrapping every base Field or Table in its _xl counterpart on first access. The result is cached
 * in a public field, so later changes to the base lists are not seen unless that field is reset to
 * null.
 */
using System;
using System.Collections.Generic;

namespace BELRETOR.Forms.Data
{
    [Serializable]
    public class DataConfiguration_xl : DataConfiguration
    {
        public List<Field_xl> fields_xl = null;
        public List<Field_xl> Fields_xl
        {
            get
            {
                if (fields_xl == null)
                {
                    // ConvertAll creates one new Field_xl per base field, in the same order.
                    fields_xl = Fields.ConvertAll<Field_xl>(
                        delegate(Field field)
                        {
                            return new Field_xl(field);
                        });
                }
                return fields_xl;
            }
        }

        public List<Table_xl> tables_xl = null;
        public List<Table_xl> Tables_xl
        {
            get
            {
                if (tables_xl == null)
                {
                    // Built once, like Fields_xl, and reused on later reads.
                    tables_xl = Tables.ConvertAll<Table_xl>(
                        delegate(Table table)
                        {
                            return new Table_xl(table);
                        });
                }
                return tables_xl;
            }
        }
    }
}
