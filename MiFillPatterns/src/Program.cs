using System;
using System.Windows.Forms;

namespace MiProfiles
{
    static class Program
    {
        /// <summary>
        /// Штриховки MI: редактор коллекций штриховок MapInfo.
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
