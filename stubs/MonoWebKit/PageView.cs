// Stand-in for the HTML engine Mono's WebBrowser lacks here: draws the page as plain WinForms controls in
// document order: text as labels, table cells in columns, input/select as editors bound to the DOM,
// buttons running their onclick; hidden elements are left out.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;

namespace Mono.WebKit
{
    /// <summary>
    /// Unlike a browser, it applies no stylesheets, fonts or page sizes. The only style it reads is
    /// an inline style attribute: display on any element and text-align on text inputs. Every
    /// control otherwise gets fixed WinForms sizes.
    /// </summary>
    internal class PageView : Panel
    {
        private const int Gap = 4;

        private readonly WebBrowser engine;
        private Dictionary<INode, Control> shown = new Dictionary<INode, Control>();
        private Dictionary<INode, Control> drawn;
        private bool updating;
        private bool handling;
        private bool drawPending;

        public PageView(WebBrowser engine)
        {
            this.engine = engine;
            Dock = DockStyle.Fill;
            AutoScroll = true;
            BackColor = SystemColors.Window;
        }

        /// <summary>Lays the page out again, keeping the controls of elements still shown (and so the focus).</summary>
        public void Draw(IDocument page)
        {
            if (handling)
            {
                // Called from a control's own event: redraw once that event is over.
                if (!drawPending && IsHandleCreated)
                {
                    drawPending = true;
                    BeginInvoke(new Action(() => { drawPending = false; Draw(page); }));
                }
                return;
            }
            updating = true;
            SuspendLayout();
            drawn = new Dictionary<INode, Control>();
            Flow flow = new Flow(Gap);
            Walk(page.Body, flow);
            flow.NewLine();
            Point scroll = AutoScrollPosition;
            for (int i = 0; i < flow.Items.Count; i++)
            {
                Placed p = flow.Items[i];
                p.Control.TabIndex = i;
                p.Control.Location = new Point(p.X + scroll.X, p.Y + scroll.Y);
                if (p.Control.Parent != this) Controls.Add(p.Control);
            }
            foreach (KeyValuePair<INode, Control> old in shown)
            {
                if (!drawn.ContainsKey(old.Key)) old.Value.Dispose();
            }
            shown = drawn;
            ResumeLayout();
            updating = false;
        }

        private void Walk(INode parent, Flow flow)
        {
            foreach (INode node in parent.ChildNodes)
            {
                if (node is IText)
                {
                    string text = Regex.Replace(node.TextContent, @"\s+", " ").Trim();
                    if (text.Length > 0) flow.Put(TextLabel(node, text), 3);
                    continue;
                }
                IElement el = node as IElement;
                // Scripts are never run, only skipped. Any element not named below is flattened
                // into the surrounding flow, so a div or p starts no new line, unlike in a
                // browser.
                if (el == null || el.LocalName == "script" || Hidden(el)) continue;
                switch (el.LocalName)
                {
                    case "br":
                        flow.Break();
                        continue;
                    case "table":
                        flow.NewLine();
                        Table((IHtmlTableElement)el, flow);
                        continue;
                    case "input":
                        Input((IHtmlInputElement)el, flow);
                        continue;
                    case "select":
                        flow.Put(SelectList((IHtmlSelectElement)el), 0);
                        continue;
                }
                Walk(el, flow);
            }
        }

        /// <summary>Rows one under another, each cell's content in its column (as wide as its widest cell).</summary>
        private void Table(IHtmlTableElement table, Flow flow)
        {
            List<List<Flow>> rows = new List<List<Flow>>();
            List<int> widths = new List<int>();
            foreach (IHtmlTableRowElement row in table.Rows)
            {
                if (Hidden(row)) continue;
                List<Flow> cells = new List<Flow>();
                // Cells go into columns by their position in the row, so colspan and rowspan are
                // ignored, unlike in a browser table.
                foreach (IHtmlTableCellElement cell in row.Cells)
                {
                    Flow content = new Flow(0);
                    Walk(cell, content);
                    content.NewLine();
                    if (cells.Count == widths.Count) widths.Add(0);
                    widths[cells.Count] = Math.Max(widths[cells.Count], content.Width);
                    cells.Add(content);
                }
                rows.Add(cells);
            }
            int top = flow.Y;
            foreach (List<Flow> cells in rows)
            {
                int x = flow.Left, height = 0;
                for (int i = 0; i < cells.Count; i++)
                {
                    foreach (Placed p in cells[i].Items)
                        flow.Items.Add(new Placed(p.Control, p.X + x, p.Y + top));
                    x += widths[i] + 2 * Gap;
                    height = Math.Max(height, cells[i].Height);
                }
                top += height + (height > 0 ? Gap : 0);
            }
            flow.Y = top;
        }

        private void Input(IHtmlInputElement input, Flow flow)
        {
            switch (input.Type)
            {
                case "hidden":
                    return;
                case "checkbox":
                    CheckBox box = Get(input, () =>
                    {
                        CheckBox created = new CheckBox { AutoSize = true };
                        created.Click += (s, e) =>
                        {
                            input.IsChecked = ((CheckBox)s).Checked;
                            Raise(input, "click", "change");
                        };
                        return created;
                    });
                    box.Checked = input.IsChecked;
                    box.Size = box.PreferredSize;
                    flow.Put(box, 0);
                    return;
                case "button":
                    flow.Put(PushButton(input, input.Value), 0);
                    return;
            }
            // Every input type not handled above, submit, radio and file included, is drawn as a
            // plain text box here, where a browser draws a control of that kind.
            TextBox text = Get(input, () => Editor(input));
            if (text.Text != input.Value) text.Text = input.Value;
            text.ReadOnly = input.IsReadOnly;
            text.MaxLength = input.MaxLength > 0 ? input.MaxLength : 32767;
            text.TextAlign = Css(input, "text-align") == "right" ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            flow.Put(text, 0);
        }

        /// <summary>A text box writing what is typed to the element's value; leaving it after a change fires onchange.</summary>
        private TextBox Editor(IHtmlInputElement input)
        {
            TextBox text = new TextBox { Width = 180, Height = 20 };
            bool changed = false;
            text.TextChanged += (s, e) =>
            {
                if (updating) return;
                input.Value = text.Text;
                changed = true;
            };
            text.Leave += (s, e) =>
            {
                if (!changed) return;
                changed = false;
                Raise(input, "change");
            };
            return text;
        }

        private ComboBox SelectList(IHtmlSelectElement select)
        {
            ComboBox list = Get(select, () =>
            {
                ComboBox created = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                created.SelectedIndexChanged += (s, e) =>
                {
                    if (updating) return;
                    select.Options.SelectedIndex = ((ComboBox)s).SelectedIndex;
                    Raise(select, "change");
                };
                return created;
            });
            // A select with the multiple attribute is still drawn as a single-choice drop-down
            // list, unlike a browser, which shows a list box allowing several selections.
            string[] texts = select.Options.Select(o => o.Text).ToArray();
            if (!list.Items.Cast<string>().SequenceEqual(texts))
            {
                list.Items.Clear();
                list.Items.AddRange(texts);
                int widest = texts.Select(t => TextRenderer.MeasureText(t, list.Font).Width).DefaultIfEmpty(0).Max();
                list.Width = Math.Max(80, widest + 30);
            }
            list.SelectedIndex = select.SelectedIndex;
            return list;
        }

        private Button PushButton(IElement element, string caption)
        {
            Button button = Get(element, () =>
            {
                Button created = new Button { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
                created.Click += (s, e) => Raise(element, "click");
                return created;
            });
            button.Text = caption;
            button.Size = button.PreferredSize;
            return button;
        }

        private Label TextLabel(INode node, string text)
        {
            Label label = Get(node, () => new Label { AutoSize = true, MaximumSize = new Size(400, 0) });
            label.Text = text;
            label.Size = label.PreferredSize;
            return label;
        }

        /// <summary>The control shown for the node before, or a new one.</summary>
        private T Get<T>(INode node, Func<T> create) where T : Control
        {
            Control control;
            if (!shown.TryGetValue(node, out control) || !(control is T)) control = create();
            drawn[node] = control;
            return (T)control;
        }

        private void Raise(IElement element, params string[] events)
        {
            handling = true;
            try
            {
                foreach (string type in events) engine.Fire(element, type);
            }
            finally
            {
                handling = false;
            }
        }

        private static bool Hidden(IElement el)
        {
            return Css(el, "display") == "none";
        }

        /// <summary>The value of a declaration in the element's style attribute, in lower case; empty when absent.</summary>
        private static string Css(IElement el, string property)
        {
            Match m = Regex.Match(el.GetAttribute("style") ?? string.Empty, @"(^|;)\s*" + property + @"\s*:\s*([^;]*)", RegexOptions.IgnoreCase);
            return m.Groups[2].Value.Trim().ToLowerInvariant();
        }

        private struct Placed
        {
            public readonly Control Control;
            public readonly int X, Y;

            public Placed(Control control, int x, int y)
            {
                Control = control;
                X = x;
                Y = y;
            }
        }

        /// <summary>Controls placed left to right in lines; a line is as high as its highest control.</summary>
        private class Flow
        {
            public readonly List<Placed> Items = new List<Placed>();
            public readonly int Left;
            public int X, Y, Width, Height;
            private int lineHeight;

            public Flow(int margin)
            {
                Left = X = Y = margin;
            }

            public void Put(Control control, int offset)
            {
                Items.Add(new Placed(control, X, Y + offset));
                X += control.Width + Gap;
                lineHeight = Math.Max(lineHeight, control.Height + offset);
                Width = Math.Max(Width, X - Gap);
            }

            /// <summary>Ends the line if anything is on it.</summary>
            public void NewLine()
            {
                if (X > Left) Break();
            }

            public void Break()
            {
                Y += (lineHeight > 0 ? lineHeight : 16) + Gap;
                Height = Y;
                X = Left;
                lineHeight = 0;
            }
        }
    }
}
