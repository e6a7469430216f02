using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using RalveVio;
using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;

namespace MapMngr
{	
	public class MapMngr: IMiPlugin, IDisposable
	{
        /// <summary>
        /// ID панели менеджера карт
        /// </summary>
        private Guid pnlID = new Guid("{41A52250-E4F5-456a-A50E-64A434467514}");

		internal MiDockPanel pnl;

		//Управляющий элемент
		internal MapMngrCtrl mmc;

        /// <summary>
        /// Признак первой загрузки (настроек плагина ещё нет)
        /// </summary>
        private bool bFirstLoad = false;

		public static string PluginName
		{
			get
			{
				return "Менеджер карт";
			}
		}

		#region IMiPlugin Members

		string IMiPlugin.PluginName
		{
			get
			{
				return PluginName;
			}
		}

		public string PluginDescription
		{
			get
			{
				return "Менеджер карт";
			}
		}

        public Guid PluginUID
		{
			get
			{
				return MapMngrConst.pluginUID;
			}
		}

		public Version PluginVersion
		{
			get
			{
				return new Version(1, 0);
			}
		}

		public void Init()
		{
			try
			{
				//добавляем свойства в панель свойств
				XtraTabPage propPage = (XtraTabPage)MiHost.AddPropertiesPage("Менеджер карт");
				// Props is created here and is later used by LoadPluginSettings, which calls
				// MapMngrConst.propCtrl.LoadSettings.
				MapMngrConst.propCtrl = new Props(this, propPage);
				MapMngrConst.propCtrl.Dock = DockStyle.Fill;
				propPage.Controls.Add(MapMngrConst.propCtrl);


				//добавляем панель которая будет видима при нажатии на кнопку 
				//действующую по событию MenuItemClicked
				pnl = MiHost.AddDockPanel("Менеджер карт", this.pnlID);
                
                //добавляем пользовательский элемент в панель 
				mmc = new MapMngrCtrl();
				mmc.Dock = DockStyle.Fill;
				// The host events are subscribed last. If any earlier step throws, neither handler
				// is registered.
				pnl.Controls.Add(mmc);
				
				//установить видимость таблицы по умолчанию в первый раз
				MiHost.AfterLoadPanels += new EventHandler(host_AfterLoadPanels);

				//добавить панель в меню после загрузки всего
				MiHost.Inited += new EventHandler(host_Inited);
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle,
					"Произошла ошибка при инициализации Менеджера карт:" + Environment.NewLine +
					ex.Message, 
					"Ошибка",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion

        public List<Guid> RestoredPanels
        {
            // The Guid must equal pnlID, which is passed to AddDockPanel, so the host can restore
            // this panel.
            get { return new List<Guid>() { pnlID }; }
        }

		public void LoadPluginSettings(XmlNode nd)
		{
			//собственные настройки
			//загружать нужно всегда потому что нужно получить USER_FILE_NAME для панели свойств
			if (nd == null)
			{
				// A null node means there are no saved settings yet, i.e. the first start.
				// host_AfterLoadPanels reads this flag.
				bFirstLoad = true;	
				return;
			}
			MapMngrConst.propCtrl.LoadSettings(nd);
		}

		/// <summary>
		/// Runs after the host has finished initialising. It uses pnl, which Init must have
		/// created.
		/// </summary>
		void host_Inited(object sender, EventArgs e)
		{
			try
			{
				//добавляем панель в меню
				MiHost.AddPanelToMenu(pnl.Text, MbCommands.MenuItemShortcut.None, pnl.Text, pnl);
			}
			catch(Exception ex)
			{
				XtraMessageBox.Show(MiHost.MainHandle,
					"Произошла ошибка при инициализации Менеджера карт:" + Environment.NewLine +
					ex.Message, 
					"Ошибка",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Visibility is forced only on the first start; otherwise the host's restored state is
		/// kept.
		/// </summary>
		void host_AfterLoadPanels(object sender, EventArgs e)
		{
			//при первом старте ставим панель Менеджера карт сразу видной
			if (bFirstLoad)
				pnl.Visibility = MiDockPanel.MiDockVisibility.Visible;
		}
	}
}
