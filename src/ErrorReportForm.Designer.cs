public partial class ErrorReportForm
{
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraLayout.LayoutControl LayoutControl1;
    private DevExpress.XtraLayout.LayoutControlGroup Root;
    private DevExpress.XtraEditors.LabelControl lblMessaggio;
    private System.Windows.Forms.TextBox txtReport;
    private DevExpress.XtraEditors.SimpleButton btnChiudi;
    private DevExpress.XtraLayout.LayoutControlItem LayoutControlItem1;
    private DevExpress.XtraLayout.LayoutControlItem LayoutControlItem2;
    private DevExpress.XtraLayout.LayoutControlItem LayoutControlItem3;
    private DevExpress.XtraLayout.EmptySpaceItem EmptySpaceItem1;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.LayoutControl1 = new DevExpress.XtraLayout.LayoutControl();
        this.lblMessaggio = new DevExpress.XtraEditors.LabelControl();
        this.txtReport = new System.Windows.Forms.TextBox();
        this.btnChiudi = new DevExpress.XtraEditors.SimpleButton();
        this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
        this.LayoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
        this.LayoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
        this.LayoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
        this.EmptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
        this.LayoutControl1.SuspendLayout();
        this.SuspendLayout();
        this.LayoutControl1.Controls.Add(this.lblMessaggio);
        this.LayoutControl1.Controls.Add(this.txtReport);
        this.LayoutControl1.Controls.Add(this.btnChiudi);
        this.LayoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.LayoutControl1.Name = "LayoutControl1";
        this.LayoutControl1.Root = this.Root;
        this.LayoutControl1.Size = new System.Drawing.Size(560, 400);
        this.LayoutControl1.TabIndex = 0;
        this.lblMessaggio.Location = new System.Drawing.Point(12, 12);
        this.lblMessaggio.Name = "lblMessaggio";
        this.lblMessaggio.Size = new System.Drawing.Size(536, 17);
        this.lblMessaggio.StyleController = this.LayoutControl1;
        this.lblMessaggio.TabIndex = 4;
        this.txtReport.Location = new System.Drawing.Point(12, 33);
        this.txtReport.Multiline = true;
        this.txtReport.Name = "txtReport";
        this.txtReport.ReadOnly = true;
        this.txtReport.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        this.txtReport.Size = new System.Drawing.Size(536, 313);
        this.txtReport.TabIndex = 6;
        this.txtReport.WordWrap = false;
        this.btnChiudi.Location = new System.Drawing.Point(412, 350);
        this.btnChiudi.Name = "btnChiudi";
        this.btnChiudi.Size = new System.Drawing.Size(136, 38);
        this.btnChiudi.StyleController = this.LayoutControl1;
        this.btnChiudi.TabIndex = 5;
        this.btnChiudi.Text = "Chiudi";
        this.btnChiudi.Click += new System.EventHandler(this.btnChiudi_Click);
        this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
        this.Root.GroupBordersVisible = false;
        this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
        this.LayoutControlItem1,
        this.LayoutControlItem2,
        this.EmptySpaceItem1,
        this.LayoutControlItem3});
        this.Root.Name = "Root";
        this.Root.Size = new System.Drawing.Size(560, 400);
        this.Root.TextVisible = false;
        this.LayoutControlItem1.Control = this.lblMessaggio;
        this.LayoutControlItem1.Location = new System.Drawing.Point(0, 0);
        this.LayoutControlItem1.Name = "LayoutControlItem1";
        this.LayoutControlItem1.Size = new System.Drawing.Size(540, 21);
        this.LayoutControlItem1.TextVisible = false;
        this.LayoutControlItem2.Control = this.txtReport;
        this.LayoutControlItem2.Location = new System.Drawing.Point(0, 21);
        this.LayoutControlItem2.Name = "LayoutControlItem2";
        this.LayoutControlItem2.Size = new System.Drawing.Size(540, 317);
        this.LayoutControlItem2.TextVisible = false;
        this.EmptySpaceItem1.AllowHotTrack = false;
        this.EmptySpaceItem1.Location = new System.Drawing.Point(0, 338);
        this.EmptySpaceItem1.Name = "EmptySpaceItem1";
        this.EmptySpaceItem1.Size = new System.Drawing.Size(400, 42);
        this.LayoutControlItem3.Control = this.btnChiudi;
        this.LayoutControlItem3.Location = new System.Drawing.Point(400, 338);
        this.LayoutControlItem3.Name = "LayoutControlItem3";
        this.LayoutControlItem3.Size = new System.Drawing.Size(140, 42);
        this.LayoutControlItem3.TextVisible = false;
        this.ClientSize = new System.Drawing.Size(560, 400);
        this.Controls.Add(this.LayoutControl1);
        this.Name = "ErrorReportForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Segnalazione errore";
        this.LayoutControl1.ResumeLayout(false);
        this.ResumeLayout(false);

    }
}
