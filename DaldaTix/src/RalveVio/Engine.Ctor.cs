/*
 * Sets up an engine for one host session: the constructor stores the host window and module
 * handles and the selection passed in, then builds every long-lived helper the engine uses. These
 * helpers are the docking-panel maps, a debounce timer for single-row selection, an alert control,
 * the properties dialog, the database connection with its state-change handler, and the three
 * connection dialogs. Dispose tears the same objects down and nulls each field, so a second call
 * skips what is already released.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars.Alerter;

using RalveVio.Connection;

namespace RalveVio
{
    internal abstract partial class Engine
    {
        protected Engine(IntPtr mainhWnd, IntPtr hModule, int selCnt, string selTableName)
        {
            MainhWnd = mainhWnd;
            HModule = hModule;
            SelectionCount = selCnt;
            // A null table name is stored as an empty string, so later code can call string
            // members on it without a null check.
            SelectionTableName = selTableName ?? "";

            // Plug-in paths in the settings are relative to the folder of the host-side library
            // that loaded the engine.
            StringBuilder sb = new StringBuilder(1024);
            // The module handle's file path is written into the 1024-character buffer. Dir becomes
            // that file's folder, and FrmProperties.Plugins reads it statically as Engine.Dir.
            Win32Api.GetModuleFileName(hModule, sb, sb.Capacity);
            Dir = new FileInfo(sb.ToString()).Directory;

            menuPanels = new DoubleKeyDictionary<MiDockPanel, int>();
            menuPanelsOldVisibility = new Dictionary<MiDockPanel, MiDockPanel.MiDockVisibility>();

            // The single-row event waits for the selection to settle.
            mbOneRowSelectedEvent_timer = new Timer();
            // With a 300 ms interval, a burst of selection changes shorter than that ends in one
            // Tick.
            mbOneRowSelectedEvent_timer.Interval = 300;
            mbOneRowSelectedEvent_timer.Tick += new EventHandler(MBOneRowSelectedEvent_timer_Tick);

            // AlertDelay (5000 ms) is stored before it is copied into the alert control, so both
            // hold the same value.
            AlertDelay = 5000;
            alert = new AlertControl();
            alert.AutoFormDelay = AlertDelay;
            alert.BeforeFormShow += new AlertFormEventHandler(alert_BeforeFormShow);
            alert.MouseFloating += new AlertEventHandler(alert_MouseFormEnter);

            Prop = new FrmProperties();

            // hdbc starts at -1, and db_cn is created closed; the handler is attached here so
            // state changes from the first connect on reach the engine.
            hdbc = -1;
            db_cn = new DBConnectionNet();
            db_cn.StateChange += new System.Data.StateChangeEventHandler(db_cn_StateChange);

            frm_conSelect = new FrmConSelect();
            frm_conOra = new FrmConnectOra();
            frm_conSQLite = new FrmConnectSQLite();
        }

        #region Implementation of IDisposable

        public virtual void Dispose()
        {
            if (mbOneRowSelectedEvent_timer != null)
            {
                mbOneRowSelectedEvent_timer.Stop();
                mbOneRowSelectedEvent_timer.Dispose();
                mbOneRowSelectedEvent_timer = null;
            }
            if (db_cn != null)
            {
                // The handler is detached before Close, so any state change that Close raises is
                // not routed back into an engine that is being torn down.
                db_cn.StateChange -= new System.Data.StateChangeEventHandler(db_cn_StateChange);
                db_cn.Close();
                db_cn = null;
            }
            if (loadedPlugin != null)
            {
                // Each loaded plug-in is disposed before the dictionary is cleared. The dictionary
                // itself is kept, so a repeated Dispose finds it empty.
                foreach (PluginData plugin in loadedPlugin.Values)
                    plugin.Plugin.Dispose();
                loadedPlugin.Clear();
            }
            if (alert != null)
            {
                alert.Dispose();
                alert = null;
            }
            if (frm_conSelect != null) { frm_conSelect.Dispose(); frm_conSelect = null; }
            if (frm_conOra != null) { frm_conOra.Dispose(); frm_conOra = null; }
            if (frm_conSQLite != null) { frm_conSQLite.Dispose(); frm_conSQLite = null; }
            if (Prop != null)
            {
                Prop.Dispose();
                Prop = null;
            }
        }

        #endregion
    }
}
