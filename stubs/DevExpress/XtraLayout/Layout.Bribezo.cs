// Stand-ins for the DevExpress.XtraLayout members that BRIBEZO uses: LayoutControlGroup.Add (the item goes
// below the group's items, as wide as the group), Enabled (passed on to the controls of its items), Padding,
// and the caption location, customization text and control alignment of an item (kept as set).
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    public partial class LayoutControlGroup
    {
        bool enabled = true;

        public string CustomizationFormText { get; set; }
        public Utils.Padding Padding { get; set; }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                foreach (var c in Items.OfType<LayoutControlItem>().Where(i => i.Control != null))
                    c.Control.Enabled = value;
                foreach (var g in Items.OfType<LayoutControlGroup>())
                    g.Enabled = value;
            }
        }

        /// <summary>Adds the item below the group's items.</summary>
        public void Add(BaseLayoutItem item)
        {
            int bottom = Items.Count == 0 ? 0 : Items.Max(i => i.Location.Y + i.Size.Height);
            int height = item is LayoutControlItem ci && ci.Control != null ? ci.Control.Height + 4 : 26;
            item.Location = new Point(0, bottom);
            item.Size = new Size(Size.Width, height);
            Items.Add(item);
            Size = new Size(Size.Width, System.Math.Max(Size.Height, bottom + height));
            ownerControl?.DoLayout();
        }
    }

    public partial class LayoutControlItem
    {
        public string CustomizationFormText { get; set; }
        public Locations TextLocation { get; set; }
    }
}
