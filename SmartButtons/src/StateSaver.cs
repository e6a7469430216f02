/*
 * Stores buttons and the layout string in a SQLite file and uses a named mutex so that connection
 * setup, saving and loading in different processes do not overlap. The constructor connects at
 * once: it creates the schema for a new file or upgrades an old one by adding the IMG and PTRN
 * columns and a VERSION row. If the mutex is not obtained within a minute, _cn stays null;
 * SaveState and LoadState then retry the connection and return false if it is still missing.
 * SPControl uses each instance in a using block, and Dispose releases the connection and the mutex
 * handle.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.Common;
using System.Data.SQLite;

using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace SmartButtons
{
	class StateSaver : IDisposable
	{
		const string mutexName = "88FF496020A841739F2049762A4FDE92";
		System.Threading.Mutex _mx;

		System.Data.SQLite.SQLiteConnection _cn;

		string _dbName;

		StateSaver()
		{
			// The mutex is opened without ownership; each operation acquires it with WaitOne and
			// releases it in finally.
			_mx = new Mutex(false, mutexName);
		}

		public StateSaver(string dbName)
			: this()
		{
			_dbName = dbName;
			SetConnection();
		}

		/// <summary>
		/// The file check comes before Open because opening with FailIfMissing false creates an
		/// empty file, after which a new database could no longer be told apart.
		/// </summary>
		private void SetConnection()
		{
			if (_cn != null) return;

			SQLiteConnectionStringBuilder sb = new SQLiteConnectionStringBuilder();
			sb.DataSource = _dbName;
			sb.FailIfMissing = false;

			// On timeout _cn stays null, which callers treat as failure.
			if (!_mx.WaitOne(TimeSpan.FromMinutes(1.0)))
				return;

			try
			{
				bool bCreate = false;

				// check for the existance of the db
				if (!File.Exists(_dbName))
					bCreate = true;

				SQLiteConnection cn_new = new SQLiteConnection(sb.ConnectionString);

				cn_new.Open();

				if (bCreate)
					CreateDB(cn_new);
				else
					AlterDB(cn_new);

				// _cn is set only after the schema step succeeds, so an exception leaves the
				// instance unconnected and propagates after the mutex is released.
				_cn = cn_new;
			}
			finally
			{
				_mx.ReleaseMutex();
			}
		}

		/// <summary>
		/// Builds both tables at the current schema and records VERSION 1.1, which makes AlterDB
		/// skip the upgrade on later opens.
		/// </summary>
		public void CreateDB(SQLiteConnection cn)
		{
			//create the table(s)
			SQLiteCommand cm = cn.CreateCommand();
			cm.CommandText = @"
                        CREATE TABLE SmartButtons(
                            ID TEXT PRIMARY KEY,
                            BTN_TEXT TEXT NOT NULL,
                            CLASS_NAME TEXT NOT NULL,
                            METHOD_NAME TEXT NOT NULL,
                            CODE_TEXT TEXT NOT NULL,
                            CODE_COMPILE BLOB,
                            IMG BLOB,
                            PTRN INTEGER
                        )";
			cm.ExecuteNonQuery();

			cm = cn.CreateCommand();
			cm.CommandText = @"
                        CREATE TABLE PROPS(
                            ID TEXT PRIMARY KEY,
                            PROP TEXT NOT NULL
                        )";
			cm.ExecuteNonQuery();
			cm = cn.CreateCommand();
			cm.CommandText = @"
                        INSERT INTO PROPS(ID, PROP) VALUES('VERSION', '1.1')";
			cm.ExecuteNonQuery();
		}

		/// <summary>
		/// A file without a VERSION row is treated as the old schema. Any error, including a
		/// missing PROPS table, asks whether to recreate an empty database, and the answer No
		/// rethrows the error.
		/// </summary>
		private void AlterDB(SQLiteConnection cn)
		{
			try
			{
				bool bUpdate = false;
				SQLiteCommand cm = cn.CreateCommand();
				cm.CommandText = "SELECT PROP FROM PROPS WHERE ID='VERSION'";
				using (SQLiteDataReader r = cm.ExecuteReader())
				{
					if (!r.Read())
					{
						bUpdate = true;
					}
				}

				if (bUpdate)
				{
					cm = cn.CreateCommand();
					cm.CommandText = "ALTER TABLE SmartButtons ADD IMG BLOB";
					cm.ExecuteNonQuery();
					cm = cn.CreateCommand();
					cm.CommandText = "ALTER TABLE SmartButtons ADD PTRN INTEGER";
					cm.ExecuteNonQuery();
					cm = cn.CreateCommand();
					cm.CommandText = @"
                        INSERT INTO PROPS(ID, PROP) VALUES('VERSION', '1.1')";
					cm.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				if (
					XtraMessageBox.Show(
						RalveVio.MiHost.MainHandle
						, "Создать пустую БД?\n\nПроизошла ошибка при переходе на новую версию файла БД:\n" + (ex.InnerException ?? ex).Message
						, Properties.Resources.PluginName
						, MessageBoxButtons.YesNo
						, MessageBoxIcon.Error
						)
					==
					DialogResult.Yes
				)
				{
					// The connection is closed before the file is deleted and reopened on a new
					// file, so SetConnection keeps it as _cn.
					cn.Close();
					File.Delete(_dbName);
					cn.Open();

					CreateDB(cn);
				}
				else
					throw;
			}
		}

		/// <summary>
		/// A non-null cis replaces all button rows, and a non-null sLayout replaces the LAYOUT row;
		/// a blank layout only deletes that row and null leaves it untouched.
		/// </summary>
		public bool SaveState(CodeInfo[] cis, string sLayout)
		{
			if (_cn == null)
				SetConnection();

			if (_cn == null)
				return false;

			if (!_mx.WaitOne(TimeSpan.FromMinutes(1.0)))
				return false;

			try
			{
				if (cis != null)
				{
					SQLiteCommand cmd;
					cmd = _cn.CreateCommand();
					cmd.CommandText = "DELETE FROM SmartButtons";
					cmd.ExecuteNonQuery();

					foreach (CodeInfo s in cis)
					{
						cmd = _cn.CreateCommand();
						cmd.CommandText = @"INSERT INTO SmartButtons (ID, BTN_TEXT, CLASS_NAME, METHOD_NAME, CODE_TEXT, CODE_COMPILE, IMG, PTRN)
                                                          VALUES (@ID,@BTN_TEXT,@CLASS_NAME,@METHOD_NAME,@CODE_TEXT,@CODE_COMPILE, @IMG, @PTRN)";
						// ButtonName fills the ID primary key, so button names must be unique
						// within cis.
						cmd.Parameters.Add("@ID", DbType.String).Value =
							s.ButtonName;
						cmd.Parameters.Add("@BTN_TEXT", DbType.String).Value =
							s.ButtonText;
						cmd.Parameters.Add("@CLASS_NAME", DbType.String).Value =
							s.ClassName;
						cmd.Parameters.Add("@METHOD_NAME", DbType.String).Value =
							s.MethodName;
						cmd.Parameters.Add("@CODE_TEXT", DbType.String).Value =
							s.Code;
						// Null byte arrays are stored as SQL NULL; otherwise the parameter size is
						// the array length.
						if (s.Assembly == null)
							cmd.Parameters.Add("@CODE_COMPILE", DbType.Binary).Value =
					DBNull.Value;
						else
							cmd.Parameters.Add("@CODE_COMPILE", DbType.Binary, s.Assembly.Count()).Value =
								s.Assembly;
						if (s.ImageBuffer == null)
							cmd.Parameters.Add("@IMG", DbType.Binary).Value =
								DBNull.Value;
						else
							cmd.Parameters.Add("@IMG", DbType.Binary, s.ImageBuffer.Count()).Value =
								s.ImageBuffer;
						cmd.Parameters.Add("@PTRN", DbType.Int32).Value =
							s.BtnPattern;
						cmd.ExecuteNonQuery();
					}
				}
				if (sLayout != null)
				{
					{
						SQLiteCommand cmd;
						cmd = _cn.CreateCommand();
						cmd.CommandText = @"DELETE FROM PROPS WHERE ID = 'LAYOUT'";
						cmd.ExecuteNonQuery();
						if (sLayout.Trim() != "")
						{
							cmd = _cn.CreateCommand();
							cmd.CommandText = @"INSERT INTO PROPS (ID, PROP) VALUES('LAYOUT', @PROP)";
							cmd.Parameters.Add("@PROP", DbType.String).Value =
								sLayout;
							cmd.ExecuteNonQuery();
						}

					}
				}
			}
			finally
			{
				_mx.ReleaseMutex();
			}
			return true;

		}

		/// <summary>
		/// Both outputs are null when it returns false; on success cis may be empty, and sLayout is
		/// null if there is no LAYOUT row.
		/// </summary>
		public bool LoadState(out CodeInfo[] cis, out string sLayout)
		{
			if (_cn == null)
				SetConnection();

			cis = null;
			sLayout = null;

			if (_cn == null)
				return false;

			List<CodeInfo> lci = new List<CodeInfo>();

			if (!_mx.WaitOne(TimeSpan.FromMinutes(1.0)))
				return false;

			try
			{
				SQLiteCommand cmd;
				cmd = _cn.CreateCommand();
				cmd.CommandText = "SELECT PROP FROM PROPS WHERE ID = 'LAYOUT'";
				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					if (r.Read())
					{
						sLayout = r[0].ToString();
					}
				}

				cmd = _cn.CreateCommand();
				cmd.CommandText = "SELECT ID, BTN_TEXT, CLASS_NAME, METHOD_NAME, CODE_TEXT, CODE_COMPILE, IMG, PTRN FROM SmartButtons";
				using (SQLiteDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						byte[] buf = null;
						if (r[5] != DBNull.Value)
							buf = (byte[])r[5];
						Image img = null;
						if (r[6] != DBNull.Value)
						{
							byte[] buf_img = (byte[])r[6];
							// An image blob that cannot be decoded gives a button without an image
							// rather than failing the whole load.
							try
							{
								using (MemoryStream ms = new MemoryStream(buf_img))
								{
									img = Image.FromStream(ms);
								}
							}
							catch (Exception)
							{ }
						}
						lci.Add(new CodeInfo(
							r[0].ToString(),
							r[1].ToString(),
							r[2].ToString(),
							r[3].ToString(),
							r[4].ToString(),
							buf,
							img,
							(CodeInfo.ButtonPattern)(r.IsDBNull(7) ? 0 : r.GetInt32(7))
						));
					}
				}
			}
			finally
			{
				_mx.ReleaseMutex();
			}
			cis = lci.ToArray();
			return true;

		}

		/// <summary>
		/// Both fields are set to null, so a second call does nothing.
		/// </summary>
		public void Dispose()
		{
			if (_cn != null)
			{
				_cn.Dispose();
				_cn = null;
			}
			if (_mx != null)
			{
				_mx.Dispose();
				_mx = null;
			}
		}
	}
}
