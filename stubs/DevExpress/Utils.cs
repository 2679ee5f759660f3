// Stands in for DevExpress (Utils, Svg, LookAndFeel, Skins, UserSkins): appearance, looks and skins over Windows Forms.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, NoWrap }
    public enum Locations { Default, Top }
    public enum FormatType { None, Numeric }
    public enum SvgImageColorizationMode { Default, CommonPalette }

    public class FormatInfo
    {
        public string FormatString { get; set; } = "";
        public FormatType FormatType { get; set; }
        public string Format(object v) => v is IFormattable f && FormatType != FormatType.None && FormatString != "" ? f.ToString(FormatString, null) : v?.ToString() ?? "";
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        readonly AppearanceObject o;
        HorzAlignment h; VertAlignment v;
        internal TextOptions(AppearanceObject o) { this.o = o; }
        public HorzAlignment HAlignment { get => h; set { h = value; o.Raise(); } }
        public VertAlignment VAlignment { get => v; set { v = value; o.Raise(); } }
        public WordWrap WordWrap { get; set; }
    }

    // Colours, font deltas and alignment; the owner control applies them whenever one changes.
    public class AppearanceObject
    {
        Color fore, back; int size; FontStyle style; Font font;
        public AppearanceObject() { TextOptions = new TextOptions(this); }
        public event EventHandler Changed;
        internal void Raise() => Changed?.Invoke(this, EventArgs.Empty);
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; }
        public Color ForeColor { get => fore; set { fore = value; Raise(); } }
        /// <summary>
        /// Setting ForeColor, BackColor or Font here leaves Options unchanged, and ApplyTo never
        /// reads Options; in DevExpress, setting such a property also turns on the matching Use
        /// flag, such as UseBackColor.
        /// </summary>
        public Color BackColor { get => back; set { back = value; Raise(); } }
        public int FontSizeDelta { get => size; set { size = value; Raise(); } }
        public FontStyle FontStyleDelta { get => style; set { style = value; Raise(); } }
        public Font Font { get => font; set { font = value; Raise(); } }

        public void ApplyTo(Control c)
        {
            if (!fore.IsEmpty) c.ForeColor = fore;
            if (!back.IsEmpty) c.BackColor = back;
            if (font != null || size != 0 || style != FontStyle.Regular)
            {
                Font b = font ?? Control.DefaultFont;
                c.Font = new Font(b.FontFamily, b.Size + size, b.Style | style);
            }
        }

        public ContentAlignment Alignment(ContentAlignment dflt)
        {
            int row = TextOptions.VAlignment == VertAlignment.Top ? 0 : TextOptions.VAlignment == VertAlignment.Bottom ? 2 : TextOptions.VAlignment == VertAlignment.Center ? 1 : ((int)Math.Log((int)dflt, 2)) / 4;
            int col = TextOptions.HAlignment == HorzAlignment.Center ? 1 : TextOptions.HAlignment == HorzAlignment.Far ? 2 : TextOptions.HAlignment == HorzAlignment.Near ? 0 : ((int)Math.Log((int)dflt, 2)) % 4;
            return (ContentAlignment)(1 << (row * 4 + col));
        }
    }

    public class ImageOptions
    {
        Image img;
        public event EventHandler Changed;
        public Image Image { get => img; set { img = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public DevExpress.Utils.Svg.SvgImage SvgImage { get; set; }
        public SvgImageColorizationMode SvgImageColorizationMode { get; set; }
        public Padding ImagePadding { get; set; }
    }

    internal static class Html
    {
        internal static string Strip(string s) => s == null ? "" : System.Text.RegularExpressions.Regex.Replace(s.Replace("<br>", "\n"), "<[^>]*>", "");
    }
}

namespace DevExpress.Utils.Svg
{
    // No SVG renderer is rebuilt, and no SVG art ships: an SvgImage shows nothing.
    public class SvgImage { }
}

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        // Each look: back, fore and accent colours; each palette shifts the accent.
        internal static readonly Dictionary<string, Color[]> Skins = new Dictionary<string, Color[]>
        {
            ["Chiaro"] = new[] { SystemColors.Control, SystemColors.ControlText, Color.SteelBlue },
        };
        internal static readonly Dictionary<string, Color> Palettes = new Dictionary<string, Color>
        {
            ["Predefinita"] = Color.Empty, ["Mare"] = Color.Teal, ["Tramonto"] = Color.OrangeRed, ["Bosco"] = Color.ForestGreen,
        };
        // The window frames belong to the X window manager: there is no form frame to skin.
        public static void EnableFormSkins() { }
    }
}

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        /// <summary>
        /// In this stub, Register only writes three colour triples under these names into
        /// SkinManager.Skins, replacing any entries already there; DevExpress's BonusSkins.Register
        /// registers the skins of the bonus skins library.
        /// </summary>
        public static void Register()
        {
            var s = DevExpress.Skins.SkinManager.Skins;
            s["Scuro"] = new[] { Color.FromArgb(45, 45, 48), Color.Gainsboro, Color.FromArgb(0, 122, 204) };
            s["Blu"] = new[] { Color.FromArgb(214, 228, 245), Color.MidnightBlue, Color.RoyalBlue };
            s["Sabbia"] = new[] { Color.FromArgb(238, 228, 206), Color.SaddleBrown, Color.Peru };
        }
    }
}

namespace DevExpress.LookAndFeel
{
    using DevExpress.Skins;

    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        string skin = "Chiaro", palette = "Predefinita";
        public string SkinName { get => skin; set { skin = value; palette = "Predefinita"; Changed(); } }
        public string ActiveSvgPaletteName => palette;
        public void SetSkinStyle(string skinName, string paletteName) { skin = skinName; palette = paletteName ?? "Predefinita"; Changed(); }

        internal Color[] Colors()
        {
            Color[] c = (Color[])(SkinManager.Skins.TryGetValue(skin, out var s) ? s : SkinManager.Skins["Chiaro"]).Clone();
            if (SkinManager.Palettes.TryGetValue(palette, out var p) && !p.IsEmpty) c[2] = p;
            return c;
        }

        void Changed()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                if (f is DevExpress.XtraEditors.XtraForm x) x.ApplySkin();
        }
    }
}
