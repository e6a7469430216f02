// Stand-in for DevExpress.XtraBars.Docking.DockManager (with DockingOptions): makes DockPanels docked
// to the sides of its form or floating, keeps the list of them, and saves and restores their layout
// (id, caption, docking, visibility, floating bounds, docked size) as XML in a stream; a restore
// makes panels for ids that do not exist yet.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace DevExpress.XtraBars.Docking
{
    public class DockingOptions
    {
        /// <summary>True: an auto-hidden panel folds at once (the stand-in never animates).</summary>
        public bool HideImmediatelyOnAutoHide { get; set; }
    }

    public class DockManager : Component
    {
        readonly List<DockPanel> panels = new List<DockPanel>();

        public DockManager() { }
        public DockManager(IContainer container) { container.Add(this); }
        public DockManager(ContainerControl form) { Form = form; }

        /// <summary>The form whose sides the panels dock to.</summary>
        public ContainerControl Form { get; set; }
        /// <summary>Speed of the auto-hide slide; the stand-in folds without sliding.</summary>
        public int AutoHideSpeed { get; set; } = 1;
        public DockingOptions DockingOptions { get; } = new DockingOptions();
        public ReadOnlyCollection<DockPanel> Panels => panels.AsReadOnly();

        public DockPanel AddPanel(DockingStyle dock)
        {
            var panel = new DockPanel(this, dock);
            RaiseRegisterDockPanel(panel);
            panel.Place();
            return panel;
        }

        public void RemovePanel(DockPanel panel)
        {
            panels.Remove(panel);
            panel.Release();
            panel.Dispose();
        }

        /// <summary>Adds a new panel to Panels.</summary>
        protected virtual void RaiseRegisterDockPanel(DockPanel panel)
        {
            if (!panels.Contains(panel))
                panels.Add(panel);
        }

        public void BeginUpdate() { Form?.SuspendLayout(); }
        public void EndUpdate() { Form?.ResumeLayout(); }

        /// <summary>Writes the layout (no XML declaration: the engine keeps it inside its settings file); the stream stays open, positioned after it.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            using (var w = XmlWriter.Create(stream, new XmlWriterSettings { CloseOutput = false, Indent = true, OmitXmlDeclaration = true, Encoding = new System.Text.UTF8Encoding(false) })) {
                w.WriteStartElement("DockLayout");
                foreach (var p in panels) {
                    w.WriteStartElement("Panel");
                    w.WriteAttributeString("ID", p.ID.ToString());
                    w.WriteAttributeString("Text", p.Text);
                    w.WriteAttributeString("Dock", p.Dock.ToString());
                    w.WriteAttributeString("Visibility", p.Visibility.ToString());
                    w.WriteAttributeString("Float", Join(p.FloatBounds.X, p.FloatBounds.Y, p.FloatBounds.Width, p.FloatBounds.Height));
                    w.WriteAttributeString("Size", Join(p.Width, p.Height));
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        public void RestoreLayoutFromStream(Stream stream)
        {
            var doc = new XmlDocument();
            doc.Load(stream);
            foreach (XmlElement e in doc.SelectNodes("/DockLayout/Panel")) {
                var id = new Guid(e.GetAttribute("ID"));
                var dock = (DockingStyle)Enum.Parse(typeof(DockingStyle), e.GetAttribute("Dock"));
                var panel = panels.Find(p => p.ID == id);
                if (panel == null) {
                    panel = new DockPanel(this, dock) { ID = id };
                    RaiseRegisterDockPanel(panel);
                }
                panel.Text = e.GetAttribute("Text");
                int[] f = Split(e.GetAttribute("Float")), s = Split(e.GetAttribute("Size"));
                panel.FloatBounds = new Rectangle(f[0], f[1], f[2], f[3]);
                panel.Size = new Size(s[0], s[1]);
                panel.Dock = dock;
                panel.Visibility = (DockVisibility)Enum.Parse(typeof(DockVisibility), e.GetAttribute("Visibility"));
            }
        }

        static string Join(params int[] values)
        {
            return string.Join(",", Array.ConvertAll(values, v => v.ToString(CultureInfo.InvariantCulture)));
        }

        static int[] Split(string s)
        {
            return Array.ConvertAll(s.Split(','), v => int.Parse(v, CultureInfo.InvariantCulture));
        }
    }
}
