/*
 * Main window for choosing an installed application found through its COM ProgID, then choosing a
 * named profile, and overwriting that installation's pattern file, bitmap resources and symbol
 * folder with the profile's stored data. When the form is shown it loads the profile and backup
 * tables from two SQLite files into the DS_MI dataset. It then creates each matching COM object to
 * fill the installation list. The first time a profile is applied to a resource path, that
 * installation's current data is saved to the backup table, and a restore entry can later write it
 * back. Disk and COM work runs on thread-pool tasks, and dataset and control updates run on the UI
 * thread after each await.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.Win32;

namespace MiProfiles
{
    public class FrmMain : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        public enum MiVersions
        {
            Pro,
            Runtime,
            Viewer
        }

        /// <summary>
        /// Takes the 3 or 4 trailing digits of a ProgID as its version. For example, a key ending
        /// ".1150" yields "1150", which is parsed to 1150 and used both for the title and for
        /// choosing the resource DLL.
        /// </summary>
        static readonly Regex rx_ver = new Regex(@"\d{3,4}$", RegexOptions.Compiled);
        SQLiteDataAdapter da_profiles;
        SQLiteDataAdapter da_backup;
        /// <summary>
        /// Fixed culture so version titles always use a dot as the decimal separator, whatever the
        /// user's locale.
        /// </summary>
        CultureInfo cu_en = CultureInfo.GetCultureInfo("en-us");
        /// <summary>
        /// Both sentinel items begin with two spaces. The EditValueChanged handler relies on that
        /// leading space to tell them apart from real profile names.
        /// </summary>
        const string createNewString = "  создать ...";
        const string restoreString = "  Исходное состояние";

        private System.ComponentModel.IContainer components;
        private DS_MI dS_MI;
        private System.Windows.Forms.BindingSource mISBindingSource;
        private DevExpress.XtraEditors.GridLookUpEdit cmb_MI;
        private DevExpress.XtraGrid.Views.Grid.GridView gridLookUpEdit1View;
        private DevExpress.XtraGrid.Columns.GridColumn colValid;
        private DevExpress.XtraGrid.Columns.GridColumn colMI;
        private DevExpress.XtraGrid.Columns.GridColumn colPen;
        private DevExpress.XtraGrid.Columns.GridColumn colSym;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox ri_valid;
        private DevExpress.XtraEditors.MarqueeProgressBarControl progress;
        private DevExpress.XtraGrid.Columns.GridColumn colPath;
        private DevExpress.XtraEditors.ComboBoxEdit cmb_Profile;
        private DevExpress.XtraGrid.Columns.GridColumn colTitle;
        private DevExpress.XtraEditors.PanelControl pnl;
        private DevExpress.XtraEditors.PanelControl pnlBtns;
        private DevExpress.XtraEditors.SimpleButton btn_Apply;
        private DevExpress.Utils.DefaultToolTipController tt_controller;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;

        public FrmMain()
        {
            InitializeComponent();

            // Changing the installation rebuilds the profile list, because whether the restore
            // entry appears depends on the selected row's backup.
            cmb_MI.EditValueChanged += (s, e) =>
            {
                try
                {
                    FillCmbProfile();
                    UpdateButtonState();
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };

            cmb_MI.QueryPopUp += (s, e) =>
            {
                try
                {
                    var edit = (DevExpress.XtraEditors.GridLookUpEdit)s;
                    var rp = edit.Properties;
                    // Makes the lookup popup match the editor's width, 4 pixels narrower, while
                    // keeping its current height.
                    rp.PopupFormSize = new Size(edit.Width - 4, rp.PopupFormSize.Height);
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };

            cmb_Profile.EditValueChanging += (s, e) =>
            {
                try
                {
                    // The "create" sentinel is never allowed to become the value. Picking it opens
                    // the profile dialog instead, and the change is cancelled below.
                    if ((e.NewValue as string) == createNewString)
                    {
                        var title = UpdateProfiles(null);
                        if (title != null)
                        {
                            // Insert title
                            cmb_Profile.Properties.Items.Insert(cmb_Profile.Properties.Items.Count - 1, title);
                            // Select it
                            cmb_Profile.SelectedIndex = cmb_Profile.Properties.Items.Count - 2;
                        }
                        e.Cancel = true;
                    }
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };

            cmb_Profile.ButtonClick += (s, e) =>
            {
                try
                {
                    // Only the Close-kind button, the second button set up in InitializeComponent,
                    // opens the selected profile for editing or deletion.
                    if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Close)
                    {
                        var title = UpdateProfiles(cmb_Profile.SelectedItem as string);
                        if (title != null)
                        {
                            // Remove title
                            var idx = cmb_Profile.SelectedIndex;
                            cmb_Profile.Properties.Items.RemoveAt(idx);
                            // Insert
                            cmb_Profile.Properties.Items.Insert(idx, title);
                            // Select it
                            cmb_Profile.SelectedIndex = idx;
                        }
                    }
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };

            cmb_Profile.EditValueChanged += (s, e) =>
            {
                try
                {
                    // Sentinel items start with a space, so the edit button is hidden for them.
                    // The length check guarantees that index 0 exists.
                    if (cmb_Profile.Text.Length > 1 && cmb_Profile.Text[0] == ' ')
                    {
                        cmb_Profile.Properties.Buttons[1].Visible = false;
                    }
                    else
                    {
                        cmb_Profile.Properties.Buttons[1].Visible = true;
                    }
                    UpdateButtonState();
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };

            btn_Apply.Click += Btn_Apply_Click;

            tt_controller.DefaultController.GetActiveObjectInfo += (s, e) =>
            {
                try
                {
                    // Tooltips apply only to the grid inside the lookup popup, not to other
                    // controls under the shared controller.
                    if (!(e.SelectedControl is DevExpress.XtraGrid.GridControl))
                        return;

                    var info = gridLookUpEdit1View.CalcHitInfo(e.ControlMousePosition);
                    if (info.InRowCell)
                    {
                        var row = (gridLookUpEdit1View.GetDataRow(info.RowHandle) as DS_MI.MISRow);
                        // Only invalid rows get a tooltip, and it shows the Pen text of the row
                        // under the mouse.
                        if (row != null && !row.Valid && !String.IsNullOrWhiteSpace(row.Pen))
                            e.Info = new DevExpress.Utils.ToolTipControlInfo(info.RowHandle, row.Pen);
                    }
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
        }

        /// <summary>
        /// Doubles single quotes so a name or path can sit inside a quoted DataTable.Select
        /// expression. For example, O'Neil becomes O''Neil. A null value stays null.
        /// </summary>
        static string FilterValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Applies the selected profile or restores the backup. Checks run in order: the row is
        /// valid, the resource file has bitmaps, and the folder is writable. Only then are controls
        /// disabled and files overwritten.
        /// </summary>
        private async void Btn_Apply_Click(object sender, EventArgs e)
        {
            bool backupAdded = false;
            try
            {
                if (cmb_MI.GetSelectedDataRow() is DataRowView drv && drv.Row is DS_MI.MISRow mis)
                {
                    if (!mis.Valid)
                        throw new Exception("Ресурсы не найдены");

                    // Пытаемся загрузить ресурсы
                    var bmps = ResUpdater.LoadBitmapResources(mis.Path, true);
                    if(bmps.Count == 0)
                        throw new Exception("Ресурсы не найдены в файле MapInfo");

                    // Проверяем возможность записи в папку с MapInfo
                    if(ResUpdater.CheckWriteAbility(mis.Path, this, Text) == false)
                        return;

                    // update progress, disable controls
                    progress.Text = $"Обновление ресурсов {mis.Title}";
                    DoEnabled(false);

                    // поиск ресурсов в резервной копии
                    var arr = dS_MI.MIBACKUP.Select($"MIFPPATH = '{FilterValue(mis.Path)}'");
                    DS_MI.MIBACKUPRow backuprow = null;
                    if (arr.Length > 0)
                        backuprow = arr[0] as DS_MI.MIBACKUPRow;
                    
                    // запись ресурсов по умолчанию из резервной копии
                    if (cmb_Profile.Text == restoreString)
                    {
                        if (backuprow == null)
                            throw new Exception("Профиль не найден");

                        await SetMiData(
                            backuprow.PENPATH, backuprow.PEN,
                            backuprow.MIFPPATH, backuprow.MIFP,
                            backuprow.ICONSPATH, backuprow.ICONS
                            );
                    }
                    else
                    {
                        // Если в резервной копии нет записи, то делаем резервную копию
                        // Одна запись для профиля MapInfo на все последующие смены профиля
                        if (backuprow == null)
                        {
                            // The backup is committed to its database before any file is
                            // overwritten. This way the original data is kept even if the profile
                            // write below fails.
                            await BackupMiData(mis.Pen, mis.Path, mis.Sym);
                            // commit to db
                            da_backup.Update(dS_MI.MIBACKUP);
                            backupAdded = true;
                        }

                        // поиск данных профиля
                        arr = dS_MI.MIPROFILES.Select($"NAM = '{FilterValue(cmb_Profile.Text)}'");
                        if (arr.Length == 0)
                            throw new Exception("Профиль не найден");
                        var profrow = arr[0] as DS_MI.MIPROFILESRow;
                        if (profrow == null)
                            throw new Exception("Профиль не найден");

                        // Profile blobs are written to the selected installation's own paths.
                        await SetMiData(
                            mis.Pen, profrow.PEN,
                            mis.Path, profrow.MIFP,
                            mis.Sym, profrow.ICONS
                            );
                    }

                    // update progress and enable controls
                    DoEnabled(true);
                }
            }
            catch(Exception ex)
            {
                // Re-enables the UI on any failure. Without this, the panel would stay disabled
                // and the progress bar visible.
                DoEnabled(true);
                XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // A new backup row means the restore entry must now appear, so the profile list is
            // rebuilt. This also happens when the later profile step failed.
            if (backupAdded)
            {
                try
                {
                    FillCmbProfile();
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }


        /// <summary>
        /// Snapshots the pattern file bytes, the bitmap resources serialized with
        /// DataContractSerializer, and the symbol folder data. The file reads happen on a worker
        /// task. The dataset row is added after the await, back on the UI thread. The caller must
        /// commit it.
        /// </summary>
        private async Task<int> BackupMiData(string penpath, string mifppath, string iconspath)
        {
            byte[] Pen = null, Mifp = null, Icons = null;
            var t = new Task<int>(() =>
            {
                // default pattern file
                Pen = File.ReadAllBytes(penpath);
                // resource file
                var bmps = ResUpdater.LoadBitmapResources(mifppath, true);
                // Serializes with the runtime type of the loaded list. SetMiData reads it back as
                // BindingList<ResUpdater.BmpResData>, so the two types must match for the data to
                // round-trip.
                var ser = new DataContractSerializer(bmps.GetType());
                using(var ms = new MemoryStream())
                {
                    ser.WriteObject(ms, bmps);
                    Mifp = ms.ToArray();
                }
                // symbols directory
                Icons = IconFilesHelper.GetFilesData(iconspath);
                return 0;
            });

            t.Start();
            await t;
            // The paths stored here are later used as the restore targets.
            dS_MI.MIBACKUP.AddMIBACKUPRow(penpath, Pen, mifppath, Mifp, iconspath, Icons);
            return 0;
        }

        /// <summary>
        /// Writes a profile or backup to disk on a worker task. It overwrites the pattern file,
        /// deserializes and saves the bitmap resources, then writes the symbol folder data.
        /// </summary>
        private async Task<int> SetMiData(string penpath, byte[] pen, string mifppath, byte[] mifp, string iconspath, byte[] icons)
        {
            var t = new Task<int>(() =>
            {
                // default pattern file
                using (var ms = new MemoryStream(pen))
                using (var fs = new FileStream(penpath, FileMode.Create))
                    ms.WriteTo(fs);
                // resource file
                using (var ms = new MemoryStream(mifp))
                {
                    var ser = new DataContractSerializer(typeof(BindingList<ResUpdater.BmpResData>));
                    var bmps = (BindingList<ResUpdater.BmpResData>)ser.ReadObject(ms);
                    ResUpdater.SaveBitmapResources(bmps, mifppath);
                }
                // symbols directory
                IconFilesHelper.PutFilesData(iconspath, icons);
                return 0;
            });

            t.Start();
            await t;

            return 0;
        }

        /// <summary>
        /// Opens the profile dialog, with no title to create a profile or with a title to edit one.
        /// It applies the result to the MIPROFILES table and saves it through da_profiles. If the
        /// save fails, all pending table changes are rejected. FillCmbProfile then rebuilds the
        /// list from the table.
        /// </summary>
        private string UpdateProfiles(string title)
        {
            FrmProfileProps frm;
            if (title == null)
                frm = new FrmProfileProps();
            else
                frm = new FrmProfileProps(title);

            if (frm.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (title == null)
                    {
                        // новая запись
                        dS_MI.MIPROFILES.AddMIPROFILESRow(frm.Title, frm.Pen, frm.Mifp, frm.Icons);
                    }
                    else
                    {
                        // обновление записей
                        if (frm.Delete)
                        {
                            // Selecting by name deletes every row with that name, duplicates
                            // included.
                            foreach (var dr in dS_MI.MIPROFILES.Select($"NAM = '{FilterValue(title)}'"))
                                dr.Delete();
                        }
                        else
                        {
                            foreach (var row in dS_MI.MIPROFILES.Select($"NAM = '{FilterValue(title)}'"))
                            {
                                var pr = (DS_MI.MIPROFILESRow)row;
                                if (frm.Title != title)
                                    pr.NAM = frm.Title;
                                // A null blob from the dialog means "keep the current value", so
                                // only fields the user supplied are overwritten.
                                if (frm.Pen != null)
                                    pr.PEN = frm.Pen;
                                if (frm.Mifp != null)
                                    pr.MIFP = frm.Mifp;
                                if (frm.Icons != null)
                                    pr.ICONS = frm.Icons;
                            }
                        }
                    }

                    try
                    {
                        // сохранение базы в файле
                        da_profiles.Update(dS_MI.MIPROFILES);
                    }
                    catch(Exception ex)
                    {
                        // отмена изменений
                        dS_MI.MIPROFILES.RejectChanges();
                        XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                FillCmbProfile();
            }
            return null;
        }

        /// <summary>
        /// false disables the inputs, hides the Apply panel and shows the progress bar. true does
        /// the reverse.
        /// </summary>
        private void DoEnabled(bool enabled)
        {
            pnl.Enabled = enabled;
            pnlBtns.Visible = enabled;
            progress.Visible = !enabled;
        }

        private void UpdateButtonState()
        {
            if (cmb_MI.EditValue != null && cmb_Profile.EditValue != null)
                btn_Apply.Enabled = true;
            else
                btn_Apply.Enabled = false;
        }

        /// <summary>
        /// Startup order matters: adapters and profile tables must be loaded before FillCmbProfile
        /// reads them. Installation data is loaded last, and the first row is selected, which
        /// triggers FillCmbProfile again.
        /// </summary>
        protected override async void OnShown(EventArgs e)
        {
            try
            {
                base.OnShown(e);

                progress.Text = "";

                DoEnabled(false);

                await LoadProfiles();

                FillCmbProfile();

                DataTable dt = null;

                try
                {
                    dt = await LoadMiData();
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                dS_MI.MIS.Merge(dt);

                DoEnabled(true);

                if (dt.Rows.Count == 0)
                {
                    XtraMessageBox.Show(this, "MapInfo не найдено", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // Column 0 holds the ProgID key written first in LoadMiData. It matches the
                    // lookup's ValueMember, so this selects the first installation.
                    cmb_MI.EditValue = dt.Rows[0][0].ToString();
                }
            }
            catch (Exception ex)
            {
                DoEnabled(true);
                XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds the list in a fixed order: the restore entry, only when the selected installation
        /// is valid and has a backup, then all profile names, then the create sentinel last. The
        /// create handler relies on that last position when it inserts new titles at Count - 1.
        /// </summary>
        private void FillCmbProfile()
        {
            // clear items and value
            cmb_Profile.Text = null;
            cmb_Profile.Properties.Items.Clear();

            // add backup item, if any
            if (cmb_MI.GetSelectedDataRow() is DataRowView drv && drv.Row is DS_MI.MISRow mis)
            {
                if(mis.Valid && dS_MI.MIBACKUP.Select($"MIFPPATH = '{FilterValue(mis.Path)}'").Length > 0)
                    cmb_Profile.Properties.Items.Add(restoreString);
            }

            // add profiles
            foreach (DS_MI.MIPROFILESRow row in dS_MI.MIPROFILES)
            {
                cmb_Profile.Properties.Items.Add(row.NAM);
            }

            // add new item
            cmb_Profile.Properties.Items.Add(createNewString);
        }

        SQLiteConnection cn_profiles;
        /// <summary>
        /// Opens the profiles database once, on first use, and keeps the connection for the form's
        /// lifetime. FailIfMissing makes a missing file throw instead of creating an empty
        /// database.
        /// </summary>
        SQLiteConnection ProfilesConnection
        {
            get
            {
                if(cn_profiles == null)
                {
                    var consb = new SQLiteConnectionStringBuilder();
                    consb.DataSource = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        "MIDEVIA MAP", "MiProfiles", "MiFillPatterns.sqlite");
                    consb.FailIfMissing = true;
                    consb.ForeignKeys = true;
                    cn_profiles = new SQLiteConnection(consb.ConnectionString);
                    cn_profiles.Open();
                }
                return cn_profiles;
            }
        }
        SQLiteConnection cn_backup;
        /// <summary>
        /// Same lazy single connection as ProfilesConnection, but for the backup database file.
        /// </summary>
        SQLiteConnection BackupConnection
        {
            get
            {
                if (cn_backup == null)
                {
                    var consb = new SQLiteConnectionStringBuilder();
                    consb.DataSource = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        "MIDEVIA MAP", "MiProfiles", "MiFillBackup.sqlite");
                    consb.FailIfMissing = true;
                    consb.ForeignKeys = true;
                    cn_backup = new SQLiteConnection(consb.ConnectionString);
                    cn_backup.Open();
                }
                return cn_backup;
            }
        }

        /// <summary>
        /// Builds adapters with command builders, so the Update calls elsewhere can insert, update
        /// and delete rows. It then fills both tables. All of this runs on a worker task.
        /// </summary>
        private async Task<int> LoadProfiles()
        {
            int Load() 
            { 
                var cn = ProfilesConnection;
                da_profiles = new SQLiteDataAdapter("SELECT NAM, PEN, MIFP, ICONS FROM MIPROFILES", cn);
                var cb = new SQLiteCommandBuilder(da_profiles);
                da_profiles.InsertCommand = cb.GetInsertCommand();
                da_profiles.UpdateCommand = cb.GetUpdateCommand();
                da_profiles.DeleteCommand = cb.GetDeleteCommand();

                cn = BackupConnection;
                da_backup = new SQLiteDataAdapter("SELECT PENPATH, PEN, MIFPPATH, MIFP, ICONSPATH, ICONS FROM MIBACKUP", cn);
                cb = new SQLiteCommandBuilder(da_backup);
                da_backup.InsertCommand = cb.GetInsertCommand();
                da_backup.UpdateCommand = cb.GetUpdateCommand();
                da_backup.DeleteCommand = cb.GetDeleteCommand();

                da_profiles.Fill(dS_MI.MIPROFILES);
                da_backup.Fill(dS_MI.MIBACKUP);
                return 0; 
            }

            var t_load = new Task<int>(() => Load());
            t_load.Start();
            return await t_load;
        }

        private async Task<DS_MI.MISDataTable> LoadMiData()
        {
            DS_MI.MISDataTable Load()
            {
                var ver = 0;
                // Keeps ProgIDs from the four listed families that end in a 3 or 4 digit version.
                // Keys ending in "x64" are dropped, but keys such as "...x64.1200" pass.
                var rkeys = Registry.ClassesRoot.GetSubKeyNames()
                    .Where(rk => rk.StartsWith("MapInfo.Application.", StringComparison.InvariantCultureIgnoreCase)
                                 || rk.StartsWith("MapInfo.Applicationx64.", StringComparison.InvariantCultureIgnoreCase)
                                 || rk.StartsWith("MapInfo.Runtime.", StringComparison.InvariantCultureIgnoreCase)
                                 || rk.StartsWith("MapInfo.Runtimex64.", StringComparison.InvariantCultureIgnoreCase))
                    .Where(rk => !rk.EndsWith("x64", StringComparison.InvariantCultureIgnoreCase))
                    .Where(rk => rx_ver.IsMatch(rk));
                var rkp = rkeys.ToDictionary(rk => rk, rk => ver++);
                var ds = new DS_MI();
                foreach (var rk in rkp)
                {
                    // Load runs on a thread-pool task, so the progress label is updated through
                    // Invoke on the UI thread.
                    Invoke(new Action(() =>
                    {
                        progress.Text = $"Получение данных {rk.Key}";
                    }));
                    var nr = new object[] { rk.Key, null, null, null, null, GetMiTitle(rk.Key) };
                    dynamic milink = null;
                    try
                    {
                        // Creating the COM object can start the application. Any failure keeps the
                        // row but marks it invalid, with the exception message stored in place of
                        // the first path.
                        milink = Activator.CreateInstance(Type.GetTypeFromProgID(rk.Key));
                        nr[2] = milink.Eval("LocateFile$(3)").ToString();
                        nr[3] = milink.Eval("LocateFile$(8)").ToString();
                        nr[4] = GetResourcesDll(
                                milink.Eval("ProgramDirectory$()").ToString(),
                                int.Parse(rx_ver.Match(rk.Key).Value));
                        nr[1] = true;
                    }
                    catch (Exception ex)
                    {
                        nr[1] = false;
                        nr[2] = ex.Message;
                    }
                    finally
                    {
                        try
                        {
                            // Releasing the COM object and forcing a collection frees the server
                            // before the next ProgID is probed. Release errors are ignored so the
                            // row is still added.
                            if (milink != null)
                                Marshal.FinalReleaseComObject(milink);
                        }
                        catch { }
                        finally
                        {
                            milink = null;
                            GC.Collect();
                        }
                    }

                    ds.MIS.LoadDataRow(nr, true);
                }
                return ds.MIS;
            }

            var t_load = new Task<DS_MI.MISDataTable>(() => Load());
            t_load.Start();
            return await t_load;
        }

        /// <summary>
        /// Builds a display title from a ProgID. For example, "A.Runtimex64.1200" gives the prefix
        /// "A Runtime x64 " plus 1200/100.0 formatted as "12.0", so the result is "A Runtime x64
        /// 12.0". The key "A.Runtime.1150" gives "A Runtime 11.5".
        /// </summary>
        string GetMiTitle(string str)
        {
            // regex version number
            var sver = rx_ver.Match(str).Value;
            return
                str.Substring(0, str.Length - sver.Length)
                .Replace(".", " ")
                .Replace("x64", " x64") +
                (int.Parse(sver) / 100.0).ToString("##.0#", cu_en);
        }

        /// <summary>
        /// Chooses the resource DLL search by version. Below 1100 it looks for mires*.dll. From
        /// 1100 to 1249 it looks for micore*.dll, falling back to rtcore*.dll, with names
        /// containing FNP excluded. At 1250 and above it looks for MIAuxResources.dll, and only
        /// exactly 1250 falls back to rtcore.dll. The search must find exactly one file, or the
        /// method throws.
        /// </summary>
        string GetResourcesDll(string path, int ver)
        {
            DirectoryInfo di = new DirectoryInfo(path);
            string file;
            List<FileInfo> fi_list;
                
            if (ver < 1100)
            {
                // The extra extension check is needed because a "*.dll" pattern in
                // Directory.GetFiles can also match longer extensions that begin with ".dll".
                fi_list = di
                    .GetFiles("mires*.dll", SearchOption.TopDirectoryOnly)
                    .Where(fn => fn.Extension.Equals(".dll", StringComparison.OrdinalIgnoreCase))
                    .ToList();
            }
            else if (ver < 1250)
            {
                fi_list = di
                    .GetFiles("micore*.dll", SearchOption.TopDirectoryOnly)
                    .Where(fn => fn.Extension.Equals(".dll", StringComparison.OrdinalIgnoreCase) && !fn.Name.ToUpper().Contains("FNP"))
                    .ToList();

                if (fi_list.Count == 0)
                {
                    fi_list.AddRange(di
                    .GetFiles("rtcore*.dll", SearchOption.TopDirectoryOnly)
                    .Where(fn => fn.Extension.Equals(".dll", StringComparison.OrdinalIgnoreCase) && !fn.Name.ToUpper().Contains("FNP"))
                    .ToList());
                }
            }
            else    // >= 1250
            {
                fi_list = di
                    .GetFiles("MIAuxResources.dll", SearchOption.TopDirectoryOnly)
                    .ToList();

                if(fi_list.Count == 0 && ver == 1250)
                {
                    fi_list.AddRange(di
                    .GetFiles("rtcore.dll", SearchOption.TopDirectoryOnly)
                    .ToList());
                }
            }
            if (fi_list.Count == 1)
            {
                file = fi_list[0].FullName;
            }
            else
            {
                throw new Exception("Не удаётся найти файл штриховок");
            }
            return file;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The profile combo's second button is the Close-kind button that the
        /// ButtonClick and EditValueChanged handlers address. Its DisableTextEditor style means
        /// values only come from the list.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraEditors.LabelControl labelControl1;
            DevExpress.XtraEditors.LabelControl labelControl2;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.cmb_MI = new DevExpress.XtraEditors.GridLookUpEdit();
            this.mISBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.dS_MI = new DS_MI();
            this.ri_valid = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.gridLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colTitle = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colValid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMI = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPen = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSym = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPath = new DevExpress.XtraGrid.Columns.GridColumn();
            this.progress = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.cmb_Profile = new DevExpress.XtraEditors.ComboBoxEdit();
            this.pnl = new DevExpress.XtraEditors.PanelControl();
            this.pnlBtns = new DevExpress.XtraEditors.PanelControl();
            this.btn_Apply = new DevExpress.XtraEditors.SimpleButton();
            this.tt_controller = new DevExpress.Utils.DefaultToolTipController(this.components);
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_MI.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mISBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dS_MI)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ri_valid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLookUpEdit1View)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Profile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnl)).BeginInit();
            this.pnl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBtns)).BeginInit();
            this.pnlBtns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            labelControl1.Location = new System.Drawing.Point(0, 0);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new System.Drawing.Size(78, 13);
            labelControl1.TabIndex = 0;
            labelControl1.Text = "Версия MapInfo";
            // 
            // labelControl2
            // 
            labelControl2.Location = new System.Drawing.Point(0, 45);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new System.Drawing.Size(45, 13);
            labelControl2.TabIndex = 2;
            labelControl2.Text = "Профиль";
            // 
            // cmb_MI
            // 
            this.cmb_MI.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmb_MI.Location = new System.Drawing.Point(0, 19);
            this.cmb_MI.Name = "cmb_MI";
            this.cmb_MI.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_MI.Properties.DataSource = this.mISBindingSource;
            this.cmb_MI.Properties.DisplayMember = "Title";
            this.cmb_MI.Properties.NullText = " ";
            this.cmb_MI.Properties.PopupSizeable = false;
            this.cmb_MI.Properties.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.ri_valid});
            this.cmb_MI.Properties.ShowFooter = false;
            this.cmb_MI.Properties.ValueMember = "MI";
            this.cmb_MI.Properties.View = this.gridLookUpEdit1View;
            this.cmb_MI.Size = new System.Drawing.Size(334, 20);
            this.cmb_MI.TabIndex = 1;
            // 
            // mISBindingSource
            // 
            this.mISBindingSource.DataMember = "MIS";
            this.mISBindingSource.DataSource = this.dS_MI;
            // 
            // dS_MI
            // 
            this.dS_MI.DataSetName = "DS_MI";
            this.dS_MI.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // ri_valid
            // 
            this.ri_valid.AutoHeight = false;
            this.ri_valid.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ri_valid.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("MapInfo", true, 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Ошибка", false, 1)});
            this.ri_valid.Name = "ri_valid";
            this.ri_valid.SmallImages = this.imageCollection1;
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.InsertGalleryImage("defaultmap_16x16.png", "images/maps/defaultmap_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/maps/defaultmap_16x16.png"), 0);
            this.imageCollection1.Images.SetKeyName(0, "defaultmap_16x16.png");
            this.imageCollection1.InsertGalleryImage("error_16x16.png", "images/status/error_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/status/error_16x16.png"), 1);
            this.imageCollection1.Images.SetKeyName(1, "error_16x16.png");
            // 
            // gridLookUpEdit1View
            // 
            this.gridLookUpEdit1View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colTitle,
            this.colValid,
            this.colMI,
            this.colPen,
            this.colSym,
            this.colPath});
            this.gridLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridLookUpEdit1View.Name = "gridLookUpEdit1View";
            this.gridLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridLookUpEdit1View.OptionsView.ShowColumnHeaders = false;
            this.gridLookUpEdit1View.OptionsView.ShowGroupPanel = false;
            this.gridLookUpEdit1View.OptionsView.ShowIndicator = false;
            // 
            // colTitle
            // 
            this.colTitle.FieldName = "Title";
            this.colTitle.Name = "colTitle";
            this.colTitle.Visible = true;
            this.colTitle.VisibleIndex = 0;
            // 
            // colValid
            // 
            this.colValid.ColumnEdit = this.ri_valid;
            this.colValid.FieldName = "Valid";
            this.colValid.MaxWidth = 20;
            this.colValid.Name = "colValid";
            this.colValid.Visible = true;
            this.colValid.VisibleIndex = 1;
            this.colValid.Width = 20;
            // 
            // colMI
            // 
            this.colMI.FieldName = "MI";
            this.colMI.Name = "colMI";
            // 
            // colPen
            // 
            this.colPen.FieldName = "Pen";
            this.colPen.Name = "colPen";
            // 
            // colSym
            // 
            this.colSym.FieldName = "Sym";
            this.colSym.Name = "colSym";
            // 
            // colPath
            // 
            this.colPath.FieldName = "Path";
            this.colPath.Name = "colPath";
            // 
            // progress
            // 
            this.progress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progress.EditValue = "Привет";
            this.progress.Location = new System.Drawing.Point(0, 165);
            this.progress.Name = "progress";
            this.progress.Properties.ShowTitle = true;
            this.progress.Size = new System.Drawing.Size(334, 18);
            this.progress.TabIndex = 1;
            // 
            // cmb_Profile
            // 
            this.cmb_Profile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmb_Profile.Location = new System.Drawing.Point(0, 64);
            this.cmb_Profile.Name = "cmb_Profile";
            this.cmb_Profile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, true)});
            this.cmb_Profile.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb_Profile.Size = new System.Drawing.Size(334, 20);
            this.cmb_Profile.TabIndex = 3;
            // 
            // pnl
            // 
            this.tt_controller.SetAllowHtmlText(this.pnl, DevExpress.Utils.DefaultBoolean.Default);
            this.pnl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnl.Controls.Add(labelControl1);
            this.pnl.Controls.Add(labelControl2);
            this.pnl.Controls.Add(this.cmb_MI);
            this.pnl.Controls.Add(this.cmb_Profile);
            this.pnl.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl.Location = new System.Drawing.Point(0, 49);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(334, 99);
            this.pnl.TabIndex = 4;
            // 
            // pnlBtns
            // 
            this.tt_controller.SetAllowHtmlText(this.pnlBtns, DevExpress.Utils.DefaultBoolean.Default);
            this.pnlBtns.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlBtns.Controls.Add(this.btn_Apply);
            this.pnlBtns.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBtns.Location = new System.Drawing.Point(0, 130);
            this.pnlBtns.Name = "pnlBtns";
            this.pnlBtns.Size = new System.Drawing.Size(334, 35);
            this.pnlBtns.TabIndex = 5;
            this.pnlBtns.Visible = false;
            // 
            // btn_Apply
            // 
            this.btn_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Apply.Enabled = false;
            this.btn_Apply.Location = new System.Drawing.Point(259, 12);
            this.btn_Apply.Name = "btn_Apply";
            this.btn_Apply.Size = new System.Drawing.Size(75, 23);
            this.btn_Apply.TabIndex = 0;
            this.btn_Apply.Text = "Применить";
            // 
            // defaultLookAndFeel1
            // 
            this.defaultLookAndFeel1.EnableBonusSkins = true;
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Metropolis";
            // 
            // ribbon
            // 
            this.ribbon.AllowKeyTips = false;
            this.ribbon.AllowMinimizeRibbon = false;
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbon.ExpandCollapseItem});
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.MaxItemId = 1;
            this.ribbon.Name = "ribbon";
            this.ribbon.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.ShowDisplayOptionsMenuButton = DevExpress.Utils.DefaultBoolean.True;
            this.ribbon.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Show;
            this.ribbon.ShowQatLocationSelector = false;
            this.ribbon.ShowToolbarCustomizeItem = false;
            this.ribbon.Size = new System.Drawing.Size(334, 49);
            this.ribbon.Toolbar.ShowCustomizeItem = false;
            // 
            // FrmMain
            // 
            this.AllowFormGlass = DevExpress.Utils.DefaultBoolean.False;
            this.tt_controller.SetAllowHtmlText(this, DevExpress.Utils.DefaultBoolean.Default);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 183);
            this.Controls.Add(this.pnlBtns);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.progress);
            this.Controls.Add(this.ribbon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FrmMain";
            this.Ribbon = this.ribbon;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Профили MapInfo";
            ((System.ComponentModel.ISupportInitialize)(this.cmb_MI.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mISBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dS_MI)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ri_valid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLookUpEdit1View)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Profile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnl)).EndInit();
            this.pnl.ResumeLayout(false);
            this.pnl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBtns)).EndInit();
            this.pnlBtns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
