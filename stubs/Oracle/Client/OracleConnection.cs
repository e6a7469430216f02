// Stand-in for Oracle.ManagedDataAccess.Client.OracleConnection (Oracle's managed client is not served for
// .NET Framework here and no Oracle server runs): keeps its connection string and refuses to open.
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed partial class OracleConnection : DbConnection
    {
        private string connectionString = "";

        public OracleConnection() { }
        public OracleConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? ""; }
        }

        public override string Database { get { return ""; } }
        public override string DataSource { get { return new OracleConnectionStringBuilder(connectionString).DataSource; } }
        public override string ServerVersion { get { return ""; } }
        public override ConnectionState State { get { return ConnectionState.Closed; } }

        /// <summary>
        /// This throws on every call, whatever the connection string holds. Oracle's client
        /// connects to the data source named in it.
        /// </summary>
        public override void Open()
        {
            throw new InvalidOperationException("Oracle client is not available: the connection cannot be opened.");
        }

        public override void Close() { }

        public override void ChangeDatabase(string databaseName)
        {
            throw new InvalidOperationException("The connection is not open.");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new InvalidOperationException("The connection is not open.");
        }

        protected override DbCommand CreateDbCommand()
        {
            throw new InvalidOperationException("The connection is not open.");
        }
    }
}
