// Stand-in for Oracle.ManagedDataAccess.Client.OracleConnection.BeginTransaction and OracleTransaction: the
// stand-in connection never opens, so no transaction can begin on it.
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed partial class OracleConnection
    {
        public new OracleTransaction BeginTransaction()
        {
            throw OracleException.NotOpen();
        }
    }

    public sealed class OracleTransaction : DbTransaction
    {
        OracleTransaction() { }

        public override IsolationLevel IsolationLevel { get { return IsolationLevel.ReadCommitted; } }
        protected override DbConnection DbConnection { get { return null; } }
        public override void Commit() { }
        public override void Rollback() { }
    }
}
