/*
 * Extracts the assembly's embedded resources to a folder on disk and builds an HTML page from an
 * embedded template. Path names a folder under TEMP that is chosen on first read and then reused.
 * UploadResources writes each resource into a given folder as a file. FilePath joins a name onto
 * Path, and Dispose deletes the folder and everything in it.
 */
using System;
using System.IO;
using System.Reflection;

namespace BELRETOR.Resources
{
	public class ResourceAccess
	{
		protected static string BaseName = "belretor.resources.res";
		protected static string path = string.Empty;

		public static string Path
		{
			get
			{
				if (String.IsNullOrEmpty(path))
					path = System.Environment.GetEnvironmentVariable("TEMP") + "\\" + Guid.NewGuid().ToString();

				return path;
			}
		}

		public static void UploadResources(string ToPath)
		{
			Directory.CreateDirectory(ToPath);
			var names = Assembly.GetExecutingAssembly().GetManifestResourceNames();
			foreach(var name in names)
			{
				// Strips BaseName and its dot, so "belretor.resources.res.a.js" becomes "a.js". A
				// resource name not longer than BaseName makes Substring throw.
				var path = ToPath + "\\" + name.Substring(BaseName.Length + 1);
				// Passes false because manifest resource names already carry their full prefix.
				Stream str = ResourceReader.ReadStream(name, false);
				str.Seek(0, SeekOrigin.Begin);
				
				Byte[] buffer = new Byte[str.Length];
				str.Read(buffer, 0, (int) str.Length);

				FileStream fs = new FileStream(path, FileMode.Create);
				fs.Write(buffer, 0, buffer.Length);
				fs.Flush();
				fs.Close();
				fs.Dispose();
			}
		}

		public static string FilePath(string FileName)
		{
			return Path + "\\" + FileName;
		}

		public static void Dispose()
		{
			try
			{
				// Reads the field rather than the property, so it never picks a new folder; any
				// failure here is swallowed.
				Directory.Delete(path, true);
			}
			catch { }
		}

		public static string TemplateHtml
		{
			get
			{
				string script_tag = "<addscript src=\"";
				int script_tag_position;
				string html = ResourceReader.ReadText("res.templates.default.htm");

				// Example: for `<addscript src="x.js">`, tail becomes "x.js" and '>' sits 5
				// characters into the remainder, so 16 + 5 + 1 = 22 characters, the whole tag, are
				// replaced by the text of resource "res.x.js". The loop repeats until no tag is
				// left.
				while ((script_tag_position = html.IndexOf(script_tag)) != -1)
				{
					string tail = html.Substring(script_tag_position + script_tag.Length);
					int pretag_length = tail.IndexOf('>');
					tail = tail.Substring(0, tail.IndexOf('"'));
					string replacable_tag = html.Substring(script_tag_position, script_tag.Length + pretag_length + 1);
					html = html.Replace(replacable_tag, ResourceReader.ReadText("res." + tail));
				}
				return html;
			}
		}
	}
}
