/*
 * Gzip compression over in-memory streams, plus byte and text helpers used to pack and unpack a
 * document's XML for barcodes. Compress and Decompress both return a MemoryStream rewound to
 * position 0 and leave the stream passed in open, so callers can read the result at once. The
 * Library helpers convert integers to four big-endian bytes and back, and take a CRC-32. They also
 * reverse the barcode split by joining base64 pieces, decoding them and gunzipping the XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using BELRETOR.DataMatrix;

namespace BELRETOR.Forms
{
    /// <summary>
    /// Класс предназначен для сжатия данных используя GZip
    /// </summary>
    public static class Zip
    {
        /// <summary>
        /// Chunk size for reading decompressed output; it bounds only each Read call, not the total
        /// size.
        /// </summary>
        private static readonly int BLOB_SIZE = 4096;

        /// <summary>
        /// Функция предназначена для сжатия данных с использованием дополнительного класса GZipStream        
        /// </summary>
        public static MemoryStream Compress(Stream InData)
        {
            
            MemoryStream memoryStream = new MemoryStream();
            // leaveOpen is true so closing the gzip stream, which writes its final block and
            // trailer, does not close memoryStream.
            GZipStream zipStream = new GZipStream(memoryStream, CompressionMode.Compress, true);
            byte[] bufferData = new byte[InData.Length];
            // The whole input is copied from its start whatever its current position, so a stream
            // just written to, as in GenerateBarCodeData, needs no rewind by the caller.
            InData.Position = 0;
            InData.Read(bufferData, 0, bufferData.Length);
            zipStream.Write(bufferData, 0, bufferData.Length);
            zipStream.Flush();
            zipStream.Close();
            memoryStream.Position = 0;
            return memoryStream;
        }

        /// <summary>
        /// Распаковывает сжатый xml, поставляет его в поток
        /// </summary>
        /// <param name="InData">Сжатый XML</param>
        /// <returns>Не сжатый XML</returns>
        public static MemoryStream Decompress(Stream InData)            
        {

            // Null input gives null; InData is rewound first, so the data is always read from its
            // start.
            if (InData == null) return null;
            InData.Position = 0;
            GZipStream zipStream = new GZipStream(InData, CompressionMode.Decompress, true);

            MemoryStream outputStream = new MemoryStream();
           // результат выходного потока

            byte[] buffer = new byte[BLOB_SIZE];
            // буфферный массив

            while (true)
            {

                // The decompressed size is not known ahead, so output is copied in chunks until
                // Read returns 0 at the end of the gzip data.
                int read = zipStream.Read(buffer, 0, BLOB_SIZE);
                // получаем байт из входного сжатого потока

                if (read > 0) 
                    outputStream.Write(buffer, 0, read);
                // записываем байты в выходной поток, до тех пор, пока не достигнем конца входного потока
                else 
                    break;
            }

            zipStream.Close();
            outputStream.Position = 0;
            // возвращаем итоговый xml

            return outputStream;
        }
    }

    /// <summary>
    /// Содержит полезные библиотечные функции
    /// </summary>
    public static class Library
    {
        /// <summary>
        /// Возвращает байты с обратным порядким для метода конвертации из Int32
        /// </summary>
        /// <param name="Value">Значение</param>
        /// <returns>Полученные данные</returns>
        public static byte[] Int32ToByteArray(int Value)
        {
            byte[] value = new byte[4];

            for (int pos = 0; pos < 4; pos++)
            {
                // The most significant byte comes first: 258 gives 0, 0, 1, 2, and -1 gives four
                // bytes of 255.
                int shift = (3 - pos) * 8;
                value[pos] = (byte)((Value >> shift) & 0xFF);
            }

            return value;
        }

        /// <summary>
        /// Возвращает Int32 из массиваы байт преобразованных методом Int32ToByteArray упакованных по обратному порядку
        /// </summary>
        /// <param name="Bytes">байты</param>
        /// <returns>рассихифрованное число</returns>
        public static int Int32FromByteArray(byte[] Bytes)
        {
            int value = 0;

            for (int pos = 0; pos < 4; pos++)
            {
                int shift = (3 - pos) * 8;
                // Rebuilds the value from the first four bytes, most significant first; the top
                // byte shifted by 24 restores the sign, so four bytes of 255 give -1. Extra bytes
                // are ignored, and an array shorter than four throws.
                value |= (Bytes[pos] << shift);
            }

            return value;
        }

        /// <summary>
        /// Возвращает контрольную сумму CRC-32 переданного массива байт
        /// </summary>
        public static int CRC32ByByteArray(byte[] Array)
        {
            MemoryStream ms = new MemoryStream(Array);
            ms.Seek(0, SeekOrigin.Begin);

            return (int)Crc32.GetStreamCRC32(ms);
        }

        /// <summary>
        /// Восстанавливает сжатый XML из списка блоков
        /// </summary>
        /// <param name="BlocksList">список блоков</param>
        /// <returns>Вернет сжатый XML</returns>
        public static byte[] RetrieveCompressedXmlDataFromBlocksList(DataBlock[] BlocksList)
        {
            string compressedXml = String.Empty;

            foreach (DataBlock block in BlocksList)
            {
                // Pieces are joined in array order, so the array must be sorted by piece number,
                // the order in which BeforeReportPrint cut them; FromBase64String throws
                // FormatException if the joined text is not valid base64.
                compressedXml += block.CompressedXmlDataPiece;
            }

            return Convert.FromBase64String(compressedXml);
        }

        /// <summary>
        /// Распаковывает XML из сжатого XML
        /// </summary>
        /// <param name="CompressedXmlData">сжатый XML</param>
        /// <returns>Вернет полноценный XML</returns>
        public static Stream DeserializeXmlData(byte[] CompressedXmlData)
        {
            MemoryStream compressedXmlStream = new MemoryStream(CompressedXmlData);
            MemoryStream data = Zip.Decompress(compressedXmlStream);
            // Decompress already rewinds its result, so this seek repeats that step.
            data.Seek(0, SeekOrigin.Begin);

            return data;
        }

        /// <summary>
        /// Возвращает SortedList индексированый по порядку сверху вниз не зависимо от кода воозвращаемый из перечисления
        /// </summary>
        /// <param name="EnumType">Тип перечисления</param>
        /// <returns>SortedList</returns>
        public static SortedList<object, string> EnumToSortedList(Type EnumType)
        {
            // Keys are the boxed enum values, so the list is sorted by their numeric values, not
            // by the order of declaration.
            SortedList<object, string> sortedList = new SortedList<object, string>();

            if (!EnumType.IsEnum)
                throw new Exception("EnumToList: " + EnumType.Name + " is not enum type");

            // GetFields returns the constants plus the instance field that holds an enum's value;
            // IsLiteral below keeps only the constants.
            System.Reflection.FieldInfo[] fields = EnumType.GetFields();

            foreach (System.Reflection.FieldInfo field in fields)
            {
                // A value given two names keeps the first of them.
                if (!field.IsLiteral || sortedList.ContainsKey(field.GetValue(null))) continue;

                sortedList.Add(field.GetValue(null), field.Name);
            }

            return sortedList;
        }
    }
}
