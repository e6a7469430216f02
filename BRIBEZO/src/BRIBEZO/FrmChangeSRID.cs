using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Threading.Tasks;

namespace BRIBEZO
{
	public partial class FrmChangeSRID : DevExpress.XtraEditors.XtraForm
	{

		public FrmChangeSRID()
		{
			InitializeComponent();

			this.be_fName.ButtonClick += (s, e) =>
			{
				try
				{
					if(ofd.ShowDialog(this) == DialogResult.OK)
					{
						be_fName.Text = ofd.FileName;
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show(this, "Произошла ошибка:" + Environment.NewLine + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			};

			this.be_Prj.ButtonClick += (s, e) =>
			{
				try
				{
					string sRet = RalveVio.MiHost.MB.EvalCommandS("ChooseProjection$(\"\", 1)");
					// An empty result leaves the previously chosen projection in place.
					if (!string.IsNullOrWhiteSpace(sRet))
					{
						be_Prj.Text = sRet;
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show(this, "Произошла ошибка:" + Environment.NewLine + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			};

			this.be_fName.TextChanged += OnTextChanged;
			this.be_Prj.TextChanged += OnTextChanged;

			this.btn_Apply.Click += btn_Apply_Click;
		}

		/// <summary>
		/// Обработка события изменения значений в элементах управления.
		/// </summary>
		/// <param name="sender">Элемент управляе, который спровоцировал выполнение этого метода.</param>
		/// <param name="e">Параметры события "OnTextChange".</param>
		private void OnTextChanged(object sender, EventArgs e)
		{
			// Apply is available only when both a database file and a coordinate system have been
			// chosen.
			this.btn_Apply.Enabled = !string.IsNullOrWhiteSpace(be_fName.Text) && !string.IsNullOrWhiteSpace(be_Prj.Text);
		}

		/// <summary>
		/// Обработка события нажания на кнопку "Сменить СК".
		/// </summary>
		/// <param name="sender">Элемент управляе, который спровоцировал выполнение этого метода.</param>
		/// <param name="e">Параметры события "Нажатие на кнопку".</param>
		private async void btn_Apply_Click(object sender, EventArgs e)
		{
			try
			{
				this.be_fName.Enabled = this.be_Prj.Enabled = false;
				this.lbl_Help.Visible = false;
				this.progress.Visible = true;

				/* Подключаемся к БД SQLite, создаем временную таблицу,
				 * благодаря которой MapInfo определит SRID базы данных, 
				 * получаем SRID и Систему Координат,
				 * удаляем временную таблицу из БД */
				SQLiteConnectionStringBuilder cnObj = new SQLiteConnectionStringBuilder();
				cnObj.DataSource = this.be_fName.Text;
				// FailIfMissing stops a mistyped path from silently creating a new empty database.
				cnObj.FailIfMissing = true;
				cnObj.ReadOnly = false; // На будущее
				using (SQLiteConnection cn = new SQLiteConnection(cnObj.ConnectionString))
				{
					cn.Open();

					/* Отключаем индикаторы выполнения для выполнения скриптов,
					 * которые требыют более длительного выполнения */
					RalveVio.MiHost.MB.EvalCommand("Set ProgressBars Off");

					try
					{
						//Подключаемся к БД через MapInfo для получения SRID
						int cn_id = RalveVio.MiHost.MB.EvalCommandI(string.Format("Server_Connect(\"FDO\", \"File={0};PROVIDER=OSGeo.SQLite;UseFdoMetadata=TRUE\")", be_fName.Text));
						Tuple<int, string> srid;
						try
						{
							// The SRID lookup runs on a worker thread so the marquee progress bar
							// keeps animating while the temporary map table is built and read.
							srid = await Task.Factory.StartNew<Tuple<int, string>>(() =>
							{
								return this.GetSridParameters(cn_id, cn, this.be_Prj.Text);
							});
						}
						finally
						{
							// The MapInfo connection is closed in a finally block so it is
							// released even when the SRID lookup throws. Errors from the
							// disconnect are swallowed so they do not replace the original
							// exception.
							try
							{
								//Отключаемся от БД через MapInfo
								RalveVio.MiHost.MB.EvalCommand(string.Format("Server {0} Disconnect", cn_id));
							}
							catch { }
						}
						// Выполняем смену СК в базе SQLite
						await Task.Factory.StartNew(() => this.ChangeSridAsync(cn, srid.Item1, srid.Item2));
					}
					finally
					{
						// Включаем индикаторы выполнения для корректного отображения UI MapInfo
						try
						{
							RalveVio.MiHost.MB.EvalCommand("Set ProgressBars On");
						}
						catch { }
					}
				}
				// The dialog closes with OK only after the whole change has finished. On any error
				// it stays open and shows the message instead.
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Произошла ошибка:" + Environment.NewLine + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// Inputs are re-enabled on both success and failure.
				be_fName.Enabled = be_Prj.Enabled = true;
                progress.Visible = false;
			}
		}

		/// <summary>
		/// Метод вычисляет Идентификатор и Систему координат для БД SQLite с помощью временной таблицы.
		/// </summary>
		/// <param name="cn_id">Идентификационный номер подключения к БД SQLite через MapInfo.</param>
		/// <param name="cn"><see cref="SQLiteConnection"/> подключение к БД SQLite.</param>
		/// <param name="prj">Новая Система Координат для БД SQLite.</param>
		private Tuple<int, string> GetSridParameters(int cn_id, SQLiteConnection cn, string prj)
		{
			try
			{
				// Создание таблицы, благодаря которой MapInfo вычислит обновлённый идентификатор
				//   и карты в БД будут отображаться с правильным положением
				RalveVio.MiHost.MB.EvalCommand(string.Format("Server {0} Create Table tmp_change_srid (tmp integer) KeyColumn mi_prinx ObjectColumn geoloc StyleColumn mi_style {1}", cn_id, prj));
				// The map must be created after the table, because reading COORDINATESYSTEM and
				// srid below depends on the catalog rows this step writes.
				RalveVio.MiHost.MB.EvalCommand(string.Format("Server {0} Create Map For \"tmp_change_srid\" Type FDO \"geoloc\" {1}", cn_id, prj));

				SQLiteCommand cmd;

				// Получение системы кординат из таблицы MAPINFO_MAPCATALOG
				cmd = cn.CreateCommand();
				cmd.CommandText = "SELECT COORDINATESYSTEM FROM MAPINFO_MAPCATALOG WHERE TABLENAME LIKE 'tmp_change_srid'";
				// This is null when the catalog has no matching row; the update step then writes
				// an empty string instead.
				string sCoordSys = cmd.ExecuteScalar() as string;

				// Получение идентификатора из таблицы geometry_columns
				cmd = cn.CreateCommand();
				cmd.CommandText = "SELECT srid FROM geometry_columns WHERE f_table_name LIKE 'tmp_change_srid'";
				// If geometry_columns has no row for the table, ExecuteScalar returns null and
				// Convert.ToInt32 turns it into 0, so 0 would be written as the SRID.
				int sridNum = Convert.ToInt32(cmd.ExecuteScalar());
				return Tuple.Create<int, string>(sridNum, sCoordSys);
			}
			finally
			{
                // Each cleanup step has its own try block, so one failing step does not skip the
                // rest. Together they remove the temporary table and its rows in
                // MAPINFO_MAPCATALOG, fdo_columns and geometry_columns. They run whether the
                // lookup succeeded or not.
                try
                {
                    // Удаление тестовых данных
                    SQLiteCommand cmd = cn.CreateCommand();
                    cmd.CommandText = "DROP TABLE tmp_change_srid";
                    cmd.ExecuteNonQuery();
                }
                catch { }
                try
                {
                    SQLiteCommand cmd = cn.CreateCommand();
                    cmd.CommandText = "DELETE FROM MAPINFO_MAPCATALOG WHERE TABLENAME LIKE 'tmp_change_srid'";
                    cmd.ExecuteNonQuery();
                }
                catch { }
                try
                {
                    SQLiteCommand cmd = cn.CreateCommand();
                    cmd.CommandText = "DELETE FROM fdo_columns WHERE f_table_name LIKE 'tmp_change_srid'";
                    cmd.ExecuteNonQuery();
                }
                catch { }
                try
                {
                    SQLiteCommand cmd = cn.CreateCommand();
                    cmd.CommandText = "DELETE FROM geometry_columns WHERE f_table_name LIKE 'tmp_change_srid'";
                    cmd.ExecuteNonQuery();
                }
                catch { }
            }
		}

		/// <summary>
		/// Метод изменяет Систему координат и Идентификатор в таблицах БД SQLite на указанные параметры.
		/// </summary>
		/// <param name="cn"><see cref="SQLiteConnection"/> подключение к БД SQLite.</param>
		/// <param name="srid">Идентификатор для Базы данных SQLite.</param>
		/// <param name="prj">Система координат для Базы данных SQLite.</param>
		private void ChangeSridAsync(SQLiteConnection cn, int srid, string prj)
		{
			SQLiteCommand cmd = cn.CreateCommand();
			List<string> sTables;
			cmd.CommandText = "SELECT TABLENAME FROM MAPINFO_MAPCATALOG";
			using (SQLiteDataReader reader = cmd.ExecuteReader())
			{
				// The table list is read into memory so the reader is closed before the
				// transaction opens. Names starting with "stl_" in any letter case are skipped.
				sTables = reader.Cast<System.Data.IDataRecord>().Select(r => r.GetString(0)).Where(n => !n.StartsWith("stl_", StringComparison.OrdinalIgnoreCase)).ToList();
			}
			// All tables are updated in one transaction, so either every catalogued table gets the
			// new coordinate system and SRID or none does.
			using (var transaction = cn.BeginTransaction())
			{
				foreach (string tableName in sTables)
				{
					cmd = cn.CreateCommand();
					// LIKE compares case-insensitively for ASCII, and "_" in a table name matches
					// any single character.
					cmd.CommandText = "UPDATE MAPINFO_MAPCATALOG SET COORDINATESYSTEM = @prj WHERE TABLENAME like @table";
					cmd.Parameters.AddWithValue("@prj", prj ?? string.Empty);
					cmd.Parameters.AddWithValue("@table", tableName);
					cmd.ExecuteNonQuery();
					cmd = cn.CreateCommand();
					cmd.CommandText = "UPDATE geometry_columns SET srid = @srid WHERE f_table_name like @table";
					cmd.Parameters.AddWithValue("@srid", srid);
					cmd.Parameters.AddWithValue("@table", tableName);
					cmd.ExecuteNonQuery();
				}
				transaction.Commit();
			}
		}
	}
}
