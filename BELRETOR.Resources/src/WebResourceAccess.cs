/*
 * The static constructor copies the embedded resources into the web application's Files folder, so
 * they are on disk before any member of this class is first used.
 */
using System;
using System.IO;
using System.Web;

namespace BELRETOR.Resources
{
	public class WebResourceAccess
	{
		protected static string BaseName = "belretor.resources.res";
		protected static string path = string.Empty;

        protected static string relativePath = "Files";
        public static string Path
		{
			get
			{
                if (String.IsNullOrEmpty(path))
                    path = HttpContext.Current.Server.MapPath(relativePath);
				return path;
			}
		}

		static WebResourceAccess()
		{
			ResourceAccess.UploadResources(Path);
		}

		public static string FilePath(string FileName)
		{
			return Path + "\\" + FileName;
		}

        public static string RelativePath
        {
            get { return relativePath; }
        }
	}
}
