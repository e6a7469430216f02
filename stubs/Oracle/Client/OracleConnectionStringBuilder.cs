// Stand-in for Oracle.ManagedDataAccess.Client.OracleConnectionStringBuilder: the keys the project reads
// and writes over the common connection string builder.
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConnectionStringBuilder : DbConnectionStringBuilder
    {
        public OracleConnectionStringBuilder() { }
        public OracleConnectionStringBuilder(string connectionString) { ConnectionString = connectionString; }

        public string UserID { get { return Get("User Id"); } set { this["User Id"] = value; } }
        public string Password { get { return Get("Password"); } set { this["Password"] = value; } }
        public string DataSource { get { return Get("Data Source"); } set { this["Data Source"] = value; } }

        private string Get(string key)
        {
            object v;
            return TryGetValue(key, out v) ? (string)v : "";
        }
    }
}
