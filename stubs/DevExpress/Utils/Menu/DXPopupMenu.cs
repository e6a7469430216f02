// Stands in for DevExpress.Utils.Menu.DXPopupMenu and its item collection (only the items' Count and RemoveAt
// are used here).
using System.Collections;

namespace DevExpress.Utils.Menu
{
    public partial class DXPopupMenu : DXSubMenuItem
    {
    }

    public partial class DXMenuItemCollection : CollectionBase
    {
    }
}
