// Stand-in for DevExpress.XtraLayout.EmptySpaceItem: a layout item that only takes up room.
namespace DevExpress.XtraLayout
{
    public class EmptySpaceItem : BaseLayoutItem
    {
        public EmptySpaceItem()
        {
            TextVisible = false;
        }
    }
}
