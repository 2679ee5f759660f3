// Stand-in for SMO's Microsoft.SqlServer.Management.Common: the connection a Server is built on,
// the message event data and the status of an asynchronous operation.
using System;
using Microsoft.Data.SqlClient;

namespace Microsoft.SqlServer.Management.Common
{
    public enum ExecutionStatus { Inactive, InProgress, Succeeded, Failed }

    public sealed class ServerConnection
    {
        public ServerConnection(SqlConnection sqlConnection) { SqlConnectionObject = sqlConnection; }

        public SqlConnection SqlConnectionObject { get; }
    }

    public class ServerMessageEventArgs : EventArgs
    {
        public ServerMessageEventArgs(SqlError error) { Error = error; }

        public SqlError Error { get; }
    }
}
