/*
 * Hosts the engine's native-window side on top of Engine. It owns a FrmRalveVio that anchors alert
 * popups, and it forwards front-window, window-type, MDI and redraw queries to MIExt. It tracks
 * whether the application is active and notifies MiHost when that changes. It also keeps a
 * registry that gives each string uid a sequential integer id.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Collections.Generic;
using System.Drawing;
using System.Data.Common;
using System.Data.OleDb;
using System.Resources;
using System.Windows.Forms;

using SmartPanelsRes;
using DevExpress.XtraBars.Alerter;

namespace RalveVio
{
    class EngineX86 : Engine
    {
        /// <summary>
        /// Holds each registered uid with its numeric id and can be searched by either key. The ids
        /// come from incrementing MBX_cnt.
        /// </summary>
        DoubleKeyDictionary<string, int> MBXs;

        internal FrmRalveVio Frm { get; private set; }
        internal IntPtr MdihWnd { get; private set; }
        /// <summary>
        /// Holds the last id handed out. regMbx increments it before use, so starting from 0 the
        /// first id is 1.
        /// </summary>
        internal int MBX_cnt { get; set; }

        bool _isApplicationActivated = true;

        public EngineX86(IntPtr mainhWnd, IntPtr mdihWnd, IntPtr hModule, int selCnt, string selTableName)
            : base(mainhWnd, hModule, selCnt, selTableName)
        {
            MdihWnd = mdihWnd;
            Frm = new FrmRalveVio();
            MBXs = new DoubleKeyDictionary<string, int>();
        }



        #region Implementation of IDisposable

        /// <summary>
        /// Base disposal runs first, then the form is closed and the registry cleared. Both are set
        /// to null, so a repeated Dispose skips them.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (Frm != null)
            {
                Frm.Close();
                Frm = null;
            }
            if (MBXs != null)
            {
                MBXs.Clear();
                MBXs = null;
            }
        }

        #endregion



        protected override void alert_BeforeFormShow(object sender, AlertFormEventArgs e)
        {
            // Places each alert by Frm's window handle and the alert form's own size.
            e.Location = GetAlertPosition(Frm.Handle, e.AlertForm.Size);
        }

        internal override void ShowAlert(string title, string text)
        {
            alert.AutoFormDelay = AlertDelay;
            alert.Show(Frm, title, text);
        }

        /// <summary>
        /// Показывает всплывающее сообщение.
        /// </summary>
        /// <param name="title">Заголовок сообщения.</param>
        /// <param name="text">Текст сообщения.</param>
        /// <param name="delay">Задержка перед исчезновением (мс).</param>
        /// <param name="allowHtmlText">Признак поддержки сообщением HTML-формата.</param>
        internal override void ShowAlert(string title, string text, int delay, bool allowHtmlText)
        {
            // These settings stay on the shared alert component. The two-argument ShowAlert resets
            // only the delay, so a later call there keeps the last HTML flag set here.
            alert.AllowHtmlText = allowHtmlText;
            alert.AutoFormDelay = delay;
            alert.Show(Frm, title, text);
            alert.AllowHtmlText = allowHtmlText;
            alert.AutoFormDelay = delay;
        }

        internal override void SetRedrawWindow(bool bRedraw)
        {
            MIExt.SetRedrawWindow(bRedraw);
        }

        internal override int FrontWindow
        {
            get { return MIExt.getFrontWindow(); }
            set { MIExt.setFrontWindow(value); }
        }

        internal override int FrontWindowType { get { return MIExt.getFrontWindowType(); } }
        
        internal override bool IsMdiMaximized { get { return MIExt.isMdiMaximized();} }

        internal override int GetWindowType(int win_id)
        {
            return MIExt.getWinType(win_id);
        }

        /// <summary>
        /// The setter notifies MiHost only on a real change. Because the field starts true,
        /// assigning true first raises nothing.
        /// </summary>
        internal bool isApplicationActivated
        {
            get { return _isApplicationActivated; }
            set
            {
                if (_isApplicationActivated != value)
                {
                    _isApplicationActivated = value;
                    MiHost.OnAppActivated(new BoolEventArgs(value));
                }
            }
        }

        internal override bool IsAppActivated { get { return _isApplicationActivated; } }



        internal override int regMbx(string uid)
        {
            // A duplicate uid returns -1 without using up a number. For example, registering "a"
            // gives 1, "a" again gives -1, then "b" gives 2.
            if (MBXs.ContainsKey(uid)) return -1;
            MBX_cnt++;
            MBXs.Add(uid, MBX_cnt);
            return MBX_cnt;
        }

        internal override int unregMbx(string uid)
        {
            // An unknown uid gives -1. Otherwise the freed id is returned, and regMbx never hands
            // it out again because the counter only grows.
            if (!MBXs.ContainsKey(uid)) return -1;
            int id = MBXs[uid];
            MBXs.Remove(uid);
            return id;
        }

        internal override bool containsMbx(int id_mbx)
        {
            return MBXs.ContainsValue(id_mbx);
        }

        internal override int GetID_Mbx(string uid)
        {
            return MBXs[uid];
        }



    }
}
