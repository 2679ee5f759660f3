/*
 * Edits the SQL Server connection kept in AppSettings. The save button stores every editor first
 * and only then asks BackupService whether the configuration holds, so an invalid setup is still
 * saved and only draws a warning. The login choice enables or disables the user and password
 * boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

/// <summary>
/// Edits the SQL Server connection that BackupService uses. LoadSettings fills the editors and
/// the save button writes them back.
/// </summary>
public sealed class ConnectionSettingsPanel : XtraUserControl
{
    private IContainer components;
    private LayoutControl layoutControl1;
    private LayoutControlGroup Root;
    private LabelControl lb_Title;
    private TextEdit txtServer;
    private TextEdit txtDatabase;
    private ComboBox cbLogin;
    private TextEdit txtUser;
    private TextEdit txtPassword;
    private SimpleButton btnSave;
    private EmptySpaceItem emptySpaceItem1;

    public ConnectionSettingsPanel()
    {
        InitializeComponent();
    }

    internal void LoadSettings()
    {
        txtServer.Text = AppSettings.GetServerName();
        txtDatabase.Text = AppSettings.GetDatabaseName();
        // SqlAuthType is the list index: 0 a Windows login, 1 a SQL Server login.
        cbLogin.SelectedIndex = AppSettings.GetSqlAuthType();
        txtUser.Text = AppSettings.GetDbUserName();
        txtPassword.Text = AppSettings.GetDbPassword();
    }

    private void OnLoginChanged(object? sender, EventArgs e)
    {
        // User and password are asked for only with a SQL Server login.
        txtUser.Enabled = txtPassword.Enabled = cbLogin.SelectedIndex == 1;
    }

    private void OnSaveClick(object? sender, EventArgs e)
    {
        AppSettings.SetServerName(txtServer.Text);
        AppSettings.SetDatabaseName(txtDatabase.Text);
        // With nothing selected, SelectedIndex is -1, and that is the value stored.
        AppSettings.SetSqlAuthType((short)cbLogin.SelectedIndex);
        AppSettings.SetDbUserName(txtUser.Text);
        AppSettings.SetDbPassword(txtPassword.Text);
        if (!BackupService.IsConfigurationValid())
        {
            XtraMessageBox.Show("Configurazione non valida." + Environment.NewLine + "Completare le impostazioni.",
                "Backup agent",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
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

    // One row of the form: a caption 100 wide, then the control.
    private LayoutControlItem AddRow(Control control, string text, int y)
    {
        LayoutControlItem item = new LayoutControlItem();
        layoutControl1.Controls.Add(control);
        // The x of 117 is the 12 margin, the 100 caption and the 5 gap; the width 468 is the 573
        // row less those 105.
        control.Location = new Point(117, y + 14);
        control.Size = new Size(468, 36);
        item.Control = control;
        item.Location = new Point(0, y);
        item.Size = new Size(577, 40);
        item.Text = text;
        item.TextAlignMode = TextAlignModeItem.CustomSize;
        item.TextSize = new Size(100, 17);
        item.TextToControlDistance = 5;
        return item;
    }

    /// <summary>
    /// Rows sit 40 apart from 43, so the fifth row at 203 ends where the save button's item starts
    /// at 243.
    /// </summary>
    private void InitializeComponent()
    {
        layoutControl1 = new LayoutControl();
        Root = new LayoutControlGroup();
        lb_Title = new LabelControl();
        txtServer = new TextEdit();
        txtDatabase = new TextEdit();
        cbLogin = new ComboBox();
        txtUser = new TextEdit();
        txtPassword = new TextEdit();
        btnSave = new SimpleButton();
        emptySpaceItem1 = new EmptySpaceItem();
        LayoutControlItem titleItem = new LayoutControlItem();
        LayoutControlItem saveItem = new LayoutControlItem();
        layoutControl1.BeginInit();
        layoutControl1.SuspendLayout();
        Root.BeginInit();
        SuspendLayout();
        layoutControl1.Controls.Add(lb_Title);
        layoutControl1.Controls.Add(btnSave);
        layoutControl1.Dock = DockStyle.Fill;
        layoutControl1.Location = new Point(0, 0);
        layoutControl1.Name = "layoutControl1";
        layoutControl1.Root = Root;
        layoutControl1.Size = new Size(597, 444);
        lb_Title.Appearance.FontSizeDelta = 4;
        lb_Title.Appearance.FontStyleDelta = FontStyle.Bold;
        lb_Title.Appearance.Options.UseFont = true;
        lb_Title.Location = new Point(12, 12);
        lb_Title.Name = "lb_Title";
        lb_Title.Size = new Size(573, 39);
        lb_Title.Text = "Connessione a SQL Server";
        txtServer.Name = "txtServer";
        txtDatabase.Name = "txtDatabase";
        cbLogin.DropDownStyle = ComboBoxStyle.DropDownList;
        cbLogin.Items.AddRange(new object[] { "Autenticazione di Windows", "Autenticazione di SQL Server" });
        cbLogin.Name = "cbLogin";
        cbLogin.SelectedIndexChanged += OnLoginChanged;
        txtUser.Name = "txtUser";
        txtPassword.Name = "txtPassword";
        txtPassword.Properties.PasswordChar = '*';
        btnSave.Location = new Point(12, 255);
        btnSave.Name = "btnSave";
        btnSave.Size = new Size(573, 34);
        btnSave.Text = "Salva";
        btnSave.Click += OnSaveClick;
        titleItem.Control = lb_Title;
        titleItem.Location = new Point(0, 0);
        titleItem.Size = new Size(577, 43);
        titleItem.TextSize = new Size(0, 0);
        titleItem.TextVisible = false;
        saveItem.Control = btnSave;
        saveItem.Location = new Point(0, 243);
        saveItem.Size = new Size(577, 38);
        saveItem.TextSize = new Size(0, 0);
        saveItem.TextVisible = false;
        emptySpaceItem1.AllowHotTrack = false;
        emptySpaceItem1.Location = new Point(0, 281);
        emptySpaceItem1.Size = new Size(577, 143);
        emptySpaceItem1.TextSize = new Size(0, 0);
        Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
        Root.GroupBordersVisible = false;
        Root.Items.AddRange(new BaseLayoutItem[] {
                titleItem,
                AddRow(txtServer, "Server SQL", 43),
                AddRow(txtDatabase, "Database", 83),
                AddRow(cbLogin, "Autenticazione", 123),
                AddRow(txtUser, "Utente", 163),
                AddRow(txtPassword, "Password", 203),
                saveItem,
                emptySpaceItem1});
        Root.Name = "Root";
        Root.Size = new Size(597, 444);
        Root.TextVisible = false;
        AutoScaleDimensions = new SizeF(7F, 17F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(layoutControl1);
        Name = "ConnectionSettingsPanel";
        Size = new Size(597, 444);
        layoutControl1.EndInit();
        layoutControl1.ResumeLayout(false);
        Root.EndInit();
        ResumeLayout(false);
    }
}
