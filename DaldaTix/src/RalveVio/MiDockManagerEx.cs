/*
 * Wraps the DevExpress dock manager behind IMiDockManager and hands out new panels as
 * MiDockPanelEx wrappers. Layouts round-trip as text through temporary in-memory streams. After a
 * restore, empty panels whose IDs are not in the caller's list are removed. Panels grouping
 * several children without tabs lose their close button and get a default title as they register.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;

namespace RalveVio
{
    class MiDockManagerEx : DockManager, IMiDockManager
    {
        /// <summary>true for the manager created over the engine's form.</summary>
        internal bool bExtended;

        internal MiDockManagerEx(ContainerControl form)
            : base(form)
        {
            // Only the manager built over a form is marked extended and gets fast auto-hide.
            bExtended = true;
            AutoHideSpeed = 10;
            DockingOptions.HideImmediatelyOnAutoHide = true;
        }

        public MiDockManagerEx()
        {
        }
        public MiDockManagerEx(IContainer container)
            : base(container)
        {
        }

        public void Close() { }
        public string Version
        {
            get
            {
                string str = "DEV";
                return str;
            }
        }
        public MiDockPanel AddDockPanel(string title, Guid pnlID)
        {
            var pnlRes = AddPanel(DockingStyle.Float);
            // New panels start floating and hidden, so callers decide when to show them.
            pnlRes.Visibility = DockVisibility.Hidden;
            pnlRes.ID = pnlID;
            pnlRes.Text = title;
            return new MiDockPanelEx(pnlRes);
        }

        public string SaveLayoutToString()
        {
            var stm = new MemoryStream();		// сохраняем во временный поток
            SaveLayoutToStream(stm);			// из временного потока читаем как текст
            var reader = new StreamReader(stm);
            // The save leaves the stream at its end, so the reader must rewind or it returns an
            // empty string.
            reader.BaseStream.Position = 0;
            return reader.ReadToEnd();
        }

        // restores the dockUI layout from the specified string
        public void RestoreLayoutFromString(string str, List<Guid> savedPanels)
        {
            var stm = new MemoryStream();
            var writer = new StreamWriter(stm);
            writer.Write(str);                  // читаем строку во временный поток
            // Flushing pushes the buffered text into the stream before it is rewound and read.
            writer.Flush();
            stm.Position = 0;
            RestoreLayoutFromStream(stm);		// и восстанавливаем из этого потока

            // Removals are gathered first because removing panels while enumerating Panels would
            // change that collection.
            var delList = new List<DockPanel>();
            foreach (DockPanel panel in Panels)
            {
                if (panel.Count == 0 && !savedPanels.Contains(panel.ID))
                    delList.Add(panel);
            }
            foreach (var panel in delList)
                RemovePanel(panel);
        }

        protected override void RaiseRegisterDockPanel(DockPanel panel)
        {
            // Several child panels in one container that is not tabbed form a split group.
            if (panel.Count > 1 && !panel.Tabbed)
            {
                panel.Options.ShowCloseButton = false;
                panel.Text = SmartPanelsRes.Properties.Resources.DefaultPanelTitle;
            }
            base.RaiseRegisterDockPanel(panel);
        }
    }
}
