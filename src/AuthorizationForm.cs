/*
 * Runs an OAuth sign-in with Dropbox through the user's browser and a local HTTP listener. The
 * constructor starts an HttpTextServer that hands each incoming request to HandleRequest. The Load
 * event then opens the authorize URI in the default browser. HandleRequest accepts either an
 * authorization code, which it exchanges for tokens, or a token fragment read from a cookie. A
 * state check guards both paths. On success it stores the tokens, sets DialogResult to OK and
 * returns an HTML-style page for the browser; the caller reads the tokens through the accessors
 * after the dialog closes.
 */
using System;
using System.Net;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using DevExpress.XtraEditors;
using Dropbox.Api;

public sealed class AuthorizationForm : DevExpress.XtraEditors.XtraForm
{
    private System.Uri authorizeUri;
    private string oauthState;
    private string redirectUri;
    private string accessToken;
    private string refreshToken;
    private HttpTextServer httpServer;
    /// <summary>
    /// Counts state mismatches on the cookie path. HandleRequest lets four mismatches pass as
    /// retries before it fails.
    /// </summary>
    private int stateRetryCount;
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraLayout.LayoutControl layoutControl;
    private DevExpress.XtraEditors.LabelControl messageLabel;
    private DevExpress.XtraLayout.LayoutControlGroup rootGroup;
    private DevExpress.XtraLayout.LayoutControlItem messageItem;

    /// <summary>
    /// Listener prefixes handed to HttpTextServer in the constructor.
    /// </summary>
    private string[] prefixes = new string[] { StringLookup.gx(-129546529) };

    public AuthorizationForm(System.Uri authorizeUri, string oauthState, string redirectUri)
    {
        // Runs first so the Load and FormClosing handlers are wired before the server starts.
        this.InitializeComponent();
        this.authorizeUri = authorizeUri;
        this.oauthState = oauthState;
        this.redirectUri = redirectUri;
        this.httpServer = new HttpTextServer(this.prefixes, new System.Func<System.Net.HttpListenerRequest, string>(this.HandleRequest));
        // The server is live from construction, before the form is shown, and stays up until
        // FormClosing stops it.
        this.httpServer.Start();
    }

    private void AuthorizationForm_Load(object sender, System.EventArgs e)
    {
        System.Diagnostics.Process.Start(this.authorizeUri.ToString());
    }

    /// <summary>
    /// Builds the reply for one request to the listener; the returned string goes back to
    /// HttpTextServer. A code query value selects the code-exchange path; otherwise the token is
    /// read from a cookie.
    /// </summary>
    private string HandleRequest(System.Net.HttpListenerRequest request)
    {
        string code = request.QueryString.Get(StringLookup.gx(-129546434));
        if (!string.IsNullOrWhiteSpace(code))
        {
            // Ordinal, case-sensitive check of the echoed state. A mismatch returns the failure
            // page without touching DialogResult.
            if (!string.Equals(request.QueryString.Get("state"), this.oauthState, System.StringComparison.Ordinal))
            {
                return this.BuildFailurePage();
            }
            try
            {
                // .Result blocks this handler until the code-for-token exchange finishes; a
                // failure arrives wrapped in an AggregateException.
                var response = Dropbox.Api.DropboxOAuth2Helper.ProcessCodeFlowAsync(code, Program.GetDropboxAppKey(), Program.GetDropboxAppSecret(), this.redirectUri, null, null).Result;
                this.accessToken = response.AccessToken;
                this.refreshToken = response.RefreshToken;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                return this.BuildSuccessPage();
            }
            catch (System.Exception ex)
            {
                synoTro.clsErrorHandler errorHandler = new synoTro.clsErrorHandler(StringLookup.gx(-129546457), ex, StringLookup.gx(-129546487));
                if (ex is System.AggregateException && System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
                using (ErrorReportForm errorForm = new ErrorReportForm(errorHandler))
                {
                    errorForm.ShowDialog();
                }
                // DialogResult is left unchanged here, so the form stays open after an exchange
                // error.
                return this.BuildFailurePage();
            }
        }
        else
        {
            // No cookie, or not the expected one, gets a retry page rather than a failure.
            if (request.Cookies.Count == 0)
            {
                return this.BuildRetryPage();
            }
            if (request.Cookies[StringLookup.gx(-129546316)] == null)
            {
                return this.BuildRetryPage();
            }
            string fragment = request.Cookies[StringLookup.gx(-129546316)].Value;
            // Appends a separator and the cookie value to the request URL so ParseTokenFragment
            // can read the value as the URI fragment.
            var tokenResponse = Dropbox.Api.DropboxOAuth2Helper.ParseTokenFragment(new System.Uri(request.Url.ToString() + StringLookup.gx(-129546326) + fragment));
            if (tokenResponse.State != this.oauthState)
            {
                // The count starts at zero, so mismatches one through four each return a retry
                // page and raise it to 4. The fifth mismatch reports the error and cancels.
                if (this.stateRetryCount < 4)
                {
                    this.stateRetryCount++;
                    return this.BuildRetryPage();
                }
                synoTro.clsErrorHandler stateError = new synoTro.clsErrorHandler(StringLookup.gx(-129546334), null, StringLookup.gx(-129546254))
                {
                    Log = string.Format(StringLookup.gx(-129548241), request.Url, System.Environment.NewLine)
                };
                // The log ends with the received state and the expected state joined by a
                // looked-up separator, followed by the whole token response.
                stateError.Log = stateError.Log + tokenResponse.State + StringLookup.gx(-129548263) + this.oauthState;
                stateError.Log = stateError.Log + tokenResponse.ToString();
                using (ErrorReportForm errorForm = new ErrorReportForm(stateError))
                {
                    errorForm.ShowDialog();
                }
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                return this.BuildFailurePage();
            }
            else
            {
                this.accessToken = tokenResponse.AccessToken;
                this.refreshToken = tokenResponse.RefreshToken;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                return this.BuildSuccessPage();
            }
        }
    }

    /// <summary>
    /// The three page builders all append fixed looked-up lines after a looked-up header; they
    /// differ only in the text.
    /// </summary>
    private string BuildRetryPage()
    {
        System.Text.StringBuilder page = new System.Text.StringBuilder(StringLookup.gx(-129548271));
        page.AppendLine();
        page.AppendLine(StringLookup.gx(-129548282));
        page.AppendLine(StringLookup.gx(-129548199));
        page.AppendLine(StringLookup.gx(-129548110));
        page.AppendLine(StringLookup.gx(-129548142));
        return page.ToString();
    }

    private string BuildSuccessPage()
    {
        System.Text.StringBuilder page = new System.Text.StringBuilder(StringLookup.gx(-129548158));
        page.AppendLine();
        page.AppendLine(StringLookup.gx(-129548047));
        page.AppendLine(StringLookup.gx(-129547973));
        page.AppendLine(StringLookup.gx(-129548016));
        return page.ToString();
    }

    private string BuildFailurePage()
    {
        System.Text.StringBuilder page = new System.Text.StringBuilder(StringLookup.gx(-129548158));
        page.AppendLine();
        page.AppendLine(StringLookup.gx(-129547945));
        page.AppendLine(StringLookup.gx(-129547902));
        page.AppendLine(StringLookup.gx(-129547817));
        return page.ToString();
    }

    /// <summary>
    /// Both tokens stay null until a request succeeds, so callers should check DialogResult first.
    /// </summary>
    internal string GetAccessToken()
    {
        return this.accessToken;
    }

    internal void SetAccessToken(string value)
    {
        this.accessToken = value;
    }

    internal string GetRefreshToken()
    {
        return this.refreshToken;
    }

    internal void SetRefreshToken(string value)
    {
        this.refreshToken = value;
    }

    private void AuthorizationForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
        try
        {
            // Exceptions from stopping are swallowed so closing the form can never fail here.
            this.httpServer.Stop();
        }
        catch (System.Exception)
        {
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: one bold, centred label fills a 504×156 window.
    /// </summary>
    private void InitializeComponent()
    {
        this.layoutControl = new DevExpress.XtraLayout.LayoutControl();
        this.messageLabel = new DevExpress.XtraEditors.LabelControl();
        this.rootGroup = new DevExpress.XtraLayout.LayoutControlGroup();
        this.messageItem = new DevExpress.XtraLayout.LayoutControlItem();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).BeginInit();
        this.layoutControl.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.rootGroup)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.messageItem)).BeginInit();
        this.SuspendLayout();
        // 
        // layoutControl
        // 
        this.layoutControl.Controls.Add(this.messageLabel);
        this.layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
        this.layoutControl.Location = new System.Drawing.Point(0, 0);
        this.layoutControl.Name = StringLookup.gx(-129534948);
        this.layoutControl.Root = this.rootGroup;
        this.layoutControl.Size = new System.Drawing.Size(504, 156);
        this.layoutControl.TabIndex = 0;
        this.layoutControl.Text = StringLookup.gx(-129534948);
        // 
        // messageLabel
        // 
        this.messageLabel.Appearance.FontSizeDelta = 4;
        this.messageLabel.Appearance.FontStyleDelta = System.Drawing.FontStyle.Bold;
        this.messageLabel.Appearance.Options.UseFont = true;
        this.messageLabel.Appearance.Options.UseTextOptions = true;
        this.messageLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        this.messageLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        this.messageLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
        this.messageLabel.Location = new System.Drawing.Point(12, 12);
        this.messageLabel.Name = StringLookup.gx(-129534491);
        this.messageLabel.Size = new System.Drawing.Size(480, 132);
        this.messageLabel.StyleController = this.layoutControl;
        this.messageLabel.TabIndex = 4;
        this.messageLabel.Text = StringLookup.gx(-129547775);
        // 
        // rootGroup
        // 
        this.rootGroup.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
        this.rootGroup.GroupBordersVisible = false;
        this.rootGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { this.messageItem });
        this.rootGroup.Name = StringLookup.gx(-129534511);
        this.rootGroup.Size = new System.Drawing.Size(504, 156);
        this.rootGroup.TextVisible = false;
        // 
        // messageItem
        // 
        this.messageItem.Control = this.messageLabel;
        this.messageItem.Location = new System.Drawing.Point(0, 0);
        this.messageItem.MinSize = new System.Drawing.Size(22, 29);
        this.messageItem.Name = StringLookup.gx(-129534518);
        this.messageItem.Size = new System.Drawing.Size(484, 136);
        this.messageItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
        this.messageItem.TextSize = new System.Drawing.Size(0, 0);
        this.messageItem.TextVisible = false;
        // 
        // AuthorizationForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 17f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(504, 156);
        this.Controls.Add(this.layoutControl);
        this.IconOptions.Image = ImageResources.GetBitmap3();
        this.Name = StringLookup.gx(-129547691);
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = StringLookup.gx(-129547701);
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AuthorizationForm_FormClosing);
        this.Load += new System.EventHandler(this.AuthorizationForm_Load);
        ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).EndInit();
        this.layoutControl.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.rootGroup)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.messageItem)).EndInit();
        this.ResumeLayout(false);

    }
}

/// <summary>
/// Passes a looked-up string to the base constructor and adds nothing else.
/// </summary>
public sealed class NotificationForm : LicenseException2
{
    public NotificationForm() : base(StringLookup.gx(-129536669))
    {
    }
}
