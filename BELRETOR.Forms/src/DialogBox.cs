/*
 * Shows messages, errors and confirmations through the PSTaskDialog cTaskDialog dialogs. For an
 * error, it can also send the details to a web service whose address is read once from the
 * application settings.
 */
using System;
using PSTaskDialog;
using System.Windows.Forms;

namespace BELRETOR.Forms
{
    public static class DialogBox
    {

        static string exceptionReceiverUrl;
        static DialogBox()
        {
            // When the ExceptionReceiverUrl setting is missing, the built-in address is used.
            exceptionReceiverUrl = System.Configuration.ConfigurationManager.AppSettings["ExceptionReceiverUrl"] ?? "http://www.receiver.example/ExceptionReceiver/Receiver.asmx";
            // These flags are set once, in the static constructor, so they hold for every dialog
            // shown from here.
            cTaskDialog.PlaySystemSounds = true;
            cTaskDialog.ForceEmulationMode = true;
        }

        public static DialogResult Show(string Message)
        {
            return Show("", "Message", Message);
        }

        public static DialogResult Show(string Title, string Message)
        {
            return Show(Title, "Message", Message);
        }

        public static DialogResult Show(string Title, string MainText, string Message)
        {
            return DialogBox.Show(Title, MainText, Message, "", "", "");
        }

        public static DialogResult Show(string Title, string MainText, string Message, string ExpandedInfo, string Footer, string VerificationText)
        {
            // The width is a shared static, so each Show call sets its own value (450 here, 750
            // for errors) before opening the dialog.
            cTaskDialog.EmulatedFormWidth = 450;
            return cTaskDialog.MessageBox(Title, MainText, Message, ExpandedInfo, Footer, VerificationText, eTaskDialogButtons.OK, eSysIcons.Information, eSysIcons.Information);
        }


        public static void ShowException(Exception exc)
        {
            ShowException("Программа вызвала необработанное исключение", exc);
        }
        public static void ShowException(string Message, Exception exc)
        {
            ShowException("Error", Message, "", exc);
        }

        public static void ShowException(string Title, string Message, string Info, Exception exc)
        {
            cTaskDialog.EmulatedFormWidth = 750;

            // The exception text goes in the expanded details, and the one command offered is to
            // send the report.
            int result = cTaskDialog.ShowCommandBox(
                     Title,
                     Message,
                     exc.Message,
                     exc.ToString(),
                     Info,
                     "",
                     "Отправить информацию разработчикам",
                     true,
                     eSysIcons.Error,
                     eSysIcons.Information);
            // Only a result of zero or more goes on to send the report.
            if (result < 0) return;

            try
            {
                BELRETOR.Forms.ExceptionReceiver.Receiver r = new BELRETOR.Forms.ExceptionReceiver.Receiver();
                r.Url = exceptionReceiverUrl;
                // The report is sent asynchronously, and the catch below swallows any failure
                // while setting up the send, so a failed report never adds a second error.
                r.ReceiveAsync("BELRETOR", Title, Message, Info, exc.ToString());
            }
            catch {  }
        }

        public static System.Windows.Forms.DialogResult ShowConfirmation(string Title, string MainText, string Content, string Footer, eTaskDialogButtons dialogButtons)
        {
            // Returns the button the user picked from dialogButtons.
            return cTaskDialog.ShowTaskDialogBox(Title, MainText, Content, "", Footer, "", "", "", dialogButtons, eSysIcons.Question, eSysIcons.Information);
        }

    }
}
