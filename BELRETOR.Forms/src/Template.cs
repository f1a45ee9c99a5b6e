/*
 * Holds the full description of a declaration form and turns it into the other shapes the program
 * uses. These are an empty DataSet whose tables and columns follow the field configuration, an
 * HTML input form built from per-type snippet files, files on disk for bundled resources, and
 * gzipped binary bytes of the template itself. Document inherits from this class and fills the
 * DataSet built here, so column names, the Fields master table and the ID and ParentID link must
 * stay in step with the script and report code that reads them. Identity values such as TaxId and
 * Version are kept out of serialization, while reports, configuration, resources and HTML travel
 * in the serialized bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using DevExpress.XtraReports.UI;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

using BELRETOR.Resources;

namespace BELRETOR.Forms
{
    /// <summary>
    /// Базовый класс созданный из него педеляется бинарно и содержит в себе полное описание шаблона деклараций и
    /// отчетов
    /// </summary>
    [Serializable()]
    public class Template
    {
        /// <summary>
        /// These five values are marked NonSerialized, so Serialize leaves them out and a template
        /// read back from bytes has them null or zero until they are set again.
        /// </summary>
        [NonSerialized()]
        private string taxId;
        [NonSerialized()]
        private string fullName;
        [NonSerialized()]
        private short version;
        [NonSerialized()]
        private string taxIdName;
        [NonSerialized()]
        private short minLegalVersion;

        /// <summary>
        /// The remaining fields, including the Informix settings below, have no such mark and
        /// travel in the serialized bytes.
        /// </summary>
        private List<Data.Report> reports;

        private Data.DataConfiguration dataConfig;
        private string htmlCode = null;
        /// <summary>
        /// Keys are file names, and UploadTemplateResources uses them as file names under the
        /// target folder.
        /// </summary>
        private Dictionary<string, byte[]> resources;
        private Data.Field fiscalCode;
        private Data.Field fiscalPeriod;
        private Data.Field fiscalChecksum;

        /// <summary>
        /// Исходный код html для создания документа
        /// </summary>
        public string HtmlCode
        {
            get { return htmlCode; }
            set { htmlCode = value; }
        }

        /// <summary>
        /// Системное имя документа. Например бюджетная отчетность.
        /// </summary>
        public string TaxId
        {
            get
            {
                return taxId;
            }
            set
            {
                taxId = value;
            }
        }

        /// <summary>
        /// Полное имя документа. Например Бюджетная отчетность за финансовый год
        /// </summary>
        public string FullName
        {
            get
            {
                return fullName;
            }
            set
            {
                fullName = value;
            }
        }

        /// <summary>
        /// версия документа
        /// </summary>
        public short Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }

        /// <summary>
        /// Минимальная правомочная версия (в случае применения нового нормативного документа)
        /// </summary>
        public short MinLegalVersion
        {
            get
            {
                return minLegalVersion;
            }
            set
            {
                minLegalVersion = value;
            }
        }

        /// <summary>
        /// Слово для идентификации документа. Например ИНН
        /// </summary>
        public string TaxIdName
        {
            get
            {
                return taxIdName;
            }
            set
            {
                taxIdName = value;
            }
        }

        /// <summary>
        /// Объект класса Data.DataConfiguration который содержит в себе полное описание данных, которые используются для документа.
        /// </summary>
        public Data.DataConfiguration DataConfig
        {
            get
            {
                return dataConfig;
            }
            set
            {
                dataConfig = value;
            }
        }

        /// <summary>
        /// List объектов класса Report который содержит полное описание отчетов. Данные отчеты могут быть скопилированы
        /// в один с помощью объекта класса ReportWithBarCode.
        /// </summary>
        public List<Data.Report> Reports
        {
            get
            {
                return reports;
            }
            set
            {
                reports = value;
            }
        }

        /// <summary>
        /// файлы шаблона (Page1.xsd, например в ассоциативнм массиве имя файла к содержимому файла)
        /// </summary>
        public Dictionary<string, byte[]> Resources
        {
            get
            {
                return resources;
            }
            set
            {
                resources = value;
            }
        }

        /// <summary>
        /// Описание поля содержащего фискальный код
        /// </summary>
        public Data.Field FiscalCode
        {
            get
            {
                return fiscalCode;
            }
            set
            {
                fiscalCode = value;
            }
        }
        /// <summary>
        /// Описание поля содержащего фискальный период
        /// </summary>
        public Data.Field FiscalPeriod
        {
            get
            {
                return fiscalPeriod;
            }
            set
            {
                fiscalPeriod = value;
            }
        }
        /// <summary>
        /// Описание поля содержащего фискальную контрольную сумму
        /// </summary>
        public Data.Field FiscalChecksum
        {
            get
            {
                return fiscalChecksum;
            }
            set
            {
                fiscalChecksum = value;
            }
        }

        private string informixMainTable = null;
        public string InformixMainTable
        {
            get { return informixMainTable; }
            set { informixMainTable = value; }
        }

        /// <summary>
        /// The initializer runs only for new objects; BinaryFormatter runs no constructors or
        /// initializers, so a deserialized template gets this list from the stream.
        /// </summary>
        private List<InformixBinderRow> specilaBinds = new List<InformixBinderRow>();
        public List<InformixBinderRow> SpecilaBinds
        {
            get { return specilaBinds; }
            set { specilaBinds = value; }
        }
        
        
        /// <summary>
        /// Создает объект класса Template и записывает в поле Config объект класса DataConfiguration. Кроме того к списку
        /// также добавлен Report.
        /// </summary>
        public Template()
        {
            // Every new template starts with one report named Report, an empty configuration and
            // an empty resource map, so Reports is not empty unless a caller replaces or clears
            // it.
            dataConfig = new Data.DataConfiguration();
            reports = new List<Data.Report>();
            reports.Add(new Data.Report("Report"));
            Resources = new Dictionary<string, byte[]>();
        }

        /// <summary>
        /// Создает объект класса Template (переданный бинарный массив не используется)
        /// </summary>
        public Template(byte[] TemplateData)
            : this()
        {
        }

        /// <summary>
        /// Создает DataSet, который подгатавливает все необходимые таблицы исходя из описания данных используемых в шаблоне
        /// </summary>
        public DataSet GenerateDataSetSchema()
        {
            // The master table is named Fields and is added first, which is why Document reads
            // Tables[0] as the master table; each configured table follows under its own name.
            System.Data.DataSet dataSet = new DataSet();

            DataTable tableMaster = dataSet.Tables.Add("Fields");
            AddFieldsToTable(this.DataConfig.Fields, tableMaster, true);

            foreach (Data.Table table in this.DataConfig.Tables)
            {
                // DataSet rejects duplicate table names, so a configured table may not be called
                // Fields or share its name with another table.
                DataTable newTable = dataSet.Tables.Add(table.Name);
                AddFieldsToTable(table.TableFields, newTable, false);

                // добавляем в контейнер данных
                DataRelation relation = dataSet.Relations.Add(tableMaster.Columns["ID"], newTable.Columns["ParentID"]);
                // Each child row's ParentID points at a master ID, and the relation takes the
                // child table's name. Adding the relation this way also adds, by default, a unique
                // constraint on ID and a foreign key on ParentID.
                relation.RelationName = newTable.TableName;

            }

            return dataSet;

        }

        private void AddFieldsToTable(List<Data.Field> Fields, DataTable Table, bool IsMasterTable)
        {
            if (IsMasterTable)
            {
                // The master key is auto-numbered from 1 in steps of 1, so the first row gets 1
                // and the next 2. BarcodeData holds the binary payload that ReportWithBarCode
                // reads from row 0.
                DataColumn IdColumn = Table.Columns.Add("ID");
                IdColumn.DataType = typeof(int);
                IdColumn.AutoIncrement = true;
                IdColumn.AutoIncrementSeed = 1;
                IdColumn.AutoIncrementStep = 1;

                Table.Columns.Add("BarcodeData").DataType = typeof(byte[]);
            }
            else
            {
                // Child tables get only the link column; their rows carry no key of their own.
                Table.Columns.Add("ParentID").DataType = typeof(int);
            }

            // добавили поля
            foreach (Data.Field field in Fields)
            {
                // Columns.Add() creates the column under a generated name; the real field name and
                // caption are set after the switch.
                DataColumn addition = Table.Columns.Add();

                switch (field.Type)
                {
                    case Data.FieldType.Date:
                        addition.DataType = typeof(DateTime);
                        // Unspecified mode keeps dates free of time-zone conversion when they are
                        // stored and written.
                        addition.DateTimeMode = DataSetDateTime.Unspecified;
                        break;
                    case Data.FieldType.Number:
                    case Data.FieldType.Money:
                        addition.DataType = typeof(double);
                        break;
                    case Data.FieldType.Calculated:
                        // A calculated column gets an expression but keeps the default string
                        // type. If setting the expression throws, the error is shown in a message
                        // box and the expression is cleared, leaving an ordinary column so the
                        // rest of the schema still builds.
                        try
                        {
                            addition.Expression = field.CalculateFormula;
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(String.Format("Выражение '{0}' для вычисляемого поля содержит ошибки.\r\n" +
                                "Ошибка:{1}\r\n" +
                                "Выражение было отброшено.", field.CalculateFormula, ex.Message)
                                , "Вычисляемое поле");
                            addition.Expression = String.Empty;
                        }
                        break;
                    case Data.FieldType.Flag:
                        addition.DataType = typeof(bool);
                        break;
                    case Data.FieldType.List:
                        addition.DataType = typeof(string);
                        // добавим наименование из списка
                        DataColumn displayColumn = Table.Columns.Add();
                        displayColumn.ColumnName = field.Name + "_display";
                        displayColumn.DataType = typeof(string);
                        break;
                    case Data.FieldType.Text:
                    default:
                        addition.DataType = typeof(string);
                        break;
                }
                // Field names must be unique within a table and must differ from ID, BarcodeData,
                // ParentID and any _display name, or setting ColumnName throws.
                addition.ColumnName = field.Name;
                addition.Caption = field.Title;
            }
        }

        public byte[] Serialize()
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();

            // The whole object graph is written, including fields of a derived Document except its
            // NonSerialized DataSet, and is then gzipped; Document.Deserialize reverses both
            // steps.
            bf.Serialize(ms, this);


            return Zip.Compress(ms).GetBuffer();
        }

        private string GetFieldTemplate(Data.Field field)
        {
            // Builds the markup without classifier options.
            return GetFieldTemplate(field, null);
        }

        private string GetFieldTemplate(Data.Field field, RetrieveClassifierDataEventHandler ClassifierDataEventHandler)
        {
            string template;
            switch (field.Type)
            {
                case Data.FieldType.Date:
                    // Each field type reads its own snippet file from the path given by
                    // ResourceAccess.FilePath, once per field on every call, with Text as the
                    // fallback.
                    template = File.ReadAllText(ResourceAccess.FilePath("templates.Date.template"));
                    break;
                case Data.FieldType.Number:
                    template = File.ReadAllText(ResourceAccess.FilePath("templates.Numeric.template"));
                    break;
                case Data.FieldType.Money:
                    template = File.ReadAllText(ResourceAccess.FilePath("templates.Money.template"));
                    break;
                case Data.FieldType.Flag:
                    template = File.ReadAllText(ResourceAccess.FilePath("templates.Flag.template"));
                    break;
                case Data.FieldType.List:
                    template = File.ReadAllText(ResourceAccess.FilePath("templates.List.template"));
                    if (ClassifierDataEventHandler != null)
                    {
                        // The handler maps the field's classifier id, narrowed to short, to pairs
                        // of code and caption, and each pair becomes an option whose value is the
                        // code. For example, the pair 1 and Yes gives an option with value 1 and
                        // text Yes.
                        Dictionary<string, string> classifierData = ClassifierDataEventHandler((short)field.LinkedClassifierId);
                        string options = "";
                        string tplOption = "<option value=\"{0}\">{1}</option>";
                        foreach (string cl in classifierData.Keys)
                        {
                            options += String.Format(tplOption, cl, classifierData[cl]) + "\r\n  ";
                        }
                        template = template.Replace("{options}", options);
                    }
                    break;
                case Data.FieldType.Text:
                default:
                    template = File.ReadAllText(ResourceAccess.FilePath("templates.Text.template"));
                    break;
            }

            // Snippet placeholders are filled in a fixed order: {name} first, then the mask script
            // is appended, then {display} or {readonly}, then {maxlength}, and {value} last.
            string buffer = template.Replace("{name}", field.Name);

            if (!String.IsNullOrEmpty(field.Mask))
            {
                string maskfmt = @"<script type=""text/javascript"">
                    $(""[@name^='{name}']"").mask(""{mask}"");
                </script>";
                // The mask script is added after {name} was already replaced, so its own {name} is
                // replaced separately here.
                buffer += maskfmt.Replace("{mask}", field.Mask).Replace("{name}", field.Name);
            }

            if (field.Type == Data.FieldType.Date)
            {
                // Dates fill {display}, with display:none when read-only; every other type fills
                // {readonly}, with the readonly attribute when read-only.
                buffer = buffer.Replace("{display}", field.Readonly ? "display:none" : "");
            }
            else
                buffer = buffer.Replace("{readonly}", field.Readonly ? "readonly=\"readonly\"" : "");

            // Only text fields get a maxlength attribute, and only when MaxLenght is above 0; with
            // MaxLenght 20 the placeholder becomes maxlength="20".
            if (field.Type == Data.FieldType.Text)
                buffer = buffer.Replace("{maxlength}", field.MaxLenght > 0 ? "maxlength=\"" + field.MaxLenght.ToString() + "\"" : "");

            // DefaultValue becomes the initial value; GenerateScriptForLoadData later overwrites
            // it from stored data.
            buffer = buffer.Replace("{value}", field.DefaultValue);

            return buffer;
        }

        public string BuildHtmlForm()
        {
            // Without a handler, list fields get no classifier options.
            return this.BuildHtmlForm(null);
        }

        public string BuildHtmlForm(RetrieveClassifierDataEventHandler ClassifierDataEventHandler)
        {
            StringBuilder builder = new StringBuilder();
            // Single-value fields go into a two-column table of caption and input; calculated
            // fields get no input here, and Document's fill script skips them too.
            if (DataConfig.Fields.Count > 0)
            {
                builder.Append("<table style=\"width: 100%; border: solid 0px #000000\" cellpadding=\"2\" cellspacing=\"2\">");
                foreach (Data.Field field in DataConfig.Fields)
                {
                    if (field.Type == Data.FieldType.Calculated) continue;

                    builder.AppendFormat("<tr><td>{0}</td><td style=\"width: 100%\">{1}</td></tr>",
                        field.ToString(), GetFieldTemplate(field, ClassifierDataEventHandler));
                }
                builder.Append("</table>");
            }

            foreach (Data.Table table in DataConfig.Tables)
            {
                if (table.TableFields.Count > 0)
                {
                    // Each row table gets a + button that calls AddNewRow with the table name,
                    // which is also the id of its tbody; GenerateScriptForLoadData passes the same
                    // name in its AddNewRow calls.
                    builder.AppendFormat("<br/><input name=\"button\" type=\"button\" value=\"+\" onclick=\"AddNewRow('{0}')\">", table.Name);
                    builder.AppendFormat("<table border=\"1\" style=\"width: 100%\" cellpadding=\"2\" cellspacing=\"0\">");

                    StringBuilder rowBuilder = new StringBuilder();
                    StringBuilder rowElementsBuilder = new StringBuilder();

                    foreach (Data.Field field in table.TableFields)
                    {
                        if (field.Type == Data.FieldType.Calculated) continue;

                        rowBuilder.AppendFormat("<td>{0}</td>", field.ToString());
                        rowElementsBuilder.AppendFormat("<td>{0}</td>", GetFieldTemplate(field, ClassifierDataEventHandler));
                    }

                    rowBuilder.Append("<td width=\"10px\"></td>");
                    rowElementsBuilder.Append("<td><input type=\"button\" value=\"x\" onclick=\"javascript:DeleletRow(this)\" /></td>");

                    builder.AppendFormat("<tr>{0}</tr><tbody id=\"{1}\">", rowBuilder.ToString(), table.Name);

                    // The hidden row named template holds one input per non-calculated field, plus
                    // a delete button, in the same order as the header cells.
                    builder.AppendFormat("<tr name=\"template\" style=\"display: none\">{0}</tr>", rowElementsBuilder.ToString());

                    builder.Append("</tbody></table>");
                }

            }

            // Default onLoad and validate functions end the form; GenerateScriptForLoadData always
            // ends with a call to onLoad, which this stub defines.
            builder.Append(@"<script>
function onLoad() {
}

function validate() {
	return true;
}
</script>");

            return builder.ToString();
        }

        /// <summary>
        /// Записывает ресурсы из Resources в каталог
        /// </summary>
        /// <param name="ToPath">путь в котором записаны ресурсы</param>
        public void UploadTemplateResources(string ToPath)
        {
            foreach (string key in this.Resources.Keys)
            {
                // Each resource is written to ToPath and its key joined by a backslash;
                // FileMode.Create overwrites any existing file of that name.
                FileStream fs = new FileStream(ToPath + @"\" + key, FileMode.Create);
                fs.Write(this.Resources[key], 0, this.Resources[key].Length);
                fs.Flush();
                fs.Close();
                fs.Dispose();

            }
        }

        /// <summary>
        /// Supplies code-to-caption pairs for a classifier id, used to fill list options.
        /// </summary>
        public delegate Dictionary<string, string> RetrieveClassifierDataEventHandler(short ClassifierId);
    }
}
