// Stand-in for the DevExpress WinForms suite (DevExpress.XtraEditors.Repository): editor settings, and the
// WinForms editors they make for vertical grid rows.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public class ComboBoxItemCollection : List<object>
    {
        /// <summary>
        /// Does nothing in this stub; in DevExpress, BeginUpdate holds back change notifications
        /// until EndUpdate is called.
        /// </summary>
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public abstract class RepositoryItem : Component, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>Makes the editor of a grid row showing value; changed gets each value the user enters.</summary>
        internal abstract Control CreateEditor(object value, Action<object> changed);
    }

    /// <summary>A text editor; with a numeric EditFormat the entered text is taken as a number.</summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
        public int MaxLength { get; set; }
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public TextEditStyles TextEditStyle { get; set; }

        /// <summary>
        /// MaxLength is not applied to the box made here, so entered text has no length limit,
        /// unlike the DevExpress text editor.
        /// </summary>
        internal override Control CreateEditor(object value, Action<object> changed)
        {
            var box = new TextBox { Text = Convert.ToString(value) };
            bool numeric = EditFormat.FormatType == FormatType.Numeric;
            box.TextChanged += (s, e) =>
            {
                decimal number;
                changed(!numeric ? box.Text : box.Text.Trim().Length == 0 ? null
                    : decimal.TryParse(box.Text, out number) ? number : (object)box.Text);
            };
            return box;
        }
    }

    public class RepositoryItemDateEdit : RepositoryItemTextEdit
    {
        internal override Control CreateEditor(object value, Action<object> changed)
        {
            // The check box of the picker tells a date from no date.
            var picker = new DateTimePicker { Format = DateTimePickerFormat.Short, ShowCheckBox = true, Checked = value is DateTime };
            if (value is DateTime date)
                picker.Value = date;
            EventHandler report = (s, e) => changed(picker.Checked ? (object)picker.Value.Date : null);
            picker.ValueChanged += report;
            // Mono's picker raises no ValueChanged when its check box is toggled.
            picker.MouseUp += (s, e) => report(s, e);
            picker.KeyUp += (s, e) => report(s, e);
            return picker;
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        internal override Control CreateEditor(object value, Action<object> changed)
        {
            var box = new CheckBox { Checked = value is bool on && on };
            box.CheckedChanged += (s, e) => changed(box.Checked);
            return box;
        }
    }

    /// <summary>A list of Items; the row's value is the chosen item itself.</summary>
    public class RepositoryItemComboBox : RepositoryItemTextEdit
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

        internal override Control CreateEditor(object value, Action<object> changed)
        {
            var box = new ComboBox { DropDownStyle = TextEditStyle == TextEditStyles.DisableTextEditor ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown };
            box.Items.AddRange(Items.ToArray());
            box.SelectedItem = value;
            box.SelectedIndexChanged += (s, e) => changed(box.SelectedItem);
            return box;
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemTextEdit
    {
        readonly LookUpEdit owner;
        object dataSource;

        internal RepositoryItemLookUpEdit(LookUpEdit owner)
        {
            this.owner = owner;
        }

        public DefaultBoolean AllowNullInput { get; set; }
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public int DropDownItemHeight { get; set; }
        public bool ImmediatePopup { get; set; }
        public string NullText { get; set; }
        public System.Drawing.Size PopupFormMinSize { get; set; }
        public int PopupWidth { get; set; }
        public SearchMode SearchMode { get; set; }
        public bool ShowPopupShadow { get; set; }
        public bool UseCtrlScroll { get; set; }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                owner.Bind();
            }
        }
    }
}
