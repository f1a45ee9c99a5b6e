using System.IO;
using System.Text;

namespace BELRETOR.DataMatrix
{
    /// <summary>
    /// Контрольная сумма CRC-32 (полином 0xEDB88320)
    /// </summary>
    public static class Crc32
    {
        private static readonly uint[] table = CreateTable();

        private static uint[] CreateTable()
        {
            uint[] result = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                result[n] = c;
            }
            return result;
        }

        /// <summary>
        /// CRC-32 байтов потока от текущей позиции до конца
        /// </summary>
        public static uint GetStreamCRC32(Stream stream)
        {
            uint crc = 0xFFFFFFFF;
            int b;
            while ((b = stream.ReadByte()) != -1)
                crc = table[(crc ^ (uint)b) & 0xFF] ^ (crc >> 8);
            return ~crc;
        }

        /// <summary>
        /// CRC-32 строки в кодировке UTF-8
        /// </summary>
        public static uint GetStringCRC32(string text)
        {
            return GetStreamCRC32(new MemoryStream(Encoding.UTF8.GetBytes(text)));
        }
    }
}
