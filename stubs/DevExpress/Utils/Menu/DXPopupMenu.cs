// Stands in for DevExpress.Utils.Menu.DXPopupMenu and its item collection (only the items' Count and RemoveAt
// are used here).
using System.Collections;

namespace DevExpress.Utils.Menu
{
    public partial class DXPopupMenu
    {
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();
    }

    public partial class DXMenuItemCollection : CollectionBase
    {
    }
}
