/*
 * Dialog that gets Dropbox tokens through an OAuth code flow. Clicking the link button hides this
 * form, builds an authorize URI with a fresh random state and a localhost redirect, and shows
 * AuthorizationForm modally. On OK it copies the access and refresh tokens into fields and closes
 * itself with DialogResult.OK. Callers should read the tokens through the getters only after
 * ShowDialog returns OK. The Cancel button closes with DialogResult.Cancel and leaves the fields
 * unchanged.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Dropbox.Api;
using Dropbox.Api.Files;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

public sealed class DropboxLoginForm : XtraForm
{
    #region Private members

    /// <summary>
    /// Stays null until a login succeeds or SetAccessToken is called.
    /// </summary>
    private string m_accessToken;
    private string m_refreshToken;

    private System.ComponentModel.IContainer components;
    private LayoutControl layoutControl1;
    private LabelControl labelControlInfo;
    private SimpleButton simpleButtonCancel;
    private SimpleButton WDButtonGotoLink;
    private LayoutControlGroup Root;
    private LayoutControlItem layoutControlItemCancel;
    private LayoutControlItem layoutControlItemGotoLink;
    private LayoutControlItem layoutControlItemInfo;
    private EmptySpaceItem emptySpaceItem1;

    #endregion

    #region Public methods

    public DropboxLoginForm()
    {
        InitializeComponent();
    }

    #endregion

    #region Private methods

    private void WDButtonGotoLink_Click(object sender, EventArgs e)
    {
        Hide();

        // Create a new state token to prevent CSRF attacks on the authorization flow.
        var state = Guid.NewGuid().ToString("N");


        // The same state string and redirect URI used in the authorize URI are also given to
        // AuthorizationForm.
        var oauth = new AuthorizationForm(
            DropboxOAuth2Helper.GetAuthorizeUri(
                OAuthResponseType.Code,
                Program.GetDropboxAppKey(),
                "http://localhost",
                state,
                false,
                false,
                null,
                false,
                TokenAccessType.Online,
                null,
                IncludeGrantedScopes.None,
                null), state, "http://localhost");

        // The finally block disposes the authorization dialog on every path, including the early
        // return and any exception.
        try
        {
            // Any result other than OK returns with no tokens stored and this form's DialogResult
            // left unchanged.
            if (oauth.ShowDialog(this) != DialogResult.OK)
                return;

            // Get both tokens, access and refresh
            m_accessToken = oauth.GetAccessToken();
            m_refreshToken = oauth.GetRefreshToken();

            // Setting DialogResult on a modal form closes it and makes its ShowDialog return OK to
            // the caller.
            DialogResult = DialogResult.OK;
        }
        finally
        {
            oauth.Dispose();
        }
    }

    #endregion

    #region Public methods

    internal string GetAccessToken()
    {
        return m_accessToken;
    }

    internal void SetAccessToken(string value)
    {
        m_accessToken = value;
    }

    internal string GetRefreshToken()
    {
        return m_refreshToken;
    }

    internal void SetRefreshToken(string value)
    {
        m_refreshToken = value;
    }

    #endregion

    #region Designer

    protected override void Dispose(bool disposing)
    {
        // Disposes the designer container only on an explicit Dispose, not during finalization.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DropboxLoginForm));
        layoutControl1 = new LayoutControl();
        labelControlInfo = new LabelControl();
        simpleButtonCancel = new SimpleButton();
        WDButtonGotoLink = new SimpleButton();
        Root = new LayoutControlGroup();
        layoutControlItemCancel = new LayoutControlItem();
        layoutControlItemGotoLink = new LayoutControlItem();
        layoutControlItemInfo = new LayoutControlItem();
        emptySpaceItem1 = new EmptySpaceItem();
        ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
        layoutControl1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlItemCancel).BeginInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlItemGotoLink).BeginInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlItemInfo).BeginInit();
        ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).BeginInit();
        SuspendLayout();
        // 
        // layoutControl1
        // 
        layoutControl1.Controls.Add(labelControlInfo);
        layoutControl1.Controls.Add(simpleButtonCancel);
        layoutControl1.Controls.Add(WDButtonGotoLink);
        layoutControl1.Dock = DockStyle.Fill;
        layoutControl1.Location = new Point(0, 0);
        layoutControl1.Name = "layoutControl1";
        layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(982, 0, 650, 400);
        layoutControl1.Root = Root;
        layoutControl1.Size = new Size(686, 241);
        layoutControl1.TabIndex = 0;
        layoutControl1.Text = "layoutControl1";
        // 
        // labelControlInfo
        // 
        labelControlInfo.AllowHtmlString = true;
        labelControlInfo.AutoSizeMode = LabelAutoSizeMode.Vertical;
        labelControlInfo.Location = new Point(12, 12);
        labelControlInfo.Name = "labelControlInfo";
        labelControlInfo.Size = new Size(662, 51);
        labelControlInfo.StyleController = layoutControl1;
        labelControlInfo.TabIndex = 6;
        labelControlInfo.Text = resources.GetString("labelControlInfo.Text");
        // 
        // simpleButtonCancel
        // 
        simpleButtonCancel.DialogResult = DialogResult.Cancel;
        simpleButtonCancel.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("simpleButtonCancel.ImageOptions.SvgImage");
        simpleButtonCancel.Location = new Point(12, 195);
        simpleButtonCancel.Name = "simpleButtonCancel";
        simpleButtonCancel.Size = new Size(329, 34);
        simpleButtonCancel.StyleController = layoutControl1;
        simpleButtonCancel.TabIndex = 4;
        simpleButtonCancel.Text = "Annulla";
        // 
        // WDButtonGotoLink
        // 
        WDButtonGotoLink.ImageOptions.Image = ImageResources.GetBitmap2();
        WDButtonGotoLink.Location = new Point(345, 195);
        WDButtonGotoLink.Name = "WDButtonGotoLink";
        WDButtonGotoLink.Size = new Size(329, 34);
        WDButtonGotoLink.StyleController = layoutControl1;
        WDButtonGotoLink.TabIndex = 5;
        WDButtonGotoLink.Text = "Vai al collegamento";
        WDButtonGotoLink.Click += new EventHandler(WDButtonGotoLink_Click);
        // 
        // Root
        // 
        Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
        Root.GroupBordersVisible = false;
        Root.Items.AddRange(new BaseLayoutItem[] { layoutControlItemCancel, layoutControlItemGotoLink, layoutControlItemInfo, emptySpaceItem1 });
        Root.Name = "Root";
        Root.Size = new Size(686, 241);
        Root.TextVisible = false;
        // 
        // layoutControlItemCancel
        // 
        layoutControlItemCancel.Control = simpleButtonCancel;
        layoutControlItemCancel.ControlAlignment = ContentAlignment.TopLeft;
        layoutControlItemCancel.CustomizationFormText = "layoutControlItemCancel";
        layoutControlItemCancel.Location = new Point(0, 183);
        layoutControlItemCancel.Name = "layoutControlItemCancel";
        layoutControlItemCancel.OptionsPrint.AppearanceItem.Font = new Font("Tahoma", 8.25f);
        layoutControlItemCancel.OptionsPrint.AppearanceItem.Options.UseFont = true;
        layoutControlItemCancel.Size = new Size(333, 38);
        layoutControlItemCancel.TextSize = new Size(0, 0);
        layoutControlItemCancel.TextVisible = false;
        // 
        // layoutControlItemGotoLink
        // 
        layoutControlItemGotoLink.Control = WDButtonGotoLink;
        layoutControlItemGotoLink.ControlAlignment = ContentAlignment.TopLeft;
        layoutControlItemGotoLink.CustomizationFormText = "layoutControlItemGotoLink";
        layoutControlItemGotoLink.Location = new Point(333, 183);
        layoutControlItemGotoLink.Name = "layoutControlItemGotoLink";
        layoutControlItemGotoLink.OptionsPrint.AppearanceItem.Font = new Font("Tahoma", 8.25f);
        layoutControlItemGotoLink.OptionsPrint.AppearanceItem.Options.UseFont = true;
        layoutControlItemGotoLink.Size = new Size(333, 38);
        layoutControlItemGotoLink.TextSize = new Size(0, 0);
        layoutControlItemGotoLink.TextVisible = false;
        // 
        // layoutControlItemInfo
        // 
        layoutControlItemInfo.Control = labelControlInfo;
        layoutControlItemInfo.Location = new Point(0, 0);
        layoutControlItemInfo.Name = "layoutControlItemInfo";
        layoutControlItemInfo.Size = new Size(666, 55);
        layoutControlItemInfo.TextSize = new Size(0, 0);
        layoutControlItemInfo.TextVisible = false;
        // 
        // emptySpaceItem1
        // 
        emptySpaceItem1.AllowHotTrack = false;
        emptySpaceItem1.Location = new Point(0, 55);
        emptySpaceItem1.Name = "emptySpaceItem1";
        emptySpaceItem1.Size = new Size(666, 128);
        emptySpaceItem1.TextSize = new Size(0, 0);
        // 
        // DropboxLoginForm
        // 
        AutoScaleDimensions = new SizeF(7f, 17f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(686, 241);
        Controls.Add(layoutControl1);
        IconOptions.Image = ImageResources.GetBitmap1();
        Name = "DropboxLoginForm";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Accesso a Dropbox";
        ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
        layoutControl1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)Root).EndInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlItemCancel).EndInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlItemGotoLink).EndInit();
        ((System.ComponentModel.ISupportInitialize)layoutControlItemInfo).EndInit();
        ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).EndInit();
        ResumeLayout(false);
    }

    #endregion
}
