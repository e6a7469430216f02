// Stands in for MapInfo Pro 32-bit starting with the add-in's MBX: seeds the engine's settings with every
// plug-in of the build on the first start, then opens the main window, which starts the engine.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using RalveVio;
using R = SmartPanelsRes.Properties.Resources;

// The version of MapInfo Pro that the host stands in for (MiHost.MiVersion).
[assembly: AssemblyFileVersion("12.5.1.0")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Suite.Tests")]

namespace MapInfoHost
{
    internal static class Program
    {
        /// <summary>The plug-in assemblies of the suite (IMiPlugin), listed when they are in the build.</summary>
        internal static readonly string[] Plugins = { "MapMngr.dll", "MiInfoEx.dll", "InfoExtension.dll", "MiTab.dll", "SmartButtons.dll", "BRIBEZO.dll" };

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            SeedSettings();
            Application.Run(new FrmHost());
        }

        /// <summary>Lists the plug-ins beside the host in the settings XML when it lists none yet.</summary>
        internal static void SeedSettings()
        {
            XmlDocument doc = MiHost.LoadSettingsFile(TimeSpan.FromMinutes(1));
            XmlNode root = doc.DocumentElement;
            if (root.SelectSingleNode(R.Node_Plugins + "/" + R.Node_Plugin) != null)
                return;
            XmlNode list = root.SelectSingleNode(R.Node_Plugins) ?? root.AppendChild(doc.CreateElement(R.Node_Plugins));
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string p in Plugins.Where(p => File.Exists(Path.Combine(dir, p))))
                list.AppendChild(doc.CreateElement(R.Node_Plugin)).InnerText = p;
            MiHost.SaveSettingsFile(doc, TimeSpan.FromMinutes(1));
        }
    }
}
