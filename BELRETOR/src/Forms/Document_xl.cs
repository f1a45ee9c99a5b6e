/*
 * Adds to an Excel template a DataSet that holds the document's values. That DataSet is excluded
 * from serialization and is rebuilt from the template's schema on every deserialization. Cloning
 * reuses this by serializing and deserializing the whole object.
 */
using System;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace BELRETOR.Forms
{
    [Serializable]
    public class Document_xl : Template_xl, ICloneable
    {
        /// <summary>
        /// Not serialized, so Deserialize has to recreate it after loading.
        /// </summary>
        [NonSerialized]
        DataSet documentData = null;
        public DataSet DocumentData { get { return documentData; } set { documentData = value; } }

        public new static Template_xl Deserialize(byte[] data, Type type)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new DeserializationBinder(type);
            // The bytes are decompressed before binary deserialization, and the binder receives
            // the requested type.
            MemoryStream stream = Zip.Decompress(new MemoryStream(data));
            object doc = formatter.Deserialize(stream);

            Template_xl template = (doc as Template_xl);
            (template as Document_xl).DocumentData = template.GenerateDataSetSchema();
            return template;
        }

        /// <summary>
        /// Round-trips through serialization, so the copy shares no references with the source, and
        /// its DocumentData is regenerated rather than copied.
        /// </summary>
        public object Clone()
        {
            byte[] data = base.Serialize();
            return Deserialize(data, base.GetType());
        }
    }
}
