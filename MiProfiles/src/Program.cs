using System;
using System.Windows.Forms;

namespace MiProfiles
{
    static class Program
    {
        /// <summary>
        /// Профили MapInfo: смена штриховок, стилей линий и символов установленных версий MapInfo.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmMain());
        }
    }
}
