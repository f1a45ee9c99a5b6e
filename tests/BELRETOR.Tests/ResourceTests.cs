/*
 * Tests the embedded page resources. Unpacking them to a folder writes files that match the
 * embedded text. FilePath finds an unpacked file by its name. TemplateHtml replaces its addscript
 * placeholders with inline scripts.
 */
using System;
using System.IO;
using BELRETOR.Resources;
using Xunit;

namespace BELRETOR.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void UploadResourcesWritesThePageResources()
        {
            string folder = Path.Combine(Path.GetTempPath(), "res-" + Guid.NewGuid().ToString("N"));

            ResourceAccess.UploadResources(folder);

            // File names drop the "res." prefix that the embedded resource names carry.
            foreach (string name in new[] { "templates.default.htm", "scripts.form.js", "templates.Date.template", "templates.Numeric.template",
                "templates.Money.template", "templates.Flag.template", "templates.List.template", "templates.Text.template" })
                Assert.Equal(ResourceReader.ReadText("res." + name), File.ReadAllText(Path.Combine(folder, name)));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FilePathFindsAnUnpackedResource()
        {
            // Resources are unpacked first so FilePath has a file to find.
            SampleDocument.UnpackResources();

            Assert.Contains("{options}", File.ReadAllText(ResourceAccess.FilePath("templates.List.template")));
        }

        [Fact]
        public void TemplateHtmlHasTheScriptsInlined()
        {
            string html = ResourceAccess.TemplateHtml;

            // No addscript element remains, while the {content} and $PATH$ placeholders stay in
            // the HTML.
            Assert.DoesNotContain("<addscript", html);
            Assert.Contains("<script type=\"text/javascript\">", html);
            Assert.Contains("function AddNewRow(tableId)", html);
            Assert.Contains("{content}", html);
            Assert.Contains("$PATH$", html);
        }
    }
}
