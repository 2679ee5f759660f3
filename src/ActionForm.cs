/*
 * A form with one image button and an XPO Session, both built in InitializeComponent. The session
 * is created with the components container, and Dispose releases that container together with the
 * form.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;

public sealed class ActionForm : XtraForm
{
    private IContainer components;
    private SimpleButton actionButton;
    private Session session;

    public ActionForm()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new Container();
        this.actionButton = new SimpleButton();
        this.session = new Session(this.components);
        ((ISupportInitialize)this.session).BeginInit();
        this.SuspendLayout();
        // 
        // actionButton
        // 
        this.actionButton.ImageOptions.SvgImage = ImageResources.GetSvgImage1();
        this.actionButton.Location = new Point(78, 170);
        this.actionButton.Name = StringLookup.gx(-129534453);
        this.actionButton.Size = new Size(99, 38);
        this.actionButton.TabIndex = 0;
        this.actionButton.Text = StringLookup.gx(-129534453);
        // 
        // ActionForm
        // 
        this.AutoScaleDimensions = new SizeF(7F, 17F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(300, 260);
        this.Controls.Add(this.actionButton);
        this.Name = StringLookup.gx(-129534345);
        this.Text = StringLookup.gx(-129534345);
        ((ISupportInitialize)this.session).EndInit();
        this.ResumeLayout(false);
    }
}
