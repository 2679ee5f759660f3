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
	internal delegate void ErrorCallback(string Nome);
	
	private List<BackupState> _Messaggi;
	private ErrorCallback _NomeBackUp;
	private ProgressCallback _InfoProgressBar;
	private System.Timers.Timer _TimerTask;
	internal BackupService()
	{
		_Messaggi = new List<BackupState>();
	}

	internal void AddDeviceCallback(ErrorCallback h)
	{
		ErrorCallback d2, d1 = _NomeBackUp;
		do
		{

			d2 = d1;
			Delegate combine = Delegate.Combine(d2, h);
			d1 = System.Threading.Interlocked.CompareExchange(ref _NomeBackUp, (ErrorCallback) combine, d2);
		} while (d1 != d2);
	}

	internal void RemoveDeviceCallback(ErrorCallback h)
	{
		ErrorCallback d2, d1 = _NomeBackUp;
		do
		{

			d2 = d1;
			Delegate remove = Delegate.Remove(d2, h);
			d1 = System.Threading.Interlocked.CompareExchange(ref _NomeBackUp, (ErrorCallback) remove, d2);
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
		_SqlStringConn.DataSource = AppSettings.GetDataFolder();
		_SqlStringConn.InitialCatalog = AppSettings.GetCompanyName();
		if (AppSettings.GetRetryCount() == 0)
		{
			_SqlStringConn.IntegratedSecurity = true;
		}
		else
		{
			_SqlStringConn.UserID = AppSettings.GetLastUser();
			_SqlStringConn.Password = AppSettings.GetLastDatabase();
		}

		_SqlStringConn.TrustServerCertificate = true;
		Server config = new Server(new ServerConnection(new SqlConnection(_SqlStringConn.ConnectionString)));
		string directoryBackup = Path.Combine(AppSettings.GetAppDataFolder(), StringLookup.gx(-129546875));
		if (!Directory.Exists(directoryBackup))
		{
			Directory.CreateDirectory(directoryBackup);
			DirectorySecurity dSecurity = Directory.GetAccessControl(directoryBackup);
			FileSystemAccessRule pAutorizzazione = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.ServiceSid, null), System.Security.AccessControl.FileSystemRights.Modify | System.Security.AccessControl.FileSystemRights.Synchronize, System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);
			dSecurity.AddAccessRule(pAutorizzazione);
			Directory.SetAccessControl(directoryBackup, dSecurity);
		}

		string nameFile = string.Format(StringLookup.gx(-129546764), AppSettings.GetCompanyName(), DateTime.Now);
		string destinationWithFolder = Path.Combine(directoryBackup, nameFile);
		Backup smoBackup = new Backup();
		smoBackup.Action = BackupActionType.Database;
		smoBackup.BackupSetDescription = StringLookup.gx(-129546799);
		smoBackup.Database = AppSettings.GetCompanyName();
		BackupDeviceItem dest = new BackupDeviceItem(destinationWithFolder, DeviceType.File);
		smoBackup.Devices.Add(dest);
		smoBackup.Incremental = false;
		smoBackup.LogTruncation = BackupTruncateLogType.Truncate;
		smoBackup.Complete += OnFineBackup;
		smoBackup.PercentComplete += OnPercentComplete;
		lock (_Messaggi)
			_Messaggi.Add(new BackupState(smoBackup));
		try
		{
			smoBackup.SqlBackupAsync(config);
		}
		catch (Exception exc)
		{
			clsErrorHandler e = new clsErrorHandler(StringLookup.gx(-129546698), exc);
			using (ErrorReportForm eF = new ErrorReportForm(e))
			{
				eF.ShowDialog();
			}
			e.handleErrorSilently();
			throw;
		}
	}

	private void OnProgressBarEnd(object state, ElapsedEventArgs e)
	{
		RiduciNumeribackup();
	}

	private void OnPercentComplete(object sender, PercentCompleteEventArgs e)
	{
		if (_InfoProgressBar != null)
		{
			_InfoProgressBar.Invoke(e.Percent);
		}
	}

	private void OnFineBackup(object sender, ServerMessageEventArgs e)
	{
		SqlError err = e.Error;
		if (err != null && err.Number != 3014)
		{
			clsErrorHandler exc = new clsErrorHandler(StringLookup.gx(-129546698), new Exception(err.Message));
			exc.Log = err.Message;
			exc.handleErrorSilently();
		}

		Backup BckF = (Backup) sender;
		if (BckF == null)
		{
			clsErrorHandler exc = new clsErrorHandler(StringLookup.gx(-129546698), new Exception(StringLookup.gx(-129546729)));
			exc.Log = string.Format(StringLookup.gx(-129546629), sender);
			exc.handleErrorSilently();
			return;
		}

		try
		{
			switch (BckF.AsyncStatus.ExecutionStatus)
			{
				case ExecutionStatus.InProgress:
					_TimerTask?.Dispose();
					_TimerTask = new System.Timers.Timer();
					_TimerTask.Interval = 3000d;
					_TimerTask.Elapsed += OnProgressBarEnd;
					_TimerTask.Enabled = true;
					return;
				case ExecutionStatus.Failed:
					BackupState failed = _Messaggi.Find(x => x.GetBackup().Devices[0].Name == BckF.Devices[0].Name);
					if (failed != null)
					{
						failed.SetIsVerified(true);
						failed.SetIsCancelled(true);
					}
					break;
				case ExecutionStatus.Succeeded:
					BackupState succeeded = _Messaggi.Find(x => x.GetBackup().Devices[0].Name == BckF.Devices[0].Name);
					if (succeeded != null)
					{
						succeeded.SetIsVerified(true);
						succeeded.SetIsCancelled(false);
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

		if (_NomeBackUp != null)
		{
			_NomeBackUp.Invoke(BckF.Devices[0].Name);
		}
	}

	internal bool HasRunningBackups()
	{
		if (_Messaggi == null)
		{
			return false;
		}

		return _Messaggi.AsEnumerable().Count(x => !x.GetIsVerified()) > 0;
	}

	private void RiduciNumeribackup()
	{
		lock (_Messaggi)
		foreach (BackupState messaggio in _Messaggi)
		{
			if (!messaggio.GetIsVerified())
			{
				ExecutionStatus status = messaggio.GetBackup().AsyncStatus.ExecutionStatus;
				if (status == ExecutionStatus.Failed || status == ExecutionStatus.Succeeded)
				{
					if (_NomeBackUp != null)
					{
						_NomeBackUp(messaggio.GetBackup().Devices[0].Name);
					}

					messaggio.SetIsVerified(true);
					messaggio.SetIsCancelled(status == ExecutionStatus.Failed);
				}

				try
				{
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
		if (string.IsNullOrWhiteSpace(AppSettings.GetDataFolder()))
		{
			return false;
		}

		if (string.IsNullOrWhiteSpace(AppSettings.GetCompanyName()))
		{
			return false;
		}

		if (AppSettings.GetRetryCount() == 1)
		{
			if (string.IsNullOrWhiteSpace(AppSettings.GetLastUser()))
			{
				return false;
			}

			if (string.IsNullOrWhiteSpace(AppSettings.GetLastDatabase()))
			{
				return false;
			}
		}

		return true;
	}
}
