// Stand-in for the PSTaskDialog library's emulated task dialog form: main instruction, content,
// command buttons, standard buttons and expandable details, laid out top to bottom.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PSTaskDialog
{
    internal class TaskDialogForm : Form
    {
        const int Pad = 10;
        const string ShowDetails = "Show details", HideDetails = "Hide details";

        readonly List<Control> textRows = new List<Control>();
        readonly Panel buttonRow = new Panel();
        readonly TextBox details;
        bool expanded;

        public int CommandIndex { get; private set; } = -1;

        /// <summary>
        /// No footer, verification check box or radio buttons are drawn by this stub, though the
        /// PSTaskDialog form can show them.
        /// </summary>
        public TaskDialogForm(string title, string mainInstruction, string content, string expandedInfo,
            string commandButtons, DialogResult[] buttons, eSysIcons mainIcon, int width)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(width, 100);
            int textLeft = 2 * Pad + 32, textWidth = width - textLeft - Pad;

            Controls.Add(new PictureBox { Image = IconOf(mainIcon).ToBitmap(), SizeMode = PictureBoxSizeMode.StretchImage, Bounds = new Rectangle(Pad, Pad, 32, 32) });
            if (!string.IsNullOrEmpty(mainInstruction))
                textRows.Add(NewLabel(mainInstruction, new Font(Font.FontFamily, 11f, FontStyle.Bold), textLeft, textWidth));
            if (!string.IsNullOrEmpty(content))
                textRows.Add(NewLabel(content, Font, textLeft, textWidth));
            if (!string.IsNullOrEmpty(commandButtons))
            {
                string[] commands = commandButtons.Split('|');
                for (int i = 0; i < commands.Length; i++)
                {
                    int index = i;
                    Button command = new Button { Text = commands[i], TextAlign = ContentAlignment.MiddleLeft, Left = textLeft, Width = textWidth };
                    command.Height = Measure(commands[i], Font, textWidth - 16) + 16;
                    command.Click += delegate { CommandIndex = index; DialogResult = DialogResult.OK; };
                    textRows.Add(command);
                }
            }
            Controls.AddRange(textRows.ToArray());

            buttonRow.SetBounds(0, 0, width, 26 + Pad);
            int x = width - Pad;
            for (int i = buttons.Length - 1; i >= 0; i--)
            {
                Button button = new Button { Text = buttons[i].ToString(), DialogResult = buttons[i], Size = new Size(85, 26) };
                x -= button.Width;
                button.Location = new Point(x, 0);
                x -= 6;
                buttonRow.Controls.Add(button);
                if (i == 0)
                    AcceptButton = button;
                if (buttons[i] == DialogResult.Cancel)
                    CancelButton = button;
            }
            if (!string.IsNullOrEmpty(expandedInfo))
            {
                Button toggle = new Button { Text = ShowDetails, Bounds = new Rectangle(Pad, 0, 110, 26) };
                toggle.Click += delegate { expanded = !expanded; toggle.Text = expanded ? HideDetails : ShowDetails; Arrange(); };
                buttonRow.Controls.Add(toggle);
                details = new TextBox { Text = expandedInfo, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Visible = false, Bounds = new Rectangle(Pad, 0, width - 2 * Pad, 200) };
                Controls.Add(details);
            }
            Controls.Add(buttonRow);
            Arrange();
        }

        void Arrange()
        {
            int y = Pad;
            foreach (Control row in textRows)
            {
                row.Top = y;
                y = row.Bottom + 6;
            }
            y = Math.Max(y, 32 + 2 * Pad);
            buttonRow.Top = y;
            y = buttonRow.Bottom;
            if (details != null)
            {
                details.Visible = expanded;
                if (expanded)
                {
                    details.Top = y;
                    y = details.Bottom + Pad;
                }
            }
            ClientSize = new Size(ClientSize.Width, y);
        }

        static Label NewLabel(string text, Font font, int left, int width)
        {
            return new Label { Text = text, Font = font, AutoSize = false, Left = left, Width = width, Height = Measure(text, font, width) };
        }

        static int Measure(string text, Font font, int width)
        {
            return TextRenderer.MeasureText(text, font, new Size(width, int.MaxValue), TextFormatFlags.WordBreak).Height + 4;
        }

        /// <summary>
        /// Only Error and Question get their own icon. Every other eSysIcons value, Warning
        /// included, is drawn with the Information icon, unlike PSTaskDialog, which shows the
        /// matching system icon.
        /// </summary>
        static Icon IconOf(eSysIcons icon)
        {
            switch (icon)
            {
                case eSysIcons.Error: return SystemIcons.Error;
                case eSysIcons.Question: return SystemIcons.Question;
                default: return SystemIcons.Information;
            }
        }
    }
}
