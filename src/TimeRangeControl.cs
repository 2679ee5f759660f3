/*
 * A user control with one time editor for each of two daily backup slots. LoadTimes reads each
 * slot's stored time from AppSettings under a per-slot key, shows it and passes it to the main
 * form's ScheduleBackup. When an editor is validated, OnTimeValidated saves its time of day under
 * the same key and reschedules it. Scheduling is silently skipped while Program has no main form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using caltevex.com;
using nfbka_db;

public sealed class TimeRangeControl : XtraUserControl
{
    private IContainer components;
    private LayoutControl layoutControl1;
    private LayoutControlGroup Root;
    private TimeEdit MorningBackup;
    private LabelControl lb_Upd;
    private LayoutControlItem layoutControlItem2;
    private EmptySpaceItem emptySpaceItem1;
    private LayoutControlGroup layoutControlGroup2;
    private LayoutControlItem layoutControlItem6;
    private TimeEdit AfternoonBackup;
    private LayoutControlGroup layoutControlGroup3;
    private LayoutControlItem layoutControlItem3;

    public TimeRangeControl()
    {
        InitializeComponent();
    }

    internal void LoadTimes()
    {
        // ================================================
        // Backup del mattino
        // ================================================
        TimeSpan morningTime = AppSettings.GetScheduledTime(StringLookup.gx(-129545001));
        // A time of 10 ticks or fewer counts as unset and leaves the editor at its designer value.
        // Otherwise the ticks become a DateTime on 1 January of year 1, so 08:30 shows as
        // 0001-01-01 08:30 and only the time part matters.
        if (morningTime.Ticks > 10L)
        {
            MorningBackup.EditValue = new DateTime(morningTime.Ticks);
            ScheduleBackup(morningTime, StringLookup.gx(-129545001));
        }

        // ================================================
        // Backup del pomeriggio
        // ================================================
        TimeSpan afternoonTime = AppSettings.GetScheduledTime(StringLookup.gx(-129549767));
        if (afternoonTime.Ticks > 10L)
        {
            AfternoonBackup.EditValue = new DateTime(afternoonTime.Ticks);
            ScheduleBackup(afternoonTime, StringLookup.gx(-129549767));
        }
    }

    private void ScheduleBackup(TimeSpan time, string key)
    {
        // The null-conditional call skips scheduling when no main form is registered, for example
        // if LoadTimes runs before SetMainForm.
        Program.GetMainForm()?.ScheduleBackup(time, key);
    }

    private void OnTimeValidated(object? sender, EventArgs e)
    {
        TimeEdit? s = (TimeEdit?)sender;
        if (s == null)
        {
            return;
        }

        // Time includes the date, so this skips only values within 10 ticks of DateTime.MinValue;
        // midnight on the designer date 2022-03-07 passes.
        if (s.Time.Ticks < 10L)
        {
            return;
        }

        // The key is the one LoadTimes reads for this editor.
        string key = s == MorningBackup ? StringLookup.gx(-129545001) : StringLookup.gx(-129549767);
        // EditValue must hold a DateTime here. Only TimeOfDay is stored, so the date part is
        // dropped: year 1 after LoadTimes, or the designer date otherwise.
        TimeSpan timeOfDay = ((DateTime)s.EditValue).TimeOfDay;
        AppSettings.SetScheduledTime(timeOfDay, key);
        ScheduleBackup(timeOfDay, key);
    }

    internal DateTime GetMorningTime()
    {
        // This returns the full DateTime, whose date part is year 1 after LoadTimes has set it, or
        // the designer date otherwise.
        return (DateTime)MorningBackup.EditValue;
    }

    internal DateTime GetAfternoonTime()
    {
        return (DateTime)AfternoonBackup.EditValue;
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
        this.layoutControl1 = new LayoutControl();
        this.MorningBackup = new TimeEdit();
        this.lb_Upd = new LabelControl();
        this.AfternoonBackup = new TimeEdit();
        this.Root = new LayoutControlGroup();
        this.layoutControlItem2 = new LayoutControlItem();
        this.layoutControlGroup2 = new LayoutControlGroup();
        this.layoutControlItem6 = new LayoutControlItem();
        this.layoutControlGroup3 = new LayoutControlGroup();
        this.layoutControlItem3 = new LayoutControlItem();
        this.emptySpaceItem1 = new EmptySpaceItem();
        ((System.ComponentModel.ISupportInitialize)this.layoutControl1).BeginInit();
        this.layoutControl1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.MorningBackup.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.AfternoonBackup.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.Root).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.layoutControlItem2).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.layoutControlGroup2).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.layoutControlItem6).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.layoutControlGroup3).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.layoutControlItem3).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.emptySpaceItem1).BeginInit();
        this.SuspendLayout();
        // 
        // layoutControl1
        // 
        this.layoutControl1.Controls.Add(this.MorningBackup);
        this.layoutControl1.Controls.Add(this.lb_Upd);
        this.layoutControl1.Controls.Add(this.AfternoonBackup);
        this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.layoutControl1.Location = new System.Drawing.Point(0, 0);
        this.layoutControl1.Name = "layoutControl1";
        this.layoutControl1.Root = this.Root;
        this.layoutControl1.Size = new System.Drawing.Size(597, 444);
        this.layoutControl1.TabIndex = 0;
        this.layoutControl1.Text = "layoutControl1";
        // 
        // MorningBackup
        // 
        this.MorningBackup.EditValue = new System.DateTime(2022, 3, 7, 0, 0, 0, 0);
        this.MorningBackup.Location = new System.Drawing.Point(129, 93);
        this.MorningBackup.Name = "MorningBackup";
        this.MorningBackup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
        this.MorningBackup.Properties.TimeEditStyle = DevExpress.XtraEditors.Repository.TimeEditStyle.TouchUI;
        this.MorningBackup.Size = new System.Drawing.Size(444, 36);
        this.MorningBackup.StyleController = this.layoutControl1;
        this.MorningBackup.TabIndex = 8;
        this.MorningBackup.Validated += new System.EventHandler(this.OnTimeValidated);
        // 
        // lb_Upd
        // 
        this.lb_Upd.Appearance.FontSizeDelta = 4;
        this.lb_Upd.Appearance.FontStyleDelta = System.Drawing.FontStyle.Bold;
        this.lb_Upd.Appearance.Options.UseFont = true;
        this.lb_Upd.Appearance.Options.UseTextOptions = true;
        this.lb_Upd.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        this.lb_Upd.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
        this.lb_Upd.Location = new System.Drawing.Point(12, 12);
        this.lb_Upd.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.lb_Upd.Name = "lb_Upd";
        this.lb_Upd.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
        this.lb_Upd.Size = new System.Drawing.Size(573, 39);
        this.lb_Upd.StyleController = this.layoutControl1;
        this.lb_Upd.TabIndex = 7;
        this.lb_Upd.Text = "Programmazione dei backup";
        // 
        // AfternoonBackup
        // 
        this.AfternoonBackup.EditValue = new System.DateTime(2022, 3, 7, 0, 0, 0, 0);
        this.AfternoonBackup.Location = new System.Drawing.Point(129, 184);
        this.AfternoonBackup.Name = "AfternoonBackup";
        this.AfternoonBackup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
        this.AfternoonBackup.Properties.TimeEditStyle = DevExpress.XtraEditors.Repository.TimeEditStyle.TouchUI;
        this.AfternoonBackup.Size = new System.Drawing.Size(444, 36);
        this.AfternoonBackup.StyleController = this.layoutControl1;
        this.AfternoonBackup.TabIndex = 8;
        this.AfternoonBackup.Validated += new System.EventHandler(this.OnTimeValidated);
        // 
        // Root
        // 
        this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
        this.Root.GroupBordersVisible = false;
        this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
                this.layoutControlItem2,
                this.layoutControlGroup2,
                this.layoutControlGroup3,
                this.emptySpaceItem1});
        this.Root.Name = "Root";
        this.Root.Size = new System.Drawing.Size(597, 444);
        this.Root.TextVisible = false;
        // 
        // layoutControlItem2
        // 
        this.layoutControlItem2.Control = this.lb_Upd;
        this.layoutControlItem2.Location = new System.Drawing.Point(0, 0);
        this.layoutControlItem2.Name = "layoutControlItem2";
        this.layoutControlItem2.Size = new System.Drawing.Size(577, 43);
        this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
        this.layoutControlItem2.TextVisible = false;
        // 
        // layoutControlGroup2
        // 
        this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
                this.layoutControlItem6});
        this.layoutControlGroup2.Location = new System.Drawing.Point(0, 43);
        this.layoutControlGroup2.Name = "AltriDati";
        this.layoutControlGroup2.Padding = new DevExpress.XtraLayout.Utils.Padding(9, 9, 10, 10);
        this.layoutControlGroup2.Size = new System.Drawing.Size(577, 91);
        this.layoutControlGroup2.Text = "Backup del mattino";
        // 
        // layoutControlItem6
        // 
        this.layoutControlItem6.Control = this.MorningBackup;
        this.layoutControlItem6.Location = new System.Drawing.Point(0, 0);
        this.layoutControlItem6.Name = "layoutControlItem6";
        this.layoutControlItem6.Size = new System.Drawing.Size(553, 40);
        this.layoutControlItem6.Text = "Attivato alle";
        this.layoutControlItem6.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
        this.layoutControlItem6.TextSize = new System.Drawing.Size(100, 17);
        this.layoutControlItem6.TextToControlDistance = 5;
        // 
        // layoutControlGroup3
        // 
        this.layoutControlGroup3.CustomizationFormText = "Backup del mattino";
        this.layoutControlGroup3.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
                this.layoutControlItem3});
        this.layoutControlGroup3.Location = new System.Drawing.Point(0, 134);
        this.layoutControlGroup3.Name = "layoutControlGroup3";
        this.layoutControlGroup3.OptionsItemText.TextToControlDistance = 3;
        this.layoutControlGroup3.Padding = new DevExpress.XtraLayout.Utils.Padding(9, 9, 10, 10);
        this.layoutControlGroup3.Size = new System.Drawing.Size(577, 91);
        this.layoutControlGroup3.Text = "Backup del pomeriggio";
        // 
        // layoutControlItem3
        // 
        this.layoutControlItem3.Control = this.AfternoonBackup;
        this.layoutControlItem3.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
        this.layoutControlItem3.CustomizationFormText = "Attivato alle";
        this.layoutControlItem3.Location = new System.Drawing.Point(0, 0);
        this.layoutControlItem3.Name = "layoutControlItem3";
        this.layoutControlItem3.Size = new System.Drawing.Size(553, 40);
        this.layoutControlItem3.Text = "Attivato alle";
        this.layoutControlItem3.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
        this.layoutControlItem3.TextSize = new System.Drawing.Size(100, 17);
        this.layoutControlItem3.TextToControlDistance = 5;
        // 
        // emptySpaceItem1
        // 
        this.emptySpaceItem1.AllowHotTrack = false;
        this.emptySpaceItem1.Location = new System.Drawing.Point(0, 225);
        this.emptySpaceItem1.Name = "emptySpaceItem1";
        this.emptySpaceItem1.Size = new System.Drawing.Size(577, 199);
        this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
        // 
        // uxSettingsBackup
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.layoutControl1);
        this.Name = "uxSettingsBackup";
        this.Size = new System.Drawing.Size(597, 444);
        ((System.ComponentModel.ISupportInitialize)this.layoutControl1).EndInit();
        this.layoutControl1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.MorningBackup.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.AfternoonBackup.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.Root).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.layoutControlItem2).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.layoutControlGroup2).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.layoutControlItem6).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.layoutControlGroup3).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.layoutControlItem3).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.emptySpaceItem1).EndInit();
        this.ResumeLayout(false);
    }
}
