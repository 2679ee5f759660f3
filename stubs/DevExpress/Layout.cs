// Stands in for DevExpress XtraLayout: a panel that places each item's control where the designer's item geometry puts it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never }

    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left, Right, Top, Bottom;
    }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, Custom }
    public enum TextAlignModeItem { UseParentOptions, CustomSize }

    public class OptionsCustomizationForm { public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; } }
    public class OptionsItemText { public int TextToControlDistance { get; set; } }
    public class OptionsPrintItem { public AppearanceObject AppearanceItem { get; } = new AppearanceObject(); }

    public abstract class BaseLayoutItem : ISupportInitialize
    {
        LayoutVisibility visibility;
        internal LayoutControlGroup Parent;
        internal LayoutControl Owner => Parent?.Owner;
        public string Name { get; set; }
        public string Text { get; set; }
        public string CustomizationFormText { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        /// <summary>
        /// Stored only: the layout never enlarges an item to this size, whereas DevExpress keeps
        /// each item at least its minimum size.
        /// </summary>
        public Size MinSize { get; set; }
        public bool TextVisible { get; set; } = true;
        public Size TextSize { get; set; }
        /// <summary>
        /// Stored only: items are never highlighted under the mouse, unlike DevExpress when this is
        /// true.
        /// </summary>
        public bool AllowHotTrack { get; set; }
        /// <summary>
        /// Its font and colours are never read here; captions are drawn in the layout control's own
        /// font and fore colour, unlike DevExpress, which applies this appearance.
        /// </summary>
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
        public LayoutVisibility Visibility
        {
            get => visibility;
            set { visibility = value; if (this is LayoutControlItem i && i.Control != null) i.Control.Visible = value != LayoutVisibility.Never; Owner?.PerformLayout(); Owner?.Invalidate(); }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class EmptySpaceItem : BaseLayoutItem { }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
        public Locations TextLocation { get; set; }
        public int TextToControlDistance { get; set; } = -1;
        public TextAlignModeItem TextAlignMode { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        /// <summary>
        /// Ignored here: the control fills its cell, or keeps its own height at the cell's top for
        /// single-line text boxes, buttons, date pickers and combo boxes, instead of being aligned
        /// within the cell as DevExpress does.
        /// </summary>
        public ContentAlignment ControlAlignment { get; set; }
        /// <summary>
        /// Stored only: captions are drawn as plain text with any tags shown, whereas DevExpress
        /// renders them as formatted text when this is true.
        /// </summary>
        public bool AllowHtmlStringInCaption { get; set; }
        public OptionsPrintItem OptionsPrint { get; } = new OptionsPrintItem();
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        internal LayoutControl Root;
        public LayoutControlGroup() { Items = new ItemList(this); }
        internal new LayoutControl Owner => Root ?? Parent?.Owner;
        public ItemList Items { get; }
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; } = true;
        public Utils.Padding Padding { get; set; } = new Utils.Padding(5, 5, 5, 5);
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();

        public class ItemList : List<BaseLayoutItem>
        {
            readonly LayoutControlGroup group;
            internal ItemList(LayoutControlGroup g) { group = g; }
            public new void AddRange(IEnumerable<BaseLayoutItem> items) { foreach (var i in items) Add(i); }
            public new void Add(BaseLayoutItem i) { i.Parent = group; base.Add(i); }
        }
    }

    public class LayoutControl : Panel, ISupportInitialize
    {
        LayoutControlGroup root;
        bool init, arranging;
        SizeF scale = new SizeF(1, 1);
        readonly List<(Rectangle r, string text, bool frame)> marks = new List<(Rectangle, string, bool)>();

        public LayoutControl() { SetStyle(ControlStyles.ResizeRedraw, true); }
        public LayoutControlGroup Root { get => root; set { root = value; if (value != null) value.Root = this; } }
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public void BeginInit() { init = true; }
        public void EndInit() { init = false; PerformLayout(); }

        // Windows Forms' automatic scaling resizes the controls; the items' designer geometry follows it.
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            scale = new SizeF(scale.Width * factor.Width, scale.Height * factor.Height);
            base.ScaleControl(factor, specified);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (root == null || init || arranging) return;
            arranging = true;
            marks.Clear();
            int m = root.EnableIndentsWithoutBorders == DefaultBoolean.False ? 0 : 10;
            Size d = root.Size.IsEmpty ? ClientSize : root.Size;
            Place(root, new Rectangle(m, m, ClientSize.Width - 2 * m, ClientSize.Height - 2 * m), new Size(d.Width - 2 * m, d.Height - 2 * m));
            arranging = false;
            Invalidate();
        }

        int X(int v) => (int)Math.Round(v * scale.Width);
        int Y(int v) => (int)Math.Round(v * scale.Height);

        // Items on the designed right or bottom edge take up the room the control gained or lost.
        void Place(LayoutControlGroup g, Rectangle area, Size designed)
        {
            foreach (BaseLayoutItem it in g.Items)
            {
                if (it.Visibility == LayoutVisibility.Never || it.Size.IsEmpty) continue;
                Point l = it.Location;
                Size s = it.Size;
                var r = Rectangle.FromLTRB(area.X + X(l.X), area.Y + Y(l.Y), area.X + X(l.X + s.Width), area.Y + Y(l.Y + s.Height));
                if (l.X + s.Width >= designed.Width) r.Width += area.Width - X(designed.Width);
                if (l.Y + s.Height >= designed.Height) r.Height += area.Height - Y(designed.Height);
                if (it is LayoutControlGroup sg)
                {
                    var inner = r;
                    var dz = s;
                    if (sg.GroupBordersVisible)
                    {
                        int cap = sg.TextVisible ? 28 : 3;
                        var p = sg.Padding;
                        marks.Add((r, sg.TextVisible ? sg.Text : null, true));
                        inner = new Rectangle(r.X + 3 + p.Left, r.Y + cap + p.Top, r.Width - 6 - p.Left - p.Right, r.Height - cap - 3 - p.Top - p.Bottom);
                        dz = new Size(s.Width - 6 - p.Left - p.Right, s.Height - cap - 3 - p.Top - p.Bottom);
                    }
                    Place(sg, inner, dz);
                }
                else if (it is LayoutControlItem li && li.Control != null)
                {
                    var c = Rectangle.Inflate(r, -2, -2);
                    if (li.TextVisible && !string.IsNullOrEmpty(li.Text))
                    {
                        Size ts = li.TextSize.IsEmpty ? TextRenderer.MeasureText(li.Text, Font) : new Size(X(li.TextSize.Width), Y(li.TextSize.Height));
                        int dist = li.TextToControlDistance >= 0 ? li.TextToControlDistance : li.TextLocation == Locations.Top ? 3 : 5;
                        if (li.TextLocation == Locations.Top)
                        {
                            marks.Add((new Rectangle(c.X, c.Y, c.Width, ts.Height), li.Text, false));
                            c = new Rectangle(c.X, c.Y + ts.Height + dist, c.Width, c.Height - ts.Height - dist);
                        }
                        else
                        {
                            marks.Add((new Rectangle(c.X, c.Y, ts.Width, Math.Min(c.Height, li.Control.Height)), li.Text, false));
                            c = new Rectangle(c.X + ts.Width + dist, c.Y, c.Width - ts.Width - dist, c.Height);
                        }
                    }
                    if (li.Control is ButtonBase || li.Control is TextBoxBase t && !t.Multiline || li.Control is DateTimePicker || li.Control is ComboBox) c.Height = Math.Min(c.Height, li.Control.Height);
                    if (li.Control.Parent != this) Controls.Add(li.Control);
                    li.Control.Bounds = c;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var (r, text, frame) in marks)
            {
                if (frame)
                {
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    if (text != null) TextRenderer.DrawText(e.Graphics, text, new Font(Font, FontStyle.Bold), new Rectangle(r.X + 8, r.Y + 4, r.Width - 16, 20), ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
                else TextRenderer.DrawText(e.Graphics, text, Font, r, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
