// Stand-in for the PSTaskDialog library: the static cTaskDialog entry points and their enums,
// always shown as one plain emulated WinForms dialog (TaskDialogForm).
using System.Media;
using System.Windows.Forms;

namespace PSTaskDialog
{
    public enum eTaskDialogButtons
    {
        OK
    }

    public enum eSysIcons
    {
        Information,
        Question,
        Error
    }

    public static class cTaskDialog
    {
        public static bool PlaySystemSounds { get; set; }

        // The stand-in always emulates.
        public static bool ForceEmulationMode { get; set; }

        public static int EmulatedFormWidth { get; set; } = 450;

        public static DialogResult MessageBox(string Title, string MainInstruction, string Content, string ExpandedInfo, string Footer, string VerificationText, eTaskDialogButtons Buttons, eSysIcons MainIcon, eSysIcons FooterIcon)
        {
            return ShowTaskDialogBox(Title, MainInstruction, Content, ExpandedInfo, Footer, VerificationText, "", "", Buttons, MainIcon, FooterIcon);
        }

        public static DialogResult ShowTaskDialogBox(string Title, string MainInstruction, string Content, string ExpandedInfo, string Footer, string VerificationText, string RadioButtons, string CommandButtons, eTaskDialogButtons Buttons, eSysIcons MainIcon, eSysIcons FooterIcon)
        {
            // Verification check box and radio buttons are not shown: no caller reads their state; callers pass
            // only the OK button and no footer text.
            using (TaskDialogForm form = new TaskDialogForm(Title, MainInstruction, Content, ExpandedInfo, CommandButtons, new[] { DialogResult.OK }, MainIcon, EmulatedFormWidth))
            {
                return Show(form, MainIcon);
            }
        }

        public static int ShowCommandBox(string Title, string MainInstruction, string Content, string CommandButtons, bool ShowCancelButton)
        {
            return ShowCommandBox(Title, MainInstruction, Content, "", "", "", CommandButtons, ShowCancelButton, eSysIcons.Question, eSysIcons.Information);
        }

        /// <summary>Returns the index of the command clicked, -1 when the dialog is cancelled.</summary>
        public static int ShowCommandBox(string Title, string MainInstruction, string Content, string ExpandedInfo, string Footer, string VerificationText, string CommandButtons, bool ShowCancelButton, eSysIcons MainIcon, eSysIcons FooterIcon)
        {
            DialogResult[] buttons = ShowCancelButton ? new[] { DialogResult.Cancel } : new DialogResult[0];
            using (TaskDialogForm form = new TaskDialogForm(Title, MainInstruction, Content, ExpandedInfo, CommandButtons, buttons, MainIcon, EmulatedFormWidth))
            {
                Show(form, MainIcon);
                return form.CommandIndex;
            }
        }

        static DialogResult Show(TaskDialogForm form, eSysIcons mainIcon)
        {
            if (PlaySystemSounds)
                (mainIcon == eSysIcons.Error ? SystemSounds.Hand : mainIcon == eSysIcons.Question ? SystemSounds.Question : SystemSounds.Asterisk).Play();
            return form.ShowDialog();
        }
    }
}
