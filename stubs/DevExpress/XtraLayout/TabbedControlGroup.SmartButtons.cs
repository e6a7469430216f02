// Stand-in for DevExpress.XtraLayout.TabbedControlGroup (continued): Ungroup puts the items of every page in
// the tabbed group's place in its group and removes the tabbed group.
using System.Linq;

namespace DevExpress.XtraLayout
{
    public partial class TabbedControlGroup
    {
        public void Ungroup()
        {
            var parent = Parent;
            if (parent == null)
                return;
            int i = parent.Items.IndexOf(this);
            foreach (var page in TabPages.OfType<LayoutControlGroup>())
                foreach (var item in page.Items.ToList())
                    parent.Insert(item, ++i, false);
            Owner.Detach(this);
            Owner.Changed();
        }
    }
}
