using System.IO;
using System.Reflection;

namespace BELRETOR.Forms.Utility
{
    /// <summary>
    /// One running instance of the program: the first holds a lock on a file in the temp folder
    /// for as long as it runs (a lock on a file, unlike a named mutex, is seen by other processes under Mono too).
    /// </summary>
    public static class SingleApplication
    {
        private static FileStream lockFile;

        public static bool CanRun()
        {
            if (lockFile != null)
                return true;
            string path = Path.Combine(Path.GetTempPath(), Assembly.GetEntryAssembly().GetName().Name + ".lock");
            var stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try
            {
                stream.Lock(0, 1);
            }
            catch (IOException)
            {
                stream.Dispose();
                return false;
            }
            lockFile = stream;
            return true;
        }
    }
}
