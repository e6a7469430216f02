// Stands in for the event arguments and handlers of DevExpress.XtraTreeList that the tree raises:
// FocusedNodeChanged, AfterFocusNode (NodeEventArgs), CellValueChanged, CalcNodeDragImageIndex, PopupMenuShowing.
using System;
using System.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; private set; }
    }

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node)
        {
            OldNode = oldNode;
        }

        public TreeListNode OldNode { get; private set; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListColumn column, TreeListNode node, object value) : base(node)
        {
            Column = column;
            Value = value;
        }

        public TreeListColumn Column { get; private set; }
        public object Value { get; private set; }
    }

    /// <summary>ImageIndex: the drop image (index into Painter.NodeDragImages), -1 refuses the drop.</summary>
    public class CalcNodeDragImageIndexEventArgs : NodeEventArgs
    {
        public CalcNodeDragImageIndexEventArgs(TreeListNode node, Point ptClient, int imageIndex) : base(node)
        {
            PtClient = ptClient;
            ImageIndex = imageIndex;
        }

        public Point PtClient { get; private set; }
        public int ImageIndex { get; set; }
    }

    public delegate void CalcNodeDragImageIndexEventHandler(object sender, CalcNodeDragImageIndexEventArgs e);

    /// <summary>
    /// This stub carries only the menu, while DevExpress's PopupMenuShowingEventArgs also has
    /// Allow, which a handler sets to false to stop the menu from showing.
    /// </summary>
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(DXPopupMenu menu)
        {
            Menu = menu;
        }

        public DXPopupMenu Menu { get; private set; }
    }
}
