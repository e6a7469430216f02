/*
 * Wraps one concrete ADO.NET connection, ODBC, Oracle or SQLite, behind a single DbConnection.
 * Every override forwards to the inner provider; value-returning members fall back to empty
 * strings, zero or Closed when no provider is set, while operations that need a connection throw
 * InvalidOperationException. State changes of the inner connection are re-raised with this wrapper
 * as sender. The Provider setter closes and unhooks the old connection before hooking the new one.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.Common;
using System.Data.SQLite;
using Oracle.ManagedDataAccess.Client;
using System.Transactions;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Res = SmartPanelsRes.Properties.Resources;

namespace RalveVio
{
	public class DBConnectionNet : DbConnection
	{
		#region Public Members
		public enum DBProviderType
		{
			None = 0,
			Odbc = 1,
			Oracle = 2,
			SQLite = 3
		}

		/// <summary>
		/// Inner connection; null until Provider is set internally.
		/// </summary>
		private DbConnection provider;
		public DbConnection Provider 
		{ 
			get { return provider; }
			internal set 
			{
				// Closing first lets the old connection report Closed to subscribers before it is
				// unhooked; the new value must be non-null because it is subscribed at once, and
				// subscribers then get a change from Closed to its current state.
				Close();
				if (provider != null)
					provider.StateChange -= new StateChangeEventHandler(Connection_StateChange);
				provider = value;
				provider.StateChange += new StateChangeEventHandler(Connection_StateChange);
				OnStateChange(new System.Data.StateChangeEventArgs(ConnectionState.Closed, provider.State));
			}
		}

		public DBProviderType ProviderType
		{
			get 
			{
				// Both a missing provider and any other DbConnection type give None.
				if (provider == null) return DBProviderType.None;
				if (provider is OracleConnection)
					return DBProviderType.Oracle;
				if (provider is OdbcConnection)
					return DBProviderType.Odbc;
				if (provider is SQLiteConnection)
					return DBProviderType.SQLite;
				return DBProviderType.None;
			}
		}
		#endregion

		internal DBConnectionNet() 
		{ }

		private void Connection_StateChange(object sender, StateChangeEventArgs e)
		{
			// Re-raises through OnStateChange so the sender becomes this wrapper rather than the
			// inner connection.
			OnStateChange(e);
		}

		#region DBConnection overrides
		public override event StateChangeEventHandler StateChange;

		[Category("Data")]
		public override string ConnectionString 
		{
			get
			{ 
				if (provider == null)
					return "";
				else 
					return provider.ConnectionString;
			}
			// Assignments are ignored while no provider is set, so the string is lost rather than
			// kept for later.
			set 
			{ 
				if (provider != null)
					provider.ConnectionString = value;
			}
		}

		[Browsable(false), DefaultValue(15)]
		public override int ConnectionTimeout
		{
			get 
			{ 
				if (provider == null)
					return 0;
				else 
					return provider.ConnectionTimeout;
			}
		}

		[Category("Data")]
		public override string Database
		{
			get 
			{ 
				if (provider == null)
					return "";
				else 
					return provider.Database;
			}
		}

		public override string DataSource
		{
			get 
			{ 
				if (provider == null)
					return "";
				else 
					return provider.DataSource;
			}
		}

		[Browsable(false)]
		public override string ServerVersion
		{
			get 
			{ 
				if (provider == null)
					return "";
				else 
					return provider.ServerVersion;
			}
		}

		[Browsable(false)]
		public override ConnectionState State
		{
			get 
			{ 
				if (provider == null)
					return ConnectionState.Closed;
				else 
					return provider.State;
			}
		}

		protected override DbTransaction BeginDbTransaction(System.Data.IsolationLevel isolationLevel)
		{
			if (provider == null) throw new InvalidOperationException(Res.ErrorDBConnectionClosed);
			return provider.BeginTransaction(isolationLevel);
		}

		public override void ChangeDatabase(string databaseName)
		{
			if (provider == null) throw new InvalidOperationException(Res.ErrorDBConnectionClosed);
			provider.ChangeDatabase(databaseName);
		}

		/// <summary>
		/// Close and Open do nothing without a provider, unlike the members that throw.
		/// </summary>
		public override void Close()
		{
			if (provider == null)
				return;
			provider.Close();
		}

		protected override DbCommand CreateDbCommand()
		{
			if (provider == null) throw new InvalidOperationException(Res.ErrorDBConnectionClosed);
			return provider.CreateCommand();
		}

		/// <summary>
		/// The command comes from the inner provider, so its Connection is that provider, not this
		/// wrapper.
		/// </summary>
		[SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
		public DbCommand CreateCommand(string cmdText)
		{
			if (provider == null) throw new InvalidOperationException(Res.ErrorDBConnectionClosed);
			DbCommand res = provider.CreateCommand();
			res.CommandText = cmdText;
			return res;
		}

		public override void EnlistTransaction(Transaction transaction)
		{
			if (provider == null) throw new InvalidOperationException(Res.ErrorDBConnectionClosed);
			provider.EnlistTransaction(transaction);
		}

		public override DataTable GetSchema()
		{
			if (provider == null) throw new InvalidOperationException(Res.ErrorDBConnectionClosed);
			return provider.GetSchema();
		}

		public override DataTable GetSchema(string collectionName)
		{
			if (provider == null) throw new InvalidOperationException(Res.ErrorDBConnectionClosed);
			return provider.GetSchema(collectionName);
		}

		public override DataTable GetSchema(string collectionName, string[] restrictionValues)
		{
			if (provider == null) throw new InvalidOperationException(Res.ErrorDBConnectionClosed);
			return provider.GetSchema(collectionName, restrictionValues);
		}

		public override void Open()
		{
			if (provider == null)
				return;
			provider.Open();
		}

		protected override void OnStateChange(StateChangeEventArgs stateChange)
		{
			// Raised to this wrapper's subscribers only; nothing happens when none are attached.
			if (StateChange != null)
				StateChange(this, stateChange);
		}

		protected override void Dispose(bool disposing)
		{
			// The wrapper owns the inner connection and disposes it along with itself.
			if (disposing && provider != null)
				provider.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Unlike Open(), throws when no provider is set; the string goes through the
		/// ConnectionString setter, replacing the provider's string before it opens.
		/// </summary>
		public void Open(string ConnectionString)
		{
			if (provider == null)
				throw new InvalidOperationException(Res.ErrorDBProviderNotSpecified);
			this.ConnectionString = ConnectionString;
			provider.Open();
		}
	}
}
