/*
 * Mirrors the host's MDI document windows as a tab strip and moves the MapBasic window into a dock
 * panel. Init must run first: it builds the tab control, subscribes to host events, and creates
 * mb_pnl with InnerPanel filling it. The host events then add, remove, select and rename tabs. A
 * window whose class matches the MapBasic class gets no tab; its style and placement are saved,
 * and it is reparented into InnerPanel so UnBindMapBasicWindow can restore it later. Resizes go
 * through a 100 ms restartable timer, and panel state is saved to the settings XML on closing and
 * read back on load.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using RalveVio;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using System.Runtime.InteropServices;
using System.Drawing;
using MiTab.Properties;

namespace MiTab
{
	public class MiTab : IMiPlugin, IDisposable
	{
		/// <summary>
		/// Only an exact match binds. GetClassName fills a 20-character buffer, so longer class
		/// names are cut short and cannot equal this value.
		/// </summary>
		const string mapBasicWindowClassName = "xvt320mdidoc133";

		private const uint WS_MAXIMIZE = 0x01000000;
		private const uint WS_CAPTION = 0x00C00000;
		private const uint WS_THICKFRAME = 0x00040000;

		private const int SWP_NOSIZE = 0x0001;
		private const int SWP_NOMOVE = 0x0002;
		private const int SWP_NOACTIVATE = 0x0010;
		private const int SWP_NOSENDCHANGING = 0x0400;

		MiXtraTabControl tab;
		ImageList il_Tab;

		internal MiDockPanel mb_pnl;
		/// <summary>
		/// Last non-hidden visibility of mb_pnl. It is reapplied on each bind and saved as
		/// mb_oldvisibility.
		/// </summary>
		internal MiDockPanel.MiDockVisibility mb_OldVisibility;
		MdiPanel InnerPanel;
		private bool bInited;
		private bool bDisposed;
		/// <summary>
		/// Set when LoadPluginSettings gets no saved node. host_AfterLoadPanels then docks the
		/// panel right and defaults it to AutoHide.
		/// </summary>
		private bool bFirstLoad;
		/// <summary>
		/// Handle and host id of the bound MapBasic window. A zero handle means nothing is bound.
		/// </summary>
		private IntPtr mb_hwnd;
		private int mb_win_id;
		/// <summary>
		/// Captured once, while still 0, on the first bind. Both values drop WS_MAXIMIZE, and
		/// wStyle_binded also drops caption and thick frame. For example,
		/// CAPTION|THICKFRAME|MAXIMIZE|X gives wStyle CAPTION|THICKFRAME|X and wStyle_binded X.
		/// </summary>
		private uint wStyle;
		private uint wStyle_binded;
		private RalveVio.Win32Api.WINDOWPLACEMENT mb_wp;
		/// <summary>
		/// True while tm_SetMbSize_Tick moves the window. A SetDocumentWindowPos raised by that
		/// move therefore does not restart the timer.
		/// </summary>
		private bool bManualMbResize;
		private Timer tm_SetMbSize = new Timer();

		[DllImport("user32.dll")]
		private static extern IntPtr SetFocus(IntPtr hWnd);

		/// <summary>
		/// Returns without doing anything when the host has no controls container. In that case tab
		/// stays null, and the handlers that check it return early.
		/// </summary>
		public void Init()
		{
			if (MiHost.ControlsContainer == null)
				return;

			// Create a new tab control
			tab = new MiXtraTabControl();
			tab.Appearance.BackColor = System.Drawing.SystemColors.ControlLight;
			tab.Appearance.Options.UseBackColor = true;
			tab.Dock = DockStyle.Top;
			tab.Location = new System.Drawing.Point(0, 0);
			tab.Margin = new Padding(0);
			tab.MultiLine = DevExpress.Utils.DefaultBoolean.False;
			tab.Size = new System.Drawing.Size(100, 28);

			// Order matters: setWindowType picks icons by their index in this list.
			il_Tab = new ImageList();
			il_Tab.Images.Add(MiTabRes.mi);
			il_Tab.Images.Add(MiTabRes.map);
			il_Tab.Images.Add(MiTabRes.list);
			il_Tab.Images.Add(MiTabRes.layout);
			il_Tab.Images.Add(MiTabRes.chart);
			il_Tab.Images.Add(MiTabRes.mapbasic);
			il_Tab.Images.Add(MiTabRes._new);

			tab.Images = il_Tab;

			// Kept hidden until UpdateVisibility sets bShow from the host's maximized state and at
			// least two tabs exist.
			tab.bShow = false;
			tab.Visible = false;

			//Add the control to the form
			MiHost.ControlsContainer.Add(tab);

			// Subscribe to Mapinfo events for the adding, activating, removing and modifying documents
			MiHost.AddDocumentWindow += new WindowTextEventHandler(MiHost_AddDocumentWindow);
			MiHost.RemoveDocumentWindow += new WinIDEventHandler(MiHost_RemoveDocumentWindow);
			MiHost.FrontWindowChanged += new FrontWindowChangeEventHandler(MiHost_FrontWindowChanged);
			MiHost.SetDocumentMaximized += new MaximizedEventHandler(MiHost_SetDocumentMaximized);
			MiHost.SetDocumentWindowText += new WindowTextEventHandler(MiHost_SetDocumentWindowText);
			MiHost.SetDocumentWindowPos += new WinIDEventHandler(MiHost_SetDocumentWindowPos);

			MiHost.Closing += new XmlDocumentEventHandler(host_Closing);
			mb_pnl = MiHost.AddDockPanel("MapBasic", pnlID);
			mb_pnl.VisibilityChanged += new MiDockPanel.MiVisibilityChangedEventHandler(mb_pnl_VisibilityChanged);
			InnerPanel = new MdiPanel(this);
			InnerPanel.Dock = DockStyle.Fill;
			mb_pnl.Controls.Add(InnerPanel);
			InnerPanel.Resize += new EventHandler(InnerPanel_Resize);

			MiHost.AfterLoadPanels += new EventHandler(host_AfterLoadPanels);
			MiHost.Initing += new EventHandler(host_Initing);

			tm_SetMbSize.Interval = 100;
			tm_SetMbSize.Tick += new EventHandler(tm_SetMbSize_Tick);
		}

		/// <summary>
		/// After bInited is set, UpdatePanelFromXml no longer reopens a window from the saved
		/// mb_visible flag.
		/// </summary>
		private void host_Initing(object sender, EventArgs e)
		{
			UpdateVisibility();
			bInited = true;
		}

		/// <summary>
		/// The panel always starts hidden and is shown only by BindMapBasicWindow. Without saved
		/// settings, it is docked right and will appear auto-hidden.
		/// </summary>
		private void host_AfterLoadPanels(object sender, EventArgs e)
		{
			mb_pnl.Visibility = MiDockPanel.MiDockVisibility.Hidden;
			if (bFirstLoad)
			{
				mb_pnl.Dock = MiDockPanel.MiDockingStyle.Right;
				mb_OldVisibility = MiDockPanel.MiDockVisibility.AutoHide;
			}
		}

		private void mb_pnl_VisibilityChanged(object sender, MiDockPanel.MiVisibilityChangedEventArgs e)
		{
			try
			{
				// Any non-hidden state is remembered for the next bind. Hiding the panel while a
				// window is bound unbinds and closes that window.
				if (e.Visibility != MiDockPanel.MiDockVisibility.Hidden)
					mb_OldVisibility = e.Visibility;
				else
					if (mb_hwnd != System.IntPtr.Zero)
						UnBindMapBasicWindow(true);
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, MiTabRes.ErrorMessage + Environment.NewLine + ex.Message, MiTabRes.ErrorString, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void host_Closing(object sender, XmlDocumentEventArgs e)
		{
			SaveSettings(e.Document);
			Dispose();
		}

		/// <summary>
		/// Runs once. Clearing tab makes later host events return early, and the timer is disposed
		/// and set to null so StartSetMbSize does nothing. The window is unbound without closing,
		/// so it goes back to the MDI window, and any exception is swallowed.
		/// </summary>
		public void Dispose()
		{
			if (!bDisposed)
			{
				try
				{
					bDisposed = true;

					tab = null;

					tm_SetMbSize.Dispose();
					tm_SetMbSize = null;

					UnBindMapBasicWindow(false);
				}
				catch (Exception)
				{

				}
			}
		}

		public string PluginName
		{
			get
			{
				return MiTabRes.PluginName;
			}
		}

		public string PluginDescription
		{
			get
			{
				return MiTabRes.PluginDescription;
			}
		}

		private Guid pluginUID = new Guid("5505E013-E913-431d-9F87-A48761D445FB");
		public Guid PluginUID
		{
			get
			{
				return this.pluginUID;
			}
		}

		public Version PluginVersion
		{
			get { return new Version(1, 0); }
		}

		/// <summary>
		/// Saves whether the panel is showing and the remembered visibility as its integer value.
		/// After saving, an in-memory Hidden is replaced by Visible.
		/// </summary>
		private void SaveSettings(XmlDocument doc)
		{
			XmlNode nd = MiHost.GetPluginSettings(doc, this.PluginUID);

			if (nd != null)
			{
				RalveVio.Utils.MakeAttribute(nd, "mb_visible").Value = (mb_pnl.Visibility != MiDockPanel.MiDockVisibility.Hidden).ToString();
				RalveVio.Utils.MakeAttribute(nd, "mb_oldvisibility").Value = ((int)mb_OldVisibility).ToString();
				
				if (mb_OldVisibility == MiDockPanel.MiDockVisibility.Hidden)
					mb_OldVisibility = MiDockPanel.MiDockVisibility.Visible;
			}
		}

		/// <summary>
		/// A null node means no saved settings. That marks a first load for host_AfterLoadPanels.
		/// </summary>
		public void LoadPluginSettings(XmlNode nd)
		{
			if (nd != null)
			{
				UpdatePanelFromXml(nd);
				UpdateVisibility();
			}
			else
				bFirstLoad = true;
		}

		private Guid pnlID = new Guid("{9EBDABD6-A570-4e3b-B945-80BE1E51AE10}");
		/// <summary>
		/// Returns a new list each time, holding only the MapBasic dock panel id.
		/// </summary>
		public List<Guid> RestoredPanels
		{
			get
			{
				List<Guid> pnls = new List<Guid>();
				pnls.Add(this.pnlID);
				return pnls;
			}
		}

		private void UpdatePanelFromXml(XmlNode nd)
		{
			try
			{
				if (nd == null)
					return;

				XmlAttribute attr = null;

				attr = nd.Attributes["mb_oldvisibility"];
				// Only integers 0 to 2 are accepted. For example, "5" or "abc" leave
				// mb_OldVisibility unchanged.
				int iVal = 0;
				if (attr != null)
					if (int.TryParse(attr.Value, out iVal))
						if ((iVal >= 0) && (iVal <= 2))
							mb_OldVisibility = (MiDockPanel.MiDockVisibility)iVal;

				// Before startup finishes, a saved mb_visible of True calls OpenMiWindow(1002).
				// Values that are missing or cannot be parsed do nothing.
				if (!bInited)
				{
					attr = nd.Attributes["mb_visible"];
					bool bVis = false;
					if (attr != null)
						if (bool.TryParse(attr.Value, out bVis))
							if (bVis)
								MiHost.MB.OpenMiWindow(1002);
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, MiTabRes.ErrorLoadState + Environment.NewLine + ex.Message, MiTabRes.ErrorString, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}


		/// <summary>
		/// The strip follows the host's maximized state. The bShow setter recomputes Visible, so it
		/// is written only when the value changes.
		/// </summary>
		private void UpdateVisibility()
		{
			if (tab == null)
				return;

			if (tab.bShow != MiHost.IsMdiMaximized)
				tab.bShow = MiHost.IsMdiMaximized;
		}

		/// <summary>
		/// A window whose class matches mapBasicWindowClassName is bound and gets no tab. Any other
		/// window, or one whose handle is zero, gets a tab with its text and an icon chosen from
		/// its type.
		/// </summary>
		private void MiHost_AddDocumentWindow(object sender, WindowTextEventArgs ev)
		{
			try
			{
				if (tab == null)
					return;

				IntPtr hwnd = GetHWND(ev.WinID);
				if (hwnd != System.IntPtr.Zero)
				{
					StringBuilder className = new StringBuilder(20);
					Win32Api.GetClassName(hwnd, className, className.Capacity);
					if (className.ToString() == mapBasicWindowClassName)
					{
						BindMapBasicWindow(hwnd, ev.WinID);
						return;
					}
				}

				tab.MiAddTab(ev.WinID);
				tab.WinIDs[ev.WinID].Text = ev.Text;
				int wt = MiHost.GetWindowType(ev.WinID);
				setWindowType(ev.WinID, wt);
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, MiTabRes.ErrorMessage + Environment.NewLine + ex.Message, MiTabRes.ErrorString, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void MiHost_RemoveDocumentWindow(object sender, WinIDEventArgs ev)
		{
			if (tab == null)
				return;

			// The bound MapBasic window never had a tab, so its removal is skipped.
			if (ev.WinID != mb_win_id)
				tab.MiRemoveTab(ev.WinID);
		}

		private void MiHost_FrontWindowChanged(object sender, FrontWindowChangeEventArgs ev)
		{
			if (tab == null)
				return;

			tab.MiSelectTab(ev.Win_ID);
		}

		private void MiHost_SetDocumentMaximized(object sender, MaximizedEventArgs ev)
		{
			UpdateVisibility();
		}

		private void MiHost_SetDocumentWindowText(object sender, WindowTextEventArgs ev)
		{
			if (tab == null)
				return;

			if (tab.WinIDs.ContainsKey(ev.WinID))
				tab.WinIDs[ev.WinID].Text = ev.Text;
		}

		private void MiHost_SetDocumentWindowPos(object sender, WinIDEventArgs ev)
		{
			// When the host moves the bound window, it is resized back to fill InnerPanel. Moves
			// made by the timer tick itself are ignored.
			if ((mb_hwnd != System.IntPtr.Zero) && (ev.WinID == mb_win_id) && !bManualMbResize)
				StartSetMbSize();
		}

		/// <summary>
		/// Unknown type codes, like 27, fall back to image 0.
		/// </summary>
		private void setWindowType(int win_id, int wt)
		{
			if (tab == null)
				return;

			if (tab.WinIDs.ContainsKey(win_id))
			{
				switch (wt)
				{
					case 1:
						tab.WinIDs[win_id].ImageIndex = 1; // map
						break;
					case 2:
						tab.WinIDs[win_id].ImageIndex = 2; // list
						break;
					case 3:
						tab.WinIDs[win_id].ImageIndex = 3; // layout
						break;
					case 4:
						tab.WinIDs[win_id].ImageIndex = 4; // chart
						break;
					case 1002:
						tab.WinIDs[win_id].ImageIndex = 5; // map basic
						break;
					case 27:
						tab.WinIDs[win_id].ImageIndex = 0; // Mi native
						break;
					default:
						tab.WinIDs[win_id].ImageIndex = 0; // Mi native
						break;
				}
			}
		}

		/// <summary>
		/// Evaluates getWindowHWND on the host for the id and converts the result through int to a
		/// handle.
		/// </summary>
		private IntPtr GetHWND(int Win_id)
		{
			return (IntPtr)(int)MiHost.MB.EvalCommandEx(-1, "getWindowHWND", Win_id);
		}

		/// <summary>
		/// Applies the remembered visibility, and redocks a floating panel. It then captures style
		/// and placement on the first bind, pushes the window to the bottom of the z-order and
		/// moves focus elsewhere. Only after that does it reparent the window into InnerPanel,
		/// strip its frame and schedule a resize.
		/// </summary>
		private void BindMapBasicWindow(IntPtr hWnd, int win_id)
		{
			mb_hwnd = hWnd;
			mb_win_id = win_id;

			// A floating panel set straight to AutoHide is first made Visible, and AutoHide is then
			// applied on top.
			if (mb_pnl.Dock == MiDockPanel.MiDockingStyle.Float)
			{
				// AutoHide is applied to a floating panel only after first making it Visible.
				if (mb_OldVisibility == MiDockPanel.MiDockVisibility.AutoHide)
				{
					mb_pnl.Visibility = MiDockPanel.MiDockVisibility.Visible;
					mb_pnl.Visibility = MiDockPanel.MiDockVisibility.AutoHide;
				}
				else
					mb_pnl.Visibility = MiDockPanel.MiDockVisibility.Visible;
			}
			else
			{
				mb_pnl.Visibility = mb_OldVisibility;
				if (mb_pnl.Dock == MiDockPanel.MiDockingStyle.Float)
					mb_pnl.Dock = MiDockPanel.MiDockingStyle.Right;
			}

			if (wStyle == 0)
			{
				wStyle = (Win32Api.GetWindowLongPtr(mb_hwnd, (int)Win32Api.GWLParam.GWL_STYLE) & ~WS_MAXIMIZE);
				wStyle_binded = wStyle & ~(WS_MAXIMIZE | WS_CAPTION | WS_THICKFRAME);

				mb_wp = new Win32Api.WINDOWPLACEMENT();
				mb_wp.length = Marshal.SizeOf(mb_wp);
				Win32Api.GetWindowPlacement(mb_hwnd, ref mb_wp);
			}

			Win32Api.SetWindowPos(mb_hwnd, Win32Api.HWND_BOTTOM, 0, 0, 0, 0, SWP_NOSENDCHANGING | SWP_NOACTIVATE | SWP_NOMOVE | SWP_NOSIZE);

			// Makes the selected tab's window the front one. With no tab selected, it focuses the
			// MDI window's first child, unless that child is the MapBasic window itself.
			if (tab.SelectedTabPage != null)
				MiHost.FrontWindowID = ((MiXtraTabPage)tab.SelectedTabPage).win_id;
			else
			{
				IntPtr hwnd_mdiclient = Win32Api.FindWindowEx(MiHost.MdiHWND, System.IntPtr.Zero, System.IntPtr.Zero, System.IntPtr.Zero);
				if ((hwnd_mdiclient != System.IntPtr.Zero) && (hwnd_mdiclient != mb_hwnd))
					SetFocus(hwnd_mdiclient);
			}

			Win32Api.SetParent(mb_hwnd, InnerPanel.Handle);
			Win32Api.SetWindowLongPtr(mb_hwnd, (int)Win32Api.GWLParam.GWL_STYLE, wStyle_binded);

			StartSetMbSize();
		}

		/// <summary>
		/// Runs with redraw suspended. It returns the window to MiHost.MdiHWND and restores wStyle
		/// and the saved placement. While the host is maximized, the placement is applied with
		/// showCmd temporarily set to 3 and the stored value is then restored. The panel is hidden
		/// in every case, even when nothing was bound.
		/// </summary>
		internal void UnBindMapBasicWindow(bool bClose)
		{
			if (mb_hwnd != System.IntPtr.Zero)
			{
				MiHost.SetRedrawWindow(false);
				try
				{
					Win32Api.SetParent(mb_hwnd, MiHost.MdiHWND);
					Win32Api.SetWindowPos(mb_hwnd, Win32Api.HWND_BOTTOM, 0, 0, 0, 0, SWP_NOSENDCHANGING | SWP_NOACTIVATE | SWP_NOMOVE | SWP_NOSIZE);
					if (MiHost.IsMdiMaximized)
					{
						Win32Api.SetWindowLongPtr(mb_hwnd, (int)Win32Api.GWLParam.GWL_STYLE, wStyle);
						int iTmp = mb_wp.showCmd;
						mb_wp.showCmd = 3;
						Win32Api.SetWindowPlacement(mb_hwnd, ref mb_wp);
						mb_wp.showCmd = iTmp;
					}
					else
					{
						Win32Api.SetWindowLongPtr(mb_hwnd, (int)Win32Api.GWLParam.GWL_STYLE, wStyle);
						Win32Api.SetWindowPlacement(mb_hwnd, ref mb_wp);
					}
				}
				finally
				{
					MiHost.SetRedrawWindow(true);
				}

				if (bClose)
				{
					// Handle and id are cleared before WM_CLOSE. The Hidden visibility set below
					// then finds nothing bound in mb_pnl_VisibilityChanged and does not unbind a
					// second time.
					IntPtr tmp_hwnd = mb_hwnd;
					mb_hwnd = System.IntPtr.Zero;
					mb_win_id = 0;
					Win32Api.SendMessage(tmp_hwnd, Win32Api.WM_CLOSE, 0, 0);
				}
				else
				{
					mb_hwnd = System.IntPtr.Zero;
					mb_win_id = 0;
				}
			}

			mb_pnl.Visibility = MiDockPanel.MiDockVisibility.Hidden;
		}

		private void InnerPanel_Resize(object sender, EventArgs e)
		{
			StartSetMbSize();
		}

		/// <summary>
		/// Restarting the timer means a burst of resize events causes only one move, 100 ms after
		/// the last event. After Dispose the timer is null and this does nothing.
		/// </summary>
		private void StartSetMbSize()
		{
			if (tm_SetMbSize != null)
			{
				tm_SetMbSize.Stop();
				tm_SetMbSize.Start();
			}
		}

		/// <summary>
		/// Reapplies the frameless style before filling InnerPanel, so the window is sized without
		/// a caption or border.
		/// </summary>
		private void tm_SetMbSize_Tick(object sender, EventArgs e)
		{
			if (tm_SetMbSize != null)
			{
				tm_SetMbSize.Stop();

				if (mb_hwnd != System.IntPtr.Zero)
				{
					bManualMbResize = true;
					Win32Api.SetWindowLongPtr(mb_hwnd, (int)Win32Api.GWLParam.GWL_STYLE, wStyle_binded);
					Win32Api.MoveWindow(mb_hwnd, 0, 0, InnerPanel.Width, InnerPanel.Height, true);
					bManualMbResize = false;
				}
			}
		}
	}

	/// <summary>
	/// Tab strip keyed by host window id. bManualActivateTab is set around selection changes made
	/// in code, so OnSelectedPageChanged does not pass them to the host as FrontWindowID.
	/// </summary>
	public class MiXtraTabControl : XtraTabControl
	{
		bool bManualActivateTab = false;
		int selectedWinID = 0;

		private bool _bShow;
		public bool bShow
		{
			get { return _bShow; }
			set { _bShow = value; UpdateVisible(); }
		}

		public Dictionary<int, MiXtraTabPage> WinIDs = new Dictionary<int, MiXtraTabPage>();

		Timer tm = new Timer();
		/// <summary>
		/// Drag state: p is the mouse-down point, or Empty when the press was not on a tab, and
		/// page is the tab that was pressed.
		/// </summary>
		Point p = Point.Empty;
		XtraTabPage page;

		public MiXtraTabControl()
		{
			tm.Enabled = false;
			tm.Interval = 1;
			tm.Tick += new EventHandler(tm_Tick);

			this.AllowDrop = true;
		}

		/// <summary>
		/// Deferred to the 1 ms timer. Repeated calls keep only the last id, and an id without a
		/// tab is ignored at the tick.
		/// </summary>
		public void MiSelectTab(int win_id)
		{
			tm.Stop();
			selectedWinID = win_id;
			tm.Start();
		}

		public void MiAddTab(int win_id)
		{
			MiXtraTabPage tabPage = new MiXtraTabPage(win_id);
			// Adding a page can change the selection, so the flag keeps that change from reaching
			// the host.
			bManualActivateTab = true;
			TabPages.Add(tabPage);
			bManualActivateTab = false;
			WinIDs.Add(win_id, tabPage);

			if (MiHost.FrontWindowID == win_id)
			{
				tm.Stop();
				selectedWinID = win_id;
				tm.Start();
			}
			UpdateVisible();
		}

		public void MiRemoveTab(int win_id)
		{
			if (WinIDs.ContainsKey(win_id))
			{
				TabPages.Remove(WinIDs[win_id]);
				WinIDs.Remove(win_id);
				UpdateVisible();
			}
		}

		/// <summary>
		/// Only user-made changes to a page with a nonzero win_id become the host's front window.
		/// </summary>
		protected override void OnSelectedPageChanged(object sender, ViewInfoTabPageChangedEventArgs e)
		{
			if (TabPages.Count > 0)
				if (e.Page != null)
					if (((MiXtraTabPage)e.Page).win_id != 0)
						if (!bManualActivateTab)
							MiHost.FrontWindowID = ((MiXtraTabPage)e.Page).win_id;
		}

		/// <summary>
		/// Shown only when bShow is set and at least two tabs exist, so a single window shows no
		/// strip. The selection from before showing is set again afterwards.
		/// </summary>
		private void UpdateVisible()
		{
			if (!this.bShow)
			{
				this.Visible = false;
				return;
			}

			if (TabPages.Count > 1)
			{
				XtraTabPage page = this.SelectedTabPage;

				bManualActivateTab = true;
				try
				{
					this.Visible = true;
				}
				finally
				{
					bManualActivateTab = false;
				}

				this.SelectedTabPage = page;
			}
			else
				this.Visible = false;
		}

		private void tm_Tick(object sender, EventArgs e)
		{
			tm.Stop();
			if (WinIDs.ContainsKey(selectedWinID))
			{
				bManualActivateTab = true;
				this.SelectedTabPage = WinIDs[selectedWinID];
				bManualActivateTab = false;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			p = new Point(e.X, e.Y);
			XtraTabHitInfo info = this.CalcHitInfo(p);
			page = info.Page;
			if (info.Page == null) p = Point.Empty;
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// A drag starts once a left-button move goes past the system drag size from the press
			// point.
			if (e.Button == MouseButtons.Left && p != Point.Empty)
			{
				if (Math.Abs(e.X - p.X) > SystemInformation.DragSize.Width ||
					Math.Abs(e.Y - p.Y) > SystemInformation.DragSize.Height)
				{
					DoDragDrop(this, DragDropEffects.Move);
				}
			}
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			XtraTabHitInfo info = this.CalcHitInfo(this.PointToClient(new Point(e.X, e.Y)));
			// Only drags from this same control are accepted. The dragged page moves before a tab
			// to its left or after a tab to its right. If the pointer is no longer over it after
			// the move, a second Move based on its original index follows.
			if (info.Page != null && page != null && e.Data.GetData(typeof(MiXtraTabControl)) == this)
			{
				if (info.Page != page)
				{
					int page_index = TabPages.IndexOf(page);
					if (TabPages.IndexOf(info.Page) < TabPages.IndexOf(page))
					{
						TabPages.Move(TabPages.IndexOf(info.Page), page);
						info = this.CalcHitInfo(this.PointToClient(new Point(e.X, e.Y)));
						if (info.Page != page)
							TabPages.Move(page_index + 1, page);
					}
					else
					{
						TabPages.Move(TabPages.IndexOf(info.Page) + 1, page);
						info = this.CalcHitInfo(this.PointToClient(new Point(e.X, e.Y)));
						if (info.Page != page)
							TabPages.Move(page_index, page);
					}
				}
				e.Effect = DragDropEffects.Move;
			}
			else
				e.Effect = DragDropEffects.None;
		}
	}

	public class MiXtraTabPage : XtraTabPage
	{
		/// <summary>
		/// OnSelectedPageChanged treats an id of 0 as no window.
		/// </summary>
		public int win_id;

		public MiXtraTabPage(int win_id)
		{
			this.win_id = win_id;
		}
	}
}
