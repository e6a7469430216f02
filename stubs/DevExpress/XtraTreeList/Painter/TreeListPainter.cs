// Stands in for DevExpress.XtraTreeList.Painter.TreeListPainter: only the images drawn at the drop target
// while nodes are dragged (0 - into the node, 1 - before it, 2 - after it).
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Painter
{
    public class TreeListPainter
    {
        public ImageList NodeDragImages { get; } = new ImageList();
    }
}
