public sealed partial class ActivationForm
{
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraLayout.LayoutControl LayoutControl2;
    private DevExpress.XtraEditors.LabelControl lblPresentation;
    private DevExpress.XtraLayout.LayoutControlGroup Root;
    private DevExpress.XtraLayout.LayoutControlItem LayoutControlItem2;
    private DevExpress.XtraLayout.EmptySpaceItem EmptySpaceItem1;
    private DevExpress.XtraEditors.LabelControl lblInstruction1;
    private DevExpress.XtraEditors.TextEdit txtKey;
    private DevExpress.XtraLayout.EmptySpaceItem EmptySpaceItem2;
    private DevExpress.XtraLayout.LayoutControlItem LayoutControlItem3;
    private DevExpress.XtraLayout.LayoutControlItem LayoutControlItem1;
    private DevExpress.XtraEditors.SimpleButton btnAbort;
    private DevExpress.XtraEditors.SimpleButton btnAccept;
    private DevExpress.XtraLayout.LayoutControlItem LayoutControlItem4;
    private DevExpress.XtraLayout.LayoutControlItem LayoutControlItem5;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationForm));
        this.LayoutControl2 = new DevExpress.XtraLayout.LayoutControl();
        this.btnAbort = new DevExpress.XtraEditors.SimpleButton();
        this.btnAccept = new DevExpress.XtraEditors.SimpleButton();
        this.lblInstruction1 = new DevExpress.XtraEditors.LabelControl();
        this.txtKey = new DevExpress.XtraEditors.TextEdit();
        this.lblPresentation = new DevExpress.XtraEditors.LabelControl();
        this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
        this.LayoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
        this.EmptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
        this.EmptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
        this.LayoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
        this.LayoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
        this.LayoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
        this.LayoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
        ((System.ComponentModel.ISupportInitialize)this.LayoutControl2).BeginInit();
        this.LayoutControl2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.txtKey.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.Root).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.LayoutControlItem2).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.EmptySpaceItem1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.EmptySpaceItem2).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.LayoutControlItem3).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.LayoutControlItem1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.LayoutControlItem4).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.LayoutControlItem5).BeginInit();
        this.SuspendLayout();
        this.LayoutControl2.Controls.Add(this.btnAbort);
        this.LayoutControl2.Controls.Add(this.btnAccept);
        this.LayoutControl2.Controls.Add(this.lblInstruction1);
        this.LayoutControl2.Controls.Add(this.txtKey);
        this.LayoutControl2.Controls.Add(this.lblPresentation);
        this.LayoutControl2.Dock = System.Windows.Forms.DockStyle.Fill;
        this.LayoutControl2.Location = new System.Drawing.Point(0, 0);
        this.LayoutControl2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.LayoutControl2.Name = "LayoutControl2";
        this.LayoutControl2.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1086, 171, 650, 400);
        this.LayoutControl2.Root = this.Root;
        this.LayoutControl2.Size = new System.Drawing.Size(666, 426);
        this.LayoutControl2.TabIndex = 0;
        this.LayoutControl2.Text = "LayoutControl2";
        this.btnAbort.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("btnAbort.ImageOptions.SvgImage");
        this.btnAbort.Location = new System.Drawing.Point(12, 380);
        this.btnAbort.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.btnAbort.Name = "btnAbort";
        this.btnAbort.Size = new System.Drawing.Size(318, 34);
        this.btnAbort.StyleController = this.LayoutControl2;
        this.btnAbort.TabIndex = 8;
        this.btnAbort.Text = "Uscita";
        this.btnAbort.Click += new System.EventHandler(this.btnAccepDataMessageyox_Click);
        this.btnAccept.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("btnAccept.ImageOptions.SvgImage");
        this.btnAccept.Location = new System.Drawing.Point(334, 380);
        this.btnAccept.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.btnAccept.Name = "btnAccept";
        this.btnAccept.Size = new System.Drawing.Size(320, 34);
        this.btnAccept.StyleController = this.LayoutControl2;
        this.btnAccept.TabIndex = 7;
        this.btnAccept.Text = "Inserisci la chiave";
        this.btnAccept.Click += new System.EventHandler(this.btnAcceptInfoData_Click);
        this.lblInstruction1.AllowHtmlString = true;
        this.lblInstruction1.Appearance.Options.UseTextOptions = true;
        this.lblInstruction1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
        this.lblInstruction1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
        this.lblInstruction1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
        this.lblInstruction1.Location = new System.Drawing.Point(12, 170);
        this.lblInstruction1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.lblInstruction1.Name = "lblInstruction1";
        this.lblInstruction1.Size = new System.Drawing.Size(642, 34);
        this.lblInstruction1.StyleController = this.LayoutControl2;
        this.lblInstruction1.TabIndex = 6;
        this.lblInstruction1.Text = "Se non possiedi una chiave di licenza, a breve riceverai una comunicazione dal Ba" +
"ckup Agent della tua  Organizzazione.";
        this.txtKey.Location = new System.Drawing.Point(12, 130);
        this.txtKey.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.txtKey.Name = "txtKey";
        this.txtKey.Size = new System.Drawing.Size(642, 36);
        this.txtKey.StyleController = this.LayoutControl2;
        this.txtKey.TabIndex = 5;
        this.lblPresentation.Appearance.Options.UseTextOptions = true;
        this.lblPresentation.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
        this.lblPresentation.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
        this.lblPresentation.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
        this.lblPresentation.Location = new System.Drawing.Point(12, 12);
        this.lblPresentation.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.lblPresentation.Name = "lblPresentation";
        this.lblPresentation.Size = new System.Drawing.Size(642, 34);
        this.lblPresentation.StyleController = this.LayoutControl2;
        this.lblPresentation.TabIndex = 4;
        this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
        this.Root.GroupBordersVisible = false;
        this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
        this.LayoutControlItem2,
        this.EmptySpaceItem1,
        this.EmptySpaceItem2,
        this.LayoutControlItem3,
        this.LayoutControlItem1,
        this.LayoutControlItem4,
        this.LayoutControlItem5});
        this.Root.Name = "Root";
        this.Root.Size = new System.Drawing.Size(666, 426);
        this.Root.TextVisible = false;
        this.LayoutControlItem2.Control = this.lblPresentation;
        this.LayoutControlItem2.Location = new System.Drawing.Point(0, 0);
        this.LayoutControlItem2.Name = "LayoutControlItem2";
        this.LayoutControlItem2.Size = new System.Drawing.Size(646, 38);
        this.LayoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
        this.LayoutControlItem2.TextVisible = false;
        this.EmptySpaceItem1.AllowHotTrack = false;
        this.EmptySpaceItem1.Location = new System.Drawing.Point(0, 196);
        this.EmptySpaceItem1.Name = "EmptySpaceItem1";
        this.EmptySpaceItem1.Size = new System.Drawing.Size(646, 172);
        this.EmptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
        this.EmptySpaceItem2.AllowHotTrack = false;
        this.EmptySpaceItem2.Location = new System.Drawing.Point(0, 38);
        this.EmptySpaceItem2.Name = "EmptySpaceItem2";
        this.EmptySpaceItem2.Size = new System.Drawing.Size(646, 60);
        this.EmptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
        this.LayoutControlItem3.Control = this.txtKey;
        this.LayoutControlItem3.Location = new System.Drawing.Point(0, 98);
        this.LayoutControlItem3.Name = "LayoutControlItem3";
        this.LayoutControlItem3.Size = new System.Drawing.Size(646, 60);
        this.LayoutControlItem3.Text = "Inserisci il codice di licenza";
        this.LayoutControlItem3.TextLocation = DevExpress.Utils.Locations.Top;
        this.LayoutControlItem3.TextSize = new System.Drawing.Size(193, 17);
        this.LayoutControlItem1.Control = this.lblInstruction1;
        this.LayoutControlItem1.Location = new System.Drawing.Point(0, 158);
        this.LayoutControlItem1.Name = "LayoutControlItem1";
        this.LayoutControlItem1.Size = new System.Drawing.Size(646, 38);
        this.LayoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
        this.LayoutControlItem1.TextVisible = false;
        this.LayoutControlItem4.Control = this.btnAccept;
        this.LayoutControlItem4.Location = new System.Drawing.Point(322, 368);
        this.LayoutControlItem4.Name = "LayoutControlItem4";
        this.LayoutControlItem4.Size = new System.Drawing.Size(324, 38);
        this.LayoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
        this.LayoutControlItem4.TextVisible = false;
        this.LayoutControlItem5.Control = this.btnAbort;
        this.LayoutControlItem5.Location = new System.Drawing.Point(0, 368);
        this.LayoutControlItem5.Name = "LayoutControlItem5";
        this.LayoutControlItem5.Size = new System.Drawing.Size(322, 38);
        this.LayoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
        this.LayoutControlItem5.TextVisible = false;
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(666, 426);
        this.Controls.Add(this.LayoutControl2);
        this.IconOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("LicenseForm.IconOptions.SvgImage");
        this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.Name = "LicenseForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "LicenseForm";
        ((System.ComponentModel.ISupportInitialize)this.LayoutControl2).EndInit();
        this.LayoutControl2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.txtKey.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.Root).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.LayoutControlItem2).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.EmptySpaceItem1).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.EmptySpaceItem2).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.LayoutControlItem3).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.LayoutControlItem1).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.LayoutControlItem4).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.LayoutControlItem5).EndInit();
        this.ResumeLayout(false);

    }
}
