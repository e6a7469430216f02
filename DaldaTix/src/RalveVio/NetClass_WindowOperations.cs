using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace RalveVio
{
    /// <summary>
    /// Класс, определяющий методы, общедоступные из COM-объектов
    /// </summary>
    public partial class NetClass
    {
        /// <summary>
        /// Создание hWnd
        /// </summary>
        /// <param name="mainhWnd">Родительское для диалогового окна</param>
        /// <param name="selTableName">ActiveMapperName</param>
        public static bool CreateForm(IntPtr mainhWnd, IntPtr mdihWnd, IntPtr hModule, int selCnt, string selTableName)
        {
            try
            {
                // Any existing engine and host are torn down first, so a second call replaces the
                // panel.
                Close();
#if X64
                // The 64-bit host has no MDI window; the settings menu item needs the menus that
                // the constructor builds.
                _engn = new EngineX64(mainhWnd, hModule, selCnt, selTableName);
                _engn.Init();
#else
                _engn = new EngineX86(mainhWnd, mdihWnd, hModule, selCnt, selTableName);
#endif
                // The state is left as Initing. regMbx and the mbx start calls refuse until it
                // becomes Normal.
                MiHost.state = MiHost.SPStates.Initing;
                Engn.LoadData();


                return true;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(SmartPanelsRes.Properties.Resources.ErrorFormCreating + Environment.NewLine
                    + Utils.GetExceptionString(ex), SmartPanelsRes.Properties.Resources.SmartPanelsMenuName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }

        }

#if !X64
        /// <summary>
        /// Получить pointer контролла (для гибкой боковой панели)
        /// </summary>
        /// <returns>pointer main контролла</returns>
        public static IntPtr GetHWND()
        {
            if (Frm == null) return IntPtr.Zero;

            // Reading Handle creates the window handle if it does not exist yet.
            return Frm.Handle;
        }


        /// <summary>
        /// Получить pointer container контролла (для гибкой боковой панели)
        /// </summary>
        /// <returns>pointer container контролла</returns>
        public static IntPtr GetContainerHWND()
        {
            if (Frm == null) return IntPtr.Zero;

            return Frm.ContainerHWND;
        }
#endif



        /// <summary>
        /// Сообщение для mdi.Окон (WS_CHILD\WS_POPUP)
        /// </summary>
        public static void OnCommand(int wParam, int lParam)
        {
            if (Engn == null)
                return;

            MiHost.OnCommand(new MessageWin32EventArgs(wParam, lParam));
        }

        /// <summary>
        /// Сообщение для WS_CHILD\WS_POPUP окон
        /// </summary>
        public static void OnSysCommand(int wParam, int lParam)
        {
            if (Engn == null)
                return;

            MiHost.OnSysCommand(new MessageWin32EventArgs(wParam, lParam));
        }

        /// <summary>
        /// Сообщение для буфера обмена
        /// </summary>
        /// <param name="cmd">Входная команда</param>
        public static bool TranslateBufferCommand(int cmd)
        {
            IntPtr fHandle = Win32Api.GetFocus();
            // FromHandle returns a control only for windows of this process's Windows Forms
            // controls. Focus elsewhere returns false and leaves the command to the host.
            if (fHandle != IntPtr.Zero && Control.FromHandle(fHandle) != null)
            {
                // We have a managed control that has the focus
                if (cmd == 203)
                    Win32Api.SendMessage(fHandle, Win32Api.WM_COPY, 0, 0);
                else
                    Win32Api.SendMessage(fHandle, Win32Api.WM_PASTE, 0, 0);

                return true;
            }

            return false;
        }

#if !X64
        private static EngineX86 _engn;

        internal static EngineX86 Engn
        {
            get { return _engn; }
        }

        private static FrmRalveVio Frm
        {
            get
            {
                // null whenever there is no engine, so callers check Frm rather than Engn.
                if (Engn == null)
                    return null;

                return Engn.Frm;
            }
        }
#endif

        #region PlatformMethods
#if !X64
        /// <summary>
        /// Прочие виды операций интерфейса
        /// </summary>
        /// <param name="bVisible">Видимость окна</param>
        public static void SetVisibility(bool bVisible)
        {
            if (Frm == null) return;

            // A request that matches the current visibility is ignored.
            if (Frm.Visible == bVisible) return;


            Frm.SetVisibility(bVisible);
        }
#endif


        public static void RaiseMenuEvent(int menu_id)
        {
            if (Engn != null)
            {
                Engn.OnMBMenuEvent(menu_id);
            }
        }

#if !X64
        public static void OnAppActivated(bool bActivated)
        {
            if (Engn == null)
                return;

            // Only the flag is stored, and no event is raised.
            Engn.isApplicationActivated = bActivated;
        }
#endif

        public static void OnFrontWindowChange(DataIntInt data)
        {
            if (Engn == null)
                return;

            MiHost.OnFrontWindowChanged(new FrontWindowChangeEventArgs(data.a, data.b));
        }

        public static void addDocumentWindow(int winID, string title)
        {
            if (Engn == null)
                return;

            MiHost.OnAddDocumentWindow(new WindowTextEventArgs(winID, title));
        }

        public static void removeDocumentWindow(int winID)
        {
            if (Engn == null)
                return;

            MiHost.OnRemoveDocumentWindow(new WinIDEventArgs(winID));
        }

        public static void setDocumentMaximized(bool bMaximized)
        {
            if (Engn == null)
                return;

            MiHost.OnSetDocumentMaximized(new MaximizedEventArgs(bMaximized));
        }

        public static void setDocumentWindowText(int winID, string str)
        {
            if (Engn == null)
                return;

            MiHost.OnSetDocumentWindowText(new WindowTextEventArgs(winID, str));
        }

        public static void setDocumentWindowPos(int win_id)
        {
            if (Engn == null)
                return;

            MiHost.OnSetDocumentWindowPos(new WinIDEventArgs(win_id));
        }

        public static void OnToolButtonEvent(int winID, double x, double y)
        {
            if (Engn == null)
                return;

            MiHost.OnToolButtonEvent(winID, x, y);
        }
        #endregion
    }//class
}
