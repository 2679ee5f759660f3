/*
 * Opens MainForm, answers any startup dialog with OK, and uses the ribbon as a user would, finding
 * controls by text through a recursive walk of the control tree. Ribbon items are looked up as
 * Buttons and tabs as RadioButtons. Click and Tab pump the message loop after pressing, so the
 * page change has happened before the NavigationFrame's selected page is read. One test checks
 * which page each item brings up; the other picks a skin and a palette and checks that both are
 * stored once the window closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.UserSkins;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraBars.Ribbon;
using Xunit;

// The main window's ribbon, used as a user would, on MainForm as Program builds it.
public class MainWindowTests
{
    private static MainForm Open()
    {
        // CheckDatabase's version stamp needs the program's own version.
        LocalDb.Ready();
        BonusSkins.Register();
        MainForm form = new MainForm();
        TestHost.Answering(() => { form.Show(); Application.DoEvents(); }, m => m.DialogResult = DialogResult.OK);
        return form;
    }

    private static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

    private static void Tab(Form f, string text)
    {
        All(f).OfType<RadioButton>().Single(t => t.Text == text).PerformClick();
        Application.DoEvents();
    }

    /// <summary>
    /// Only buttons inside the single RibbonControl count as ribbon items.
    /// </summary>
    private static IEnumerable<Button> Items(Form f) => All(All(f).OfType<RibbonControl>().Single()).OfType<Button>();

    private static Button Item(Form f, string text) => Items(f).Single(b => b.Text == text);

    private static void Click(Form f, string text)
    {
        Item(f, text).PerformClick();
        Application.DoEvents();
    }

    /// <summary>
    /// The control shown is the first child of the frame's selected page.
    /// </summary>
    private static Control Shown(Form f) => All(f).OfType<NavigationFrame>().Single().SelectedPage.Controls[0];

    [Fact]
    public void RibbonButtonsBringUpTheirPagesAndDisabledOnesDoNothing()
    {
        MainForm form = Open();
        try
        {
            // The exact items and their order when the window first opens.
            Assert.Equal(new[] { "Servizi cloud", "Start backup agent", "Esegui tutti", "Esci..." }, Items(form).Select(b => b.Text));

            Click(form, "Esegui tutti");
            Assert.IsType<TimeRangeControl>(Shown(form));
            Click(form, "Servizi cloud");
            Assert.IsType<nfbka.LogViewControl>(Shown(form));

            // The licence stand-in refuses, so the run and settings buttons are disabled.
            Assert.False(Item(form, "Start backup agent").Enabled);
            // Any dialog would be closed and its caption returned, so Null means the disabled
            // button opened nothing, and the page below stays the same.
            Assert.Null(TestHost.Answering(() => Click(form, "Start backup agent"), m => m.Close()));
            Assert.IsType<nfbka.LogViewControl>(Shown(form));

            Tab(form, "Impostazioni");
            Click(form, "Versioni");
            Assert.IsType<LicenseStatusControl>(Shown(form));
            Click(form, "Impostazioni");
            // Pressing Impostazioni leaves the licence page on screen.
            Assert.IsType<LicenseStatusControl>(Shown(form));
        }
        finally
        {
            form.Dispose();
            Program.SetMainForm(null);
        }
    }

    [Fact]
    public void PickedSkinRecoloursTheWindowAndIsSavedOnClosing()
    {
        MainForm form = Open();
        Tab(form, "Impostazioni");
        // The colour is taken before the skin change, for the comparison below.
        var before = form.BackColor;

        Click(form, "Skin");
        // Picks the first menu entry not checked, so the choice differs from the one already
        // marked.
        ToolStripItem skin = Item(form, "Skin").ContextMenuStrip.Items.Cast<ToolStripMenuItem>().First(i => !i.Checked);
        skin.PerformClick();
        Application.DoEvents();
        Assert.NotEqual(before, form.BackColor);

        Click(form, "Color Schemes");
        ToolStripItem palette = Item(form, "Color Schemes").ContextMenuStrip.Items.Cast<ToolStripMenuItem>().First(i => !i.Checked);
        palette.PerformClick();

        // Closing may ask about uploads other tests left open.
        TestHost.Answering(() => form.Close(), m => m.DialogResult = DialogResult.Yes);
        Program.SetMainForm(null);
        // Both names are read after closing, so they must come from what was stored by then.
        Assert.Equal(skin.Text, AppSettings.GetSkinName());
        Assert.Equal(palette.Text, AppSettings.GetPaletteName());
    }
}
