/*
 * Keeps the dock panels it creates in a map keyed by Guid and forwards engine docking events to
 * them. The constructor subscribes to both engine events, and Close disposes every panel, sets the
 * map to null and unsubscribes, so Close has to be the last call. Layout is saved and restored as
 * the engine's dock-state XML string.
 */
using System;
using System.Collections.Generic;
using static RalveVio.EngineX64;
using System.Xml;

namespace RalveVio
{
    class MiDockManager64 : IMiDockManager
    {
       
        /// <summary>
        /// Filled by AddDockPanel; the panels are disposed and the map is emptied in Close.
        /// </summary>
        Dictionary<Guid, MiDockPanel64> pnls = new Dictionary<Guid, MiDockPanel64>();


        public string Version { get { return "SYNCFUSION";  } }
        EngineX64 Engn { get { return NetClass.Engn; } }

        public MiDockManager64()
        {
           

            NetClass.Engn.VisibilityChanged += new EventHandler<VisibilityChangedEventArgs>(win64Data_VisibilityChanged);
            NetClass.Engn.AppearChanged += new EventHandler(win64Data_AppearChanged);
        }

        void win64Data_VisibilityChanged(object sender, VisibilityChangedEventArgs e)
        {
            var pnl = FindPanel(e.Name);
            if (pnl != null) { pnl.resetVisibility(); }
        }

        void win64Data_AppearChanged(object sender, EventArgs e)
        {
           
            // An appear change is not tied to a single panel, so every panel recomputes its own
            // appear state.
            foreach (var c in pnls)
            {
                c.Value.setAppear();

            }


        }


        /// <summary>
        /// Engine names for these panels are "sp_" followed by the Guid text. Any other name, a
        /// text that does not parse as a Guid, or an unknown Guid gives null.
        /// </summary>
        private MiDockPanel64 FindPanel(string name)
        {
            Guid uid;
            if (name.StartsWith("sp_") && Guid.TryParse(name.Substring(3), out uid))
            {
                return pnls.ContainsKey(uid) ? pnls[uid] : null;


            }
            return null;
        }


        public void BeginUpdate()
        {

        }
        public void EndUpdate()
        {

        }
        public void Close()
        {
            try
            {
                if (pnls != null)
                {
                    foreach (var c in pnls.Values) { c.Dispose(); }
                    pnls.Clear();
                    pnls = null;
                }

                // Removal with a new delegate works because delegates with the same target and
                // method compare equal.
                NetClass.Engn.VisibilityChanged -= new EventHandler<VisibilityChangedEventArgs>(win64Data_VisibilityChanged);
                NetClass.Engn.AppearChanged -= new EventHandler(win64Data_AppearChanged);

            }
            catch { }

        }
        public string SaveLayoutToString()
        {

            return Engn.GetDockState();
        }
        /// <summary>
        /// Prunes the saved XML before the engine loads it. Panels of this manager that are missing
        /// from savedPanels are dropped. A hidden panel whose saved State is not Hidden is first
        /// made AutoHide (for "AutoHidden") or Visible. An empty or whitespace string leaves the
        /// layout unchanged.
        /// </summary>
        public void RestoreLayoutFromString(string str, List<Guid> savedPanels)
        {

            if (string.IsNullOrWhiteSpace(str)) { return; }

            XmlDocument doc = new XmlDocument(); 
            doc.LoadXml(str);

            foreach (XmlNode child in doc.SelectNodes(string.Format(@"/ArrayOfDockingParams/DockingParams")))
            {


                var nm = child["Name"];
                string name = nm.InnerText;

                Guid uid;

                if (!string.IsNullOrWhiteSpace(name))
                {
                    if (name.StartsWith("sp_") && Guid.TryParse(name.Substring(3), out uid) && pnls.ContainsKey(uid))
                    {
                        if (!savedPanels.Contains(uid)) { child.ParentNode.RemoveChild(child); continue; }
                        
                        var s = child["State"];
                        if (s != null && s.InnerText != "Hidden" && pnls[uid].Visibility == MiDockPanel.MiDockVisibility.Hidden)
                        {
                                if (s.InnerText == "AutoHidden") { pnls[uid].Visibility = MiDockPanel.MiDockVisibility.AutoHide; }
                                else { pnls[uid].Visibility = MiDockPanel.MiDockVisibility.Visible; }

                        }

                    }

                    // This check runs for every named node, including names without the sp_
                    // prefix, so entries the engine cannot find are never passed to LoadDockState.
                    if (Engn.DockinManagerFindName(name) == null)
                    {
                        child.ParentNode.RemoveChild(child);
                    }

                }

            }

            Engn.LoadDockState(doc.DocumentElement);
            


        }
        /// <summary>
        /// Returns null when there is no engine. Otherwise the new panel registers itself with the
        /// engine in its constructor and is stored under pnlID.
        /// </summary>
        public MiDockPanel AddDockPanel(string title, Guid pnlID)
        {
            if (Engn == null) { return null; }

            if (pnls.ContainsKey(pnlID)) { pnls.Add(pnlID, null); }

            MiDockPanel64 p = new MiDockPanel64(pnlID, title);
            pnls.Add(pnlID, p);

            
            return p;
        }
    }
}
