/*
 * Runs one backup on a pool thread and shows its progress in a step label and a progress bar.
 * RunAsync chains three stages: BackupService writes the SQL backup and passes its file name to a
 * device callback, BackupArchiver compresses that file, and DropboxUploader sends the archive for
 * the given server. Each stage reports through callbacks into ShowProgress. Any exception ends the
 * run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using nfbka;
using synoTro;

/// <summary>
/// The run page: one backup (SQL backup, zip, upload to Dropbox) and its progress.
/// </summary>
public sealed class BackupView : XtraUserControl
{
    private IContainer components;
    private LayoutControl layoutControl1;
    private LayoutControlGroup Root;
    private LabelControl lb_Title;
    private LabelControl lb_Step;
    private ProgressBar progressBar1;
    private LayoutControlItem layoutControlItem1;
    private LayoutControlItem layoutControlItem2;
    private LayoutControlItem layoutControlItem3;
    private EmptySpaceItem emptySpaceItem1;

    public BackupView()
    {
        InitializeComponent();
    }

    internal void ResetView()
    {
        ShowProgress(string.Empty, 0, 100);
    }

    internal void BeginSync(string serv)
    {
        // The run goes on a pool thread whoever calls; progress comes back through ShowProgress.
        Task.Run(() => RunAsync(serv));
    }

    private async Task RunAsync(string serv)
    {
        DateTime start = DateTime.Now;
        // Maximum of the bar during the upload; it stays 100 until the uploader reports a chunk
        // count.
        int chunks = 100;
        // Stays false for a one-request upload and turns true when a chunk count arrives.
        bool usedSession = false;
        try
        {
            ShowProgress("Backup del database", 0, 100);
            // The device callback hands over the backup file once the SQL backup has ended.
            TaskCompletionSource<string> device = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            BackupService service = new BackupService();
            service.AddProgressCallback(p => ShowProgress("Backup del database", p, 100));
            service.AddDeviceCallback(name => device.TrySetResult(name));
            service.StartBackup();
            // The run waits here until the device callback supplies the backup file name.
            BackupArchiver archiver = new BackupArchiver(await device.Task);
            archiver.AddProgressHandler(p => ShowProgress("Compressione", p, 100));
            // A failed backup leaves no file, so no archive is written and the upload throws.
            await archiver.SaveAsync();
            DropboxUploader uploader = new DropboxUploader(archiver.GetArchivePath(), serv);
            uploader.AddChunkCount(n => { chunks = n; usedSession = true; });
            // With 8 chunks, chunk 3 shows as 3 of 8 on the bar.
            uploader.AddChunkUploaded(i => ShowProgress("Caricamento su Dropbox", i, chunks));
            // The session path writes its own row as it completes, so only a one-request upload writes one here.
            uploader.AddCompleted(() => { if (!usedSession) Program.GetMainForm().LogTaskEvent(StringLookup.gx(-129540100), uploader.GetRemotePath(), start, serv, StringLookup.gx(-129540110), StringLookup.gx(-129540133), ImageResources.GetSvgImage2()); });
            await uploader.UploadAsync();
        }
        catch (Exception ex)
        {
            new clsErrorHandler("Backup", ex).handleErrorSilently();
            Program.GetMainForm().LogTaskEvent("STOP", string.Empty, start, serv, "BACKKUPAGENT", "Operazione di Backup non riuscita.", ImageResources.GetSvgImage5());
        }
    }

    private void ShowProgress(string step, int value, int max)
    {
        if (InvokeRequired)
        {
            // Called from a pool thread, the method posts itself to the UI thread and returns at
            // once, so the controls are only touched there.
            BeginInvoke(new Action(() => ShowProgress(step, value, max)));
            return;
        }
        lb_Step.Text = step;
        // Maximum goes before Value because ProgressBar throws when Value is outside its range:
        // moving from chunk 3 of 8 to 50 of 100, setting 50 first would fail.
        progressBar1.Maximum = max;
        progressBar1.Value = value;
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
        layoutControl1 = new LayoutControl();
        Root = new LayoutControlGroup();
        lb_Title = new LabelControl();
        lb_Step = new LabelControl();
        progressBar1 = new ProgressBar();
        layoutControlItem1 = new LayoutControlItem();
        layoutControlItem2 = new LayoutControlItem();
        layoutControlItem3 = new LayoutControlItem();
        emptySpaceItem1 = new EmptySpaceItem();
        layoutControl1.BeginInit();
        layoutControl1.SuspendLayout();
        Root.BeginInit();
        SuspendLayout();
        layoutControl1.Controls.Add(lb_Title);
        layoutControl1.Controls.Add(lb_Step);
        layoutControl1.Controls.Add(progressBar1);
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
        lb_Title.Text = "Esecuzione del backup";
        lb_Step.Location = new Point(12, 55);
        lb_Step.Name = "lb_Step";
        lb_Step.Size = new Size(573, 25);
        progressBar1.Location = new Point(12, 84);
        progressBar1.Name = "progressBar1";
        progressBar1.Size = new Size(573, 36);
        layoutControlItem1.Control = lb_Title;
        layoutControlItem1.Location = new Point(0, 0);
        layoutControlItem1.Size = new Size(577, 43);
        layoutControlItem1.TextSize = new Size(0, 0);
        layoutControlItem1.TextVisible = false;
        layoutControlItem2.Control = lb_Step;
        layoutControlItem2.Location = new Point(0, 43);
        layoutControlItem2.Size = new Size(577, 29);
        layoutControlItem2.TextSize = new Size(0, 0);
        layoutControlItem2.TextVisible = false;
        layoutControlItem3.Control = progressBar1;
        layoutControlItem3.Location = new Point(0, 72);
        layoutControlItem3.Size = new Size(577, 40);
        layoutControlItem3.TextSize = new Size(0, 0);
        layoutControlItem3.TextVisible = false;
        emptySpaceItem1.AllowHotTrack = false;
        emptySpaceItem1.Location = new Point(0, 112);
        emptySpaceItem1.Size = new Size(577, 312);
        emptySpaceItem1.TextSize = new Size(0, 0);
        Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
        Root.GroupBordersVisible = false;
        Root.Items.AddRange(new BaseLayoutItem[] { layoutControlItem1, layoutControlItem2, layoutControlItem3, emptySpaceItem1 });
        Root.Name = "Root";
        Root.Size = new Size(597, 444);
        Root.TextVisible = false;
        AutoScaleDimensions = new SizeF(7F, 17F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(layoutControl1);
        Name = "BackupView";
        Size = new Size(597, 444);
        layoutControl1.EndInit();
        layoutControl1.ResumeLayout(false);
        Root.EndInit();
        ResumeLayout(false);
    }
}
