// Stand-in for the DevExpress WinForms controls (DevExpress is not served by any registry here),
// written from the callers: each editor is a thin layer over the matching Windows Forms control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public ImageOptions IconOptions { get; } = new ImageOptions();
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class LabelControl : Label
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class SimpleButton : Button
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public ImageOptions ImageOptions { get; } = new ImageOptions();
    }

    public class TextEdit : TextBox
    {
        public TextEdit() { Properties = new RepositoryItemTextEdit(this); }
        public RepositoryItemTextEdit Properties { get; }
        /// <summary>
        /// EditValue here is always the box's text, and assigning null leaves "" rather than null.
        /// In DevExpress, EditValue holds the assigned object itself.
        /// </summary>
        public object EditValue { get => Text; set => Text = value?.ToString() ?? ""; }
        public string ErrorText { get; set; }
    }

    public class PictureEdit : PictureBox
    {
        public PictureEdit() { Properties = new RepositoryItemPictureEdit(this); }
        public RepositoryItemPictureEdit Properties { get; }
        public object EditValue { get => Image; set => Image = value as Image; }
    }

    public class DateEdit : DateTimePicker
    {
        public RepositoryItem Properties { get; } = new RepositoryItem();
        public DateTime DateTime { get => Value; set => Value = value; }
        public object EditValue
        {
            get => Value;
            // Assigning null or DBNull is ignored and the previous date stays shown, unlike
            // DevExpress, where it clears the editor.
            set { if (value != null && !(value is DBNull)) Value = Convert.ToDateTime(value); }
        }
    }

    public class LookUpEdit : ComboBox
    {
        private object pending;
        private bool binding;

        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new RepositoryItemLookUpEdit(this);
        }

        public RepositoryItemLookUpEdit Properties { get; }
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get => SelectedIndex < 0 ? null : ValueOf(SelectedItem);
            set => Select(value);
        }

        public override string Text
        {
            // With nothing selected the text is empty; Properties.NullText is never displayed,
            // unlike DevExpress, which shows it in the empty editor.
            get => SelectedIndex < 0 ? "" : GetItemText(SelectedItem);
            set => base.Text = value;
        }

        private object ValueOf(object item) => string.IsNullOrEmpty(ValueMember) ? item : FilterItemOnProperty(item, ValueMember);

        private void Select(object value)
        {
            int index = -1;
            for (int i = 0; value != null && index < 0 && i < Items.Count; i++)
                if (Same(ValueOf(Items[i]), value)) index = i;
            SelectedIndex = index;
            if (SelectedIndex != index) SelectedIndex = index;
            pending = index < 0 ? value : null;
        }

        private static bool Same(object a, object b)
        {
            if (Equals(a, b)) return true;
            if (a == null || b == null) return false;
            try
            {
                if (!(a is string) && !(b is string)) return Convert.ToDecimal(a) == Convert.ToDecimal(b);
            }
            catch (Exception) { }
            return Convert.ToString(a, CultureInfo.InvariantCulture) == Convert.ToString(b, CultureInfo.InvariantCulture);
        }

        internal void Bind()
        {
            object before = EditValue, keep = pending ?? before;
            binding = true;
            try
            {
                if (BindingContext == null) BindingContext = new BindingContext();
                DataSource = null;
                DisplayMember = Properties.DisplayMember ?? "";
                ValueMember = Properties.ValueMember ?? "";
                DataSource = Properties.DataSource;
                Select(keep);
            }
            finally { binding = false; }
            if (!Same(before, EditValue)) EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (binding) return;
            if (SelectedIndex >= 0) pending = null;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly TextBox owner;
        internal RepositoryItemTextEdit(TextBox owner) { this.owner = owner; }
        public ImageOptions ContextImageOptions { get; } = new ImageOptions();
        public bool UseSystemPasswordChar { get => owner.UseSystemPasswordChar; set => owner.UseSystemPasswordChar = value; }
        public char PasswordChar { get => owner.PasswordChar; set => owner.PasswordChar = value; }
        public string NullValuePrompt { get; set; }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private readonly PictureBox owner;
        private PictureSizeMode sizeMode;
        internal RepositoryItemPictureEdit(PictureBox owner) { this.owner = owner; }
        public bool AllowFocused { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public bool ShowMenu { get; set; }
        public SvgImageColorizationMode SvgImageColorizationMode { get; set; }
        public PictureSizeMode SizeMode
        {
            get => sizeMode;
            set
            {
                sizeMode = value;
                // Stretch, StretchHorizontal and StretchVertical all become full stretching, and
                // Squeeze becomes Zoom, which also enlarges small images. In DevExpress,
                // StretchHorizontal and StretchVertical stretch in one direction only, and Squeeze
                // shrinks only images larger than the box.
                owner.SizeMode = value == PictureSizeMode.Clip ? PictureBoxSizeMode.Normal
                    : value == PictureSizeMode.Zoom || value == PictureSizeMode.Squeeze ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.StretchImage;
            }
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItem
    {
        private readonly LookUpEdit owner;
        private object dataSource;
        private string displayMember, valueMember;
        internal RepositoryItemLookUpEdit(LookUpEdit owner) { this.owner = owner; }
        public ImageOptions ContextImageOptions { get; } = new ImageOptions();
        /// <summary>
        /// Buttons are stored but never drawn, and EditorButton ignores its kind, unlike
        /// DevExpress, which draws each one beside the editor.
        /// </summary>
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public string NullText { get; set; }
        public object DataSource { get => dataSource; set { dataSource = value; owner.Bind(); } }
        public string DisplayMember { get => displayMember; set { displayMember = value; owner.Bind(); } }
        public string ValueMember { get => valueMember; set { valueMember = value; owner.Bind(); } }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum PictureSizeMode { Clip, Stretch, Zoom, StretchHorizontal, StretchVertical, Squeeze }
    public enum ButtonPredefines { Glyph, Combo, DropDown, Ellipsis, Delete, OK, Close, Search, Clear }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { }
    }
}
