/*
 * Binds a template to the data entered for it and turns that data into three outputs: a binary
 * barcode payload, a printable report and a browser script that refills the HTML form.
 * Deserialize, and Clone through it, attach a fresh DataSet built by GenerateDataSetSchema from
 * the template's field description, because the entered data itself is never part of the
 * serialized bytes. The payload, the report and the script all read that same DataSet, so it must
 * be assigned and filled before any of them is called. Table 0 is the master table of single-value
 * fields, and the other tables hold the repeating rows, one table per configured table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using DevExpress.XtraReports.UI;
using System.Reflection;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraPrinting;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data;
using BELRETOR.DataMatrix;

namespace BELRETOR.Forms
{
    /// <summary>
    /// Класс представляет сам документ с и содержит данные непосредственно
    /// </summary>
    [Serializable()]
    public abstract class Document: Template, ICloneable
    {
        /// <summary>
        /// Set by Deserialize or by a caller and null until then; every method below reads it
        /// directly, so it must be assigned before they run.
        /// </summary>
        [NonSerialized()]
        private DataSet documentData = null;
        /// <summary>
        /// Документ, содержащий данные
        /// </summary>
        public DataSet DocumentData
        {
            get { return documentData; }
            set { documentData = value; }
        }

        /// <summary>
        /// Создает объект
        /// </summary>
        public Document()
            : base()
        {
        }


        /// <summary>
        /// Создает Barcodedata по документу без сжатия.
        /// </summary>
        /// <returns>Массив byte[] barcodedata</returns>
        public byte[] GenerateBarCodeData()
        {
            // создадим класс для заполнения данных баркода
            DocumentData dd = new DocumentData();
            
            // сериализуем XML базу по документу
            MemoryStream xmlStream = new MemoryStream();
            // Here DocumentData is the property, not the barcode type used for dd. IgnoreSchema
            // writes only the rows, without column types, and leaves xmlStream at its end, which
            // Zip.Compress handles by rewinding the stream itself.
            DocumentData.WriteXml(xmlStream, XmlWriteMode.IgnoreSchema);

            // поместим ее в архив
            MemoryStream compressedXml = Zip.Compress(xmlStream);
            // Zip.Compress returns its stream already at position 0, so one Read of Length bytes
            // copies the whole gzip output.
            byte[] compressdXmlBytes = new byte[compressedXml.Length];
            compressedXml.Read(compressdXmlBytes, 0, (int)compressedXml.Length);
            dd.CompressedXmlData = compressdXmlBytes;

            // TaxId and Version are not serialized with the template, so they must have been set
            // on this instance or the payload carries null and 0.
            dd.TaxId = this.TaxId;
            dd.Version = this.Version;

            // сериализуем к производству
            MemoryStream barStream = new MemoryStream();
            BinaryFormatter bfBar = new BinaryFormatter();
            // The wrapper holding the gzipped XML, TaxId and Version is binary-formatted but not
            // compressed again; only the XML inside is gzipped.
            bfBar.Serialize(barStream, dd);

            byte[] result = new byte[barStream.Length];

            // Serialize leaves the stream at its end; rewinding lets the following Read copy the
            // bytes instead of reading nothing.
            barStream.Seek(0, SeekOrigin.Begin);
            barStream.Read(result, 0, (int)barStream.Length);
            return result;
        }
        

        /// <summary>
        /// Строит готовый к печати xtrareport из шаблонов загруженных из данных и заполняет их данные из присутствующих.
        /// </summary>
        public XtraReport BuildReport()
        {
            Type errorType = typeof(DataMatrix.DataMatrix);
            ReportWithBarCode retVal = null;

            // Reached only when Reports was emptied after construction, since the Template
            // constructor always adds one report; the single DetailBand gives the empty report a
            // band to render.
            if (this.Reports.Count == 0)
            {
                retVal = new ReportWithBarCode();
               
                // добавляем пустую панельку по которое работает ниже код
                retVal.Bands.Add(new DetailBand());
                // Возвращаем пустой отчет
                return retVal;
            }

            List<ReportWithBarCode> reportsList = new List<ReportWithBarCode>();

            // Each stored layout becomes its own report, and all of them are bound to the same
            // DataSet with the master table as DataMember.
            foreach (Data.Report report in this.Reports)
            {
                ReportWithBarCode curReport = new ReportWithBarCode();                  

                curReport.LoadLayout(report.ReportStream);
                curReport.DataSource = this.DocumentData;
                curReport.DataMember = this.DocumentData.Tables[0].TableName;
                reportsList.Add(curReport);                
            }

            // Создаем документ последнего отчета
            reportsList[reportsList.Count - 1].CreateDocument();


            // Создаем все последовательно
            for(int i = reportsList.Count - 1; i >= 0; i--)
            {
                // The loop walks backwards so each report absorbs the pages of the one after it,
                // which already hold the pages of all later reports. For three reports: report 2
                // is created before the loop; at i = 2 report 1 is created and gets report 2's
                // pages; at i = 1 report 0 is created and gets report 1's pages, which include
                // report 2's; at i = 0 report 0, now holding every page in order, becomes the
                // result.
                ReportWithBarCode currentReport = reportsList[i];

                // если это последний то просто заполняем
                if (i == 0)
                {
                    retVal = currentReport;
                }
                else
                {
                    
                    // создаем предыдущий отчет и вписываем в него число страниц полученных в результат заполнения следующего
                    // отчета
                    ReportWithBarCode previousReport = reportsList[i - 1];                    
                    // The previous report's own pages are generated first so the appended pages
                    // follow them.
                    previousReport.CreateDocument();                   
                    previousReport.Pages.AddRange(currentReport.Pages);

                    // переходим на предыдущий отчет и повторяем действие выполненное для текущего отчета                      
                }
            }

            // Numbers the merged pages as one run instead of restarting for each source report.
            retVal.PrintingSystem.ContinuousPageNumbering = true;
            return retVal;            

        }

        /// <summary>
        /// Функция для десериализации шаблона из массива байтов "data" в объект класса "type"
        /// </summary>
        /// <param name="data">массив байтов</param>
        /// <param name="type">тип к которому необходимо привести десериализованный объект</param>
        public static Template Deserialize(byte[] data, Type type)
        {
            // Reverses Template.Serialize: the bytes are gunzipped first, then read by a
            // BinaryFormatter whose binder is built from the requested type.
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new DeserializationBinder(type);
            MemoryStream ms = Zip.Decompress(new MemoryStream(data));
            Template template = bf.Deserialize(ms) as Template;
            // The result is treated as a Document; the schema DataSet takes the place of the field
            // that serialization skipped, so the returned object has tables and columns but no
            // rows.
            Document doc = (template as Document);
            doc.DocumentData = template.GenerateDataSetSchema();
            return template;

        }



        #region ICloneable Members

        public object Clone()
        {
            byte[] cloned = this.Serialize();
            // A deep copy made by a serialize and deserialize round trip: reports, configuration
            // and resources are copied, but the entered data and the non-serialized name and
            // version fields are not, so the clone has an empty DataSet and null or zero in those
            // fields.
            return Document.Deserialize(cloned, this.GetType());
        }

        #endregion

        /// <summary>
        /// Генерирует и заполняет данные входной формы на html по данным из объекта DataSet с данными
        /// </summary>
        /// <returns>Скриптовую строку для выполнения в контексте браузера</returns>
        public string GenerateScriptForLoadData()
        {
            // The script calls browser functions by name; of these, only onLoad gets a default
            // definition in this code, from BuildHtmlForm.
            StringBuilder builder = new StringBuilder();

            // фиксированная таблица (не многострочная)
            if (this.DocumentData.Tables[0].Rows.Count > 0)
            {
                // заполняем поля
                foreach (Data.Field field in this.DataConfig.Fields)
                {
                    // Config fields with no matching column are skipped; only the first master row
                    // is read, and any further master rows are ignored.
                    if (!DocumentData.Tables[0].Columns.Contains(field.Name)) continue;

                    // обработка флагов
                    if (field.Type == Data.FieldType.Flag)
                    {
                        // A flag fills two inputs: the checkbox named with the _check suffix is
                        // ticked only when the value is true, and the plain input always gets
                        // 'true' or 'false', so null and false both give 'false'.
                        bool? val = field.CastObjectToType(DocumentData.Tables[0].Rows[0][field.Name]) as bool?;
                        if (val != null && val.Value) builder.AppendFormat("SetCheckBoxState('{0}');\r\n", field.Name+"_check");
                        builder.AppendFormat("SetInputTextValue('{0}', '{1}');\r\n", field.Name, val != null && val.Value ? "true" : "false");
                        continue;
                    }

                    string value = field.CastObjectToString(DocumentData.Tables[0].Rows[0][field.Name]);
                    // An empty read-only field is left out so its input keeps whatever the form
                    // already shows; an empty editable field is still sent, which clears its
                    // input.
                    if (String.IsNullOrEmpty(value) && field.Readonly == true)
                    {
                        continue;
                    }

                    // Backslashes are doubled before quotes are escaped, since the other order
                    // would double the backslash just added for a quote. The text a'b\c becomes
                    // a\'b\\c, which the script reads back as the original.
                    builder.AppendFormat("SetInputTextValue('{0}', '{1}');\r\n", field.Name, value.Replace("\\", "\\\\").Replace("'", "\\'"));
                }
            }

            // Добавляем инициализацию визуализации и подсчет
            builder.Append("Initialize(true);\r\n");

            //Обработка события перед загрузкой
            builder.Append("try { onBeforeLoad(); } catch(e) { } \r\n");

            // заполняем строчные элементы
            foreach (Data.Table table in this.DataConfig.Tables)
            {
                // для пустых таблиц добавляем 1 пустую строку
                if (DocumentData.Tables[table.Name].Rows.Count == 0) builder.AppendFormat("AddNewRow('{0}');\r\n", table.Name);

                // An empty table gets the single blank row added above; otherwise each stored row
                // gets its own AddNewRow, and the returned newrow scopes the control lookups that
                // follow.
                foreach (DataRow row in DocumentData.Tables[table.Name].Rows)
                {
                    builder.AppendFormat("var newrow = AddNewRow('{0}');\r\n", table.Name);
                    foreach (Data.Field field in table.TableFields)
                    {
                        if (!DocumentData.Tables[table.Name].Columns.Contains(field.Name)) continue;

                        // BuildHtmlForm creates no control for calculated fields, and their values
                        // come from the column expression, so there is nothing to fill.
                        if (field.Type == Data.FieldType.Calculated) continue;

                        // обработка флагов
                        if (field.Type == Data.FieldType.Flag)
                        {
                            bool? val = field.CastObjectToType(row[field.Name]) as bool?;
                            // Both values are fixed literals, so no escaping is needed; the
                            // checkbox property gets the string 'checked' or the empty string, and
                            // the hidden input gets 'true' or 'false'.
                            builder.AppendFormat("var ctrl = FindRowInputByName(newrow, '{0}');"+
                                    "ctrl.checked = '{3}';"+
                                    "var ctrl = FindRowInputByName(newrow, '{1}');"+
                                    "ctrl.value = '{2}';",
                                field.Name + "_check", field.Name, val != null && val.Value ? "true" : "false",
                                val != null && val.Value?"checked":"");
                            continue;
                        }

                        // обработка списков
                        if (field.Type == Data.FieldType.List)
                        {
                            // The list value is set only when the row contains a list control of
                            // that name, and the stored code is escaped the same way as text.
                            builder.AppendFormat(
                                "var ctrl = FindRowListByName(newrow, '{0}');\r\n" +
                                " if (ctrl) " +
                                "setListValue(null, ctrl, '{1}');\r\n", field.Name, field.CastObjectToString(row[field.Name]).Replace("\\", "\\\\").Replace("'", "\\'"));
                            continue;
                        }

                        string value = field.CastObjectToString(row[field.Name]);
                        // Text is cut to MaxLenght before escaping, so the limit counts original
                        // characters: MaxLenght 5 turns abcdefg into abcde, and backslashes added
                        // by escaping do not count against it.
                        if (field.Type == Data.FieldType.Text && field.MaxLenght > 0
                            && value.Length > field.MaxLenght)
                            value = value.Substring(0, field.MaxLenght);

                        builder.AppendFormat(
                            "var ctrl = FindRowInputByName(newrow, '{0}');\r\n" +
                            " if (ctrl) " +
                            "ctrl.value = '{1}';\r\n", field.Name, value.Replace("\\", "\\\\").Replace("'","\\'"));
                    }
                }
            }

            builder.Append("onLoad();\r\n");
            // The result is a complete script element; onLoad runs last, after every fixed field
            // and row has been filled.
            return String.Format("<script language=\"javascript\">{0}</script>", builder.ToString());
        }
    }
}
