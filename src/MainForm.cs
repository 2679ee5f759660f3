/*
 * Main ribbon window of the backup agent. The constructor runs a usage check that can disable the
 * start and settings buttons, then loads schedule times and the saved skin. Ribbon buttons and a
 * startup timer switch pages inside navigationFrame1. ScheduleBackup arms one-shot thread-pool
 * timers whose callback checks the usage count again before starting a sync in the run view.
 * LogTaskEvent and LogTaskCompletion write nfbka_db.log rows through a short-lived XPO Session,
 * then raise an alert and refresh the history list. Closing saves the skin and asks for
 * confirmation while ongoingTasks rows exist.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Xpo;
using System.Threading;
using synoTro;
using nfbka_db;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;

using DevExpress.XtraBars.Ribbon;

public sealed partial class MainForm : RibbonForm {
    /// <summary>
    /// Each slot holds at most one pending run. Null means nothing was scheduled, and
    /// timerAvvio_Tick relies on that to choose between minimising and opening the schedule page.
    /// </summary>
    System.Threading.Timer morningTimer;
    System.Threading.Timer afternoonTimer;

    /// <summary>
    /// Matches ShowAlert's signature so ShowAlert can re-post itself to the UI thread through
    /// BeginInvoke.
    /// </summary>
    internal delegate void AlertCallback(string msgTitle, string msg, SvgImage img_, bool openPopUp_);

    public MainForm() {
        // Must run first, because the checks below touch designer controls such as the ribbon
        // buttons and ucTimeRange.
        InitializeComponent();

        Program.SetMainForm(this);

        #region titolo principale
        // The title starts as the assembly title plus version. The usage branch below may append a
        // running-task count.
        this.Text = String.Format("{0} {1}", AppSettings2.GetAssemblyTitle(), AppSettings2.GetVersion());
        #endregion

        LicenseGate m = new LicenseGate(GenuineValidator.GetModuleName(), GenuineValidator.GetModulePath());
        // The activation and usage check below runs only when this call returns nonzero. A zero
        // result goes straight to loading times and skin.
        if (m.getAllNfMigrationStepDone(60, 14, false, false) != 0)
        {
            // Without a stored activation flag, the buttons are disabled and the constructor
            // returns early, skipping the schedule times and the skin.
            if (GenuineValidator.LoadActivationFlag())
            {
                uint n = 0;

                try
                {
                    // The stored key is applied before the count is read, and GetUsageCount is
                    // called after it.
                    GenuineValidator.ApplyKey(GenuineValidator.LoadStoredKey());
                    n = GenuineValidator.GetUsageCount();
                    string msg = $@"Remaining Taks {n}";
                    // The only difference for a count of exactly one is the colon in the message.
                    if (n == 1)
                        msg = $@"Remaining Taks: 1";
                    XtraMessageBox.Show(msg, "RUNNING...", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Text += " - " + n.ToString() + " running tasks";
                    // n is unsigned, so this holds only at zero. The message and the title suffix
                    // have already been shown by this point, and the times and skin steps are
                    // skipped.
                    if (n <= 0)
                    {
                        disableButtons();
                        return;
                    }
                }
                catch (ExceptionDialog)
                {
                    XtraMessageBox.Show("Error connection to lighthub...",
                        "ERROR",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    // Application.Exit only asks the message loops to end. The constructor itself
                    // carries on past this catch into the license and skin steps.
                    System.Windows.Forms.Application.Exit();
                }
                catch (Exception ex)
                {
                    // Any other failure is shown in an error-report dialog, then handled like a
                    // zero count.
                    using (ErrorReportForm fe = new ErrorReportForm(new clsErrorHandler("Error computing the remaining task", ex)))
                    {
                        fe.ShowDialog();
                    }
                    disableButtons();
                    return;
                }
            }
            else
            {
                disableButtons();
                return;
            }
        }

        if (GenuineValidator.HasValidLicense())
        {
            // Schedule times are loaded into ucTimeRange only when HasValidLicense returns true.
            ucTimeRange.LoadTimes();
        }

        try
        {
            // The palette is applied only together with a non-blank skin name; a palette without a
            // skin is ignored. Errors are swallowed, so a bad saved skin does not stop startup.
            string skinStyle = AppSettings.GetSkinName();
            string palette = AppSettings.GetPaletteName();
            if (!string.IsNullOrWhiteSpace(skinStyle))
            {
                if(!string.IsNullOrWhiteSpace(palette))
                    DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(skinStyle, palette);
                else
                    DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = skinStyle;
            }
        }
        catch (Exception)
        {
        }
    }/* MainForm() */

    private void MainForm_Load(object sender, EventArgs e)
    {
        // With no server name configured, the startup timer is turned off. Selecting the settings
        // page also triggers LoadSettings through navigationFrame1_SelectedPageChanged.
        if (string.IsNullOrWhiteSpace(AppSettings.GetServerName()))
        {
            timerAvvio.Enabled = false;
            XtraMessageBox.Show("Cartella dati non configurata." + Environment.NewLine + "Completare le impostazioni.",
                "Attenzione",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            navigationFrame1.SelectedPage = navigationPageImpostazioni;
        }
    }

    /// <summary>
    /// Only the start and settings buttons are disabled. Cloud history, the schedule page, versions
    /// and exit stay usable.
    /// </summary>
    private void disableButtons()
    {
        biStartStop.Enabled = false;
        biImpostazioni.Enabled = false;
    }

    private void biStartStop_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
        // An invalid configuration sends the user to settings instead. Otherwise ResetView clears
        // the run view before the page is shown.
        if (!BackupService.IsConfigurationValid())
        {
            XtraMessageBox.Show("Configurazione non valida." + Environment.NewLine + "Completare le impostazioni.",
                "Backup agent",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            navigationFrame1.SelectedPage = navigationPageImpostazioni;
            return;
        }
        ucSchedulerOnOff.ResetView();
        navigationFrame1.SelectedPage = navigationPageRun;
    }
    /* biStartStop_ItemClick() */

    internal void ShowOverview()
    {
        // The history is refreshed before switching pages, so the log page opens with current
        // rows.
        ucJobHistory.RefreshData();
        navigationFrame1.SelectedPage = navigationPageLog;
    }

    private void barButtonItemCloud_ItemClick(object sender, ItemClickEventArgs e)
    {
        ShowOverview();
    }
    /* barButtonItemCloud() */

    private void tuttiGliAtti_ItemClick(object sender, ItemClickEventArgs e) {
        // The "Esegui tutti" button only opens the schedule page; it starts nothing itself.
        navigationFrame1.SelectedPage = navigationPageSchedule;
    }
    /* tuttiGliAtti_ItemClick() */

    private void showRunPage()
    {
        // This can be reached from TimerCallback on a thread-pool thread. In that case it re-runs
        // itself synchronously on the UI thread through Invoke and returns.
        if (navigationFrame1.InvokeRequired)
        {
            navigationFrame1.Invoke(new Action(() => showRunPage()));
            return;
        }
        navigationFrame1.SelectedPage = navigationPageRun;
    }

    private void navigationFrame1_SelectedPageChanged(object sender, DevExpress.XtraBars.Navigation.SelectedPageChangedEventArgs e)
    {
        // Settings are reloaded each time this page becomes selected, whether a button or code
        // selects it.
        if (e.Page == navigationPageImpostazioni)
        {
            ucImpostazioni.LoadSettings();
        }
    }
    /* navigationFrame1_SelectedPageChanged() */

    private void biImpostazioni_ItemClick(object sender, ItemClickEventArgs e)
    {
        navigationFrame1.SelectedPage = navigationPageImpostazioni;
    }

    private void BarButtonItemAbout_ItemClick(object sender, ItemClickEventArgs e) {
        navigationFrame1.SelectedPage = navigationPageAbout;
    }

    internal void ScheduleBackup(TimeSpan time, string serv)
    {
        DateTime now = DateTime.Now;
        // Only today's remaining time is considered. For example, a time of 14:00 at 09:30 gives
        // 4:30, but at 15:00 it gives -1:00 and nothing is scheduled; the slot is not moved to the
        // next day.
        TimeSpan delay = time - now.TimeOfDay;
        if (delay < TimeSpan.Zero)
            return;

        // The morning key uses the morningTimer slot and the afternoon key afternoonTimer, so
        // scheduling again for the same slot replaces its pending run.
        if (serv == StringLookup.gx(-129545001))
        {
            scheduleTimer(ref morningTimer, delay, serv);
            return;
        }
        scheduleTimer(ref afternoonTimer, delay, serv);
    }

    /// <summary>
    /// The slot is passed by ref so the field itself is replaced. Any earlier timer in that slot is
    /// disposed first, which cancels its pending run.
    /// </summary>
    private void scheduleTimer(ref System.Threading.Timer timer, TimeSpan dueTime, string serv)
    {
        if (timer != null)
        {
            timer.Dispose();
            timer = null;
        }
        // A due time with an infinite period fires once. The "Avvio pianificato: " prefix is added
        // to the label here. After firing, the timer remains in the field, so the slot still reads
        // as non-null.
        timer = new System.Threading.Timer(state => TimerCallback("Avvio pianificato: " + serv), null, dueTime, Timeout.InfiniteTimeSpan);
    }

    private void TimerCallback(string serv)
    {
        // The usage check runs only when the status is not CheckRequired and the activation flag
        // is set; otherwise the run starts directly. A count of zero or less, or a failure, logs a
        // STOP row with an alert and skips the run.
        if (GenuineValidator.GetGenuineStatus() != GenuineValidator.LicenseStatus.CheckRequired && GenuineValidator.LoadActivationFlag())
        {
            try
            {
                GenuineValidator.ApplyKey(GenuineValidator.LoadStoredKey());
                if (GenuineValidator.GetUsageCount() <= 0)
                {
                    LogTaskEvent("STOP", string.Empty, DateTime.Now, $@"Last Backup not executed", "BACKKUPAGENT", $@"Operazione di Backup non riuscita.", ImageResources.GetSvgImage5());
                    return;
                }
            }
            catch (ExceptionDialog)
            {
                LogTaskEvent("STOP", string.Empty, DateTime.Now, $@"Last Backup not executed", "BACKKUPAGENT", $@"Operazione di Backup non riuscita.", ImageResources.GetSvgImage5());
                return;
            }
            catch (Exception ex)
            {
                // An unexpected error is first shown in a report dialog, then recorded as a STOP
                // row like the other failures.
                using (ErrorReportForm fe = new ErrorReportForm(new clsErrorHandler("Error computing the remaining task", ex)))
                {
                    fe.ShowDialog();
                }
                LogTaskEvent("STOP", string.Empty, DateTime.Now, $@"Last Backup not executed", "BACKKUPAGENT", $@"Operazione di Backup non riuscita.", ImageResources.GetSvgImage5());
                return;
            }
        }

        // Turns off timerAvvio so its pending tick no longer fires once a run begins.
        timerAvvio.Enabled = false;
        // The alert appears only while the window is minimised; the run page is selected in both
        // cases.
        if (this.WindowState == FormWindowState.Minimized)
            ShowAlert($@"Avvio in corso... " + serv, "Backup", ImageResources.GetSvgImage1(), false);

        // BeginSync receives the prefixed label built in scheduleTimer.
        ucSchedulerOnOff.BeginSync(serv);
        showRunPage();
    }/* TimerCallback() */

    internal void LogTaskCompletion(Guid taskGid, string strState, string msgTitle, string msg, SvgImage img_)
    {
        // Creates a new Session for each call, disposed in finally, so nothing is held between log
        // writes.
        Session session = new DevExpress.Xpo.Session();
        try
        {
            nfbka_db.log handTskLog = new nfbka_db.log(session);
            handTskLog.gid = System.Guid.NewGuid();
            handTskLog.dataCreazione = System.DateTime.Now;
            handTskLog.dataUltimaModifica = System.DateTime.Now;

            // The file, start time (row creation), end time (last modification) and description
            // are copied from the ongoingTasks row for taskGid. If no row matches, nothing is
            // saved, alerted or refreshed.
            nfbka_db.ongoingTasks openedTask = session.GetObjectByKey<ongoingTasks>(taskGid);
            if (openedTask != null)
            {
                handTskLog.remoteFile = openedTask.remoteFile;
                handTskLog.dataInizio = openedTask.dataCreazione;
                handTskLog.dataFine = openedTask.dataUltimaModifica;
                handTskLog.stato = strState;
                handTskLog.descrizione = openedTask.descrizione;
                handTskLog.Save();

                ShowAlert(msgTitle, msg, img_, false);
                RefreshHistory();
            }
        }
        finally
        {
            session.Dispose();
        }
    }/* LogTaskCompletion() */

    private void RefreshHistory()
    {
        ucJobHistory.RefreshData();
    }

    internal void LogTaskEvent(string strState, string strRemoteFile, DateTime startAgentExec, string description, string msgTitle, string msg, SvgImage img_)
    {
        // Unlike LogTaskCompletion, every value comes from the arguments, and the end time is now.
        Session session = new DevExpress.Xpo.Session();
        try
        {
            nfbka_db.log handTskLog = new nfbka_db.log(session);
            handTskLog.gid = System.Guid.NewGuid();
            handTskLog.dataCreazione = System.DateTime.Now;
            handTskLog.dataUltimaModifica = System.DateTime.Now;
            handTskLog.remoteFile = strRemoteFile;
            handTskLog.dataInizio = startAgentExec;
            handTskLog.dataFine = System.DateTime.Now;
            handTskLog.stato = strState;
            handTskLog.descrizione = description;
            handTskLog.Save();
        }
        finally
        {
            session.Dispose();
        }
        // The alert and refresh run after the session is disposed, and run on every call.
        ShowAlert(msgTitle, msg, img_, false);
        RefreshHistory();
    }/* LogTaskEvent() */

    internal void ShowAlert(string msgTitle, string msg, DevExpress.Utils.Svg.SvgImage img_, bool openPopUp_)
    {
        // Callable from any thread. Off the UI thread it re-posts itself with BeginInvoke and
        // returns without waiting.
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new AlertCallback(ShowAlert), new object[] { msgTitle, msg, img_, openPopUp_ });
            return;
        }
        // HTML text is enabled, so markup in msg is rendered. A null image falls back to a default
        // SVG.
        alertControl1.AllowHtmlText = true;
        if (img_ == null)
            img_ = ImageResources.GetSvgImage2();
        AlertInfo info = new AlertInfo(msgTitle, msg);
        info.ImageOptions.SvgImage = img_;
        info.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.CommonPalette;
        alertControl1.Show(this, info);
    }/* ShowAlert() */

    private void notifyIcon1_Click(object sender, EventArgs e)
    {
        this.WindowState = FormWindowState.Normal;
    }

    private void MainForm_Resize(object sender, EventArgs e)
    {
        // Minimising removes the taskbar button and shows a tray balloon; any other state restores
        // the button. Clicking the tray icon sets the state back to Normal.
        if (this.WindowState == FormWindowState.Minimized)
        {
            this.ShowInTaskbar = false;
            showBalloon($@"Backup agent in esecuzione", "Doppio click per ripristinare finestra", ToolTipIcon.Info);
            return;
        }
        this.ShowInTaskbar = true;
    }

    private void showBalloon(string text, string title, ToolTipIcon icon)
    {
        notifyIcon1.BalloonTipText = text;
        notifyIcon1.BalloonTipTitle = title;
        notifyIcon1.BalloonTipIcon = icon;
        // 3000 ms is the balloon timeout passed to ShowBalloonTip.
        notifyIcon1.ShowBalloonTip(3000);
    }

    private void timerAvvio_Tick(object sender, EventArgs e)
    {
        // stops the timer
        timerAvvio.Enabled = false;

        // Acts only when neither slot has been scheduled. If both times are zero, the schedule
        // page opens so times can be set; otherwise the window minimises to the tray.
        if (morningTimer == null && afternoonTimer == null)
        {
            if (ucTimeRange.GetMorningTime().Ticks == 0 && ucTimeRange.GetAfternoonTime().Ticks == 0)
                navigationFrame1.SelectedPage = navigationPageSchedule;
            else
                this.WindowState = FormWindowState.Minimized;
        }
    }
    /* timerAvvio_Tick() */

    private void MainForm_Shown(object sender, EventArgs e)
    {
        // Starts the 5000 ms startup timer, which fires once because its tick disables it.
        timerAvvio.Enabled = true;
    }

    private void barButtonItem2Exit_ItemClick(object sender, ItemClickEventArgs e)
    {
        // Exit raises FormClosing with ApplicationExitCall, so the confirmation below still
        // applies.
        System.Windows.Forms.Application.Exit();
    }

    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        try
        {
            // The skin and palette are saved first, even if the close is later cancelled; errors
            // are ignored.
            AppSettings.SetSkinName(DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName);
            AppSettings.SetPaletteName(DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveSvgPaletteName);
        }
        catch (Exception)
        {
        }

        timerAvvio.Enabled = false;
        CloseReason reason = e.CloseReason;
        // Only user and Application.Exit closes prompt. Other reasons, such as a system shutdown,
        // close without asking.
        if (reason == CloseReason.UserClosing || reason == CloseReason.ApplicationExitCall)
        {
            using (Session session = new Session())
            {
                // Counts ongoingTasks rows with a non-null gid. A count above zero and a No answer
                // cancel the close.
                object count = session.Evaluate(typeof(nfbka_db.ongoingTasks), CriteriaOperator.Parse("Count()"), CriteriaOperator.Parse("Not IsNull([gid])"));
                if (count != null && (int)count > 0 &&
                    XtraMessageBox.Show("Sono presenti operazioni in corso. Chiudere l'applicazione?",
                        "Backup agent",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }
        e.Cancel = false;
    }
}
