// Stand-in for DevExpress.XtraLayout.TabbedControlGroup (members used by MiInfoEx): pages added and
// removed in code, the changing event, and the page headers, drawn by the LayoutControl in a row at
// the group's top; a click on a header selects its page.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTab;

namespace DevExpress.XtraLayout
{
    public partial class TabbedControlGroup
    {
        internal const int HeaderHeight = 22;

        public event LayoutTabPageChangingEventHandler SelectedPageChanging;
        public DefaultBoolean MultiLine { get; set; } = DefaultBoolean.Default;
        public TabOrientation HeaderOrientation { get; set; }

        public LayoutControlGroup AddTabPage(string text)
        {
            var page = new LayoutControlGroup { Text = text, Auto = true, ParentTabbedGroup = this };
            page.ownerControl = ownerControl;
            TabPages.Add(page);
            if (selected == null)
                SelectedTabPage = page;
            ownerControl?.OnItemAdded(page);
            return page;
        }

        public void RemoveTabPage(LayoutGroup page)
        {
            TabPages.Remove(page);
            page.ParentTabbedGroup = null;
            page.HideControls();
            if (selected == page)
                selected = TabPages.Count > 0 ? (LayoutControlGroup)TabPages[0] : null;
            ownerControl?.DoLayout();
        }

        internal override int PreferredHeight { get { return 200; } }

        /// <summary>Gives the pages placed by the group the room under the headers.</summary>
        void SizePages(Size indent)
        {
            foreach (var page in TabPages)
                if (page.Auto) {
                    page.Location = new Point(0, HeaderHeight);
                    page.Size = new Size(Size.Width - 2 * indent.Width, Size.Height - HeaderHeight - 2 * indent.Height);
                }
        }

        /// <summary>The header of each page, in layout control coordinates.</summary>
        internal List<KeyValuePair<LayoutGroup, Rectangle>> Headers(Font font)
        {
            var list = new List<KeyValuePair<LayoutGroup, Rectangle>>();
            int x = Bounds.X;
            foreach (LayoutGroup page in TabPages) {
                int width = TextRenderer.MeasureText(page.Text ?? "", font).Width + 12;
                list.Add(new KeyValuePair<LayoutGroup, Rectangle>(page, new Rectangle(x, Bounds.Y, width, HeaderHeight)));
                x += width;
            }
            return list;
        }
    }
}
