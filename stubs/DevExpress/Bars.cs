// Stands in for DevExpress XtraBars: ribbon, bar items, navigation frame, alerts, over Windows Forms panels and buttons.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraBars
{
    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItem : Component
    {
        string caption;
        bool enabled = true;
        internal Button View;
        public int Id { get; set; }
        public string Name { get; set; }
        public string Caption { get => caption; set { caption = value; if (View != null) View.Text = value; } }
        public bool Enabled { get => enabled; set { enabled = value; if (View != null) Show(View); } }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public RibbonItemStyles RibbonStyle { get; set; }
        public event ItemClickEventHandler ItemClick;
        internal void Show(Button b) { b.Enabled = enabled; b.ForeColor = enabled ? Color.Empty : SystemColors.GrayText; }
        internal virtual void Click() { if (enabled) ItemClick?.Invoke(this, new ItemClickEventArgs(this)); }
    }

    public class BarButtonItem : BarItem { }

    // The skin items list the registered looks (or the palettes) in a menu; a pick restyles every open form.
    public class SkinDropDownButtonItem : BarItem
    {
        public SkinDropDownButtonItem() { Caption = "Skin"; }
        internal virtual IEnumerable<string> Choices => SkinManager.Skins.Keys;
        internal virtual string Current => UserLookAndFeel.Default.SkinName;
        internal virtual void Pick(string name) { UserLookAndFeel.Default.SkinName = name; }
        internal override void Click()
        {
            if (!Enabled || View == null) return;
            var m = new ContextMenuStrip();
            foreach (string n in Choices)
                m.Items.Add(new ToolStripMenuItem(n, null, (s, e) => Pick(n)) { Checked = n == Current });
            View.ContextMenuStrip = m;
            m.Show(View, new Point(0, View.Height));
            base.Click();
        }
    }

    public class SkinRibbonGalleryBarItem : SkinDropDownButtonItem { }

    public class SkinPaletteRibbonGalleryBarItem : SkinDropDownButtonItem
    {
        internal override IEnumerable<string> Choices => SkinManager.Palettes.Keys;
        internal override string Current => UserLookAndFeel.Default.ActiveSvgPaletteName;
        internal override void Pick(string name) { UserLookAndFeel.Default.SetSkinStyle(UserLookAndFeel.Default.SkinName, name); }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonItemStyles { Default, All }
    public enum RibbonMdiMergeStyle { Default, OnlyWhenMaximized }
    public enum RibbonControlStyle { Default, Office2013 }
    public enum RibbonQuickAccessToolbarLocation { Default, Hidden }
    public enum RibbonPageGroupAlignment { Near, Far }

    public class RibbonForm : DevExpress.XtraEditors.XtraForm
    {
        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
        internal override void ApplySkin() { base.ApplySkin(); Ribbon?.Recolor(); }
    }

    public class RibbonPage
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public List<RibbonPageGroup> Groups { get; } = new List<RibbonPageGroup>();
    }

    public class RibbonPageGroup
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public RibbonPageGroupAlignment Alignment { get; set; }
        public bool AllowTextClipping { get; set; }
        public DefaultBoolean CaptionButtonVisible { get; set; }
        public List<BarItem> ItemLinks { get; } = new List<BarItem>();
    }

    // Page tabs on top; below them the groups of the page in view, each item a button in designer order.
    public class RibbonControl : Control, ISupportInitialize
    {
        RibbonPage page;
        readonly FlowLayoutPanel tabs = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 28, Padding = new Padding(4, 2, 0, 0) };
        readonly Panel body = new Panel { Dock = DockStyle.Fill };
        public RibbonControl() { Dock = DockStyle.Top; Controls.Add(body); Controls.Add(tabs); }
        public ImageOptions EmptyAreaImageOptions { get; } = new ImageOptions();
        public BarItem ExpandCollapseItem { get; } = new BarItem();
        public BarItem SearchEditItem { get; } = new BarItem();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public List<RibbonPage> Pages { get; } = new List<RibbonPage>();
        public int MaxItemId { get; set; }
        public int OptionsMenuMinWidth { get; set; }
        /// <summary>
        /// MdiMergeStyle, RibbonStyle, ShowApplicationButton and ToolbarLocation are only stored
        /// here and change nothing shown, unlike DevExpress, where each changes the ribbon.
        /// </summary>
        public RibbonMdiMergeStyle MdiMergeStyle { get; set; }
        public RibbonControlStyle RibbonStyle { get; set; }
        public DefaultBoolean ShowApplicationButton { get; set; }
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
        public void BeginInit() { }

        /// <summary>
        /// Tabs and buttons are built only here, so later changes to Pages or ItemLinks appear only
        /// after another EndInit, unlike DevExpress, whose ribbon updates as items are added.
        /// </summary>
        public void EndInit()
        {
            tabs.Controls.Clear();
            foreach (RibbonPage p in Pages)
            {
                var t = new RadioButton { Text = p.Text, Appearance = Appearance.Button, AutoSize = true, FlatStyle = FlatStyle.Flat, Margin = new Padding(0), Tag = p };
                t.FlatAppearance.BorderSize = 0;
                t.Click += (s, e) => Show(p);
                tabs.Controls.Add(t);
            }
            Show(Pages.FirstOrDefault());
        }

        /// <summary>
        /// The height is held at 126 whatever is asked, unlike DevExpress, where the ribbon's
        /// height follows its style and whether it is minimized.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) => base.SetBoundsCore(x, y, width, 126, specified);

        void Show(RibbonPage p)
        {
            page = p;
            foreach (Control c in body.Controls.Cast<Control>().ToList()) c.Dispose();
            foreach (BarItem i in Pages.SelectMany(x => x.Groups).SelectMany(g => g.ItemLinks)) i.View = null;
            var near = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            var far = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false };
            body.Controls.Add(near);
            body.Controls.Add(far);
            foreach (RibbonPageGroup g in p?.Groups ?? new List<RibbonPageGroup>())
            {
                var box = new Panel { Width = Math.Max(g.ItemLinks.Count * 88 + 8, 60), Height = 94, Margin = new Padding(2, 2, 2, 0) };
                box.Paint += (s, e) => e.Graphics.DrawLine(SystemPens.ControlDark, box.Width - 1, 4, box.Width - 1, box.Height - 4);
                box.Controls.Add(new Label { Text = g.Text, Dock = DockStyle.Bottom, Height = 18, TextAlign = ContentAlignment.MiddleCenter, ForeColor = SystemColors.GrayText });
                int x = 4;
                foreach (BarItem i in g.ItemLinks)
                {
                    var b = new Button { Text = i.Caption, Image = i.ImageOptions.Image, TextImageRelation = TextImageRelation.ImageAboveText, Bounds = new Rectangle(x, 4, 84, 70), FlatStyle = FlatStyle.Flat };
                    b.FlatAppearance.BorderSize = 0;
                    b.Click += (s, e) => i.Click();
                    i.View = b;
                    i.Show(b);
                    box.Controls.Add(b);
                    x += 88;
                }
                (g.Alignment == RibbonPageGroupAlignment.Far ? far : near).Controls.Add(box);
            }
            Recolor();
        }

        internal void Recolor()
        {
            Color[] k = UserLookAndFeel.Default.Colors();
            tabs.BackColor = k[2];
            body.BackColor = k[0];
            body.ForeColor = k[1];
            foreach (RadioButton t in tabs.Controls)
            {
                t.Checked = t.Tag == page;
                t.BackColor = t.Checked ? k[0] : k[2];
                t.FlatAppearance.CheckedBackColor = k[0];
                t.ForeColor = t.Checked ? k[1] : Color.White;
            }
        }
    }

    public class RibbonStatusBar : Control
    {
        public RibbonStatusBar() { Dock = DockStyle.Bottom; }
        public RibbonControl Ribbon { get; set; }
    }
}

namespace DevExpress.XtraBars.Navigation
{
    public class SelectedPageChangedEventArgs : EventArgs
    {
        public SelectedPageChangedEventArgs(NavigationPageBase oldPage, NavigationPageBase page) { OldPage = oldPage; Page = page; }
        public NavigationPageBase OldPage { get; }
        public NavigationPageBase Page { get; }
    }
    public delegate void SelectedPageChangedEventHandler(object sender, SelectedPageChangedEventArgs e);

    public class NavigationPageBase : Panel
    {
        public NavigationPageBase()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Dock = DockStyle.Fill;
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class NavigationPage : NavigationPageBase { }

    // Shows only the selected page.
    public class NavigationFrame : NavigationPageBase, ISupportInitialize
    {
        NavigationPageBase selected;
        public List<NavigationPageBase> Pages { get; } = new List<NavigationPageBase>();
        public DevExpress.XtraBars.Docking2010.Views.RibbonAndBarsMergeStyle RibbonAndBarsMergeStyle { get; set; }
        public event SelectedPageChangedEventHandler SelectedPageChanged;
        public void BeginInit() { }
        /// <summary>
        /// Pages is never read here; a page joins the frame only when set as SelectedPage or added
        /// to Controls, and switching has no transition animation, unlike DevExpress.
        /// </summary>
        public void EndInit() { }

        public NavigationPageBase SelectedPage
        {
            get => selected;
            set
            {
                if (value == selected) return;
                NavigationPageBase old = selected;
                selected = value;
                if (value != null && value.Parent != this) Controls.Add(value);
                foreach (Control p in Controls) p.Visible = p == value;
                SelectedPageChanged?.Invoke(this, new SelectedPageChangedEventArgs(old, value));
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.Visible = e.Control == selected;
        }
    }

    /// <summary>
    /// An empty control here that shows no items, unlike the DevExpress bar, which displays
    /// navigation items.
    /// </summary>
    public class OfficeNavigationBar : Control, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views
{
    public enum RibbonAndBarsMergeStyle { Default, Always }
}

namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    public class TabbedView : Component, ISupportInitialize
    {
        public TabbedView(IContainer container) { container.Add(this); }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraBars.Alerter
{
    public class AlertInfo
    {
        public AlertInfo(string caption, string text) { Caption = caption; Text = text; }
        public string Caption { get; set; }
        public string Text { get; set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
    }

    // A small window at the screen's lower right with caption and text; it closes by itself.
    public class AlertControl : Component
    {
        public AlertControl(IContainer container) { container.Add(this); }
        public bool AllowHtmlText { get; set; }

        public void Show(Form owner, AlertInfo info)
        {
            var f = new AlertForm { FormBorderStyle = FormBorderStyle.FixedToolWindow, TopMost = true, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, Text = info.Caption, ClientSize = new Size(320, 90) };
            Rectangle wa = Screen.PrimaryScreen.WorkingArea;
            f.Location = new Point(wa.Right - f.Width - 8, wa.Bottom - f.Height - 8);
            // With AllowHtmlText the text goes through Html.Strip into a plain label, whereas
            // DevExpress renders the tags as formatting.
            f.Controls.Add(new Label { Text = AllowHtmlText ? Html.Strip(info.Text) : info.Text, Dock = DockStyle.Fill, Padding = new Padding(8), Image = info.ImageOptions.Image, ImageAlign = ContentAlignment.MiddleLeft });
            // The window closes after a fixed 6000 ms; DevExpress takes this delay from
            // AutoFormDelay, which the stub lacks.
            var t = new Timer { Interval = 6000 };
            t.Tick += (s, e) => { t.Dispose(); f.Close(); };
            f.FormClosed += (s, e) => { t.Dispose(); f.Dispose(); };
            f.Show();
            t.Start();
        }

        class AlertForm : Form { protected override bool ShowWithoutActivation => true; }
    }
}
