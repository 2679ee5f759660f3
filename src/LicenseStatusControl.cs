/*
 * A DevExpress user control that shows license state in two labels and offers three buttons. The
 * constructor builds the layout, then LoadLicenseStatus fills the labels once from
 * GenuineValidator: a usage message when no valid license exists, then an expiry date for Valid or
 * Registered status, with any exception falling back to generic text. The buttons show the
 * validator's status message, open ActivationForm, or test the connection, reporting failures in
 * an ErrorReportForm or message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using synoTro;

public sealed class LicenseStatusControl : XtraUserControl
{
    private IContainer components;

    private LayoutControl layoutControl;

    private LayoutControlGroup rootGroup;

    private LabelControl titleLabel;

    private DevExpress.XtraLayout.LayoutControlItem titleLayoutItem;

    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceTop;

    private SimpleButton testConnectionButton;

    private SimpleButton genuineStatusButton;

    private SimpleButton activateButton;

    private LabelControl statusLabel;

    private LabelControl licenseTitleLabel;

    private DevExpress.XtraLayout.LayoutControlItem licenseTitleLayoutItem;

    private DevExpress.XtraLayout.LayoutControlItem statusLayoutItem;

    private DevExpress.XtraLayout.LayoutControlItem activateLayoutItem;

    private DevExpress.XtraLayout.LayoutControlItem genuineStatusLayoutItem;

    private DevExpress.XtraLayout.LayoutControlItem testConnectionLayoutItem;

    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceButtons;

    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceBetweenButtons;

    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceBottom;

    public LicenseStatusControl()
    {
        InitializeComponent();
        // InitializeComponent must run first because LoadLicenseStatus writes to labels it
        // creates; nothing in this control reloads them later.
        LoadLicenseStatus();
    }

    private void LoadLicenseStatus()
    {
        try
        {
            if (!GenuineValidator.HasValidLicense())
            {
                try
                {
                    uint usageCount = GenuineValidator.GetUsageCount();
                    licenseTitleLabel.Text = StringLookup.gx(-129549128);
                    // A count of 1 or 0 gets its own fixed message formatted without arguments;
                    // any other count, such as 5, is passed as the format's first argument.
                    switch (usageCount)
                    {
                    case 1u:
                        statusLabel.Text = string.Format(StringLookup.gx(-129549150));
                        break;
                    default:
                    {
                        if (usageCount == 0)
                        {
                            statusLabel.Text = string.Format(StringLookup.gx(-129549071));
                        }
                        else
                        {
                            statusLabel.Text = string.Format(StringLookup.gx(-129549101), usageCount);
                        }

                        break;
                    }
                    }
                }
                catch (ExceptionDialog)
                {
                    // Only ExceptionDialog is caught here; other exceptions reach the outer catch,
                    // which uses a different title.
                    licenseTitleLabel.Text = StringLookup.gx(-129549128);
                    statusLabel.Text = string.Format(StringLookup.gx(-129549071));
                }
            }

            DateTime expiryDate = DateTime.MinValue;
            // This runs even after the usage branch above. Only Valid and Registered overwrite the
            // labels, and other states keep what was set above.
            switch (GenuineValidator.GetGenuineStatus())
            {
            case GenuineValidator.LicenseStatus.Valid:
            case GenuineValidator.LicenseStatus.Registered:
            {
                licenseTitleLabel.Text = GenuineValidator.GetHardwareId();
                expiryDate = GenuineValidator.GetServerDate();
                statusLabel.Text = StringLookup.gx(-129548998) + expiryDate.ToShortDateString();
                // TotalDays is truncated toward zero against today's midnight: 7 days out gives 7,
                // so the label turns red with the count suffix; 30 days out keeps its colour with
                // an empty suffix; 0 or less is red and has its text replaced.
                int daysLeft = (int)(expiryDate - DateTime.Today).TotalDays;
                string remainingText = string.Empty;
                if (daysLeft < 10)
                {
                    statusLabel.Appearance.ForeColor = Color.Red;
                    remainingText = daysLeft.ToString() + StringLookup.gx(-129547339);
                }

                if (daysLeft <= 0)
                {
                    // Replaces the date text set above instead of appending to it.
                    statusLabel.Text = StringLookup.gx(-129549022) + expiryDate.ToShortDateString();
                }
                else
                {
                    statusLabel.Text += StringLookup.gx(-129549052) + remainingText;
                }

                break;
            }
            }
        }
        catch (Exception)
        {
            // Any exception from either part, including GetGenuineStatus, lands here and
            // overwrites labels already set.
            licenseTitleLabel.Text = StringLookup.gx(-129548932);
            statusLabel.Text = string.Format(StringLookup.gx(-129549071));
        }
    }

    private void OnShowStatusClick(object _, EventArgs __)
    {
        try
        {
            // Failures are wrapped in clsErrorHandler and shown modally over the parent form,
            // which the using declaration disposes when closed.
            GenuineValidator.ShowStatusMessage();
        }
        catch (Exception innerException)
        {
            using ErrorReportForm errorForm = new ErrorReportForm(new clsErrorHandler(StringLookup.gx(-129547091), innerException));
            _ = errorForm.ShowDialog(base.ParentForm);
        }
    }

    private void OnActivateClick(object _, EventArgs __)
    {
        using ActivationForm activationForm = new ActivationForm(string.Empty);
        _ = activationForm.ShowDialog(base.ParentForm);
    }

    private void OnTestConnectionClick(object _, EventArgs __)
    {
        try
        {
            GenuineValidator.TestConnection();
            _ = XtraMessageBox.Show(StringLookup.gx(-129548970) + Environment.NewLine + StringLookup.gx(-129548896), StringLookup.gx(-129548829), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        catch (Exception ex)
        {
            // Invalid status gets a plain warning and returns early; every other status opens the
            // full error report.
            if (GenuineValidator.GetGenuineStatus() == GenuineValidator.LicenseStatus.Invalid)
            {
                _ = XtraMessageBox.Show(StringLookup.gx(-129548859) + Environment.NewLine + StringLookup.gx(-129548767), StringLookup.gx(-129548678), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            using ErrorReportForm errorForm = new ErrorReportForm(new clsErrorHandler(StringLookup.gx(-129548707), ex, StringLookup.gx(-129548615)));
            _ = errorForm.ShowDialog(base.ParentForm);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Sizes must stay consistent: the button row is 294 + 56 + 277 = 627 wide, the right column 38
    /// + 10 + 38 = 86 tall, and heights stack 43 + 29 + 21 + 65 = 158, then 86 and 47 to 291.
    /// </summary>
    private void InitializeComponent()
    {
        layoutControl = new LayoutControl();
        testConnectionButton = new SimpleButton();
        genuineStatusButton = new SimpleButton();
        activateButton = new SimpleButton();
        statusLabel = new LabelControl();
        licenseTitleLabel = new LabelControl();
        titleLabel = new LabelControl();
        rootGroup = new LayoutControlGroup();
        titleLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
        emptySpaceTop = new DevExpress.XtraLayout.EmptySpaceItem();
        licenseTitleLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
        statusLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
        activateLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
        genuineStatusLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
        testConnectionLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
        emptySpaceButtons = new DevExpress.XtraLayout.EmptySpaceItem();
        emptySpaceBetweenButtons = new DevExpress.XtraLayout.EmptySpaceItem();
        emptySpaceBottom = new DevExpress.XtraLayout.EmptySpaceItem();
        layoutControl.BeginInit();
        layoutControl.SuspendLayout();
        rootGroup.BeginInit();
        titleLayoutItem.BeginInit();
        emptySpaceTop.BeginInit();
        licenseTitleLayoutItem.BeginInit();
        statusLayoutItem.BeginInit();
        activateLayoutItem.BeginInit();
        genuineStatusLayoutItem.BeginInit();
        testConnectionLayoutItem.BeginInit();
        emptySpaceButtons.BeginInit();
        emptySpaceBetweenButtons.BeginInit();
        emptySpaceBottom.BeginInit();
        SuspendLayout();
        layoutControl.Controls.Add(testConnectionButton);
        layoutControl.Controls.Add(genuineStatusButton);
        layoutControl.Controls.Add(activateButton);
        layoutControl.Controls.Add(statusLabel);
        layoutControl.Controls.Add(licenseTitleLabel);
        layoutControl.Controls.Add(titleLabel);
        layoutControl.Dock = DockStyle.Fill;
        layoutControl.Location = new Point(0, 0);
        layoutControl.Name = StringLookup.gx(-129534948);
        layoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(-860, 218, 650, 400);
        layoutControl.Root = rootGroup;
        layoutControl.Size = new Size(647, 311);
        layoutControl.TabIndex = 0;
        layoutControl.Text = StringLookup.gx(-129534948);
        testConnectionButton.ImageOptions.SvgImage = ImageResources.GetSvgImage8();
        testConnectionButton.Location = new Point(362, 218);
        testConnectionButton.Name = StringLookup.gx(-129548559);
        testConnectionButton.Size = new Size(273, 34);
        testConnectionButton.StyleController = layoutControl;
        testConnectionButton.TabIndex = 11;
        testConnectionButton.Text = StringLookup.gx(-129548578);
        testConnectionButton.Click += OnTestConnectionClick;
        genuineStatusButton.ImageOptions.SvgImage = ImageResources.GetSvgImage9();
        genuineStatusButton.Location = new Point(362, 170);
        genuineStatusButton.Name = StringLookup.gx(-129548606);
        genuineStatusButton.Size = new Size(273, 34);
        genuineStatusButton.StyleController = layoutControl;
        genuineStatusButton.TabIndex = 10;
        genuineStatusButton.Text = StringLookup.gx(-129548501);
        genuineStatusButton.Click += OnShowStatusClick;
        activateButton.ImageOptions.SvgImage = ImageResources.GetSvgImage12();
        activateButton.Location = new Point(12, 170);
        activateButton.Name = StringLookup.gx(-129548529);
        activateButton.Size = new Size(290, 34);
        activateButton.StyleController = layoutControl;
        activateButton.TabIndex = 9;
        activateButton.Text = StringLookup.gx(-129548421);
        activateButton.Click += OnActivateClick;
        statusLabel.Location = new Point(12, 84);
        statusLabel.Name = StringLookup.gx(-129548457);
        statusLabel.Size = new Size(78, 17);
        statusLabel.StyleController = layoutControl;
        statusLabel.TabIndex = 8;
        statusLabel.Text = StringLookup.gx(-129550881);
        licenseTitleLabel.AllowHtmlString = true;
        licenseTitleLabel.Appearance.FontSizeDelta = 4;
        licenseTitleLabel.Appearance.FontStyleDelta = FontStyle.Bold;
        licenseTitleLabel.Appearance.Options.UseFont = true;
        licenseTitleLabel.Location = new Point(12, 55);
        licenseTitleLabel.Name = StringLookup.gx(-129548353);
        licenseTitleLabel.Size = new Size(114, 25);
        licenseTitleLabel.StyleController = layoutControl;
        licenseTitleLabel.TabIndex = 7;
        licenseTitleLabel.Text = StringLookup.gx(-129534491);
        titleLabel.Appearance.FontSizeDelta = 4;
        titleLabel.Appearance.FontStyleDelta = FontStyle.Bold;
        titleLabel.Appearance.Options.UseFont = true;
        titleLabel.Appearance.Options.UseTextOptions = true;
        titleLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        titleLabel.AutoSizeMode = LabelAutoSizeMode.None;
        titleLabel.Location = new Point(12, 12);
        titleLabel.Margin = new Padding(3, 4, 3, 4);
        titleLabel.Name = StringLookup.gx(-129534476);
        titleLabel.Padding = new Padding(6, 7, 6, 7);
        titleLabel.Size = new Size(623, 39);
        titleLabel.StyleController = layoutControl;
        titleLabel.TabIndex = 6;
        titleLabel.Text = StringLookup.gx(-129544260);
        rootGroup.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
        rootGroup.GroupBordersVisible = false;
        rootGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[10] { titleLayoutItem, emptySpaceTop, licenseTitleLayoutItem, statusLayoutItem, activateLayoutItem, genuineStatusLayoutItem, testConnectionLayoutItem, emptySpaceButtons, emptySpaceBetweenButtons, emptySpaceBottom });
        rootGroup.Name = StringLookup.gx(-129534511);
        rootGroup.Size = new Size(647, 311);
        rootGroup.TextVisible = false;
        titleLayoutItem.Control = titleLabel;
        titleLayoutItem.Location = new Point(0, 0);
        titleLayoutItem.Name = StringLookup.gx(-129534518);
        titleLayoutItem.Size = new Size(627, 43);
        titleLayoutItem.TextSize = new Size(0, 0);
        titleLayoutItem.TextVisible = false;
        emptySpaceTop.AllowHotTrack = false;
        emptySpaceTop.Location = new Point(0, 93);
        emptySpaceTop.Name = StringLookup.gx(-129539517);
        emptySpaceTop.Size = new Size(627, 65);
        emptySpaceTop.TextSize = new Size(0, 0);
        licenseTitleLayoutItem.AllowHtmlStringInCaption = true;
        licenseTitleLayoutItem.Control = licenseTitleLabel;
        licenseTitleLayoutItem.Location = new Point(0, 43);
        licenseTitleLayoutItem.Name = StringLookup.gx(-129534419);
        licenseTitleLayoutItem.Size = new Size(627, 29);
        licenseTitleLayoutItem.TextSize = new Size(0, 0);
        licenseTitleLayoutItem.TextVisible = false;
        statusLayoutItem.AppearanceItemCaption.FontSizeDelta = 2;
        statusLayoutItem.AppearanceItemCaption.Options.UseFont = true;
        statusLayoutItem.Control = statusLabel;
        statusLayoutItem.Location = new Point(0, 72);
        statusLayoutItem.Name = StringLookup.gx(-129548374);
        statusLayoutItem.Size = new Size(627, 21);
        statusLayoutItem.TextSize = new Size(0, 0);
        statusLayoutItem.TextVisible = false;
        activateLayoutItem.Control = activateButton;
        activateLayoutItem.Location = new Point(0, 158);
        activateLayoutItem.Name = StringLookup.gx(-129539365);
        activateLayoutItem.Size = new Size(294, 86);
        activateLayoutItem.TextSize = new Size(0, 0);
        activateLayoutItem.TextVisible = false;
        genuineStatusLayoutItem.Control = genuineStatusButton;
        genuineStatusLayoutItem.Location = new Point(350, 158);
        genuineStatusLayoutItem.Name = StringLookup.gx(-129551138);
        genuineStatusLayoutItem.Size = new Size(277, 38);
        genuineStatusLayoutItem.TextSize = new Size(0, 0);
        genuineStatusLayoutItem.TextVisible = false;
        testConnectionLayoutItem.Control = testConnectionButton;
        testConnectionLayoutItem.Location = new Point(350, 206);
        testConnectionLayoutItem.Name = StringLookup.gx(-129551167);
        testConnectionLayoutItem.Size = new Size(277, 38);
        testConnectionLayoutItem.TextSize = new Size(0, 0);
        testConnectionLayoutItem.TextVisible = false;
        emptySpaceButtons.AllowHotTrack = false;
        emptySpaceButtons.Location = new Point(294, 158);
        emptySpaceButtons.Name = StringLookup.gx(-129539415);
        emptySpaceButtons.Size = new Size(56, 86);
        emptySpaceButtons.TextSize = new Size(0, 0);
        emptySpaceBetweenButtons.AllowHotTrack = false;
        emptySpaceBetweenButtons.Location = new Point(350, 196);
        emptySpaceBetweenButtons.Name = StringLookup.gx(-129548398);
        emptySpaceBetweenButtons.Size = new Size(277, 10);
        emptySpaceBetweenButtons.TextSize = new Size(0, 0);
        emptySpaceBottom.AllowHotTrack = false;
        emptySpaceBottom.Location = new Point(0, 244);
        emptySpaceBottom.Name = StringLookup.gx(-129548296);
        emptySpaceBottom.Size = new Size(627, 47);
        emptySpaceBottom.TextSize = new Size(0, 0);
        base.AutoScaleDimensions = new SizeF(7f, 17f);
        base.AutoScaleMode = AutoScaleMode.Font;
        base.Controls.Add(layoutControl);
        base.Name = StringLookup.gx(-129548314);
        base.Size = new Size(647, 311);
        layoutControl.EndInit();
        layoutControl.ResumeLayout(performLayout: false);
        rootGroup.EndInit();
        titleLayoutItem.EndInit();
        emptySpaceTop.EndInit();
        licenseTitleLayoutItem.EndInit();
        statusLayoutItem.EndInit();
        activateLayoutItem.EndInit();
        genuineStatusLayoutItem.EndInit();
        testConnectionLayoutItem.EndInit();
        emptySpaceButtons.EndInit();
        emptySpaceBetweenButtons.EndInit();
        emptySpaceBottom.EndInit();
        ResumeLayout(performLayout: false);
    }
}
