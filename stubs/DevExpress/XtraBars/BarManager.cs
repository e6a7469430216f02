// Stand-in for DevExpress.XtraBars.BarManager and BarDockControl: the toolbars of a form or user
// control. Each Bar is shown as a Windows Forms ToolStrip inside the dock control of its side; the
// toolbars are built again after EndInit/EndUpdate and whenever their links change.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarManager : Component, ISupportInitialize
    {
        int updateCount;

        public BarManager()
        {
            Bars = new BarCollection(this);
        }

        public bool AllowCustomization { get; set; }
        public bool AllowMoveBarOnToolbar { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool AllowShowToolbarsPopup { get; set; }
        public BarCollection Bars { get; }
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public Control Form { get; set; }
        public object Images { get; set; }
        public int MaxItemId { get; set; }

        public void BeginInit() { BeginUpdate(); }
        public void EndInit() { EndUpdate(); }
        public void BeginUpdate() { updateCount++; }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
                Rebuild();
        }

        internal void Rebuild()
        {
            if (updateCount > 0)
                return;
            foreach (var bar in Bars) {
                var dock = DockControls.FirstOrDefault(d => d.Dock == (DockStyle)bar.DockStyle);
                if (dock != null)
                    dock.Show(bar.CreateToolStrip());
            }
        }
    }

    public class BarCollection : List<Bar>
    {
        readonly BarManager manager;

        internal BarCollection(BarManager manager)
        {
            this.manager = manager;
        }

        public new void AddRange(IEnumerable<Bar> bars)
        {
            foreach (var bar in bars) {
                bar.Manager = manager;
                Add(bar);
            }
        }
    }

    public class BarDockControl : Panel
    {
        internal void Show(ToolStrip strip)
        {
            foreach (Control c in Controls.Cast<Control>().ToList())
                c.Dispose();
            strip.Dock = DockStyle.Fill;
            Controls.Add(strip);
            Height = strip.PreferredSize.Height;
        }
    }
}
