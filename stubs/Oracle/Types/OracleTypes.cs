// Stand-in for Oracle.ManagedDataAccess.Types OracleBlob and OracleDecimal (Oracle's managed client is not
// served for .NET Framework here): a blob is a temporary in-memory stream of bytes, a decimal a nullable number.
using System;
using System.IO;
using Oracle.ManagedDataAccess.Client;

namespace Oracle.ManagedDataAccess.Types
{
    public sealed class OracleBlob : MemoryStream
    {
        public OracleBlob(OracleConnection connection) { Connection = connection; }

        public OracleConnection Connection { get; }
        public bool IsNull { get { return false; } }
        public byte[] Value { get { return ToArray(); } }
    }

    public struct OracleDecimal
    {
        readonly decimal? value;

        public OracleDecimal(decimal value) { this.value = value; }

        public bool IsNull { get { return value == null; } }

        public int ToInt32()
        {
            if (value == null)
                throw new InvalidOperationException("Value is null");
            return (int)value.Value;
        }
    }
}
