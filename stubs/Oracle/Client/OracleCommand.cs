// Stand-in for Oracle.ManagedDataAccess.Client OracleCommand, OracleParameter(Collection), OracleDbType,
// OracleDataAdapter, OracleDataReader and OracleException (Oracle's managed client is not served for .NET
// Framework here and no Oracle server runs): commands keep their text and parameters; running one on the
// stand-in connection, which never opens, fails with an OracleException as the real client does on a closed
// connection.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public enum OracleDbType { Blob, Decimal, RefCursor, Varchar2 }

    public sealed class OracleException : DbException
    {
        public OracleException(int number, string message) : base(message) { Number = number; }
        public int Number { get; }

        internal static OracleException NotOpen()
        {
            return new OracleException(-1000, "Connection must be open for this operation");
        }
    }

    public sealed class OracleParameter
    {
        public OracleParameter(string name, object value) { ParameterName = name; Value = value; }
        public string ParameterName { get; }
        public OracleDbType OracleDbType { get; set; }
        public int Size { get; set; }
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public object Value { get; set; }
    }

    public sealed class OracleParameterCollection
    {
        readonly List<OracleParameter> items = new List<OracleParameter>();

        public OracleParameter Add(string name, object value)
        {
            var p = new OracleParameter(name, value);
            items.Add(p);
            return p;
        }

        public OracleParameter Add(string name, OracleDbType type)
        {
            OracleParameter p = Add(name, (object)null);
            p.OracleDbType = type;
            return p;
        }

        public OracleParameter Add(string name, OracleDbType type, int size)
        {
            OracleParameter p = Add(name, type);
            p.Size = size;
            return p;
        }
    }

    public sealed class OracleCommand : IDisposable
    {
        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public OracleConnection Connection { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();

        /// <summary>
        /// Both execute methods throw on every call, whatever the command text, parameters or
        /// connection. Oracle's client runs the command on the server once the connection is open.
        /// </summary>
        public int ExecuteNonQuery() { throw OracleException.NotOpen(); }
        public OracleDataReader ExecuteReader() { throw OracleException.NotOpen(); }

        public void Dispose() { }
    }

    public sealed partial class OracleDataAdapter
    {
        public OracleDataAdapter(string selectCommandText, OracleConnection connection)
        {
            SelectCommand = new OracleCommand(selectCommandText, connection);
        }

        public OracleCommand SelectCommand { get; }

        /// <summary>
        /// This also throws on every call, so the DataSet is never filled. Oracle's adapter runs
        /// SelectCommand and loads its rows into the DataSet.
        /// </summary>
        public int Fill(DataSet dataSet) { throw OracleException.NotOpen(); }
    }

    /// <summary>Rows of a cursor; the stand-in never gets one, as no command runs.</summary>
    public sealed class OracleDataReader : IDisposable
    {
        OracleDataReader() { }

        public bool Read() { return false; }
        public string GetString(int i) { throw new InvalidOperationException("No data exists for the row/column."); }
        public int GetInt32(int i) { throw new InvalidOperationException("No data exists for the row/column."); }
        public decimal GetDecimal(int i) { throw new InvalidOperationException("No data exists for the row/column."); }
        public object GetValue(int i) { throw new InvalidOperationException("No data exists for the row/column."); }
        public void Dispose() { }
    }
}
