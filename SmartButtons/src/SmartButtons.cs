/*
 * Plugin entry point. Init creates a dock panel, puts an SPControl into it and subscribes to the
 * host's Inited and Closing events. LoadPluginSettings loads the buttons from the SQLite file and
 * ignores the XmlNode it receives, and Closing saves them back the same way. Errors in Init,
 * loading and menu setup are shown in message boxes, while errors during saving are discarded.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using RalveVio;
using DevExpress.XtraEditors;
using System.Windows;
using System.Windows.Forms;
using SmartButtons.Properties;
using System.Windows.Media;
using DevExpress.XtraBars;
using System.Xml;

namespace SmartButtons
{
	public class SmartButtons : IMiPlugin, IDisposable
	{
		internal MiDockPanel pnl;

		string IMiPlugin.PluginName
		{
			get { return PluginName; }
		}
		public static string PluginName
		{
			get { return Resources.PluginName; }
		}
		public string PluginDescription
		{
			get { return "Настраиваемые инструменты"; }
		}
		public Guid PluginUID
		{
			get { return new Guid(Resources.PluginUID); }
		}

		/// <summary>
		/// Fixed id of the dock panel, passed to AddDockPanel and reported through
		/// IMiPlugin.RestoredPanels.
		/// </summary>
		Guid pnlID = new Guid("F89809DC-8C3A-4E93-A058-83958E665D67");


		public Version PluginVersion
		{
			get { return new Version(1, 0); }
		}

		/// <summary>
		/// Direct callers get null here, while callers going through IMiPlugin get a list holding
		/// pnlID.
		/// </summary>
		public List<Guid> RestoredPanels
		{
			get { return null; }
		}
		List<Guid> IMiPlugin.RestoredPanels
		{
			get { return new List<Guid>() { pnlID }; }
		}

		object dummy; // хак для загрузки сборки до работы с процессом 64-бит
		SPControl control;
		public void Init()
		{
			try
			{
				// иначе сборка RalveVio не загружается
				DataTable dt = new DataTable("a");
				dt.Columns.Add("dummy");
				dummy = dt.AsEnumerable();

				pnl = MiHost.AddDockPanel(
					"Инструменты"
					, pnlID
					);

				try
				{
					SetIcon();
				}
				catch
				{
					// нет WPF (Mono): панель без значка
				}

				control = new SPControl();
				control.Dock = DockStyle.Fill;
				pnl.Controls.Add(control);

				// The handlers are subscribed only after control exists, so MiHost_Closing always
				// finds it.
				MiHost.Inited += new EventHandler(MiHost_Inited);
				MiHost.Closing += new XmlDocumentEventHandler(MiHost_Closing);
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(
					MiHost.MainHandle
					, ex.Message
					, PluginName
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error
					);
			}
		}
		void SetIcon()
		{
			// Loads a XAML resource of this assembly as a WPF DrawingImage and wraps it in a brush
			// for the panel icon; it throws where WPF is unavailable.
			DrawingImage di = (DrawingImage)System.Windows.Application.LoadComponent(new Uri("SmartButtons;component/Tools.xaml", UriKind.Relative));
			pnl.Icon = new ImageBrush(di);
		}
		void MiHost_Closing(object sender, XmlDocumentEventArgs ev)
		{
			try
			{
				// Saves to the SQLite file, not into the event's XmlDocument; any exception is
				// swallowed so it does not reach the host.
				control.SaveSettings();
			}
			catch
			{
				;
			}
		}
		void IMiPlugin.LoadPluginSettings(XmlNode nd)
		{
			try
			{
				control.LoadSettings();
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(
					MiHost.MainHandle
					, ex.Message
					, PluginName
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error
					);
			}
		}
		void MiHost_Inited(object sender, EventArgs e)
		{
			try
			{
				// добавляем пункт подменю в меню Окна
				MiHost.AddPanelToMenu(
					pnl.Text
					, MbCommands.MenuItemShortcut
						.CreateShortcut(
							MbCommands.MenuItemShortcut.ModifierKey.ModCtrl,
							(byte)Keys.T)
					, pnl.Text
					, pnl
				);
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(
					MiHost.MainHandle
					, ex.Message
					, PluginName
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error
					);
			}
		}

		public void Dispose()
		{
		}

	}
}
