#if X64
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace RalveVio
{
    /// <summary>
    /// Точки входа для 64-битного MapInfo (WPF): MBX вызывает методы класса напрямую
    /// (Declare Method ... Class "RalveVio.NetClass"), без промежуточной библиотеки.
    /// </summary>
    public partial class NetClass
    {
        /// <summary>
        /// Создание движка 64-битного MapInfo. Вызывается из MBX, пока она выполняется: движок
        /// находит свою программу MapBasic по текущему дескриптору программы.
        /// </summary>
        /// <param name="mainhWnd">Главное окно MapInfo</param>
        /// <param name="selTableName">ActiveMapperName</param>
        public static bool CreateForm(IntPtr mainhWnd, int selCnt, string selTableName)
        {
            try
            {
                Close();
                // There is no host-side library in the 64-bit host: plug-in paths are relative to
                // the folder of this assembly.
                _engn = new EngineX64(mainhWnd, Marshal.GetHINSTANCE(typeof(NetClass).Module), selCnt, selTableName);
                _engn.Init();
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

        private static EngineX64 _engn;

        internal static EngineX64 Engn
        {
            get { return _engn; }
        }
    }
}
#endif
