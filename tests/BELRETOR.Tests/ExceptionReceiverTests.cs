/*
 * Tests that the exception dialog's send command posts a report to an error receiver and that
 * closing the dialog posts nothing. Each run starts a receiver process from the ReceiverListener
 * assembly on a free local port, which writes what it receives to a log file. DialogBox's private
 * static receiver URL is pointed at that port by reflection.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BELRETOR.Forms;
using ExceptionReceiver;
using Xunit;
using static BELRETOR.Tests.TestSupport;

namespace BELRETOR.Tests
{
    public class ExceptionReceiverTests
    {
        /// <summary>
        /// The send button is found by this exact text, so it must match the dialog's caption.
        /// </summary>
        const string SendCommand = "Отправить информацию разработчикам";

        // Points DialogBox at a receiver of the test, shows ShowException, then either clicks the
        // send command or closes the dialog; returns the receiver's log file.
        static string ShowException(string title, bool send)
        {
            int port = FreePort();
            string log = Path.Combine(Path.GetTempPath(), "receiver-" + port + ".log");
            File.Delete(log);
            Process receiver = StartStandIn(string.Format("\"{0}\" {1} \"{2}\"", typeof(ReceiverListener).Assembly.Location, port, log));
            // Running DialogBox's static constructor first means its field initializers have
            // already run and cannot overwrite the URL written on the next line.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DialogBox).TypeHandle);
            typeof(DialogBox).GetField("exceptionReceiverUrl", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "http://127.0.0.1:" + port + "/");

            Answering(() => DialogBox.ShowException(title, "Saving failed", "while saving", new InvalidOperationException("disk full")), dialog =>
            {
                if (send) dialog.Controls.OfType<Button>().Single(b => b.Text == SendCommand).PerformClick();
                else dialog.Close();
            });
            // When sending, this waits up to 100 × 100 ms = 10 s for the log, pumping messages so
            // the dialog's work can go on. When not sending, the loop is skipped.
            for (int i = 0; send && i < 100 && !File.Exists(log); i++) { Application.DoEvents(); Thread.Sleep(100); }
            // The short pause lets the receiver finish writing before it is killed.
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

            // The receiver writes one tab-separated line: application, title, message, context,
            // then the exception text.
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
