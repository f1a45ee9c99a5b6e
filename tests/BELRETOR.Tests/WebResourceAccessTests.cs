/*
 * Checks that WebResourceAccess, running inside a real ASP.NET application, unpacks its resources
 * into a Files folder under the application root. The test builds a temporary web root holding
 * both assemblies in bin and a generic handler that writes RelativePath and the FilePath of one
 * resource. It then requests that handler through ApplicationHost, which runs it in a separate
 * application domain.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using Xunit;

namespace BELRETOR.Tests
{
    /// <summary>Runs a request in an ASP.NET application domain, as a web server hosts the application.</summary>
    public class WebApplicationHost : MarshalByRefObject
    {
        /// <summary>
        /// Runs in the hosted domain. SimpleWorkerRequest sends the response into the StringWriter,
        /// whose text is returned across the domain boundary.
        /// </summary>
        public string Request(string page)
        {
            StringWriter writer = new StringWriter();
            HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, "", writer));
            return writer.ToString();
        }
    }

    public class WebResourceAccessTests
    {
        [Fact]
        public void UnpacksResourcesUnderTheFilesFolderOfTheWebApplication()
        {
            string root = Path.Combine(Path.GetTempPath(), "webapp-" + Guid.NewGuid().ToString("N"));
            string bin = Path.Combine(root, "bin");
            Directory.CreateDirectory(bin);
            // ApplicationHost loads WebApplicationHost inside the new domain from the root's bin
            // folder, so its assembly must be copied there along with the one holding
            // WebResourceAccess.
            foreach (Type type in new[] { typeof(WebApplicationHost), typeof(BELRETOR.Resources.WebResourceAccess) })
                File.Copy(type.Assembly.Location, Path.Combine(bin, Path.GetFileName(type.Assembly.Location)));
            File.WriteAllText(Path.Combine(root, "Unpack.ashx"),
                "<%@ WebHandler Language=\"C#\" Class=\"Unpack\" %>\n" +
                "public class Unpack : System.Web.IHttpHandler {\n" +
                " public bool IsReusable { get { return false; } }\n" +
                " public void ProcessRequest(System.Web.HttpContext c) {\n" +
                "  c.Response.Write(BELRETOR.Resources.WebResourceAccess.RelativePath + \"|\" + BELRETOR.Resources.WebResourceAccess.FilePath(\"templates.default.htm\"));\n" +
                " } }\n");

            WebApplicationHost host = (WebApplicationHost)ApplicationHost.CreateApplicationHost(typeof(WebApplicationHost), "/", root);
            string[] answer = host.Request("Unpack.ashx").Split('|');

            Assert.Equal("Files", answer[0]);
            string unpacked = Path.Combine(root, "Files", "templates.default.htm");
            // The returned path has its backslashes turned into forward slashes before it is
            // compared with the expected path.
            Assert.Equal(unpacked, answer[1].Replace('\\', '/'));
            // The unpacked default template must contain the {content} placeholder.
            Assert.Contains("{content}", File.ReadAllText(unpacked));
        }
    }
}
