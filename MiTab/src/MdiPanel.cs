/*
 * Parents the bound MapBasic window inside the dock panel and handles a WM_MDIDESTROY that reaches
 * it by unbinding through the MiTab owner and forwarding the message to the host MDI window.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using RalveVio;

namespace MiTab
{
	internal class MdiPanel : Panel
	{
		private const int WM_MDIDESTROY = 0x0221;

		private MiTab ctrl;

		private MdiPanel()
		{
		}

		public MdiPanel(MiTab ctrl)
		{
			this.ctrl = ctrl;
		}


		protected override void DefWndProc(ref Message m)
		{
			if (m.Msg == WM_MDIDESTROY)
			{
				try
				{
					// Unbinding with close returns the window to the MDI window first.
					ctrl.UnBindMapBasicWindow(true);
					RalveVio.Win32Api.SendMessage(RalveVio.MiHost.MdiHWND, m.Msg, (int)m.WParam, (int)m.LParam);
				}
				catch (Exception ex)
				{
					XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "An error occurred:" + Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else
				base.DefWndProc(ref m);
		}
	}
}
