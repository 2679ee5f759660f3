// Stand-in for SMO's backup (Microsoft.SqlServer.Management.Smo). The "server" is a folder:
// $SQLSERVER_STANDIN_DIR (default: "sqlserver-standin" under the local application-data folder)
// holds one subfolder per server (the connection's DataSource) with one "<database>.mdf" per
// database. A backup copies that file into each device file on a worker thread. As with a server's
// last message, Complete is raised while AsyncStatus still shows InProgress; the final status follows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Smo
{
    public enum DeviceType { File }

    public enum BackupActionType { Database }

    public enum BackupTruncateLogType { Truncate }

    public sealed class PercentCompleteEventArgs : ServerMessageEventArgs
    {
        public PercentCompleteEventArgs(int percent) : base(null) { Percent = percent; }

        public int Percent { get; }
    }

    public sealed class Server
    {
        public Server(ServerConnection serverConnection) { ConnectionContext = serverConnection; }

        public ServerConnection ConnectionContext { get; }

        internal string GetFolder()
        {
            string root = Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_DIR");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "sqlserver-standin");
            return Path.Combine(root, ConnectionContext.SqlConnectionObject.DataSource);
        }
    }

    public sealed class BackupDeviceItem
    {
        public BackupDeviceItem(string name, DeviceType deviceType) { Name = name; DeviceType = deviceType; }

        public string Name { get; }

        public DeviceType DeviceType { get; }
    }

    public sealed class AsyncStatus
    {
        public ExecutionStatus ExecutionStatus { get; internal set; }
    }

    public sealed class Backup
    {
        public BackupActionType Action { get; set; }
        public string BackupSetDescription { get; set; }
        public string Database { get; set; }
        public List<BackupDeviceItem> Devices { get; } = new List<BackupDeviceItem>();
        public bool Incremental { get; set; }
        public BackupTruncateLogType LogTruncation { get; set; }
        public AsyncStatus AsyncStatus { get; } = new AsyncStatus();

        public event EventHandler<ServerMessageEventArgs> Complete;
        public event EventHandler<PercentCompleteEventArgs> PercentComplete;

        /// <summary>
        /// Action, Incremental, LogTruncation and BackupSetDescription are never read here, so
        /// every backup copies the whole .mdf file; SMO makes a differential backup when
        /// Incremental is true.
        /// </summary>
        public void SqlBackupAsync(Server srv)
        {
            string source = Path.Combine(srv.GetFolder(), Database + ".mdf");
            AsyncStatus.ExecutionStatus = ExecutionStatus.InProgress;
            new Thread(() => Run(source)) { IsBackground = true }.Start();
        }

        private void Run(string source)
        {
            ExecutionStatus result = ExecutionStatus.Failed;
            try
            {
                if (File.Exists(source))
                {
                    using (FileStream input = File.OpenRead(source))
                    {
                        List<FileStream> outputs = Devices.ConvertAll(d => File.Create(d.Name));
                        try
                        {
                            byte[] buffer = new byte[Math.Min(1 << 20, Math.Max(1, (input.Length + 9) / 10))];
                            int read, last = 0;
                            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                outputs.ForEach(o => o.Write(buffer, 0, read));
                                int percent = (int)(input.Position * 100 / input.Length);
                                if (percent > last)
                                    PercentComplete?.Invoke(this, new PercentCompleteEventArgs(last = percent));
                            }
                            if (last < 100)
                                PercentComplete?.Invoke(this, new PercentCompleteEventArgs(100));
                        }
                        finally
                        {
                            outputs.ForEach(o => o.Dispose());
                        }
                    }
                    result = ExecutionStatus.Succeeded;
                }
            }
            catch (Exception)
            {
            }
            // Error is null here whether the copy succeeded or failed, so only AsyncStatus, set
            // after this call, tells the two apart; in SMO, Complete carries the server's final
            // message.
            Complete?.Invoke(this, new ServerMessageEventArgs(null));
            AsyncStatus.ExecutionStatus = result;
        }
    }
}
