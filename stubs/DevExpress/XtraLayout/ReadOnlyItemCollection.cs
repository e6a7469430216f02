// Stand-in for DevExpress.XtraLayout.ReadOnlyItemCollection and HiddenItemsCollection: all items of a
// layout control (LayoutControl.Items: the root, groups, tab pages, items and hidden items) and the
// items hidden in the customization list, with the templates of the registered fixed item types.
using System.Collections.Generic;

namespace DevExpress.XtraLayout
{
    public class ReadOnlyItemCollection : List<BaseLayoutItem>
    {
        public ReadOnlyItemCollection(IEnumerable<BaseLayoutItem> items) : base(items) { }

        public BaseLayoutItem FindByName(string name)
        {
            return Find(i => i.Name == name);
        }
    }

    public class HiddenItemsCollection : List<BaseLayoutItem>
    {
        /// <summary>One template item per type given to RegisterFixedItemType.</summary>
        public List<BaseLayoutItem> FixedItems { get; } = new List<BaseLayoutItem>();
    }
}
