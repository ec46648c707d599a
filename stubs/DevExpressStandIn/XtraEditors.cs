// Stand-in for the commercial control library (not served), written for running this project here.
// Editors on plain WinForms: text and button editors over a TextBox, a lookup over a ComboBox,
// a popup container shown in a borderless form, a hyperlink over a LinkLabel, label and buttons.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Close, Combo, Down, Up, Plus, Minus, Ellipsis }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, Style3D }

    public class EditorButton
    {
        bool enabled = true;
        internal Button View;
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; }
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; if (View != null) View.Enabled = value; }
        }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        internal event EventHandler Changed;
        public void AddRange(EditorButton[] buttons) { foreach (EditorButton b in buttons) Add(b); }
        protected override void InsertItem(int index, EditorButton item) { base.InsertItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption) { FieldName = fieldName; Caption = caption; }
        public string FieldName { get; }
        public string Caption { get; }
    }

    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
        public void AddRange(LookUpColumnInfo[] columns) { foreach (LookUpColumnInfo c in columns) Add(c); }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class CloseUpEventArgs : EventArgs
    {
        public bool AcceptValue { get; set; } = true;
    }
    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

    public enum StringId
    {
        XtraMessageBoxOkButtonText, XtraMessageBoxCancelButtonText, XtraMessageBoxAbortButtonText, XtraMessageBoxRetryButtonText,
        XtraMessageBoxIgnoreButtonText, XtraMessageBoxYesButtonText, XtraMessageBoxNoButtonText
    }

    /// <summary>The editors' captions; subclasses override GetLocalizedString to translate them.</summary>
    public class Localizer
    {
        public virtual string GetLocalizedString(StringId id)
        {
            switch (id)
            {
                case StringId.XtraMessageBoxOkButtonText: return "OK";
                case StringId.XtraMessageBoxCancelButtonText: return "Cancel";
                case StringId.XtraMessageBoxAbortButtonText: return "Abort";
                case StringId.XtraMessageBoxRetryButtonText: return "Retry";
                case StringId.XtraMessageBoxIgnoreButtonText: return "Ignore";
                case StringId.XtraMessageBoxYesButtonText: return "Yes";
                default: return "No";
            }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Editor settings; EndInit (and handle creation) hands them to the owning editor.</summary>
    public class RepositoryItem : ISupportInitialize
    {
        internal BaseEdit OwnerEdit;
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public void BeginInit() { }
        public void EndInit() { OwnerEdit?.ApplyProperties(); }
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (RepositoryItem i in items) Add(i); }
    }

    public class RepositoryItemCheckEdit : RepositoryItem { }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        /// <summary>
        /// This stub only stores the prompt and never draws it, so an empty editor shows nothing,
        /// unlike the library, which shows this text greyed in the empty editor.
        /// </summary>
        public string NullValuePrompt { get; set; } = "";
        public BorderStyles BorderStyle { get; set; }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get; set; }
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit
    {
        public PopupContainerControl PopupControl { get; set; }
        public bool CloseOnLostFocus { get; set; } = true;
        /// <summary>
        /// Nothing in this stub reads this flag. The popup here closes on a click outside only
        /// because the window loses activation, and that goes by CloseOnLostFocus.
        /// </summary>
        public bool CloseOnOuterMouseClick { get; set; } = true;
        /// <summary>
        /// This stub only stores PopupSizeable and ShowPopupCloseButton. Its popup window has no
        /// size grip and no close button, unlike the library, which adds them when these are set.
        /// </summary>
        public bool PopupSizeable { get; set; } = true;
        public bool ShowPopupCloseButton { get; set; } = true;
    }

    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        /// <summary>
        /// This stub ignores these columns and NullText: the drop-down lists only the DisplayMember
        /// text, unlike the library, which shows a popup grid with one column per entry and shows
        /// NullText when there is no value.
        /// </summary>
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public object DataSource { get; set; }
        public string DisplayMember { get; set; } = "";
        public string ValueMember { get; set; } = "";
        public string NullText { get; set; } = "";
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItemTextEdit
    {
        public Image Image { get; set; }
    }
}

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>Borderless window that shows an editor's popup control below the editor.</summary>
    public class PopupBaseForm : Form
    {
        internal PopupBaseForm(PopupBaseEdit ownerEdit)
        {
            OwnerEdit = ownerEdit;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
        }

        public PopupBaseEdit OwnerEdit { get; }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (!(OwnerEdit.Properties is RepositoryItemPopupContainerEdit p) || p.CloseOnLostFocus) OwnerEdit.ClosePopup();
        }
    }
}

namespace DevExpress.XtraEditors
{
    public class XtraUserControl : UserControl { }

    public class FormIconOptions
    {
        /// <summary>Kept as set; the window title icon is left to the window system.</summary>
        public Image Image { get; set; }
    }

    public class XtraForm : Form
    {
        public FormIconOptions IconOptions { get; } = new FormIconOptions();
    }

    public static class XtraMessageBox
    {
        /// <summary>
        /// This shows the standard WinForms box, so its button captions come from the system and
        /// not from a Localizer subclass, unlike the library's own box, which takes them from the
        /// active Localizer.
        /// </summary>
        public static DialogResult Show(string text) { return MessageBox.Show(text); }
    }

    public class LabelControl : Label { }

    public class SimpleButtonImageOptions
    {
        readonly Button owner;
        internal SimpleButtonImageOptions(Button owner) { this.owner = owner; }
        public Image Image { get { return owner.Image; } set { owner.Image = value; } }
    }

    public class SimpleButton : Button
    {
        ToolTip tip;
        string toolTip = "";
        public SimpleButton() { ImageOptions = new SimpleButtonImageOptions(this); }
        public SimpleButtonImageOptions ImageOptions { get; }

        public string ToolTip
        {
            get { return toolTip; }
            set
            {
                toolTip = value;
                if (tip == null) tip = new ToolTip();
                tip.SetToolTip(this, value);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) tip?.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A button that toggles Checked on each click.</summary>
    public class CheckButton : SimpleButton
    {
        bool isChecked;
        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            Checked = !Checked;
            base.OnClick(e);
        }
    }

    /// <summary>Holds EditValue; subclasses show it in an inner control and report the user's changes.</summary>
    public class BaseEdit : Control
    {
        object editValue;
        protected bool syncing;

        public BaseEdit()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Size = new Size(100, 20);
        }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                syncing = true;
                try { ShowEditValue(); }
                finally { syncing = false; }
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected virtual void ShowEditValue() { }

        /// <summary>A change made in the inner control; ignored while the value is being shown.</summary>
        protected void SetValueFromUI(object value)
        {
            if (syncing || Equals(editValue, value)) return;
            editValue = value;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        internal virtual void ApplyProperties() { }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ApplyProperties();
        }
    }

    public class TextEdit : BaseEdit
    {
        protected readonly TextBox box = new TextBox { Dock = DockStyle.Fill };

        public TextEdit() : this(new RepositoryItemTextEdit()) { }

        protected TextEdit(RepositoryItemTextEdit properties)
        {
            Properties = properties;
            properties.OwnerEdit = this;
            box.TextChanged += (s, e) => SetValueFromUI(box.Text);
            box.KeyDown += (s, e) => OnKeyDown(e);
            box.KeyUp += (s, e) => OnKeyUp(e);
            box.KeyPress += (s, e) => OnKeyPress(e);
            Controls.Add(box);
        }

        public RepositoryItemTextEdit Properties { get; }

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        protected override void ShowEditValue() { box.Text = Convert.ToString(EditValue); }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            if (BackColor.A == 255) box.BackColor = BackColor;
        }

        internal override void ApplyProperties()
        {
            AppearanceObject a = Properties.Appearance;
            if (a.Options.UseBackColor && !a.BackColor.IsEmpty) BackColor = a.BackColor;
            if (a.Options.UseTextOptions)
                box.TextAlign = a.TextOptions.HAlignment == HorzAlignment.Far ? HorizontalAlignment.Right
                    : a.TextOptions.HAlignment == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            if (Properties.BorderStyle == BorderStyles.NoBorder) box.BorderStyle = BorderStyle.None;
        }
    }

    /// <summary>A text editor with a row of buttons on its right; a button click raises ButtonPressed.</summary>
    public class ButtonEdit : TextEdit
    {
        readonly Panel buttonPanel = new Panel { Dock = DockStyle.Right, Width = 0 };

        public ButtonEdit() : this(new RepositoryItemButtonEdit()) { }

        protected ButtonEdit(RepositoryItemButtonEdit properties) : base(properties)
        {
            Controls.Add(buttonPanel);
            properties.Buttons.Changed += (s, e) => buildButtons();
        }

        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }

        public event ButtonPressedEventHandler ButtonPressed;

        void buildButtons()
        {
            buttonPanel.Controls.Clear();
            foreach (EditorButton eb in Properties.Buttons)
            {
                var b = new Button { Dock = DockStyle.Right, Width = 20, TabStop = false, Text = glyph(eb.Kind), Enabled = eb.Enabled };
                // ButtonPressed is raised here on a full click, that is, after the mouse is
                // released. The library raises ButtonPressed when the button is pressed down and
                // raises a separate ButtonClick on the click.
                b.Click += (s, e) => OnButtonPressed(eb);
                eb.View = b;
                buttonPanel.Controls.Add(b);
            }
            buttonPanel.Width = 20 * Properties.Buttons.Count;
        }

        static string glyph(ButtonPredefines kind)
        {
            switch (kind)
            {
                case ButtonPredefines.Up: return "▲";
                case ButtonPredefines.Down: case ButtonPredefines.Combo: return "▼";
                case ButtonPredefines.Close: return "✕";
                case ButtonPredefines.Plus: return "+";
                case ButtonPredefines.Minus: return "-";
                case ButtonPredefines.Ellipsis: return "…";
                // A Glyph button gets no text and no image in this stub, so it stays blank,
                // whereas the library draws the button's own image.
                default: return "";
            }
        }

        protected virtual void OnButtonPressed(EditorButton button)
        {
            ButtonPressed?.Invoke(this, new ButtonPressedEventArgs(button));
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            // DisableTextEditor and HideTextEditor both only make the text box read-only here, so
            // its text stays visible. The library hides the text area for HideTextEditor and lets
            // a click on it open the popup.
            box.ReadOnly = Properties.TextEditStyle != TextEditStyles.Standard;
        }
    }

    /// <summary>A button editor whose buttons open and close a popup window below it.</summary>
    public class PopupBaseEdit : ButtonEdit
    {
        PopupBaseForm popupForm;

        protected PopupBaseEdit(RepositoryItemButtonEdit properties) : base(properties) { }

        public event EventHandler Popup;
        public event CloseUpEventHandler CloseUp;

        protected virtual Control PopupContent { get { return null; } }

        void ShowPopup()
        {
            Control content = PopupContent;
            if (content == null || (popupForm != null && popupForm.Visible)) return;
            if (popupForm == null) popupForm = new PopupBaseForm(this);
            if (content.Parent != popupForm)
            {
                Size size = content.Size;
                content.Parent = popupForm;
                content.Dock = DockStyle.Fill;
                popupForm.ClientSize = size;
            }
            content.Visible = true;
            popupForm.Location = PointToScreen(new Point(0, Height));
            popupForm.Show(FindForm());
            Popup?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raises CloseUp and hides the popup.</summary>
        public void ClosePopup()
        {
            if (popupForm == null || !popupForm.Visible) return;
            // The handler may set AcceptValue to false, but this stub never reads it back and
            // always just hides the popup, unlike the library, which drops the popup's value in
            // that case.
            CloseUp?.Invoke(this, new CloseUpEventArgs());
            popupForm.Hide();
        }

        protected override void OnButtonPressed(EditorButton button)
        {
            base.OnButtonPressed(button);
            if (popupForm != null && popupForm.Visible) ClosePopup(); else ShowPopup();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) popupForm?.Dispose();
            base.Dispose(disposing);
        }
    }

    public class PopupContainerEdit : PopupBaseEdit
    {
        public PopupContainerEdit() : base(new RepositoryItemPopupContainerEdit()) { }
        public new RepositoryItemPopupContainerEdit Properties { get { return (RepositoryItemPopupContainerEdit)base.Properties; } }
        protected override Control PopupContent { get { return Properties.PopupControl; } }
    }

    /// <summary>Panel holding a popup's content; hidden until an editor shows it.</summary>
    public class PopupContainerControl : Panel, ISupportInitialize
    {
        public PopupContainerControl() { Visible = false; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Picks a ValueMember value from Properties.DataSource through a drop-down list.</summary>
    public class LookUpEdit : BaseEdit
    {
        readonly ComboBox combo = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };

        public LookUpEdit()
        {
            Properties = new RepositoryItemLookUpEdit { OwnerEdit = this };
            combo.SelectedIndexChanged += (s, e) => { if (combo.SelectedIndex >= 0) SetValueFromUI(combo.SelectedValue); };
            Controls.Add(combo);
        }

        public RepositoryItemLookUpEdit Properties { get; }

        internal override void ApplyProperties()
        {
            syncing = true;
            try
            {
                if (combo.DataSource != Properties.DataSource)
                {
                    combo.DisplayMember = Properties.DisplayMember;
                    combo.ValueMember = Properties.ValueMember;
                    combo.DataSource = Properties.DataSource;
                }
                ShowEditValue();
            }
            finally { syncing = false; }
        }

        protected override void ShowEditValue()
        {
            if (combo.DataSource != null && EditValue != null) combo.SelectedValue = EditValue;
        }
    }

    /// <summary>Shows EditValue as a link (with Properties.Image); a click opens it.</summary>
    public class HyperLinkEdit : BaseEdit
    {
        readonly LinkLabel link = new LinkLabel { Dock = DockStyle.Fill, ImageAlign = ContentAlignment.MiddleLeft };

        public HyperLinkEdit()
        {
            Properties = new RepositoryItemHyperLinkEdit { OwnerEdit = this };
            link.LinkClicked += (s, e) => Process.Start(link.Text);
            Controls.Add(link);
        }

        public RepositoryItemHyperLinkEdit Properties { get; }

        protected override void ShowEditValue() { link.Text = Convert.ToString(EditValue); }

        internal override void ApplyProperties()
        {
            AppearanceObject a = Properties.Appearance;
            if (a.Options.UseBackColor) BackColor = a.BackColor;
            if (a.Options.UseTextOptions && a.TextOptions.HAlignment == HorzAlignment.Far) link.TextAlign = ContentAlignment.MiddleRight;
            link.Image = Properties.Image;
        }
    }
}
