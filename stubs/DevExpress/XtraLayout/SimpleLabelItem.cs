// Stand-in for DevExpress.XtraLayout.SimpleLabelItem: a layout item that is only a caption (text
// and/or image), drawn by the LayoutControl over the whole item.
namespace DevExpress.XtraLayout
{
    public partial class SimpleLabelItem : EmptySpaceItem
    {
    }
}
