// Stand-in for DevExpress.XtraBars.Bar, OptionsBar and the enums of bars and their items: a toolbar of
// a BarManager, shown as a ToolStrip, and the links of its items.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None = 0, Left = 3, Top = 1, Right = 4, Bottom = 2 }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }

    public partial class Bar
    {
        public Bar()
        {
            ItemLinks.Changed = () => Manager?.Rebuild();
        }

        public string BarName { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public OptionsBar OptionsBar { get; } = new OptionsBar();
        public string Text { get; set; }
        public BarManager Manager { get; internal set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public void AddItems(BarItem[] items)
        {
            foreach (var item in items)
                ItemLinks.Add(item);
        }

        internal ToolStrip CreateToolStrip()
        {
            var strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Text = Text };
            foreach (var link in ItemLinks.Links) {
                if (link.BeginGroup && strip.Items.Count > 0)
                    strip.Items.Add(new ToolStripSeparator());
                link.Item.Manager = link.Item.Manager ?? Manager;
                strip.Items.Add(link.Item.CreateView());
            }
            return strip;
        }
    }

    public partial class OptionsBar
    {
        public bool DrawDragBorder { get; set; } = true;
        public bool UseWholeRow { get; set; }
    }
}
