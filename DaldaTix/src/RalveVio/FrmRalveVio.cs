using System;
using System.Windows.Forms;

namespace RalveVio
{
    /// <summary>
    /// Форма системы в главном окне MapInfo: по краям - стыкуемые окна (MiDockManagerEx),
    /// в середине - рабочая панель pnl_Container, в которую помещается область документов MapInfo.
    /// </summary>
    internal class FrmRalveVio : Form
    {
        internal Panel pnl_Container;

        public FrmRalveVio()
        {
            pnl_Container = new Panel();
            SuspendLayout();
            pnl_Container.Dock = DockStyle.Fill;
            pnl_Container.Name = "pnl_Container";
            Controls.Add(pnl_Container);
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            Name = "FrmRalveVio";
            Text = SmartPanelsRes.Properties.Resources.SmartPanelsMenuName;
            ResumeLayout(false);
        }

        /// <summary>
        /// HWND рабочей панели.
        /// </summary>
        internal IntPtr ContainerHWND
        {
            get { return pnl_Container.Handle; }
        }

        internal void SetVisibility(bool bVisible)
        {
            Visible = bVisible;
        }
    }
}
