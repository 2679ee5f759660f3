/*
 * Runs a full SQL Server database backup asynchronously through SMO into a folder under the
 * application data folder, and reports progress and completion to registered callbacks.
 * StartBackup builds the connection from AppSettings, records a BackupState in the shared _Backups
 * list, then starts the backup. SMO raises PercentComplete and Complete, which feed the progress
 * and end callbacks. When Complete arrives while the backup still reports InProgress, a
 * three-second timer polls every unverified backup until all have finished, then stops itself.
 * Callback lists are changed with compare-and-swap loops, so subscribers can be added or removed
 * from any thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Timers;
using synoTro;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

internal sealed class BackupService
{
	internal delegate void ProgressCallback(int v);
	/// <summary>
	/// Receives the first backup device name, which is the full path of the backup file.
	/// </summary>
	internal delegate void BackupEndedCallback(string Nome);
	
	/// <summary>
	/// One entry per backup started by StartBackup, and entries are never removed. An entry counts
	/// as running until it is marked verified. StartBackup and RiduciNumeribackup lock the list
	/// itself while using it.
	/// </summary>
	private List<BackupState> _Backups;
	private BackupEndedCallback _FineBackup;
	private ProgressCallback _InfoProgressBar;
	/// <summary>
	/// Polling timer, created only when a completion event arrives while the backup still reports
	/// InProgress; null when no polling is active.
	/// </summary>
	private System.Timers.Timer _TimerTask;
	internal BackupService()
	{
		_Backups = new List<BackupState>();
	}

	internal void AddDeviceCallback(BackupEndedCallback h)
	{
		// Lock-free add: combine h with the current list and swap it in only if no other thread
		// changed the field in the meantime, otherwise retry with the newer value.
		BackupEndedCallback d2, d1 = _FineBackup;
		do
		{

			d2 = d1;
			Delegate combine = Delegate.Combine(d2, h);
			d1 = System.Threading.Interlocked.CompareExchange(ref _FineBackup, (BackupEndedCallback) combine, d2);
		} while (d1 != d2);
	}

	internal void RemoveDeviceCallback(BackupEndedCallback h)
	{
		// Same retry loop as AddDeviceCallback, removing h instead; removing a handler that was
		// never added leaves the list unchanged.
		BackupEndedCallback d2, d1 = _FineBackup;
		do
		{

			d2 = d1;
			Delegate remove = Delegate.Remove(d2, h);
			d1 = System.Threading.Interlocked.CompareExchange(ref _FineBackup, (BackupEndedCallback) remove, d2);
		} while (d1 != d2);
	}

	internal void AddProgressCallback(ProgressCallback h)
	{
		ProgressCallback d2, d1 = _InfoProgressBar;
		do
		{

			d2 = d1;
			Delegate combine = Delegate.Combine(d2, h);
			d1 = System.Threading.Interlocked.CompareExchange(ref _InfoProgressBar, (ProgressCallback) combine, d2);
		} while (d1 != d2);
	}

	internal void RemoveProgressCallback(ProgressCallback h)
	{
		ProgressCallback d2, d1 = _InfoProgressBar;
		do
		{

			d2 = d1;
			Delegate remove = Delegate.Remove(d2, h);
			d1 = System.Threading.Interlocked.CompareExchange(ref _InfoProgressBar, (ProgressCallback) remove, d2);
		} while (d1 != d2);
	}

	internal void StartBackup()
	{
		SqlConnectionStringBuilder _SqlStringConn = new SqlConnectionStringBuilder();
		_SqlStringConn.DataSource = AppSettings.GetServerName();
		_SqlStringConn.InitialCatalog = AppSettings.GetDatabaseName();
		// Auth type 0 uses Windows integrated security; any other value uses the stored SQL login.
		if (AppSettings.GetSqlAuthType() == 0)
		{
			_SqlStringConn.IntegratedSecurity = true;
		}
		else
		{
			_SqlStringConn.UserID = AppSettings.GetDbUserName();
			_SqlStringConn.Password = AppSettings.GetDbPassword();
		}

		// The server certificate is accepted without chain validation, so encrypted connections
		// work with self-signed certificates.
		_SqlStringConn.TrustServerCertificate = true;
		Server server = new Server(new ServerConnection(new SqlConnection(_SqlStringConn.ConnectionString)));
		string directoryBackup = Path.Combine(AppSettings.GetAppDataFolder(), StringLookup.gx(-129546875));
		// Only when the folder is first created does it get an inheritable Modify and Synchronize
		// allow rule for the well-known service SID; an existing folder keeps its current
		// permissions.
		if (!Directory.Exists(directoryBackup))
		{
			Directory.CreateDirectory(directoryBackup);
			DirectorySecurity dSecurity = Directory.GetAccessControl(directoryBackup);
			FileSystemAccessRule pAutorizzazione = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.ServiceSid, null), System.Security.AccessControl.FileSystemRights.Modify | System.Security.AccessControl.FileSystemRights.Synchronize, System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);
			dSecurity.AddAccessRule(pAutorizzazione);
			Directory.SetAccessControl(directoryBackup, dSecurity);
		}

		// The file name comes from a looked-up format string, filled with the database name and
		// the current local time.
		string nameFile = string.Format(StringLookup.gx(-129546764), AppSettings.GetDatabaseName(), DateTime.Now);
		string destinationWithFolder = Path.Combine(directoryBackup, nameFile);
		Backup smoBackup = new Backup();
		smoBackup.Action = BackupActionType.Database;
		smoBackup.BackupSetDescription = StringLookup.gx(-129546799);
		smoBackup.Database = AppSettings.GetDatabaseName();
		BackupDeviceItem dest = new BackupDeviceItem(destinationWithFolder, DeviceType.File);
		smoBackup.Devices.Add(dest);
		// This is a full backup, not a differential one, and the log is truncated afterward.
		smoBackup.Incremental = false;
		smoBackup.LogTruncation = BackupTruncateLogType.Truncate;
		smoBackup.Complete += OnFineBackup;
		smoBackup.PercentComplete += OnPercentComplete;
		// The state is registered before the backup starts, so the completion handler and the
		// timer can find it by its first device name.
		lock (_Backups)
			_Backups.Add(new BackupState(smoBackup));
		try
		{
			// Returns at once; progress and completion arrive later through the SMO events.
			smoBackup.SqlBackupAsync(server);
		}
		catch (Exception exc)
		{
			// A failure to start is shown in a modal dialog, logged, then rethrown to the caller;
			// the BackupState added above stays in the list unverified.
			clsErrorHandler e = new clsErrorHandler(StringLookup.gx(-129546698), exc);
			using (ErrorReportForm eF = new ErrorReportForm(e))
			{
				eF.ShowDialog();
			}
			e.handleErrorSilently();
			throw;
		}
	}

	private void OnTimerElapsed(object state, ElapsedEventArgs e)
	{
		RiduciNumeribackup();
	}

	private void OnPercentComplete(object sender, PercentCompleteEventArgs e)
	{
		// Forwards SMO's percentage to every subscribed progress callback; nothing happens when
		// none is subscribed.
		if (_InfoProgressBar != null)
		{
			_InfoProgressBar.Invoke(e.Percent);
		}
	}

	private void OnFineBackup(object sender, ServerMessageEventArgs e)
	{
		SqlError err = e.Error;
		// Any server error other than number 3014 is logged silently, and handling continues in
		// every case so the state still gets updated.
		if (err != null && err.Number != 3014)
		{
			clsErrorHandler exc = new clsErrorHandler(StringLookup.gx(-129546698), new Exception(err.Message));
			exc.Log = err.Message;
			exc.handleErrorSilently();
		}

		Backup BckF = (Backup) sender;
		// A null sender is logged and ends handling without notifying subscribers.
		if (BckF == null)
		{
			clsErrorHandler exc = new clsErrorHandler(StringLookup.gx(-129546698), new Exception(StringLookup.gx(-129546729)));
			exc.Log = string.Format(StringLookup.gx(-129546629), sender);
			exc.handleErrorSilently();
			return;
		}

		try
		{
			// InProgress starts the polling timer and returns without notifying. Failed and
			// Succeeded mark the matching state as verified and record the outcome. Every status
			// except InProgress goes on to the end callback.
			switch (BckF.AsyncStatus.ExecutionStatus)
			{
				case ExecutionStatus.InProgress:
					// Any earlier timer is disposed first, so only one polling timer exists; it
					// fires every 3000 ms into RiduciNumeribackup.
					_TimerTask?.Dispose();
					_TimerTask = new System.Timers.Timer();
					_TimerTask.Interval = 3000d;
					_TimerTask.Elapsed += OnTimerElapsed;
					_TimerTask.Enabled = true;
					return;
				case ExecutionStatus.Failed:
					BackupState failed = _Backups.Find(x => x.GetBackup().Devices[0].Name == BckF.Devices[0].Name);
					if (failed != null)
					{
						failed.SetIsVerified(true);
						failed.SetIsFailed(true);
					}
					break;
				case ExecutionStatus.Succeeded:
					BackupState succeeded = _Backups.Find(x => x.GetBackup().Devices[0].Name == BckF.Devices[0].Name);
					if (succeeded != null)
					{
						succeeded.SetIsVerified(true);
						succeeded.SetIsFailed(false);
					}
					break;
				case ExecutionStatus.Inactive:
					break;
			}
		}
		catch (Exception)
		{
			throw;
		}

		if (_FineBackup != null)
		{
			// Subscribers receive the backup file path.
			_FineBackup.Invoke(BckF.Devices[0].Name);
		}
	}

	internal bool HasRunningBackups()
	{
		if (_Backups == null)
		{
			return false;
		}

		// A backup counts as running until its state is verified, whether it ended in success or
		// in failure. Example: with two entries of which one is verified, the count is 1, so the
		// result is true.
		return _Backups.AsEnumerable().Count(x => !x.GetIsVerified()) > 0;
	}

	private void RiduciNumeribackup()
	{
		// Runs on the timer thread while holding the list lock. Each unverified backup that has
		// finished notifies subscribers and is then marked as verified with its outcome.
		lock (_Backups)
		foreach (BackupState state in _Backups)
		{
			if (!state.GetIsVerified())
			{
				ExecutionStatus status = state.GetBackup().AsyncStatus.ExecutionStatus;
				if (status == ExecutionStatus.Failed || status == ExecutionStatus.Succeeded)
				{
					if (_FineBackup != null)
					{
						_FineBackup(state.GetBackup().Devices[0].Name);
					}

					state.SetIsVerified(true);
					state.SetIsFailed(status == ExecutionStatus.Failed);
				}

				try
				{
					// After each unverified entry is checked, the timer is stopped and released
					// once no entry is still unverified; errors while disposing are ignored.
					if (!HasRunningBackups() && _TimerTask != null)
					{
						try
						{
							_TimerTask.Stop();
							_TimerTask.Dispose();
							_TimerTask = null;
						}
						catch (Exception)
						{
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}
	}

	internal static bool IsConfigurationValid()
	{
		// Server and database names are required. Credentials are checked only for auth type 1, so
		// every other type passes with just those two names.
		if (string.IsNullOrWhiteSpace(AppSettings.GetServerName()))
		{
			return false;
		}

		if (string.IsNullOrWhiteSpace(AppSettings.GetDatabaseName()))
		{
			return false;
		}

		if (AppSettings.GetSqlAuthType() == 1)
		{
			if (string.IsNullOrWhiteSpace(AppSettings.GetDbUserName()))
			{
				return false;
			}

			if (string.IsNullOrWhiteSpace(AppSettings.GetDbPassword()))
			{
				return false;
			}
		}

		return true;
	}
}
