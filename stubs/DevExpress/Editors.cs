// Stands in for DevExpress XtraEditors: forms, labels, buttons, editors and message boxes on their Windows Forms counterparts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public class XtraForm : Form
    {
        public XtraForm()
        {
            IconOptions.Changed += (s, e) => { if (IconOptions.Image is Bitmap b) Icon = Icon.FromHandle(b.GetHicon()); };
            ApplySkin();
        }
        public ImageOptions IconOptions { get; } = new ImageOptions();

        // Recolours the form; its controls take the colours they do not set themselves.
        internal virtual void ApplySkin()
        {
            Color[] c = UserLookAndFeel.Default.Colors();
            BackColor = c[0];
            ForeColor = c[1];
        }
    }

    public class XtraUserControl : UserControl { }

    public static class WindowsFormsSettings
    {
        // Under Mono there is nothing to do: its X11 windows take no per-monitor DPI awareness.
        public static void SetPerMonitorDpiAware() { }
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Appearance.Changed += (s, e) => { Appearance.ApplyTo(this); TextAlign = Appearance.Alignment(ContentAlignment.MiddleLeft); };
            TextAlign = ContentAlignment.MiddleLeft;
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool AllowHtmlString { get; set; }
        /// <summary>
        /// Stored only: the label never resizes to its text, whereas DevExpress grows it in the
        /// chosen direction for Horizontal or Vertical.
        /// </summary>
        public LabelAutoSizeMode AutoSizeMode { get; set; }
        /// <summary>
        /// Stored only: no shared appearance is applied, unlike a DevExpress style controller.
        /// </summary>
        public object StyleController { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            var f = TextFormatFlags.Left;
            var a = TextAlign.ToString();
            if (a.EndsWith("Center")) f |= TextFormatFlags.HorizontalCenter; else if (a.EndsWith("Right")) f |= TextFormatFlags.Right;
            if (a.StartsWith("Middle")) f |= TextFormatFlags.VerticalCenter; else if (a.StartsWith("Bottom")) f |= TextFormatFlags.Bottom;
            if (Appearance.TextOptions.WordWrap != WordWrap.NoWrap) f |= TextFormatFlags.WordBreak;
            var r = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);
            TextRenderer.DrawText(e.Graphics, AllowHtmlString ? Html.Strip(Text) : Text, Font, r, Enabled ? ForeColor : SystemColors.GrayText, f);
        }
    }

    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            ImageOptions.Changed += (s, e) => { Image = ImageOptions.Image; TextImageRelation = TextImageRelation.ImageBeforeText; };
        }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public object StyleController { get; set; }
    }

    public class TextEdit : TextBox
    {
        public TextEdit() { Properties = new Repository.RepositoryItemTextEdit(this); }
        public Repository.RepositoryItemTextEdit Properties { get; }
        public object StyleController { get; set; }
    }

    // A time of day on a spin picker; EditValue keeps its date part (a DateTime before 1753 is allowed).
    public class TimeEdit : DateTimePicker
    {
        object value;
        bool setting;
        public TimeEdit()
        {
            Format = DateTimePickerFormat.Custom;
            CustomFormat = "HH:mm";
            ShowUpDown = true;
        }
        public Repository.RepositoryItemTimeEdit Properties { get; } = new Repository.RepositoryItemTimeEdit();
        public object StyleController { get; set; }

        public object EditValue
        {
            get => value;
            set
            {
                this.value = value;
                setting = true;
                Value = DateTimePicker.MinimumDateTime.Date + (value is DateTime d ? d.TimeOfDay : TimeSpan.Zero);
                setting = false;
            }
        }
        public DateTime Time { get => value is DateTime d ? d : DateTime.MinValue; set => EditValue = value; }

        protected override void OnValueChanged(EventArgs e)
        {
            if (!setting) value = (value is DateTime d ? d.Date : DateTime.Today) + Value.TimeOfDay;
            base.OnValueChanged(e);
        }
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Only AbortRetryIgnore and YesNo get their own buttons here; every other choice,
            // OKCancel and YesNoCancel included, shows a single OK button, unlike DevExpress,
            // which shows the buttons asked for.
            DialogResult[] r = buttons == MessageBoxButtons.AbortRetryIgnore ? new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }
                : buttons == MessageBoxButtons.YesNo ? new[] { DialogResult.Yes, DialogResult.No }
                : new[] { DialogResult.OK };
            Icon ic = icon == MessageBoxIcon.Hand ? SystemIcons.Hand : icon == MessageBoxIcon.Question ? SystemIcons.Question
                : icon == MessageBoxIcon.Exclamation ? SystemIcons.Exclamation : icon == MessageBoxIcon.Asterisk ? SystemIcons.Asterisk : null;
            using (var f = Dialog.Make(caption, text, ic, null, r))
                return f.ShowDialog();
        }
    }

    public static class XtraInputBox
    {
        public static string Show(string prompt, string title, string defaultResponse)
        {
            var box = new TextBox { Text = defaultResponse, Width = 360 };
            using (var f = Dialog.Make(title, prompt, null, box, DialogResult.OK, DialogResult.Cancel))
                return f.ShowDialog() == DialogResult.OK ? box.Text : null;
        }
    }

    static class Dialog
    {
        /// <summary>
        /// Button captions here are fixed Italian words, whereas DevExpress takes them from its
        /// localizer.
        /// </summary>
        static readonly Dictionary<DialogResult, string> Names = new Dictionary<DialogResult, string>
        {
            [DialogResult.OK] = "OK", [DialogResult.Cancel] = "Annulla", [DialogResult.Abort] = "Interrompi",
            [DialogResult.Retry] = "Riprova", [DialogResult.Ignore] = "Ignora", [DialogResult.Yes] = "Sì", [DialogResult.No] = "No",
        };

        internal static XtraForm Make(string caption, string text, Icon icon, Control editor, params DialogResult[] results)
        {
            var f = new XtraForm { Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterScreen };
            int x = 16;
            if (icon != null) { f.Controls.Add(new PictureBox { Image = icon.ToBitmap(), Bounds = new Rectangle(16, 16, 32, 32) }); x = 60; }
            var l = new Label { Text = text, AutoSize = true, MaximumSize = new Size(460, 0), Location = new Point(x, 20) };
            f.Controls.Add(l);
            int y = 20 + l.PreferredSize.Height + 16, w = Math.Max(x + l.PreferredSize.Width, results.Length * 96) + 16;
            if (editor != null) { editor.Location = new Point(x, y); f.Controls.Add(editor); y += editor.Height + 16; w = Math.Max(w, x + editor.Width + 16); }
            for (int i = 0; i < results.Length; i++)
            {
                var b = new Button { Text = Names[results[i]], DialogResult = results[i], Bounds = new Rectangle(w - (results.Length - i) * 96, y, 88, 28) };
                f.Controls.Add(b);
                if (i == 0) f.AcceptButton = b;
                if (results[i] == DialogResult.Cancel || results[i] == DialogResult.No || results.Length == 1) f.CancelButton = b;
            }
            f.ClientSize = new Size(w, y + 40);
            return f;
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }
    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public enum TimeEditStyle { Default, TouchUI }

    public class RepositoryItem : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        readonly TextBox box;
        internal RepositoryItemTextEdit(TextBox box) { this.box = box; }
        public char PasswordChar { get => box.PasswordChar; set => box.PasswordChar = value; }
    }

    public class RepositoryItemTimeEdit : RepositoryItem
    {
        /// <summary>
        /// A plain list: buttons added here are never drawn, unlike DevExpress, which shows them on
        /// the editor.
        /// </summary>
        public List<Controls.EditorButton> Buttons { get; } = new List<Controls.EditorButton>();
        /// <summary>
        /// Stored only: TouchUI changes nothing here, unlike DevExpress, which then opens a
        /// touch-style picker.
        /// </summary>
        public TimeEditStyle TimeEditStyle { get; set; }
    }
}
