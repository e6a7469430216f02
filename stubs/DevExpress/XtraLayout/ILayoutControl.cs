// Stand-in for DevExpress.XtraLayout.ILayoutControl: the layout control that owns an item.
namespace DevExpress.XtraLayout
{
    public interface ILayoutControl
    {
        ReadOnlyItemCollection Items { get; }
    }
}
