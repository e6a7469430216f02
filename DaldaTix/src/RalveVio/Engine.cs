/*
 * Loads plugin assemblies listed in an XML settings file and keeps their data nodes in step with
 * that file. It also restores and saves the dock-panel layout, ties each panel to a checkable menu
 * item, owns one shared ODBC, Oracle or SQLite connection and relays selection changes to the
 * host. The expected order is LoadData (fills loadedPlugin and loads form, connection and plugin
 * settings), then OnIniting (restores the layout and prunes plugin data), then OnInited
 * (optionally connects), and finally OnClosing. Each step reloads the settings through
 * MiHost.LoadSettingsFile with a one-minute timeout and writes back through SaveSettingsFile. Most
 * steps catch exceptions and show an error box instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Xml;
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Alerter;

using RalveVio.Connection;


namespace RalveVio
{
    /// <summary>The class providing functionality of panel library
    /// <para>This class is abstract. Is used for personification.</para>
    /// </summary>
    internal abstract partial class Engine : IDisposable
	{
        #region ------- protected variables --------

        /// <summary>
        /// Delays the one-row selection notification. Start_MBOneRowSelectedEvent_timer starts it,
        /// each selection change stops it, and MBOneRowSelectedEvent_timer_Tick stops it on its
        /// first tick, so a single row must stay selected for one interval before the event is
        /// raised.
        /// </summary>
        protected System.Windows.Forms.Timer	mbOneRowSelectedEvent_timer;

        /// <summary>
        /// Two-way map between each panel and its menu item id: OnMBMenuEvent looks up by id and
        /// pnl_VisibilityChanged looks up by panel. AddPanelToMenu fills it.
        /// </summary>
        protected readonly DoubleKeyDictionary<MiDockPanel, int>
									menuPanels;
        /// <summary>
        /// Last non-hidden visibility of each panel, recorded on every visibility change.
        /// Re-checking a menu item restores this state rather than plain Visible.
        /// </summary>
        protected readonly Dictionary<MiDockPanel, MiDockPanel.MiDockVisibility>
									menuPanelsOldVisibility;

        /// <summary>
        /// Connection handle returned by the host. MiConnection passes the previous value into each
        /// host call and stores the new one; it is set to -1 for an unknown provider.
        /// </summary>
        protected int				hdbc;
        /// <summary>
        /// Shared connection wrapper whose Provider is replaced by ConnectDBConnection, so callers
        /// keep one object while the underlying connection changes.
        /// </summary>
        protected DBConnectionNet	db_cn;
        protected FrmConSelect		frm_conSelect;
        protected FrmConnectOra		frm_conOra;
        /// <summary>
        /// ODBC parameters kept after a successful ODBC connect; MiConnection and
        /// OpenSimilarConnection read their connection data from here.
        /// </summary>
        protected ODBCConnect		cn_Odbc;
        protected FrmConnectSQLite	frm_conSQLite;

        protected readonly int		AlertDelay;
        protected AlertControl 		alert;
        #endregion

        #region ------ protected class -------

        /// <summary>
        /// One plugin class found by ExamineAssembly; ClassName is the full type name later passed
        /// to Assembly.CreateInstance.
        /// </summary>
        protected class AvailablePlugin
        {
            public string			AssemblyPath;
            public string			ClassName;
        }

        #endregion

        #region ------- internal enum ------

        /// <summary>
        /// Kinds of selection change passed to OnSelChangedEvent; only OneRowAdded can start the
        /// delayed one-row notification.
        /// </summary>
        internal enum MBSelChangedType
        {
            OneRowAdded = 1,
            OneRowRemoved = 2,
            MultipleRowsAdded = 3,
            MultipleRowsRemoved = 4
        }

        #endregion

        #region ------- internal variables -------

        /// <summary>
        /// Loaded plugins keyed by PluginUID, rebuilt from scratch by LoadData; when two plugins
        /// share a UID, the first one found is kept.
        /// </summary>
        internal Dictionary<Guid, PluginData>
									loadedPlugin;

		/// <summary>
		/// Cache behind SelectionTablePath; null means not yet computed, and OnSelChangedEvent
		/// resets it on every selection change.
		/// </summary>
		internal string				selectionTablePath;
        #endregion

        #region ----- internal abstract functions  -------

        internal abstract bool IsAppActivated { get; }
        internal abstract int FrontWindowType { get; }

        internal abstract int regMbx 		(string uid);
        internal abstract int unregMbx 		(string uid);
        internal abstract bool containsMbx 	(int id_mbx);
        internal abstract int GetID_Mbx 	(string uid);
        #endregion

        #region ----- protected abstract functions  -------

        protected abstract void alert_BeforeFormShow(object sender, AlertFormEventArgs e);
        internal abstract void ShowAlert 	(string title, string text);
        internal abstract void ShowAlert 	(string title, string text, int delay, bool allowHtmlText);
        internal abstract int GetWindowType (int win_id);
        internal abstract void SetRedrawWindow (bool bRedraw);
        #endregion

        #region ------- internal abstract properties -------

        internal abstract int FrontWindow { get; set; }
        internal abstract bool IsMdiMaximized { get; }
        #endregion

        #region ------- internal properties -------

        /// <summary>
        /// Fetched from the creator on each access rather than stored; OnIniting treats null as an
        /// unsupported host version.
        /// </summary>
        internal IMiDockManager Dmngr		{get {return MiDockManagerCreator.GetMiDockManager();}}
		internal FrmProperties Prop			{get; private set;}
		internal IntPtr MainhWnd			{get; private set;}
		internal IntPtr HModule				{get; private set;}
		internal static DirectoryInfo Dir	{get; private set;}

		internal string SelectionTableName	{get; private set;}
		/// <summary>
		/// Computed lazily through selectionTablePath on first read after a selection change.
		/// </summary>
		internal string SelectionTablePath	{get{return GetSelectionTablePath();}}
		internal int SelectionCount			{get; private set;}
		internal int SelectionrID			{get; private set;}

		/// <summary>
		/// Changes only on connection transitions seen by db_cn_StateChange.
		/// </summary>
		internal bool BConnected			{get; private set;}
		#endregion

        #region ------- internal functions ------

        /// <summary>
        /// Host handlers get OnClosing with the settings document first, so they can write their
        /// own nodes before connection settings and layout are added and the file is saved. If the
        /// file can't be loaded nothing is saved, but the dock manager is still closed and Dispose
        /// still runs. An exception skips every later step, including Dispose.
        /// </summary>
        public virtual void OnClosing()
		{
			try
			{
				XmlDocument doc = MiHost.LoadSettingsFile(TimeSpan.FromMinutes(1));
				if (doc != null)
				{
					MiHost.OnClosing(new XmlDocumentEventArgs(doc));

					XmlNode docNode = doc.DocumentElement;
					Prop.SaveConnectionSettings(Utils.MakeNode(docNode, SmartPanelsRes.Properties.Resources.Node_PropertyForm));
					// The node name carries the dock manager version, so a layout saved under
					// another version is never restored by OnIniting.
					SavePanelsLayout(Utils.MakeNode(docNode, (SmartPanelsRes.Properties.Resources.Node_Panels + "_" + Dmngr.Version.ToString())));
					MiHost.SaveSettingsFile(doc, TimeSpan.FromMinutes(1));
				}

                MiDockManagerCreator.CloseMiDockManager();

				Dispose();
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle,
					SmartPanelsRes.Properties.Resources.ErrorClose + Environment.NewLine + Utils.GetExceptionString(ex),
					SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Restores the layout inside BeginUpdate/EndUpdate. LoadPanelsLayout catches its own
		/// errors, so EndUpdate is still reached. OnAfterLoadPanels is raised whether or not the
		/// settings file loaded, but plugin data is pruned and saved only when it did.
		/// </summary>
		internal virtual void OnIniting()
		{
			try
			{
				if (Dmngr == null)
					throw new Exception("Unknown MapInfo version.");

				XmlDocument doc = MiHost.LoadSettingsFile(TimeSpan.FromMinutes(1));
				if (doc != null)
				{
					Dmngr.BeginUpdate();
                    // Panel ids that plugins report as restored are handed to the dock manager
                    // along with the saved layout.
                    List<Guid> savedPanels = getUsedPanels();
					LoadPanelsLayout(doc.SelectSingleNode(string.Format("{0}/{1}_{2}",
						SmartPanelsRes.Properties.Resources.Node_SmartPanels,
						SmartPanelsRes.Properties.Resources.Node_Panels,
						Dmngr.Version.ToString())), savedPanels
                        );
					Dmngr.EndUpdate();

					MiHost.OnAfterLoadPanels(new EventArgs());

					MakePluginsXml(doc);

					MiHost.SaveSettingsFile(doc, TimeSpan.FromMinutes(1));
				}
				else
				{
					MiHost.OnAfterLoadPanels(new EventArgs());
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle,
					SmartPanelsRes.Properties.Resources.ErrorInit + Environment.NewLine + Utils.GetExceptionString(ex),
					SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

        /// <summary>
        /// Concatenates every plugin's RestoredPanels in dictionary order, skipping null lists and
        /// keeping duplicates. The result is an empty list when no plugin reports panels.
        /// </summary>
        protected List<Guid> getUsedPanels()
        {
            List<Guid> retLst = new List<Guid>();
            foreach ( KeyValuePair<Guid,PluginData> data in loadedPlugin )
            {
                if ( data.Value.Plugin.RestoredPanels != null )
                    retLst.AddRange(data.Value.Plugin.RestoredPanels);
            }

            return retLst;
        }

        /// <summary>
        /// Brings the PluginsData node in line with loadedPlugin. For example, if the file holds
        /// entries for A and B and A and C are loaded, B is removed, an empty entry for C is
        /// appended, and A keeps its children.
        /// </summary>
        protected void MakePluginsXml(XmlDocument doc)
		{
			if (doc == null)
				return;

			XmlNode xmlND;
			XmlNode plignsND = doc.DocumentElement;
			XmlNode pluginsDataND = Utils.MakeNode(plignsND, SmartPanelsRes.Properties.Resources.Node_PluginsData);
			XmlNodeList list = pluginsDataND.SelectNodes(SmartPanelsRes.Properties.Resources.Node_Plugin);

			foreach (XmlNode curND in list)
			{
				// A missing attribute makes ndAttr.Value throw, and so does a value that is not a
				// GUID; the catch turns both into Guid.Empty, so the entry is removed.
				XmlAttribute ndAttr = curND.Attributes[SmartPanelsRes.Properties.Resources.Attribute_UID];

				Guid id = Guid.Empty;
				try { id = new Guid(ndAttr.Value); }
				catch { id = Guid.Empty; }

				if (id == Guid.Empty || ! loadedPlugin.ContainsKey(id))
				{
					pluginsDataND.RemoveChild(curND);
				}
			}

			foreach (KeyValuePair<Guid, PluginData> pluginData in loadedPlugin)
			{
				xmlND = pluginsDataND.SelectSingleNode
					(string.Format("{0}[attribute::{1}=\"{2}\"]",
						SmartPanelsRes.Properties.Resources.Node_Plugin,
						SmartPanelsRes.Properties.Resources.Attribute_UID,
						pluginData.Value.Plugin.PluginUID.ToString())
                        );

				if (xmlND == null)
				{
					xmlND = doc.CreateElement(SmartPanelsRes.Properties.Resources.Node_Plugin);
					pluginsDataND.AppendChild(xmlND);

					XmlAttribute pluginUID = Utils.MakeAttribute(xmlND, SmartPanelsRes.Properties.Resources.Attribute_UID);
					pluginUID.Value = pluginData.Value.Plugin.PluginUID.ToString();
				}
			}
		}

		internal void OnInited()
		{
			try
			{
				if (Prop.AskOnLoad)
				{
					GetDBConnection();
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle,
					SmartPanelsRes.Properties.Resources.ErrorInit + Environment.NewLine + Utils.GetExceptionString(ex),
					SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Each listed path is tried first under Dir and then as written. For example, "a.dll"
		/// becomes Dir\a.dll if that file exists, otherwise plain "a.dll". A file not found shows
		/// an error and the loop goes on, but any exception aborts the rest, including the settings
		/// loads.
		/// </summary>
		internal void LoadData()
		{
			try
			{
				loadedPlugin = new Dictionary<Guid, PluginData>();
				string fullName;

				XmlDocument doc = MiHost.LoadSettingsFile(TimeSpan.FromMinutes(1));
				if (doc == null)
					throw new Exception(SmartPanelsRes.Properties.Resources.ErrorSettingsOpenFile);

				XmlNodeList pluginList = doc.SelectNodes(string.Format("{0}/{1}/{2}",
					SmartPanelsRes.Properties.Resources.Node_SmartPanels,
					SmartPanelsRes.Properties.Resources.Node_Plugins,
					SmartPanelsRes.Properties.Resources.Node_Plugin));

				for (int i = 0; i < pluginList.Count; ++i)
				{
					fullName = Path.Combine(Dir.FullName, pluginList[i].InnerText);
					if(! File.Exists(fullName))
					{
						fullName =pluginList[i].InnerText;
					}

					if (File.Exists(fullName))
					{
						List<IMiPlugin> plugins;
						bool IsMiPlugin = false;

						plugins = LoadPlugin(fullName);
						if (plugins != null)
						{
							foreach ( IMiPlugin plugin in plugins )
							{
								IsMiPlugin = true;
								// A second plugin with an already-loaded UID is skipped without
								// calling Init.
								if (! loadedPlugin.ContainsKey(plugin.PluginUID))
								{
									plugin.Init();
									loadedPlugin.Add(plugin.PluginUID, new PluginData(new FileInfo(fullName), plugin));
								}
							}
							// An empty list means ExamineAssembly found no plugin class or more
							// than one.
							if (!IsMiPlugin)
							{
								XtraMessageBox.Show(MiHost.MainHandle,
									string.Format(SmartPanelsRes.Properties.Resources.ErrorFileIsNotPlugin, fullName),
									SmartPanelsRes.Properties.Resources.PluginManagerName, MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
					}
					else
					{
						XtraMessageBox.Show(MiHost.MainHandle,
							string.Format(SmartPanelsRes.Properties.Resources.ErrorPluginNotFound, fullName),
							SmartPanelsRes.Properties.Resources.PluginManagerName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}

				// Runs after every plugin is loaded, so the property form can list them and each
				// plugin receives its own settings node.
				LoadFormSettings(doc);
				LoadConnectionSettings(doc);
				LoadPluginsSettings(doc);

				Prop.Changed = false;
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle,
					SmartPanelsRes.Properties.Resources.ErrorPluginsLoad + Environment.NewLine + Utils.GetExceptionString(ex),
					SmartPanelsRes.Properties.Resources.PluginManagerName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Accepts a null document and loads it itself. Rebuilds the property form's plugin list
		/// from loadedPlugin, then clears Changed so that filling the form doesn't count as a user
		/// edit.
		/// </summary>
		internal void LoadFormSettings(XmlDocument doc)
		{
			try
			{
				if (doc == null)
				{
					doc = MiHost.LoadSettingsFile(TimeSpan.FromMinutes(1));
					if (doc == null)
						throw new Exception(SmartPanelsRes.Properties.Resources.ErrorSettingsOpenFile);
				}

				XmlNode propND = doc.SelectSingleNode(string.Format("{0}/{1}",
					SmartPanelsRes.Properties.Resources.Node_SmartPanels,
					SmartPanelsRes.Properties.Resources.Node_PropertyForm));

				if (propND != null)
				{
					Prop.LoadSettings(propND);
				}

				Prop.ClearPluginList();
				foreach (KeyValuePair<Guid, PluginData> plugin in loadedPlugin)
				{
					Prop.AddPlugin(plugin.Value.Plugin.PluginName,
						plugin.Value.Plugin.PluginDescription,
						plugin.Value.Plugin.PluginVersion.ToString(),
						plugin.Value.FilePath.ToString(),
						plugin.Key);
				}

				Prop.Changed = false;
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle,
					SmartPanelsRes.Properties.Resources.ErrorSettingsLoad + Environment.NewLine + Utils.GetExceptionString(ex),
					SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Each plugin gets its PluginsData node, or null when it has none. There is no catch here,
		/// so an exception reaches LoadData's handler.
		/// </summary>
		protected void LoadPluginsSettings(XmlDocument doc)
		{
			foreach (KeyValuePair<Guid, PluginData> plugin in loadedPlugin)
			{
				plugin.Value.Plugin.LoadPluginSettings(GetPluginSettings(doc, plugin.Value.Plugin.PluginUID));
			}
		}

		/// <summary>
		/// With a null node the layout node is looked up from a freshly loaded file; if it is still
		/// missing, the current layout is left unchanged.
		/// </summary>
		protected void LoadPanelsLayout(XmlNode ND, List<Guid> savedPanels)
		{
			try
			{
				if (ND == null)
				{
					XmlDocument doc = MiHost.LoadSettingsFile(TimeSpan.FromMinutes(1));
					if (doc == null)
						throw new Exception(SmartPanelsRes.Properties.Resources.ErrorSettingsOpenFile);

					ND = doc.SelectSingleNode(
						string.Format("{0}/{1}_{2}",
						SmartPanelsRes.Properties.Resources.Node_SmartPanels,
						SmartPanelsRes.Properties.Resources.Node_Panels,
						Dmngr.Version.ToString()
						)
					);
				}

				if (ND != null)
					Dmngr.RestoreLayoutFromString(ND.InnerXml, savedPanels);
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle,
					SmartPanelsRes.Properties.Resources.ErrorLayoutLoad + Environment.NewLine + Utils.GetExceptionString(ex),
					SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Same null-document fallback as LoadFormSettings; the connection part is loaded only when
		/// the property-form node exists.
		/// </summary>
		protected void LoadConnectionSettings(XmlDocument doc)
		{
			try
			{
				if (doc == null)
				{
					doc = MiHost.LoadSettingsFile(TimeSpan.FromMinutes(1));
					if (doc == null)
						throw new Exception(SmartPanelsRes.Properties.Resources.ErrorSettingsOpenFile);
				}

				XmlNode propND = doc.SelectSingleNode(string.Format("{0}/{1}",
					SmartPanelsRes.Properties.Resources.Node_SmartPanels,
					SmartPanelsRes.Properties.Resources.Node_PropertyForm));

				if (propND != null)
				{
					Prop.LoadConnectionSettings(propND);
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle,
					SmartPanelsRes.Properties.Resources.ErrorLoad + Environment.NewLine + Utils.GetExceptionString(ex),
					SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Host validation runs first, and a cancel returns false without touching the file. A
		/// failure in the apply handlers also returns false before anything is saved. A failed
		/// write throws into the outer handler, which shows ErrorSettingsSave.
		/// </summary>
		internal bool SaveSettings()
		{
			try
			{
				CancelEventArgs e = new CancelEventArgs();
				MiHost.OnPropertyFormValidating(e);
				if (e.Cancel)
					return false;

				XmlDocument doc = MiHost.LoadSettingsFile(TimeSpan.FromMinutes(1));
				if (doc == null)
					throw new Exception(SmartPanelsRes.Properties.Resources.ErrorSettingsOpenFile);

				XmlNode docND = doc.DocumentElement;

                //General
				XmlNode propND = Utils.MakeNode(docND, SmartPanelsRes.Properties.Resources.Node_PropertyForm);
                Prop.SaveSettings(propND);
                //Plugins
				XmlNode plignsND = Utils.MakeNode(docND, SmartPanelsRes.Properties.Resources.Node_Plugins);
				// Clears the old plugin list, child nodes and attributes alike, so the list
				// written is exactly Prop.Plugins, which the next LoadData reads.
				plignsND.RemoveAll();
				foreach (string plugin in Prop.Plugins)
				{
					propND = doc.CreateElement(SmartPanelsRes.Properties.Resources.Node_Plugin);
					plignsND.AppendChild(propND);

					propND.AppendChild(doc.CreateTextNode(plugin));
				}

  
                 //Panels
                SavePanelsLayout(Utils.MakeNode(docND, 
                    SmartPanelsRes.Properties.Resources.Node_Panels + "_" + Dmngr.Version.ToString()
                ));

                try
                {
                    MiHost.OnPropertyFormApplySettings(new XmlDocumentEventArgs(doc));
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(MiHost.MainHandle, 
                        SmartPanelsRes.Properties.Resources.ErrorSettingsSave + Environment.NewLine + Utils.GetExceptionString(ex),
					    SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

				if (!MiHost.SaveSettingsFile(doc, TimeSpan.FromMinutes(1)))
					throw new Exception(SmartPanelsRes.Properties.Resources.ErrorSettingsOpenFile);

				return true;
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle,
					SmartPanelsRes.Properties.Resources.ErrorSettingsSave + Environment.NewLine + Utils.GetExceptionString(ex),
					SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return false;
		}

		/// <summary>
		/// A null layout string leaves the node's existing content in place.
		/// </summary>
		protected void SavePanelsLayout(XmlNode ND)
		{
			if (ND == null)
				return;

			string strXml = Dmngr.SaveLayoutToString();
			if (strXml != null)
				ND.InnerXml = strXml;
		}

		/// <summary>
		/// Returns null when the settings file can't be loaded or no entry matches.
		/// </summary>
		internal XmlNode GetPluginSettings(Guid UID)
		{
			XmlDocument doc = MiHost.LoadSettingsFile(TimeSpan.FromMinutes(1));
			if (doc == null)
				return null;

			return GetPluginSettings(doc, UID);
		}

		/// <summary>
		/// Matches the entry whose UID attribute equals Guid.ToString(), the lowercase hyphenated
		/// form; returns null when there is no match.
		/// </summary>
		internal static XmlNode GetPluginSettings(XmlDocument doc, Guid UID)
		{
			return doc.SelectSingleNode(
				string.Format("/{0}/{1}/{2}[attribute::UID=\"{3}\"]",
					SmartPanelsRes.Properties.Resources.Node_SmartPanels,
					SmartPanelsRes.Properties.Resources.Node_PluginsData,
					SmartPanelsRes.Properties.Resources.Node_Plugin, UID));
		}

		//////////////////////////////////////////
		// Load and Open a Plug-in Assembly     //
		// and creates an instance of the class //
		//////////////////////////////////////////
		internal List<IMiPlugin> LoadPlugin(string assemblyPath)
		{
			// Returns at most one instance, because ExamineAssembly keeps only a single class.
			// Returns null, after showing an error, when loading, type scanning or instance
			// creation throws.
			try
            {
                Assembly assemblyFromFile = Assembly.LoadFrom(assemblyPath);
                List<IMiPlugin> retMiPlugins = new List<IMiPlugin>();

                List<AvailablePlugin> availablePlugins = new List<AvailablePlugin>();
                ExamineAssembly(assemblyFromFile, "IMiPlugin", availablePlugins);

                foreach (AvailablePlugin ap in availablePlugins)
                    retMiPlugins.Add((IMiPlugin)assemblyFromFile.CreateInstance(ap.ClassName));

                return retMiPlugins;
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle,
					SmartPanelsRes.Properties.Resources.ErrorPluginLoad + Environment.NewLine + assemblyPath + Environment.NewLine + Utils.GetExceptionString(ex),
					SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
            return null;
		}

		/// <summary>
		/// Keeps public, non-abstract types that implement an interface whose name matches
		/// strInterface, ignoring case. On a second match it shows an error, clears the list and
		/// stops. For example, types A and B both implementing it: A is added, and at B the list is
		/// emptied.
		/// </summary>
		protected static void ExamineAssembly(Assembly objDLL, string strInterface, List<AvailablePlugin> Plugins)
		{
			//To check the type is a implementation of given interface
			//If so add it to the list
			Type[] typeAr = objDLL.GetTypes();
			foreach(Type availType in typeAr)
			{
				if(availType.IsPublic == true)
				{
					if((availType.Attributes & TypeAttributes.Abstract) != TypeAttributes.Abstract)
					{
						Type ITestType = availType.GetInterface(strInterface,true);
						if(ITestType != null)
						{
							if (Plugins.Count > 0)
							{
								XtraMessageBox.Show(MiHost.MainHandle, string.Format(SmartPanelsRes.Properties.Resources.ErrorPluginsToMore, objDLL.Location),
									SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                                Plugins.Clear();
								break;
							}
							AvailablePlugin AP  = new AvailablePlugin();
							AP.AssemblyPath = objDLL.Location;
							AP.ClassName 	= availType.FullName;
							Plugins.Add(AP);
						}
					}
				}
			}
		}

		/// <summary>
		/// Menu ids that don't belong to a panel are passed on to the host's OnMBMenuEvent
		/// handlers. A checked item means the panel is currently not hidden, so a click on it hides
		/// the panel.
		/// </summary>
		internal void OnMBMenuEvent(int menuID)
		{
			if (menuPanels.ContainsValue(menuID))
			{
				MiDockPanel pnl = menuPanels[menuID];

				if (MiHost.MB.IsMenuItemChecked(menuID))
				{
					pnl.Visibility = MiDockPanel.MiDockVisibility.Hidden;
				}
				else
				{
					// Unchecked: restore the panel's last non-hidden state, or Visible if none has
					// been recorded.
					if (menuPanelsOldVisibility.ContainsKey(pnl))
						pnl.Visibility = menuPanelsOldVisibility[pnl];
					else
						pnl.Visibility = MiDockPanel.MiDockVisibility.Visible;
				}
			}
			else
			{
				MiHost.OnMBMenuEvent(new MBMenuEventArgs(menuID));
			}
		}

		/// <summary>
		/// The first panel creates the panels submenu with its item and attaches that submenu under
		/// the main menu; later panels append items. The initial check mark follows whether the
		/// panel is hidden.
		/// </summary>
		public void AddPanelToMenu(string itemText, MbCommands.MenuItemShortcut shortcut, string helpMessage, MiDockPanel pnl)
		{
			int id = 0;
			if (menuPanels.Count == 0)
			{
				id = MiHost.MB.CreateMenuWithItem(
					SmartPanelsRes.Properties.Resources.PanelsMenuName, 
					MbCommands.MenuItem.CreateMenuItemCheckable(
						itemText,
						!(pnl.Visibility == MiDockPanel.MiDockVisibility.Hidden),
						true, shortcut, false),
					helpMessage
                );

				MiHost.MB.AddMenu(SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, SmartPanelsRes.Properties.Resources.PanelsMenuName);
			}
			else
			{
				id = MiHost.MB.AddMenuItem(
					SmartPanelsRes.Properties.Resources.PanelsMenuName,
					MbCommands.MenuItem.CreateMenuItemCheckable(
						itemText,
						! (pnl.Visibility == MiDockPanel.MiDockVisibility.Hidden),
						true, shortcut, false)
                );
			}

			menuPanels.Add(pnl, id);
			pnl.VisibilityChanged += new MiDockPanel.MiVisibilityChangedEventHandler(pnl_VisibilityChanged);
		}

		/// <summary>
		/// Keeps the menu check mark equal to "not hidden" and records the state a panel had before
		/// it was hidden.
		/// </summary>
		private void pnl_VisibilityChanged(object sender, MiDockPanel.MiVisibilityChangedEventArgs e)
		{
			MiDockPanel pnl = (MiDockPanel)sender;
			if (e.OldVisibility != MiDockPanel.MiDockVisibility.Hidden)
			{
				if (menuPanelsOldVisibility.ContainsKey(pnl))
					menuPanelsOldVisibility[pnl] = e.OldVisibility;
				else
					menuPanelsOldVisibility.Add(pnl, e.OldVisibility);
			}
			MiHost.MB.CheckMenuItem(menuPanels[pnl], ! (e.Visibility == MiDockPanel.MiDockVisibility.Hidden));
		}


        /// <summary>
        /// Null means not yet checked; the result is computed once and cached for the process.
        /// </summary>
        internal static bool? hasOracle = null;
        internal static bool HasOracle
        {
            get
            {
                if ( hasOracle == null )
                {
                    // GetModuleHandle returns zero when oci.dll is not already loaded in this
                    // process.
                    if (Win32Api.GetModuleHandle("oci.dll") == IntPtr.Zero)
                        hasOracle = false;
                    else
                        hasOracle = true;
                }

                return (bool)hasOracle;
            }
        }
        internal static bool? hasSQLite = null;
        internal static bool HasSQLite
        {
            get
            {
                if (hasSQLite == null)
                {
                    // SQLite support depends only on the host version being at least 11.5.
                    hasSQLite = (MiHost.MiVersion >= new Version(11, 5));
                }

                return (bool)hasSQLite;
            }
        }


        internal DBConnectionNet DBConnection { get { return db_cn; } }

        /// <summary>
        /// Raises OnDBConnectedChange only on transitions: to Open while disconnected, or to Closed
        /// or Broken while connected. Other states, such as Connecting, change nothing.
        /// </summary>
        private void db_cn_StateChange(object sender, StateChangeEventArgs e)
		{
			if (db_cn == null)
				return;

			if (BConnected == false && e.CurrentState == ConnectionState.Open )
			{
				BConnected = true;
				Prop.SetConnection(db_cn);
				MiHost.OnDBConnectedChange(new BoolEventArgs(BConnected));
			}
			else if ((BConnected == true))
			{
				if (e.CurrentState == ConnectionState.Closed ||
					e.CurrentState == ConnectionState.Broken)
				{
					BConnected = false;
					Prop.SetConnection(db_cn);
					MiHost.OnDBConnectedChange(new BoolEventArgs(BConnected));
				}
			}
		}

        /// <summary>
        /// Connects with default settings when db_cn is not open. It returns db_cn even when
        /// connecting failed or was cancelled, so callers must check State.
        /// </summary>
        internal DBConnectionNet GetDBConnection()
        {
            if ( db_cn.State != ConnectionState.Open )
                ConnectDBConnection(true);

            return db_cn;
        }

        internal int GetMiConnection ()
        {
            GetDBConnection();
            return MiConnection;
        }

        /// <summary>
        /// Picks the provider type. With neither Oracle nor SQLite available, ODBC is used without
        /// asking. Otherwise the saved default is used when useDafault is set and a default exists,
        /// and if not, the selection dialog asks; a cancel leaves None and returns false.
        /// </summary>
        internal bool ConnectDBConnection(bool useDafault)
        {
            try
            {
                DBConnectionNet.DBProviderType type = DBConnectionNet.DBProviderType.None;
                if (!HasOracle && !HasSQLite)
                {
                    type = DBConnectionNet.DBProviderType.Odbc;
                }
                else if (useDafault && Prop.DefaultConnectionType != DBConnectionNet.DBProviderType.None)
				{
					type = Prop.DefaultConnectionType;
				}
				else if (frm_conSelect.ShowDialog(MiHost.MainHandle) == DialogResult.OK)
				{
					type = frm_conSelect.TypeConnection;
				}

				// Without database permission, an ODBC or Oracle choice is dropped and the user is
				// asked again.
				if (!SpLicense.AllowDatabase())
				{
					if (type == DBConnectionNet.DBProviderType.Odbc || type == DBConnectionNet.DBProviderType.Oracle)
					{
						type = DBConnectionNet.DBProviderType.None;

						if (frm_conSelect.ShowDialog(MiHost.MainHandle) == DialogResult.OK)
						{
							type = frm_conSelect.TypeConnection;
						}
					}
				}

                switch (type)
                {
                    case DBConnectionNet.DBProviderType.Odbc:
                        {
                            ODBCConnect cn = new ODBCConnect(useDafault);
                            // An empty connection string returns false and leaves the current
                            // connection untouched.
                            if (cn.ConnectionString != "")
                            {
                                OdbcConnection odbccn = new OdbcConnection(cn.ConnectionString);
                                // The new connection is opened before the old one is closed, so a
                                // failed open leaves the existing connection in place.
                                odbccn.Open();

                                if (db_cn.State != ConnectionState.Closed)
                                    db_cn.Close();

                                cn_Odbc = cn;
                                db_cn.Provider = odbccn;
                                return true;
                            }
                        }
                        break;
                    case DBConnectionNet.DBProviderType.Oracle:
                        // The dialog's owner is the property form when it is visible, otherwise
                        // the main window.
                        if ( frm_conOra.ShowDialog(Prop.Visible ? Prop : MiHost.MainHandle, useDafault) == DialogResult.OK)
                        {
                            if (db_cn.State != ConnectionState.Closed)
                                db_cn.Close();

                            db_cn.Provider = frm_conOra.ReturnConnection() ;
                            return true;
                        }
                        break;
                    case DBConnectionNet.DBProviderType.SQLite:
                        if ( frm_conSQLite.ShowDialog(Prop.Visible ? Prop : MiHost.MainHandle, useDafault) == DialogResult.OK)
                        {
                            if (db_cn.State != ConnectionState.Closed)
                                db_cn.Close();

                            db_cn.Provider = frm_conSQLite.ReturnConnection();
                            return true;
                        }
                        break;
                }
                return false;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle,
                    SmartPanelsRes.Properties.Resources.ErrorDBConnectionConnect + Environment.NewLine + Utils.GetExceptionString(ex),
                    SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

		/// <summary>
		/// Returns false, after showing an error, when Close throws.
		/// </summary>
		internal bool DisconnectDBConnection()
		{
			try
			{
				db_cn.Close();
				return true;
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle,
					SmartPanelsRes.Properties.Resources.ErrorDBConnectionConnect + Utils.GetExceptionString(ex),
					SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}

        /// <summary>
        /// Returns a host-side handle for the open connection. The previous hdbc is passed to each
        /// host call. Returns -1 when the connection is closed, the provider is unknown, or the
        /// host throws MBException; other exceptions propagate to the caller.
        /// </summary>
        internal int MiConnection
        {
            get
            {
                try
                {
                    if (DBConnection.State == ConnectionState.Open)
                    {
                        switch (DBConnection.ProviderType)
                        {
                            case DBConnectionNet.DBProviderType.Odbc:
                                hdbc = (int)MiHost.EvalCommand("sp_GetOdbcConnection", cn_Odbc.ConnectionString, cn_Odbc.DsName, cn_Odbc.ServerName,
                                                                   cn_Odbc.DbName, cn_Odbc.UserName, hdbc);
                                break;
                            case DBConnectionNet.DBProviderType.Oracle:
                                hdbc = (int)MiHost.EvalCommand("sp_GetOraConnection", frm_conOra.ConnectionString.UserID,
                                                                    frm_conOra.ConnectionString.Password,
                                                                    frm_conOra.ConnectionString.DataSource, hdbc);
                                break;
                            case DBConnectionNet.DBProviderType.SQLite:
                                hdbc = frm_conSQLite.GetMiConnection(hdbc);
                                break;
                            default:
                                hdbc = -1;
                                break;
                        }

                        return hdbc;
                    }
                    else return -1;
                }
                catch (MBException ex)
                {
                    XtraMessageBox.Show(MiHost.MainHandle,
                        SmartPanelsRes.Properties.Resources.ErrorDBConnectionOpen + Environment.NewLine + Utils.GetExceptionString(ex),
                        SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return -1;
                }
            }
        }

        /// <summary>
        /// Builds a connection string from the current connection's settings, applies addValues
        /// (each key is replaced if present, otherwise added), then creates and opens a new
        /// TProviderType. For example, ("Pooling", false) sets or adds Pooling. Returns null when
        /// db_cn is closed or on any error.
        /// </summary>
        internal System.Data.Common.DbConnection OpenSimilarConnection<TProviderType>(params KeyValuePair<string, object>[] addValues) where TProviderType : System.Data.Common.DbConnection
		{
            try
            {
                if ( DBConnection.State == ConnectionState.Open)
                {
                    System.Data.Common.DbConnectionStringBuilder connString = null;
                    switch ( DBConnection.ProviderType)
                    {
                        case DBConnectionNet.DBProviderType.Odbc:
                            connString = new OdbcConnectionStringBuilder(cn_Odbc.ConnectionString);
                            break;
                        case DBConnectionNet.DBProviderType.Oracle:
                            connString = frm_conOra.ConnectionString;
                            break;
                        case DBConnectionNet.DBProviderType.SQLite:
                            connString = frm_conSQLite.ConnectionString;
                            break;
                    }

                    if (addValues != null)
                    {
                        foreach (KeyValuePair<string, object> pair in addValues)
                        {
                            if (connString.ContainsKey(pair.Key))
                                connString[pair.Key] = pair.Value;
                            else
                                connString.Add(pair.Key, pair.Value);
                        }
                    }

                    // Persist Security Info is forced to false only when the key is already
                    // present.
                    if (connString.ContainsKey("Persist Security Info"))
                        connString["Persist Security Info"] = false;

                    System.Data.Common.DbConnection db2_cn = (System.Data.Common.DbConnection)Activator.CreateInstance(typeof(TProviderType));
                    db2_cn.ConnectionString = connString.ConnectionString;
                    db2_cn.Open();
                    return db2_cn;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle,
                    SmartPanelsRes.Properties.Resources.ErrorDBConnectionOpen + Environment.NewLine + Utils.GetExceptionString(ex),
                    SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
		}
        #endregion

        #region ------- private functions -------
        /// <summary>
        /// Cancels any pending one-row notification before updating state. A count of zero clears
        /// the table name, and an empty newTName keeps the previous name. Example: OneRowAdded with
        /// selCnt 1 and rID 42 starts the timer; any further change before the tick stops it.
        /// </summary>
        internal void OnSelChangedEvent (MBSelChangedType selType, int selCnt, int rID, string newTName)
		{
            Stop_MBOneRowSelectedEvent_timer();

            SelectionCount = selCnt;
            if ( selCnt == 0 )
                SelectionTableName = "";
            else if ( newTName != "" )
                SelectionTableName = newTName;

            selectionTablePath = null;
            MiHost.OnMBSelChanged(new EventArgs());

            if ( selType == MBSelChangedType.OneRowAdded && selCnt == 1 && rID != 0 )
            {
                Start_MBOneRowSelectedEvent_timer(rID);
            }
		}

        internal void Stop_MBOneRowSelectedEvent_timer ()
        {
            SelectionrID = 0;
            mbOneRowSelectedEvent_timer.Stop();
        }
        internal void Start_MBOneRowSelectedEvent_timer (int rID)
        {
            SelectionrID = rID;
            mbOneRowSelectedEvent_timer.Start();
        }
        /// <summary>
        /// The event fires only if the row id and table name are still set when the timer ticks.
        /// </summary>
        private void MBOneRowSelectedEvent_timer_Tick(object sender, EventArgs e)
        {
            mbOneRowSelectedEvent_timer.Stop();
            if ( SelectionrID != 0 && SelectionTableName != "" )
                MiHost.OnMBOneRowSelected(new MBOneRowSelectedArgs(SelectionTableName, SelectionrID));
        }

        /// <summary>
        /// An empty table name caches "". When GetTablePath throws, "" is returned without caching,
        /// so the next read tries again.
        /// </summary>
        private string GetSelectionTablePath()
        {
			if (selectionTablePath == null)
			{
				if (SelectionTableName == "")
					selectionTablePath = "";
				else
				{
					try { selectionTablePath = MiHost.MB.GetTablePath(MiHost.SelectionTableName); }
					catch (Exception) { return ""; }
				}
			}

            return selectionTablePath;
        }

		/// <summary>
		/// An alert closes as soon as the mouse enters it.
		/// </summary>
		private void alert_MouseFormEnter(object sender, AlertEventArgs e)
		{
            e.AlertForm.Close();
		}

        /// <summary>
        /// Places the alert against the right edge of the main window, stacked upward from its
        /// bottom. Example: window bottom 800, alert height 100, one open alert spanning 700–800;
        /// bottom moves to 700, so the new alert's top is 600.
        /// </summary>
        protected Point GetAlertPosition(IntPtr handle, Size sz)
        {
            Win32Api.RECT mirec = new Win32Api.RECT();
            Win32Api.GetWindowRect(Process.GetCurrentProcess().MainWindowHandle, out mirec);

            int bottom = mirec.Bottom;

            // Walks the open alerts to find a free vertical slot above the main window's bottom
            // edge. When the new alert of height sz.Height would overlap an alert, bottom moves up
            // to that alert's top and the scan restarts from the first alert (i = -1 and the
            // loop's ++i).
            for (int i = 0; i < alert.AlertFormList.Count; ++i)
            {
                if (bottom > alert.AlertFormList[i].Bounds.Top)
                    if (bottom - sz.Height < alert.AlertFormList[i].Bounds.Bottom)
                    {
                        bottom = alert.AlertFormList[i].Bounds.Top;
                        i = -1;
                    }
            }


            // With no room left above the window's top, all open alerts are closed and the new one
            // is placed at y = 0.
            if (bottom < mirec.Top)
            {
                foreach (AlertForm form in alert.AlertFormList)
                    form.Close();
                bottom = sz.Height;
            }


            return new Point(mirec.Right - sz.Width, bottom - sz.Height);
        }

        /// <summary>
        /// Any exception from showing the dialog is swallowed.
        /// </summary>
        internal void ShowProperties()
        {
            try
            {
                Prop.ShowDialog(MiHost.MainHandle);
            }
            catch
            {
            }
        }
        #endregion
    }
}
