/*
 * Opens an ODBC connection through the driver manager's connect dialog, reads a few descriptive
 * values about it, and closes it again before the constructor returns. The private constructor
 * calls init to allocate the environment and connection handles, driverConnect to connect and
 * capture the completed connection string, and odbcInfo five times to fill the name properties.
 * terminate then runs in a finally block, so the handles are released even when connecting throws.
 * Afterwards the instance keeps only those strings, and Dispose and the finalizer both call
 * terminate, which does nothing once the handles are zero.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RalveVio.Connection
{
#pragma warning disable 1591

	public class ODBCConnect : IDisposable
	{
		#region Static Members
		[DllImport("odbc32.dll")]
		public static extern short SQLDriverConnect(IntPtr hdbc, IntPtr hwnd, string szConnStrIn, short cbConnStrIn, StringBuilder szConnStrOut, short cbConnStrOutMax, out short pcbConnStrOut, UInt16 fDriverCompletion);

		[DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
		static extern short SQLError(IntPtr EnvironmentHandle, IntPtr ConnectionHandle, IntPtr StatementHandle, StringBuilder Sqlstate, out int NativeError, StringBuilder MessageText, short BufferLength, out short TextLength);

		[DllImport("odbc32.dll")]
		static extern short SQLAllocEnv(out IntPtr EnvironmentHandle);

		[DllImport("odbc32.dll")]
		static extern short SQLAllocConnect(IntPtr EnvironmentHandle, out IntPtr ConnectionHandle);

		[DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
		public static extern short SQLDisconnect(IntPtr ConnectionHandle);

		[DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
		static extern short SQLFreeConnect(IntPtr ConnectionHandle);

		[DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
		static extern short SQLFreeEnv(IntPtr EnvironmentHandle);

		[DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
		static extern short SQLGetInfo(IntPtr connHandle, OdbcInfo info, byte[] buffer, short buffLength, ref short remainingStrLen);

		/// <summary>
		/// Completion modes for SQLDriverConnect; the constructors use SQL_DRIVER_COMPLETE, which
		/// shows a dialog only when the given string is not enough to connect, so an empty string
		/// leads to the data source dialog.
		/// </summary>
		public const ushort SQL_DRIVER_NOPROMPT = 0;
		public const ushort SQL_DRIVER_COMPLETE = 1;
		public const ushort SQL_DRIVER_PROMPT = 2;
		public const ushort SQL_DRIVER_COMPLETE_REQUIRED = 3;

		/// <summary>
		/// ODBC return codes; isOK counts only SQL_SUCCESS and SQL_SUCCESS_WITH_INFO as success.
		/// </summary>
		public const short SQL_SUCCESS = 0;
		public const short SQL_SUCCESS_WITH_INFO = 1;
		public const short SQL_STILL_EXECUTING = 2;
		public const short SQL_NEED_DATA = 99;
		public const short SQL_NO_DATA = 100;
		public const short SQL_ERROR = -1;
		public const short SQL_INVALID_HANDLE = -2;

		/// <summary>
		/// Set by init and cleared by terminate, so a second init call reuses the handles already
		/// allocated.
		/// </summary>
		private bool isAllocated = false;
		#endregion

		public string ConnectionString { get; private set; }
		public string DsName { get; private set; }
		public string ServerName { get; private set; }
		public string DbName { get; private set; }
		public string UserName { get; private set; }
		public string DriverName { get; private set; }

		IntPtr connectionHandle = IntPtr.Zero;
		IntPtr environmentHandle = IntPtr.Zero;

		private ODBCConnect()
		{ }

		/// <summary>
		/// When useDefault is true the default connection string of NetClass.Engn.Prop is used; the
		/// owner window is MiHost.MainHWND while NetClass.Engn.Prop is not visible, otherwise its
		/// Handle.
		/// </summary>
		public ODBCConnect(bool useDefault)
			: this(useDefault, (NetClass.Engn.Prop.Visible  == false) ? MiHost.MainHWND : NetClass.Engn.Prop.Handle)
		{ }

		/// <summary>
		/// A new connection chosen in the driver dialog, which the window hWnd owns.
		/// </summary>
		public ODBCConnect(IntPtr hWnd)
			: this(false, hWnd)
		{ }

		private ODBCConnect(bool useDefault, IntPtr hWnd)
		{
			connectionHandle = IntPtr.Zero;
			environmentHandle = IntPtr.Zero;

			init();

			try
			{
				if (useDefault)
					ConnectionString = driverConnect(hWnd, NetClass.Engn.Prop.DefaultConnectionString, SQL_DRIVER_COMPLETE);
				else
					ConnectionString = driverConnect(hWnd, "", SQL_DRIVER_COMPLETE);

				// These run even after a cancelled dialog; any SQLGetInfo failure becomes an empty
				// string rather than an exception.
				DsName = odbcInfo(OdbcInfo.DataSourceName);
				ServerName = odbcInfo(OdbcInfo.ServerName);
				DbName = odbcInfo(OdbcInfo.DatabaseName);
				UserName = odbcInfo(OdbcInfo.UserName);
				DriverName = odbcInfo(OdbcInfo.DriverName);
			}

			finally
			{
				terminate();
			}
		}

		~ODBCConnect()
		{
			Dispose();
		}

		/// <summary>
		/// Returns the completed connection string from the driver, or an empty string when the
		/// user cancels (SQL_NO_DATA); any other failure throws ODBCException carrying the driver
		/// message.
		/// </summary>
		private string driverConnect(IntPtr hWnd, string connstr, UInt16 driverCompletion)
		{ 
			short            ret;
			string           sRet;
			string           sErrString;
			StringBuilder    sbConnOut = new StringBuilder (1024);
			string           wConstr;
			short            csbConnOut;

			wConstr = connstr;
			short            wInConnLen = (short) wConstr.Length;

			init();
			// The output buffer and its maximum length both stay at 1024 characters; a longer
			// completed string is truncated by the driver.
			ret = SQLDriverConnect(connectionHandle, hWnd, wConstr, wInConnLen, sbConnOut, 1024, out csbConnOut, driverCompletion);
			if (ret == SQL_NO_DATA)
				return "";

			if (isOK(ret))
				sRet = sbConnOut.ToString();
			else
			{
				sErrString = GetError(IntPtr.Zero);
				// For input "DSN=x" the message becomes the driver text, a newline, "connection
				// string:", a newline and "DSN=x"; an empty input adds nothing.
				sErrString = sErrString + (connstr == "" ? "" : string.Format("{0}connection string:{0}{1}", Environment.NewLine, connstr));
				throw new ODBCException(sErrString);
			}

			return sRet;
		}

		/// <summary>
		/// Info-type codes that SQLGetInfo takes for each value read here.
		/// </summary>
		private enum OdbcInfo : ushort
		{
			DataSourceName = 2,
			DriverName = 6,
			DriverVersion = 7,
			ServerName = 13,
			DatabaseName = 16,
			DbmsVersion = 18,
			UserName = 47
		}

		private string odbcInfo(OdbcInfo info)
		{
			string sRet;

			byte[] buffer = new byte[256];

			try
			{
				short  s = 0;
				// s receives the byte length of the answer, so only that many of the 256 bytes are
				// decoded with the system ANSI code page.
				short  ret = SQLGetInfo(connectionHandle, info, buffer, 256, ref s);
				if (isOK(ret))
					sRet = Encoding.Default.GetString(buffer, 0, s);
				else
					sRet = "";
			}
			catch { sRet = ""; }

			return sRet;
		}

		private static bool isOK(Int32 ret)
		{
			return ret == SQL_SUCCESS || ret == SQL_SUCCESS_WITH_INFO;
		}

		/// <summary>
		/// Returns only the message text from SQLError, up to 256 characters; the SQLSTATE and
		/// native code are read but dropped, and a failed SQLError yields an empty string.
		/// </summary>
		private string GetError(IntPtr stmt)
		{
			int NativeError;
			StringBuilder Sqlstate, Message;
			short TextLength;
			string sErrString = "";

			StringBuilder buffState = new StringBuilder(256);
			Sqlstate = buffState;

			StringBuilder buffMessage = new StringBuilder(256);
			Message = buffMessage;

			if (isOK(SQLError(environmentHandle, connectionHandle, stmt, Sqlstate, out NativeError, Message, (short) Message.Capacity, out TextLength)))
				sErrString = Message.ToString();

			return sErrString;
		}

		private void init()
		{
			// An allocation failure throws before isAllocated is set, leaving any handle already
			// allocated for terminate to free.
			if (!isAllocated)
			{
				if (!isOK(SQLAllocEnv(out environmentHandle)))
					throw new ODBCException("Failed to allocate environment handle.");

				if (!isOK(SQLAllocConnect(environmentHandle, out connectionHandle)))
					throw new ODBCException("Failed to allocate connection handle.");

				isAllocated = true;
			} 
		}

		/// <summary>
		/// Can be called repeatedly: each handle is released only when non-zero and is zeroed
		/// afterwards.
		/// </summary>
		private void terminate()
		{
			if (connectionHandle != IntPtr.Zero)
			{
				SQLDisconnect(connectionHandle);
				SQLFreeConnect(connectionHandle);
				connectionHandle = IntPtr.Zero;
			}

			if (environmentHandle != IntPtr.Zero)
			{
				SQLFreeEnv(environmentHandle);
				environmentHandle = IntPtr.Zero;
			}

			isAllocated = false;
		}

		public void Dispose()
		{
			terminate();
		}

		[Serializable()]
		internal class ODBCException : System.Exception
		{
			public ODBCException(string sError) : base(sError)
			{}
		}
	} 
#pragma warning restore 1591
}
