/*
 * Shows property forms for map rows chosen in the host, one tab per (table, row) pair held in
 * ControlData. Host selection events and the info tool fill ControlData. FillLcTab rebuilds the
 * tabs from it, with each tab's Tag holding a TabData that pairs a layout controller with its row.
 * SetCurPage then puts that controller's layout on the selected tab's panel and loads the row.
 * Clearing waits on a 500 ms timer that a new row selection can cancel, and user tab clicks are
 * cancelled and sent to the host as row selections through a 100 ms timer. The _manualSelectTab
 * flag lets tab changes made by code pass through.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.XtraLayout;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DaldaTix.Data;
using DaldaTix.MifStyle;
using RalveVio;
using static RalveVio.MbCommands;

namespace MiInfoEx
{
	/// <summary>
	/// Holds the toolbar, the tabbed LayoutControl and the cache of layout controllers that are
	/// reused across selections.
	/// </summary>
	internal class MiInfoExControl : XtraUserControl, IDisposable
	{
		/// <summary>
		/// Controllers keyed by the GUID in TableInfo.ExternalControl; LoadIsh tries these before
		/// falling back to mi.control.
		/// </summary>
		internal Dictionary<Guid, IInfoControl> externalControls = new Dictionary<Guid, IInfoControl>();
		
		private MiInfoEx mi;
		private DevExpress.XtraLayout.LayoutControl LC;
		private TabbedControlGroup TG;
		private System.Windows.Forms.Timer timer_ClearLcTab;
		private System.Windows.Forms.Timer timer_ChangeTab;
		/// <summary>
		/// Last row-selected event, saved even while the panel is hidden so SetPanelVisible can
		/// replay it; the timed clear sets it back to null.
		/// </summary>
		private MBOneRowSelectedArgs savedRowSelectedArgs;
		/// <summary>
		/// Follows mi.pnl.Appear; while false, row selection only saves its arguments and the info
		/// tool clears the host selection.
		/// </summary>
		private bool bPanelVisible;
		internal MiInfoBar menuBar;

		private DevExpress.XtraBars.BarSubItem btn_MnuRefresh;
		/// <summary>
		/// Rows to show in tab order; after FillLcTab, list index i is tab index i, which the
		/// row-selected handler relies on.
		/// </summary>
		private List<LayoutFormData> ControlData = new List<LayoutFormData>();
		/// <summary>
		/// One controller per table file path, so every row of the same table shares a controller;
		/// emptied only by the update-data button.
		/// </summary>
		internal Dictionary<string, IInfoLayoutController> tableSheets = new Dictionary<string, IInfoLayoutController>();

		/// <summary>
		/// True while code adds, removes or selects tabs, so TG_SelectedPageChanging does not
		/// cancel those changes or start the tab timer.
		/// </summary>
		private bool _manualSelectTab;
		
		internal MiInfoExControl(MiInfoEx mi)
		{
			try
			{
				// Runs before InitButtons because the buttons are added to the bar and bar manager
				// that this creates.
				InitializeComponent();
				
				InitButtons();
				menuBar = new MiInfoBar(this.bar);

				this.mi = mi;
				
				// Each handler returns early while timer_ClearLcTab is null, which is also the
				// state after Dispose.
				MiHost.MBOneRowSelected += new MBOneRowSelectedHandler(MiHost_MBOneRowSelectedEvent);
				MiHost.MBSelChanged += new EventHandler(MiHost_MBSelChangedEvent);
				MiHost.Command += new MessageWin32EventHandler(MiHost_Command);
				MiHost.SysCommand += new MessageWin32EventHandler(MiHost_SysCommand);

				InitLcTab();
				
				timer_ClearLcTab = new System.Windows.Forms.Timer();
				timer_ClearLcTab.Interval = 500;
				timer_ClearLcTab.Tick += new EventHandler(timer_ClearLcTab_Tick);

				timer_ChangeTab = new System.Windows.Forms.Timer();
				timer_ChangeTab.Interval = 100;
				timer_ChangeTab.Tick += new EventHandler(timer_ChangeTab_Tick);

				// Starts from the panel's current state; later changes arrive through
				// pnl_AppearChanged.
				this.bPanelVisible = mi.pnl.Appear;
				mi.pnl.AppearChanged += new MiDockPanel.MiAppearChangedEventHandler(pnl_AppearChanged);
			}
			catch(Exception ex)
			{
				// A failure is only shown, so the control can be left with only some of these
				// steps done.
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorExPluginInit + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		static string MetaPath { get { return Properties.Resources.ExternalControlMetaPath; } }

		/// <summary>
		/// Edit mode is the pressed state of the toggle, and the read-only event carries its
		/// inverse.
		/// </summary>
		internal bool EditMode
		{
			get { return btn_AllowEdit.Down; }
			set
			{
				MiInfoEx.OnReadOnlyChanged(new RalveVio.BoolEventArgs(!value));
				btn_AllowEdit.Down = value;
			}
		}

		private void MiHost_Command(Object sender, MessageWin32EventArgs ev)
		{
			try
			{
				// For this command code, tabs are cleared with every step on, including validation
				// of the shown page first.
				if(ev.WParam == 113)
				{
					ClearLcTab(true, true, true, true, true);
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void MiHost_SysCommand(Object sender, MessageWin32EventArgs ev)
		{
			try
			{
				// Same full clear as in MiHost_Command, for this system command code.
				if(ev.WParam == 61536)
				{
					ClearLcTab(true, true, true, true, true);
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void MiHost_MBSelChangedEvent(Object sender, EventArgs ev)
		{
			try
			{
				// Validation runs at once while the old row's tab is still shown, and the clear
				// itself is only scheduled.
				ValidatePage();
				
				StartClearLcTab();
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void MiHost_MBOneRowSelectedEvent(Object sender, MBOneRowSelectedArgs ev)
		{
			try
			{
				// A null timer means the control is disposed.
				if(timer_ClearLcTab == null)
					return;
				// Cancels a clear scheduled by a preceding selection change, so the new row is not
				// wiped 500 ms later.
				timer_ClearLcTab.Stop();
				// Saved before the visibility check so a hidden panel can show this row when it
				// appears.
				savedRowSelectedArgs = ev;

				if(!bPanelVisible)
					return;
				
				// Rows from any table other than the host's selection table count as a
				// deselection.
				if(ev.TableName != MiHost.SelectionTableName)
				{
					StartClearLcTab();
					return;
				}

				string tabName = MiHost.SelectionTablePath;
				// An empty table path or RowID 0 gives no row to show, so the tabs are cleared
				// after the delay.
				if(tabName == "" || ev.RowID == 0)
				{
					StartClearLcTab();
					return;
				}

				LayoutFormData newData = new LayoutFormData(ev.RowID, MiHost.SelectionTableName, tabName);
				// If the row is already in ControlData, for example as one of several info-tool
				// hits, the list is kept and only the selected tab moves; with hits [A:5, B:7,
				// A:9] and row B:7 selected, FillLcTab(1) runs.
				for( int i = 0; i < ControlData.Count; i++ )
				{
					if( ControlData[i].TableInfo.FilePath == newData.TableInfo.FilePath && 
						ControlData[i].TableInfo.TableName == newData.TableInfo.TableName && 
						ControlData[i].RowID == newData.RowID )
					{
						FillLcTab(i);
						return;
					}
				}

				// Any other row replaces the list with a single tab.
				ControlData.Clear();
				ControlData.Add(newData);
				FillLcTab(0);				
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void StartClearLcTab()
		{
			if(timer_ClearLcTab == null)
				return;
			
			// Restarting the timer makes the clear happen 500 ms after the last request; it is not
			// started when there are no tabs to clear.
			timer_ClearLcTab.Stop();
			if(TG.TabPages.Count != 0)
				timer_ClearLcTab.Start();
		}
		
		private void timer_ClearLcTab_Tick(Object sender, EventArgs e)
		{
			try
			{
				if(timer_ClearLcTab == null)
					return;
				timer_ClearLcTab.Stop();
				// Validation is off here; the selection-change path validates before it starts
				// this timer.
				ClearLcTab(true, true, true, false, true);
				savedRowSelectedArgs = null;
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Info tool callback: collects the objects at the clicked point into ControlData and picks
		/// one to select. SelectRow in finally runs even on the early returns, so a hidden panel, a
		/// disposed control or too many hits leave newData null and clear the host selection.
		/// </summary>
		private void OnToolButtonEvent(Int32 winID, Double x, Double y)
		{
			LayoutFormData newData = null;
			try
			{
                if (!bPanelVisible)
                    return;

                if (timer_ClearLcTab == null)
					return;
				timer_ClearLcTab.Stop();
				
				MiPointData[] points = MiHost.MB.GetPointData(winID, x, y);
				if(points != null && points.Length > 0)
				{
					// More than 20 hits are refused with a warning and ControlData is left as it
					// was.
					if(points.Length > 20)
					{
						XtraMessageBox.Show(this, Properties.Resources.ErrorTooMoreObjectSelected, 
							Properties.Resources.PluginName,
							MessageBoxButtons.OK, MessageBoxIcon.Warning );
						return;
					}
					ControlData.Clear();
					
					foreach(MiPointData point in points)
					{
						// A point with a tab name is used as is. Otherwise the mappable table and
						// its path are looked up, and points with neither are skipped.
						if(point.TabName != "") 
						{
							ControlData.Add(new LayoutFormData(point.RowID, point.TableName, point.TabName));
						}
						else if(point.TableName != null)
						{
							string tableName = MiHost.MB.GetMappableTable(point.TableName);
							string tablePath = MiHost.MB.GetTablePath(tableName);
							ControlData.Add(new LayoutFormData(point.RowID, tableName, tablePath));
						}
					}

                    LayoutFormData curData;
					// Prefers a hit from the table of the current tab. The loop runs backwards and
					// keeps overwriting newData, so it ends on the exact row if present, or else
					// on the lowest-index hit from that table. With [A:5, B:7, A:9] and current
					// A:3, it ends on A:5.
					if(TG.SelectedTabPageIndex >= 0)
                    {
						curData = dt_GetDataByTab(TG.SelectedTabPage);
						if(curData != null)
						{
                            for (Int32 i = ControlData.Count - 1; i >= 0; i--)
							{
                                if(ControlData[i].TableInfo.FilePath == curData.TableInfo.FilePath && 
                                    ControlData[i].TableInfo.TableName == curData.TableInfo.TableName)
								{
									newData = ControlData[i];
									if(newData.RowID == curData.RowID)
										break;
								}
							}
						}
					}
					// With no hit from the current table, the first hit is selected.
					if(newData == null && ControlData.Count > 0)
						newData = ControlData[0];
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Any failure ends in clearing the host selection.
				newData = null;
			}
			finally
			{
				// Only asks the host to select; the tabs are rebuilt when a row-selected event for
				// that row finds it in ControlData.
				SelectRow(newData);
			}
		}

		private void btn_Info_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				// Hands OnToolButtonEvent to the host as the callback for the next tool click.
				MiHost.PushToolButton(new ToolButtonDelegate(OnToolButtonEvent));
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btn_SelInfo_ItemClick(object sender, ItemClickEventArgs e)
		{
		}

		private void timer_ChangeTab_Tick(object sender, EventArgs e)
		{
			if(timer_ChangeTab == null)
				return;
			timer_ChangeTab.Stop();
			
			// A tab whose Tag holds no TabData gives a null Tag here and is ignored.
			if(timer_ChangeTab.Tag == null || !(timer_ChangeTab.Tag is LayoutFormData))
				return;
			
			LayoutFormData data = (LayoutFormData)timer_ChangeTab.Tag;
			SelectRow(data);
		}
		
		/// <summary>
		/// A user tab switch is always cancelled, even after an exception, and replayed as a host
		/// row selection. Restarting the timer means that of several quick clicks only the last one
		/// within 100 ms is used.
		/// </summary>
		private void TG_SelectedPageChanging(object sender, LayoutTabPageChangingEventArgs e)
		{
			if(_manualSelectTab)
				return;

			try
			{
				LayoutFormData data =  dt_GetDataByTab(e.Page);
				
				timer_ChangeTab.Tag = data;
				timer_ChangeTab.Stop();
				timer_ChangeTab.Start();
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			e.Cancel = true;
		}

		private void SelectRow(LayoutFormData data)
		{
			try
			{
				// Null data clears the host selection. A failed selection clears the tabs fully
				// before showing the error.
				if(data == null)
				{
					MiHost.MB.ClearSelection();
				}
				else
				{
					MiHost.MB.SelectRow(data.TableInfo.TableName, data.RowID);
				}
			}
			catch (Exception ex)
			{
				ClearLcTab(true, true, true, true, true);
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorFormFill + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Sets up the toolbar items between BeginUpdate and EndUpdate. Image indexes point into
		/// imageCollection1, and the refresh submenu groups the update-data and update-dictionary
		/// buttons.
		/// </summary>
		private void InitButtons()
		{
			barManager1.BeginUpdate();
			btn_AllowEdit.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;

			btn_AllowEdit.Caption = Properties.Resources.btnAllowEditText;
			btn_AllowEdit.Hint = Properties.Resources.btnAllowEditText;
			btn_AllowEdit.Id = 1;
			btn_AllowEdit.ImageIndex = 0;
			btn_AllowEdit.Name = "btn_AllowEdit";
			btn_AllowEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_AllowEdit_ItemClick);
			// 
			// btnUpdateData
			// 
			this.btn_UpdateData.Caption = Properties.Resources.btnUpdateDataText;
			this.btn_UpdateData.Hint = Properties.Resources.btnUpdateDataText;
			this.btn_UpdateData.Id = 7;
			this.btn_UpdateData.ImageIndex = 1;
			this.btn_UpdateData.Name = "btn_UpdateData";
			this.btn_UpdateData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_UpdateData_ItemClick);
			// 
			// btnUpdateDics
			// 
			this.btn_UpdateDics.Caption = Properties.Resources.btnUpdateDicsText;
			this.btn_UpdateDics.Hint = Properties.Resources.btnUpdateDicsText;
			this.btn_UpdateDics.Id = 6;
			this.btn_UpdateDics.ImageIndex = 2;
			this.btn_UpdateDics.Name = "btn_UpdateDics";
			this.btn_UpdateDics.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_UpdateDics_ItemClick);
			// 
			// btn_MnuRefresh
			// 
			btn_MnuRefresh = new BarSubItem(barManager1, "");
			btn_MnuRefresh.Hint = Properties.Resources.btnMnuRefreshText;
			btn_MnuRefresh.Id = 5;
			btn_MnuRefresh.ImageIndex = 1;
			btn_MnuRefresh.AddItems(new DevExpress.XtraBars.BarItem[] {
				this.btn_UpdateData,
				this.btn_UpdateDics});
			btn_MnuRefresh.Name = "btn_MnuRefresh";
			btn_MnuRefresh.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			// 
			// btnInfo
			// 
			this.btn_Info.Caption = Properties.Resources.btnInfoText;
			this.btn_Info.Hint = Properties.Resources.btnInfoText;
			this.btn_Info.Id = 8;
			this.btn_Info.ImageIndex = 3;
			this.btn_Info.Name = "btn_Info";
			this.btn_Info.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_Info_ItemClick);
			// 
			// Bar
			// 
			this.bar.AddItems(new DevExpress.XtraBars.BarItem[] {
				this.btn_AllowEdit,
				this.btn_MnuRefresh,
				this.btn_Info});
			barManager1.EndUpdate();
		}

		private void pnl_AppearChanged(Object sender, MiDockPanel.MiAppearChangedEventArgs e)
		{
			SetPanelVisible(e.Appear);
		}

		private void SetPanelVisible(Boolean bPanelVisible)
		{
			// Does nothing if the state is unchanged. On becoming visible it replays the last
			// saved row event, so rows selected while hidden are shown.
			if(this.bPanelVisible == bPanelVisible)
				return;
			this.bPanelVisible = bPanelVisible;
				
			if(bPanelVisible && savedRowSelectedArgs != null)
			{
				MiHost_MBOneRowSelectedEvent(null, savedRowSelectedArgs);
			}
		}

		private void dt_SetTabData(LayoutGroup lg, IInfoLayoutController ish, LayoutFormData fData)
		{
			// The TabData in the tab's Tag links the page to its controller and row; every dt_
			// getter returns null for any other Tag.
			lg.Tag =  new TabData(ish, fData);
		}

		private ContainerControl dt_GetLcByTab(LayoutGroup lg)
		{
			if(lg.Tag is TabData)
				return (lg.Tag as TabData).Lc;
			return null;
		}

		private LayoutFormData dt_GetDataByTab(LayoutGroup lg)
		{
			if(lg.Tag is TabData)
				return (lg.Tag as TabData).FData;
			return null;
		}

		private IInfoLayoutController dt_GetIshByTab(LayoutGroup lg)
		{
			if(lg.Tag is TabData)
				return (lg.Tag as TabData).Ish;
			return null;
		}

		private DevExpress.XtraEditors.PanelControl dt_GetPanelByTab(LayoutGroup lg)
		{
			// Expects the panel to be the first item of the group, as AddIsh creates it.
			if(lg.Items[0] is LayoutControlItem && (lg.Items[0] as LayoutControlItem).Control is DevExpress.XtraEditors.PanelControl)
				return (lg.Items[0] as LayoutControlItem).Control as DevExpress.XtraEditors.PanelControl;
			return null;
		}
		
		internal void ValidatePage()
		{
			ValidatePage(TG.SelectedTabPage);
		}
		
		private void ValidatePage(LayoutGroup page)
		{
			try
			{
                if (page == null)
					return;
				// Commits the pending editor value before the controller's OnValidate sees the
				// row.
				this.Validate();

				LayoutFormData data = dt_GetDataByTab(page);
				IInfoLayoutController ish = dt_GetIshByTab(page);
				
				if(data != null && ish != null)
					ish.OnValidate(data);
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void HideShowPage(IInfoLayoutController prev, IInfoLayoutController cur)
		{
			try
			{
				// Nothing happens when both are null or they are the same controller, so moving
				// between rows of one table neither hides nor shows its page.
				if(prev == null && cur == null)
					return;
				
				if(prev == cur)
					return;

				if(prev != null)
					prev.HidePage();
				if(cur != null)
					cur.ShowPage();
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void InitLcTab()
		{
			// LC is built here but only added to the control by DoVisibleLC, when the first tab is
			// added.
			LC = new DevExpress.XtraLayout.LayoutControl();
			LC.BeginUpdate();

			InitLayoutOptionsSerialization(LC);			
			LC.AllowCustomization = false;
			LC.Root.TextVisible = false;
			LC.Root.Padding = new DevExpress.XtraLayout.Utils.Padding( 0 );
		
			LC.Dock = DockStyle.Fill;

			// All pages live in this one tabbed group; MultiLine wraps the headers when there are
			// many hits.
			TG = LC.Root.AddTabbedGroup();

			TG.Padding = new DevExpress.XtraLayout.Utils.Padding( 0 );
			TG.MultiLine = DevExpress.Utils.DefaultBoolean.True;
			TG.SelectedPageChanging += new LayoutTabPageChangingEventHandler(TG_SelectedPageChanging);

			LC.EndUpdate();
		}

		internal void InitLayoutOptionsSerialization(LayoutControl lc)
		{
			lc.OptionsSerialization.RestoreAppearanceItemCaption = true;
			lc.OptionsSerialization.RestoreAppearanceTabPage = true;
			lc.OptionsSerialization.RestoreGroupPadding = true;
			lc.OptionsSerialization.RestoreGroupSpacing = true;
			lc.OptionsSerialization.RestoreLayoutGroupAppearanceGroup = true;
			lc.OptionsSerialization.RestoreLayoutItemCustomizationFormText = true;
			lc.OptionsSerialization.RestoreLayoutItemPadding = true;
			lc.OptionsSerialization.RestoreLayoutItemSpacing = true;
			lc.OptionsSerialization.RestoreLayoutItemText = true;
			lc.OptionsSerialization.RestoreRootGroupPadding = true;
			lc.OptionsSerialization.RestoreRootGroupSpacing = true;
			lc.OptionsSerialization.RestoreTabbedGroupPadding = true;
			lc.OptionsSerialization.RestoreTabbedGroupSpacing = true;
			lc.OptionsSerialization.RestoreTextToControlDistance = true;
		}		

		/// <summary>
		/// Every call removes all tab pages and hosted controls; the flags only add the extra
		/// steps. Validation comes first because it reads the selected page, which is gone after
		/// removal. Controllers stay cached in tableSheets.
		/// </summary>
		private void ClearLcTab(bool hideLC, bool clearControlData, bool callHidePage, bool callValidatePage, bool callDataChanged)
		{
			if(timer_ClearLcTab == null)
				return;

			timer_ClearLcTab.Stop();
			if(clearControlData)
				ControlData.Clear();

			if(callValidatePage)
				ValidatePage();

			// A data-changed event with null data tells listeners that no row is shown.
			if(callDataChanged)
				MiInfoEx.OnDataChanged(new MiInfoEx.DataChangedEventArgs(null));


			// Removing pages changes the selection, and without the flag the tab handler would
			// cancel it and start the tab timer.
			_manualSelectTab = true;
			try
			{
				if(hideLC)
					DoVisibleLC(false);
				
				if(callHidePage && TG.SelectedTabPage != null)
					HideShowPage(dt_GetIshByTab(TG.SelectedTabPage), null);
				// Removes the first page until none are left.
				while(TG.TabPages.Count > 0)
				{
					LayoutGroup pp = TG.TabPages[0];

					TG.RemoveTabPage(pp);
				} 
				LC.Controls.Clear();
			}
			finally
			{
				_manualSelectTab = false;
			}
		}

		internal void FillLcTab()
		{
			FillLcTab(TG.SelectedTabPageIndex);
		}
		
		/// <summary>
		/// Notes the current tab's controller before the clear so SetCurPage can hide it, unless
		/// the same controller shows again. The clear here keeps LC attached and skips validation
		/// and notification, and a negative index selects tab 0.
		/// </summary>
		private void FillLcTab(int PageIndex)
		{
			IInfoLayoutController curIsh = null;
			Int32 CurPageIndex = TG.SelectedTabPageIndex;
			if(CurPageIndex >= 0)
				curIsh = dt_GetIshByTab(TG.SelectedTabPage);

			ClearLcTab(false, false, false, false, false);

			this._manualSelectTab = true;
			try
			{
				for(Int32 i = 0; i < this.ControlData.Count; i++ )
				{
					// One tab per ControlData entry, in order, so tab indexes match list indexes.
					AddIsh(LoadIsh(this.ControlData[i]), this.ControlData[i]);
				}
				if(PageIndex >= 0)
					TG.SelectedTabPageIndex = PageIndex;
				else
					TG.SelectedTabPageIndex = 0;
			}
			finally
			{
				this._manualSelectTab = false;
			}
			
			SetCurPage(curIsh);
		}
		
		private IInfoLayoutController LoadIsh(LayoutFormData fData)
		{
			// Controllers are shared by table file path. An external controller for the table's
			// GUID wins, and mi.control is the fallback.
			if(tableSheets.ContainsKey(fData.TableInfo.FilePath))
				return tableSheets[fData.TableInfo.FilePath];

			Guid externalControlguid = fData.TableInfo.ExternalControl;

			IInfoLayoutController ish = null;

			if(externalControlguid != Guid.Empty && externalControls.ContainsKey(externalControlguid))
				ish = externalControls[externalControlguid].GetLayoutController(fData);
			if(ish == null)
				ish = this.mi.control.GetLayoutController(fData);
			
			tableSheets.Add(fData.TableInfo.FilePath, ish);
			
			return ish;
		}
		
		private void SetCurPage(IInfoLayoutController ish_prev)
		{
			// Only the selected tab gets its controller's layout and data. HideShowPage sits in
			// finally, so the previous controller is hidden even when the new page has no
			// controller.
			LayoutGroup CurTabPage = TG.SelectedTabPage;
			IInfoLayoutController ish_cur = null;
			try
			{
				if(CurTabPage == null)
					return;

				ish_cur = dt_GetIshByTab(CurTabPage);
				if(ish_cur == null)
					return;

				PutLcOnPanel(CurTabPage);
	
				FillLci();
			}
			finally
			{
				HideShowPage(ish_prev, ish_cur);
			}
		}

		/// <summary>
		/// Each tab starts with an empty borderless panel; PutLcOnPanel places the controller's
		/// layout in it once that tab is selected.
		/// </summary>
		private void AddIsh(IInfoLayoutController ish, LayoutFormData fData)
		{
			DevExpress.XtraEditors.PanelControl pCtrl = new DevExpress.XtraEditors.PanelControl();
			pCtrl.Padding = new System.Windows.Forms.Padding(0);
			pCtrl.BorderStyle = BorderStyles.NoBorder;

			DoVisibleLC(true);
			LayoutControlGroup lg = TG.AddTabPage(ish.GetPageTitle());
			LayoutControlItem lci = lg.AddItem("", pCtrl);
			lci.TextVisible = false;
			lci.Padding = new DevExpress.XtraLayout.Utils.Padding(0);
			dt_SetTabData(lg, ish, fData);

			// New controllers get the read-only state from the toggle, because DoReadOnly only
			// reaches controllers already cached.
			ish.DoReadOnly(!this.btn_AllowEdit.Down);
		}
		
		private void PutLcOnPanel(LayoutGroup tg)
		{
			DevExpress.XtraEditors.PanelControl pCtrl = dt_GetPanelByTab(tg);
			ContainerControl LCtrl = dt_GetLcByTab(tg);

			// A controller shared by several tabs has one layout control. Adding it to this panel
			// moves it from any other parent, and a panel that already has a child is left alone.
			if(pCtrl != null && LCtrl != null && pCtrl.Controls.Count == 0) 
			{ 
				pCtrl.Controls.Add(LCtrl); 
			}
		}

		/// <summary>
		/// The Contains checks make repeated calls harmless. BringToFront puts LC last in docking
		/// order, so its Fill docking takes the space left by the bar dock controls.
		/// </summary>
		void DoVisibleLC(bool bVisible)
		{
			if(bVisible)
			{
				if(!this.Controls.Contains(LC))
				{
					this.Controls.Add(LC);
					LC.BringToFront();
				}
			}
			else
			{
				if(this.Controls.Contains(LC))
					this.Controls.Remove(LC);
			}
		}

		private void FillLci()
		{
			if(TG.SelectedTabPage == null)
				return;

			// Pushes the tab's row into its controller and tells listeners. A tab lacking either
			// part makes everything clear.
			IInfoLayoutController ish = dt_GetIshByTab(TG.SelectedTabPage);
			if(ish != null)
			{
				LayoutFormData data = dt_GetDataByTab(TG.SelectedTabPage);
				if(data != null)
				{
					ish.SetData(data);
					MiInfoEx.OnDataChanged(new MiInfoEx.DataChangedEventArgs(data));
					return;
				}
			}

			ClearLcTab(true, true, true, true, true);
		}

		internal void UpdateData(String tableName, String columnName, String value, Int32 rowID)
		{
			try
			{
				// The command is built by joining the strings, with value inserted verbatim, so
				// any quoting the host syntax needs must already be in it. For example, table
				// Roads, column Name, value "Main" and row 12 give Update Roads Set Name="Main"
				// Where RowID=12.
				MiHost.MB.EvalCommand(
						"Update " + tableName + " Set " + 
						columnName + "=" + value +
						" Where RowID=" + rowID.ToString());

				MiInfoEx.OnTableUpdated(new MiInfoEx.TableCellDataEventArgs(tableName, columnName, value, rowID));
			}
			catch (MBException bex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorRefresh + Environment.NewLine + bex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorRefresh + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// Reloads the shown form only when the host is idle, and this runs whether or not the
			// update succeeded.
			try
			{
				if(MiHost.State == MiHost.SPStates.spstIdle)
					FillLci();
			}
			catch (MBException bex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorRefresh + Environment.NewLine + bex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorRefresh + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Sets geometry-bound parts of a style to null: the label point and angle, the polyline
		/// smoothing and the region center. A collection only recurses into its region style.
		/// </summary>
		private void ClearStyleForGeometry(MiObjStyleBase style)
		{
			switch(style.StyleType)
			{
				case MiObjStyleBase.StyleTypes.Collection:
					MiObjStyleCollection sc = style as MiObjStyleCollection;
					if(sc.StyleRegion != null)
						this.ClearStyleForGeometry(sc.StyleRegion);
					break;
				case MiObjStyleBase.StyleTypes.Text:
					MiObjStyleText ste = style as MiObjStyleText;
					if(ste.LabelLine != null)
						ste.LabelLine.LabelPoint = null;
					ste.Angle = null;
					break;
				case MiObjStyleBase.StyleTypes.Pline:
					MiObjStylePline stp = style as MiObjStylePline;
					stp.Smooth = null;
					break;
				case MiObjStyleBase.StyleTypes.Region:
					MiObjStyleRegion str = style as MiObjStyleRegion;
					str.Center = null;
					break;
			}
		}

		/// <summary>
		/// Geometric style types are cloned before the clearing, so the caller's object is not
		/// changed; other types are passed on unchanged.
		/// </summary>
		internal void SetStyle(String tableName, MiObjStyleBase style, Int32 rowID)
		{
			if(style == null)
				return;
			try
			{
				MiObjStyleBase style2;
				switch(style.StyleType)
				{
					case MiObjStyleBase.StyleTypes.Pline:
					case MiObjStyleBase.StyleTypes.Region:
					case MiObjStyleBase.StyleTypes.Collection:
					case MiObjStyleBase.StyleTypes.Text:
						style2 = (MiObjStyleBase)style.Clone();
						this.ClearStyleForGeometry(style2);
						break;
					default:
						style2 = style;
						break;
				}
				MiHost.MB.SetObjStyle(tableName, rowID, style2);
			}
			catch (MBException)
			{
				throw;
			}
		}
		
		private void btn_AllowEdit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
                // Applies the new state to every cached controller, then raises the read-only
                // event.
                DoReadOnly(!this.btn_AllowEdit.Down);
                MiInfoEx.OnReadOnlyChanged(new RalveVio.BoolEventArgs(!this.btn_AllowEdit.Down));
            }
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btn_UpdateData_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				// Drops the table info cache and the controllers, so FillLcTab loads fresh
				// controllers and keeps the current tab index.
				MiTableInfo.ClearCache();
				this.tableSheets.Clear();
				this.mi.control.RefreshControl();
                MiInfoEx.OnRefreshControl(new System.EventArgs());

				FillLcTab();
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btn_UpdateDics_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				this.mi.control.RefreshDictionary();
                MiInfoEx.OnRefreshDictionary(new System.EventArgs());
            }
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Only reaches controllers already in tableSheets; AddIsh covers controllers loaded later.
		/// </summary>
		private void DoReadOnly(bool bReadOnly)
		{
			try
			{
				foreach(KeyValuePair<String, IInfoLayoutController> pair in this.tableSheets)
				{
					pair.Value.DoReadOnly(bReadOnly);
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, 
					Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}
		
		protected override void Dispose( bool disposing ) 
		{
			// The timers are set to null, which every handler checks before it does any work.
			if(timer_ClearLcTab != null)
			{
				timer_ClearLcTab.Dispose();
				timer_ClearLcTab = null;
			}

			if(timer_ChangeTab != null)
			{
				timer_ChangeTab.Dispose();
				timer_ChangeTab = null;
			}

			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		
		private DevExpress.XtraBars.BarManager barManager1;
		internal DevExpress.XtraBars.BarButtonItem btn_AllowEdit = new DevExpress.XtraBars.BarButtonItem();
		private DevExpress.XtraBars.Bar bar;
		private DevExpress.XtraBars.BarButtonItem btn_UpdateData = new DevExpress.XtraBars.BarButtonItem();
		private DevExpress.XtraBars.BarButtonItem btn_UpdateDics = new DevExpress.XtraBars.BarButtonItem();
		private DevExpress.XtraBars.BarButtonItem btn_Info = new DevExpress.XtraBars.BarButtonItem();
		private DevExpress.XtraBars.BarButtonItem btn_SelInfo = new DevExpress.XtraBars.BarButtonItem();
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.Utils.ImageCollection imageCollection1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The bar items are created by field initializers and configured in InitButtons. MaxItemId
		/// 10 is above the ids 1, 5, 6, 7 and 8 assigned there.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MiInfoExControl));
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar = new DevExpress.XtraBars.Bar();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.imageCollection1 = new DevExpress.Utils.ImageCollection();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager1
			// 
			this.barManager1.AllowCustomization = false;
			this.barManager1.AllowMoveBarOnToolbar = false;
			this.barManager1.AllowQuickCustomization = false;
			this.barManager1.AllowShowToolbarsPopup = false;
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
				this.bar});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Images = this.imageCollection1;
            this.barManager1.MaxItemId = 10;
			// 
			// bar
			// 
			this.bar.BarName = "Main menu";
			this.bar.DockCol = 0;
			this.bar.DockRow = 0;
			this.bar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar.OptionsBar.DrawDragBorder = false;
			this.bar.OptionsBar.UseWholeRow = true;
			this.bar.Text = "Main menu";
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Size = new System.Drawing.Size(476, 29);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 415);
			this.barDockControlBottom.Size = new System.Drawing.Size(476, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 29);
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 386);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(476, 29);
			this.barDockControlRight.Size = new System.Drawing.Size(0, 386);
			// 
			// imageCollection1
			// 
			this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
			// 
			// MiInfoExControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "MiInfoExControl";
			this.Size = new System.Drawing.Size(476, 415);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
