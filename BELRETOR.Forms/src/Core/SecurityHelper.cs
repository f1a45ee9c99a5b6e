using System.Security.Cryptography;
using System.Text;

namespace BELRETOR.Core
{
    public static class SecurityHelper
    {
        /// <summary>
        /// The MD5 hash of the text's UTF-8 bytes, as 32 lowercase hex digits.
        /// </summary>
        public static string GetMD5hash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                var hash = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                    hash.Append(b.ToString("x2"));
                return hash.ToString();
            }
        }
    }
}
