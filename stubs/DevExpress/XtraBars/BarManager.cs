// Stand-in for DevExpress.XtraBars.BarManager and BarDockControl: the toolbars of a form or user
// control. Each visible Bar is shown as a Windows Forms ToolStrip inside the dock control of its side (by
// row); the toolbars are built again after EndInit/EndUpdate and whenever their links or visibility change.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public partial class BarManager : Component, ISupportInitialize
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
            foreach (var dock in DockControls)
                dock.Show(Bars.Where(b => b.Visible && (DockStyle)b.DockStyle == dock.Dock).OrderBy(b => b.DockRow).Select(b => b.CreateToolStrip()).ToList());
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

    public partial class BarDockControl : Panel
    {
        /// <summary>Shows the toolbars of this side, the first row on top.</summary>
        internal void Show(IList<ToolStrip> strips)
        {
            foreach (Control c in Controls.Cast<Control>().ToList())
                c.Dispose();
            foreach (var strip in strips.Reverse()) {
                strip.Dock = DockStyle.Top;
                Controls.Add(strip);
            }
            Height = strips.Sum(s => s.PreferredSize.Height);
        }
    }
}
