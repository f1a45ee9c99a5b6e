/*
 * Fills a document's DataSet from an Excel workbook. The configured tables and the "Fields" table
 * are cleared first. Then one row of single-cell values goes into "Fields", and each configured
 * table gets one row per row of its Excel range. Every cell string is converted to the field's
 * type by StringToFieldType, which maps choice fields through a classifier list held in a static
 * field during the conversion. The Excel integrator opened on the file is released even when
 * reading or parsing throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BELRETOR.ExcelIntegration;
using System.Text.RegularExpressions;
using BELRETOR.TaxPayer.ServicesHelper.UpdateServiceReference;

namespace BELRETOR.ExcelToDocument
{
    public class ExcelToDocument
    {
        /// <summary>
        /// Date cells are parsed with this culture's date format, not the thread's.
        /// </summary>
        public static System.Globalization.CultureInfo CurrentCulture = new System.Globalization.CultureInfo("ro-RO");
        /// <summary>
        /// Numeric cells keep only digits, '-' and this character before parsing.
        /// </summary>
        public static string DecimalDelimiter = ",";

        /// <summary>
        /// Shared by all calls; StringToFieldType reads it for Choice fields, so it only holds the
        /// right list once ConvertFromExcel has set it.
        /// </summary>
        static List<Classifier> classifiers = null;
        public static void ConvertFromExcel(Forms.Document_xl doc, string filename, List<Classifier> aClassifiers)
        {
            ExcelIntegrator EI = new ExcelIntegrator(filename);

            try
            {
                // Must be assigned before any value is parsed, because Choice parsing reads the
                // static list.
                classifiers = aClassifiers;

                DataTable table;
                DataTable newTable;
                // curatam tabelele
                foreach (Forms.Data.Table_xl xlTable in doc.DataConfig_xl.Tables_xl)
                {
                    newTable = FindTable(doc.DocumentData.Tables, xlTable.Name);
                    newTable.Rows.Clear();
                }
                // The master table is looked up by the fixed name "Fields", separately from the
                // configured tables.
                table = FindTable(doc.DocumentData.Tables, "Fields");
                table.Rows.Clear();

                //ProcessMasterTable
                ProcessMasterTable(EI, doc.DataConfig_xl.Fields_xl, table);

                //ProcessAllTables
                foreach (Forms.Data.Table_xl xlTable in doc.DataConfig_xl.Tables_xl)
                {
                    newTable = FindTable(doc.DocumentData.Tables, xlTable.Name);
                    ProcessTable(EI, xlTable.TableFields_xl, newTable, xlTable.ExcelObject);
                }
            }
            finally
            {
                // Runs on success and on exception, so the workbook opened by the constructor is
                // always released.
                EI.ReleaseExcel();
            }
        }

        /// <summary>
        /// Builds exactly one row, reading one cell per field through the field's Excel object, and
        /// appends it.
        /// </summary>
        private static void ProcessMasterTable(ExcelIntegrator ei, List<Forms.Data.Field_xl> Fields, DataTable Table)
        {
            ExcelObject xlObj;
            DataRow row = Table.NewRow();

            DataColumn column;
            string value;
            object parsedValue;
            foreach (Forms.Data.Field_xl f in Fields)
            {
                column = FindColumn(Table, f.Name);
                xlObj = f.ExcelObject;
                value = ei.getValue(xlObj);

                parsedValue = StringToFieldType(value, Table, f);
                
                row[f.Name] = parsedValue;
            }


            Table.Rows.Add(row);
        }

        /// <summary>
        /// Reads every configured column of the table's Excel range in one getRanges call and turns
        /// each returned row of strings into a DataRow.
        /// </summary>
        private static void ProcessTable(ExcelIntegrator ei, List<Forms.Data.Field_xl> Fields, DataTable Table, ExcelObject tableAddress)
        {
            // Fields with an empty name are left out, so the cell lists returned by getRanges line
            // up only with the named fields.
            List<ExcelObject> XlFields = new List<ExcelObject>();
            foreach (Forms.Data.Field_xl f in Fields) {
                    if (!String.IsNullOrEmpty(f.Name))
                    XlFields.Add(f.ExcelObject);
            }

            List<List<string>> values = ei.getRanges(tableAddress, XlFields);
            // The table is cleared again here, so calling this directly still replaces rather than
            // appends rows.
            Table.Rows.Clear();
            foreach (List<string> valueList in values)
            {
                DataRow row = Table.NewRow();
                // The index advances only for named fields, keeping each value aligned with the
                // same filter used to build XlFields.
                int index = 0;
                foreach (Forms.Data.Field_xl f in Fields)
                {
                    if (!String.IsNullOrEmpty(f.Name))
                    {
                        string value = valueList[index];
                        object parsedValue = StringToFieldType(value, Table, f);
                        row[f.Name] = parsedValue;
                        index++;
                    }
                }
                Table.Rows.Add(row);
            }
        }

        /// <summary>
        /// Returns DBNull.Value whenever no case assigns a value, such as an unparsable date, a
        /// Null field, or an empty or unmatched Choice.
        /// </summary>
        private static object StringToFieldType(string value, DataTable Table, Forms.Data.Field field)
        {
            DateTime timeValue;
            double numericValue;
            object outValue = DBNull.Value;
            value = value.Trim();
            switch (field.Type)
            {
                case Forms.Data.FieldType.Date:
                    if (DateTime.TryParse(value, CurrentCulture.DateTimeFormat, System.Globalization.DateTimeStyles.None, out timeValue))
                        outValue = timeValue;
                    break;
                case Forms.Data.FieldType.Decimal:
                case Forms.Data.FieldType.Integer:
                    //daca in celula mai sunt si alte caractere decat cifre, minus si virgula, le extragem pe cele relevante
                    string tempValue = "";
                    // Example: "1.234,50 lei" keeps "1234,50" and parses to 1234.5. Integer fields
                    // are also stored as a double.
                    string chars = "-1234567890" + DecimalDelimiter;
                    foreach (char c in value.ToCharArray())
                        if (chars.Contains(c.ToString()))
                            tempValue += c.ToString();
                    // An empty or unparsable result, such as "" or "1-2", becomes 0 rather than
                    // DBNull.
                    value = tempValue;
                    // DecimalDelimiter is the decimal separator, whatever the thread's culture.
                    if (double.TryParse(value, System.Globalization.NumberStyles.Float, new System.Globalization.NumberFormatInfo { NumberDecimalSeparator = DecimalDelimiter }, out numericValue))
                        outValue = numericValue;
                    else
                        outValue = 0d;
                    break;
                case Forms.Data.FieldType.Null:
                    break;
                // "true" and "false" parse in any letter case, an empty cell gives false, and any
                // other text gives true.
                case Forms.Data.FieldType.Boolean:
                    bool boolValue;
                    if (bool.TryParse(value, out boolValue))
                        outValue = boolValue;
                    else if (String.IsNullOrEmpty(value))
                        outValue = false;
                    else
                        outValue = true;
                    break;
                case Forms.Data.FieldType.Choice:

                    // An empty cell stays DBNull and skips the classifier lookup.
                    if (String.IsNullOrEmpty(value))
                        break;
                    //fiecare camp B (choice) are un cod di clasificator si mapam, initial valoarea din excel
                    //cu cele din clasificator si in cazul in care nu se realizeaza corespondenta valoarea trece ok

                    value = Normalize(value);
                    
                    // Only the first classifier whose id equals the field's LinkedClassifierId is
                    // searched, and the loop stops after it.
                    foreach (Classifier c in classifiers)
                        if (c.ClassifierId == field.LinkedClassifierId)
                        {
                            
                            foreach (DataRow row in c.ClassifierData.Rows)
                            {
                                // The key is normalized the same way as the cell value so that
                                // case and the listed diacritics do not block a match.
                                string cKey = Normalize((string)row["Key"]);
                                // Keeps the text from two characters after the first '-'. With no
                                // '-', IndexOf gives -1 and the cut starts at index 1.
                                cKey = cKey.Substring(cKey.IndexOf('-')+2);
                                // Removes each word followed by a dot, along with its trailing
                                // spaces, and the word SECTOR with its surrounding spaces.
                                // Example: "MUN. ALPHA SECTOR 2" becomes "ALPHA2".
                                cKey = System.Text.RegularExpressions.Regex.Replace(cKey, @"((\w+)\.(\s*))|((\s*)SECTOR(\s*))", "",RegexOptions.IgnoreCase);
                                // Matches when the cleaned key is a substring of the normalized
                                // cell, or when the cell equals the row's trimmed Value exactly.
                                if (value.Contains(cKey) || value == ((string)row["Value"]).Trim())
                                {
                                    // The classifier's Value, not the cell text, is stored, and
                                    // the first matching row wins.
                                    outValue = (string)row["Value"];
                                    break;
                                }
                            }
                            break;
                        }

                    break;
                case Forms.Data.FieldType.Text:
                    // Text and unknown types store the trimmed cell string.
                    outValue = value;
                    break;
                default:
                    outValue = value;
                    break;
            }
            return outValue;
        }

        /// <summary>
        /// Upper-cases first, so lower-case letters with these diacritics are mapped too, then
        /// replaces them with their base letters.
        /// </summary>
        private static string Normalize(string value)
        {
            value = value.ToUpper();
            value = value.Replace('Ă', 'A');
            value = value.Replace('Â', 'A');
            value = value.Replace('Î', 'I');
            value = value.Replace('Ş', 'S');
            value = value.Replace('Ţ', 'T');            
            return value;
        }

        /// <summary>
        /// Name comparison is exact and case-sensitive. Returns null when no table has that name.
        /// </summary>
        private static DataTable FindTable(DataTableCollection tables, string tableName)
        {
            foreach (DataTable table in tables)
                if (table.TableName == tableName)
                    return table;
            return null;
        }

        /// <summary>
        /// Same exact-name lookup over columns, returning null when absent.
        /// </summary>
        private static DataColumn FindColumn(DataTable table, string columnName)
        {
            foreach (DataColumn column in table.Columns)
                if (column.ColumnName == columnName)
                    return column;
            return null;
        }
    }
}
