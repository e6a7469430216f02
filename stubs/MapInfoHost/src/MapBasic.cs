// Stands in for the MapBasic side of the add-in's MBX: the procedures (sp_*) and statements that the
// engine's code sends through MiHost.EvalCommand, done over the host's model.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;

namespace MapInfoHost
{
    internal partial class MbModel
    {
        /// <summary>Server connections of the session (Server_Connect): their handles (hdbc).</summary>
        public readonly Dictionary<int, IDbConnection> Connections = new Dictionary<int, IDbConnection>();

        void RegisterCommands()
        {
            // sp_GetOdbcConnection(connection string, DSN, server, database, user, hdbc): the session's
            // connection for it, hdbc while it is still open, else a new one (Server_Connect("ODBC", ...)).
            commands["sp_GetOdbcConnection"] = p =>
            {
                int hdbc = int.Parse(p[5]);
                IDbConnection cn;
                if (Connections.TryGetValue(hdbc, out cn) && cn.State == ConnectionState.Open && cn.ConnectionString == p[0])
                    return hdbc;
                cn = new OdbcConnection(p[0]);
                try { cn.Open(); }
                catch (OdbcException ex) { throw new MbError(1505, ex.Message); }
                Connections.Add(hdbc = Connections.Count + 1, cn);
                return hdbc;
            };
            // sp_GetOraConnection(user, password, data source, hdbc): MapInfo connects through the Oracle
            // client (OCI), which is not here.
            commands["sp_GetOraConnection"] = p => { throw new MbError(1505, "Oracle client (OCI) is not installed."); };
        }
    }
}
