using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using BELRETOR.Forms.Localization;
using BELRETOR.Resources;
using BELRETOR.TaxPayer.GUI;
using DevExpress.XtraBars;
using UpdateService;
using Xunit;

namespace BELRETOR.Tests
{
    /// <summary>A serializable type that is none of the program's: Made tells whether an image of it was read back.</summary>
    [Serializable]
    internal class ForeignType
    {
        internal static bool Made;

        [OnDeserialized]
        private void Read(StreamingContext context)
        {
            Made = true;
        }
    }

    /// <summary>
    /// What the test classes share: a fresh database, the main window over the stand-in's templates,
    /// handlers and fields reached by name, modal windows answered from a timer, the stand-ins' processes.
    /// </summary>
    internal static class TestSupport
    {
        internal static readonly string Templates = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "templates.xml");
        private static readonly Lazy<TemplateCatalog> catalog = new Lazy<TemplateCatalog>(() => new TemplateCatalog(Templates));

        /// <summary>The update-service stand-in's templates file.</summary>
        internal static TemplateCatalog Catalog => catalog.Value;

        /// <summary>
        /// Writes a fresh database at path from the embedded reference and connects to it, as at first start,
        /// as the administrator. Gives back the default constants set.
        /// </summary>
        internal static int CreateDatabase(string path)
        {
            new DbMaster().CreateDataBase(path);
            FbDataLayer.CreateConnection(path);
            int setId;
            FbDataLayer.InsertAdminUser(out setId);
            Program.CurrentUser = FbDataLayer.LoginToSystem("Administrator", "1");
            return setId;
        }

        /// <summary>A new main window with the templates of the tax ids stored and in its menu.</summary>
        internal static MainForm OpenMainForm(params string[] taxIds)
        {
            Environment.SetEnvironmentVariable("MONO_BROWSER_ENGINE", "webkit");
            Program.Messages = new LocalizationHelper("ro");
            Updater.UploadTemplatesList(Catalog.Envelope(taxIds));
            ResourceAccess.UploadResources(ResourceAccess.Path);
            typeof(Program).GetField("pMainForm", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            MainForm main = Program.MainForm;
            main.InitializeTemplateList();
            return main;
        }

        /// <summary>Formulare > ... > the template's item.</summary>
        internal static void NewDocument(MainForm main, string taxId)
        {
            BarSubItem menu = Get<BarSubItem>(main, "mDocTemplates");
            Func<BarSubItem, IEnumerable<BarItem>> items = null;
            items = sub => sub.ItemLinks.SelectMany(l => l.Item is BarSubItem ? items((BarSubItem)l.Item) : new[] { l.Item });
            Click(main, "item_ItemClick", items(menu).Single(i => i.Caption.StartsWith(taxId)));
        }

        internal static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>Calls the handler as its event does; an ItemClick handler gets the item named by args.</summary>
        internal static void Click(object target, string handler, object args = null)
        {
            MethodInfo method = target.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            if (method.GetParameters()[1].ParameterType == typeof(ItemClickEventArgs))
                args = new ItemClickEventArgs(args as BarItem, null);
            try
            {
                method.Invoke(target, new[] { target, args ?? EventArgs.Empty });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// Runs action and answers the modal windows it opens, each once, in turn: a path is typed into a file
        /// dialog and confirmed, a DialogResult closes the window with it, an Action gets the window.
        /// Gives back the texts each window showed; a window beyond the replies is cancelled and fails the test.
        /// </summary>
        internal static List<string> Answering(Action action, params object[] replies)
        {
            var shown = new List<string>();
            var answered = new HashSet<Form>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !answered.Contains(f));
                    if (modal == null) return;
                    answered.Add(modal);
                    shown.Add(string.Join("|", All(modal).Select(c => c.Text)));
                    if (shown.Count > replies.Length)
                    {
                        modal.DialogResult = DialogResult.Cancel;
                        return;
                    }
                    object reply = replies[shown.Count - 1];
                    if (reply is string)
                    {
                        All(modal).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = (string)reply;
                        All(modal).OfType<Button>().First(b => b.Text.Contains("Open") || b.Text.Contains("Save")).PerformClick();
                    }
                    else if (reply is DialogResult)
                        modal.DialogResult = (DialogResult)reply;
                    else
                        ((Action<Form>)reply)(modal);
                };
                timer.Start();
                action();
            }
            Assert.Equal(replies.Length, shown.Count);
            return shown;
        }

        internal static List<string> Answering(Action action, params Action<Form>[] replies)
        {
            return Answering(action, (object[])replies);
        }

        internal static IEnumerable<Control> All(Control parent)
        {
            return new[] { parent }.Concat(parent.Controls.Cast<Control>().SelectMany(All));
        }

        internal static void Pump(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 20000)
                Application.DoEvents();
        }

        internal static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Starts a stand-in as its own process, as its README starts it, and waits for the line it writes when ready.</summary>
        internal static Process StartStandIn(string arguments)
        {
            Process process = Process.Start(new ProcessStartInfo("mono", arguments)
            { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false, RedirectStandardOutput = true });
            process.StandardOutput.ReadLine();
            return process;
        }
    }
}
