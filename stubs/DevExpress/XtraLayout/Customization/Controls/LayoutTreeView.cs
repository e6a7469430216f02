// Stand-in for DevExpress.XtraLayout.Customization.Controls.LayoutTreeView (with TreeViewRoles and
// BaseLayoutItemTreeNode): the tree of the customized layout's items in a customization form (hidden items
// under their own node). Its context menu (raised through LayoutControl.LayoutTreeViewPopupMenuShowing)
// hides and restores items, puts an item in a new group, moves it up or down, beside the previous one or
// back to its own row; an item dragged onto a group goes into it, onto another item before it.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraLayout.HitInfo;

namespace DevExpress.XtraLayout.Customization.Controls
{
    public enum TreeViewRoles { Simple, Customization }

    public class BaseLayoutItemTreeNode : TreeNode
    {
        public BaseLayoutItemTreeNode(BaseLayoutItem item)
        {
            Item = item;
            Text = !string.IsNullOrEmpty(item.CustomizationFormText) ? item.CustomizationFormText : !string.IsNullOrEmpty(item.Text) ? item.Text : item.Name;
        }

        public BaseLayoutItem Item { get; }
    }

    public class LayoutTreeView : TreeView
    {
        LayoutControl layout;

        public LayoutTreeView()
        {
            HideSelection = false;
            AllowDrop = true;
        }

        public TreeViewRoles Role { get; set; }
        public bool ShowHiddenItemsInTreeView { get; set; }

        BaseLayoutItem SelectedItem { get { return (SelectedNode as BaseLayoutItemTreeNode)?.Item; } }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            layout = (FindForm() as UserCustomizationForm)?.OwnerControl as LayoutControl;
            if (layout == null)
                return;
            layout.LayoutChanged += Rebuild;
            Rebuild();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (layout != null)
                layout.LayoutChanged -= Rebuild;
            base.OnHandleDestroyed(e);
        }

        /// <summary>Fills the tree from the layout, keeping the selected item.</summary>
        void Rebuild()
        {
            var selected = SelectedItem;
            BeginUpdate();
            Nodes.Clear();
            Nodes.Add(MakeNode(layout.Root));
            if (ShowHiddenItemsInTreeView && layout.HiddenItems.Count > 0)
            {
                var hidden = new TreeNode("Скрытые элементы") { ForeColor = SystemColors.GrayText };
                foreach (var item in layout.HiddenItems)
                    hidden.Nodes.Add(MakeNode(item));
                Nodes.Add(hidden);
            }
            ExpandAll();
            EndUpdate();
            SelectedNode = Find(Nodes, selected) ?? Nodes[0];
        }

        static TreeNode MakeNode(BaseLayoutItem item)
        {
            var node = new BaseLayoutItemTreeNode(item);
            var children = item is LayoutControlGroup ? ((LayoutControlGroup)item).Items : item is TabbedControlGroup ? ((TabbedControlGroup)item).TabPages : null;
            if (children != null)
                foreach (var child in children)
                    node.Nodes.Add(MakeNode(child));
            return node;
        }

        static TreeNode Find(TreeNodeCollection nodes, BaseLayoutItem item)
        {
            foreach (TreeNode node in nodes)
            {
                if ((node as BaseLayoutItemTreeNode)?.Item == item && item != null)
                    return node;
                var found = Find(node.Nodes, item);
                if (found != null)
                    return found;
            }
            return null;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right || layout == null)
                return;
            var node = GetNodeAt(e.Location);
            if (node != null)
                SelectedNode = node;
            var args = MenuFor(SelectedItem);
            if (args.Menu.Items.Count > 0)
                args.Menu.ToContextMenu().Show(this, e.Location);
        }

        internal PopupMenuShowingEventArgs MenuFor(BaseLayoutItem item)
        {
            var menu = new DXPopupMenu();
            menu.Items.Add(new DXMenuItem("Скрыть окно настройки", (s, e) => layout.HideCustomizationForm()));
            if (item != null && item != layout.Root)
            {
                var parent = item.Parent;
                if (item.IsHidden)
                    menu.Items.Add(new DXMenuItem("Восстановить", (s, e) => Step(() => item.RestoreFromCustomization())));
                else
                {
                    int i = parent.Items.IndexOf(item);
                    menu.Items.Add(new DXMenuItem("Скрыть", (s, e) => Step(() => layout.HideItem(item))));
                    menu.Items.Add(new DXMenuItem("Сгруппировать", (s, e) => Step(() => layout.GroupItem(item))));
                    menu.Items.Add(new DXMenuItem("Выше", (s, e) => Step(() => parent.Insert(item, i - 1, false))) { Enabled = i > 0, BeginGroup = true });
                    menu.Items.Add(new DXMenuItem("Ниже", (s, e) => Step(() => parent.Insert(item, i + 2, false))) { Enabled = i < parent.Items.Count - 1 });
                    menu.Items.Add(item.SameRow
                        ? new DXMenuItem("С новой строки", (s, e) => Step(() => parent.Insert(item, i, false)))
                        : new DXMenuItem("Рядом с предыдущим", (s, e) => Step(() => parent.Insert(item, i, true))) { Enabled = i > 0 });
                }
            }
            var args = new PopupMenuShowingEventArgs(menu, new BaseLayoutItemHitInfo(item));
            layout.OnLayoutTreeViewPopupMenuShowing(this, args);
            return args;
        }

        /// <summary>A customization step, which Undo can take back.</summary>
        void Step(Action action)
        {
            layout.UndoManager.Save();
            action();
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            var item = (e.Item as BaseLayoutItemTreeNode)?.Item;
            if (item != null && item != layout.Root)
                DoDragDrop(e.Item, DragDropEffects.Move);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effect = DropTarget(e) != null ? DragDropEffects.Move : DragDropEffects.None;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            var target = DropTarget(e);
            var item = (e.Data.GetData(typeof(BaseLayoutItemTreeNode)) as BaseLayoutItemTreeNode)?.Item;
            if (target == null || item == null)
                return;
            Step(() =>
            {
                if (target is LayoutControlGroup)
                    ((LayoutControlGroup)target).AddItem(item);
                else
                    target.Parent.Insert(item, target.Parent.Items.IndexOf(target), false);
            });
        }

        /// <summary>The item dropped on: a shown item that is not the dragged one or inside it.</summary>
        BaseLayoutItem DropTarget(DragEventArgs e)
        {
            var node = e.Data.GetData(typeof(BaseLayoutItemTreeNode)) as BaseLayoutItemTreeNode;
            var target = GetNodeAt(PointToClient(new Point(e.X, e.Y))) as BaseLayoutItemTreeNode;
            if (node == null || target == null || target.Item.IsHidden || (!(target.Item is LayoutControlGroup) && target.Item.Parent == null))
                return null;
            for (var n = (TreeNode)target; n != null; n = n.Parent)
                if (n == node)
                    return null;
            return target.Item;
        }
    }
}
