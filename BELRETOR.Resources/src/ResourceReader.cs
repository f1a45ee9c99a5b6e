/*
 * Opens embedded resources of the executing assembly by name, optionally putting the assembly name
 * and a dot in front, and reads them as UTF-8 text.
 */
using System.Text;
using System.IO;
using System.Reflection;

namespace BELRETOR.Resources
{
    public class ResourceReader
    {
        public static Stream ReadStream(string ResourceName, bool IncludeAsmName)
        {
            Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            string Namespace = asm.GetName().Name + ".";
            return asm.GetManifestResourceStream((IncludeAsmName ? Namespace : "") + ResourceName);
        }

        public static Stream ReadStream(string ResourceName)
        {
            return ReadStream(ResourceName, true);
        }
        public static string ReadText(string ResourceName)
        {
            Stream stream = ReadStream(ResourceName);
            // A missing resource gives an empty string instead of an exception.
            if (stream == null) return string.Empty;

            StreamReader reader = new StreamReader(stream, new UTF8Encoding());
            string text = reader.ReadToEnd();
            stream.Close();
            return text;
        }
    }
}
