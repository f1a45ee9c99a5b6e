using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BELRETOR.Forms;
using ExceptionReceiver;
using Xunit;

namespace BELRETOR.Tests
{
    public class ExceptionReceiverTests
    {
        const string SendCommand = "Отправить информацию разработчикам";

        // Points DialogBox at a receiver of the test, shows ShowException, then either clicks the
        // send command or closes the dialog; returns the receiver's log file.
        static string ShowException(string title, bool send)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string log = Path.Combine(Path.GetTempPath(), "receiver-" + port + ".log");
            File.Delete(log);
            // The receiver runs as its own process, as the README starts it.
            Process receiver = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"",
                typeof(ReceiverListener).Assembly.Location, port, log)) { UseShellExecute = false, RedirectStandardOutput = true });
            receiver.StandardOutput.ReadLine();
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DialogBox).TypeHandle);
            typeof(DialogBox).GetField("exceptionReceiverUrl", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "http://127.0.0.1:" + port + "/");

            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title);
                if (dialog == null) return;
                timer.Stop();
                if (send) dialog.Controls.OfType<Button>().Single(b => b.Text == SendCommand).PerformClick();
                else dialog.Close();
            };
            timer.Start();
            DialogBox.ShowException(title, "Saving failed", "while saving", new InvalidOperationException("disk full"));
            timer.Dispose();
            for (int i = 0; send && i < 100 && !File.Exists(log); i++) { Application.DoEvents(); Thread.Sleep(100); }
            Thread.Sleep(200);
            receiver.Kill();
            return log;
        }

        [Fact]
        public void SendCommandReachesTheReceiver()
        {
            string log = ShowException("Send report test", true);
            string[] lines = File.ReadAllLines(log);
            File.Delete(log);

            string[] fields = Assert.Single(lines).Split('\t');
            Assert.Equal(new[] { "BELRETOR", "Send report test", "Saving failed", "while saving" }, fields.Take(4));
            Assert.StartsWith("System.InvalidOperationException: disk full", fields[4]);
        }

        [Fact]
        public void ClosedDialogSendsNothing()
        {
            Assert.False(File.Exists(ShowException("Cancel report test", false)));
        }
    }
}
