// Stand-in for DevExpress.XtraLayout.LayoutControlGroup: a layout item holding other items, placed
// relative to the group (also a page of a TabbedControlGroup and the LayoutControl's Root).
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    public partial class LayoutControlGroup : BaseLayoutItem
    {
        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();
        public AppearanceObject AppearanceGroup { get; } = new AppearanceObject();
        public ImageOptions BackgroundImageOptions { get; } = new ImageOptions();
        public ImageOptions CaptionImageOptions { get; } = new ImageOptions();
        public ImageOptions ContentImageOptions { get; } = new ImageOptions();
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        /// <summary>The stand-in draws no group frames; groups only place their items.</summary>
        public bool GroupBordersVisible { get; set; } = true;
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();

        internal override void Arrange(LayoutControl owner, Point origin, bool shown)
        {
            base.Arrange(owner, origin, shown);
            foreach (var item in Items)
                item.Arrange(owner, Bounds.Location, shown && ShownAtRuntime);
        }
    }

    public class OptionsItemText
    {
        public TextAlignModeGroup TextAlignMode { get; set; }
        public int TextToControlDistance { get; set; } = 5;
    }
}
