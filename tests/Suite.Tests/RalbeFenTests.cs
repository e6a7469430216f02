/*
 * The tests drive a RalbeFen tree inside a shown form, filling it lazily from the in-memory
 * `store` through LoadSubNodes. Handlers on UpdatingNode, InsertingNode, DeletingNode and
 * UpdatingNodeParent act as the owner: they change the store and report the outcome through
 * `Updated`. The nested Tree subclass exposes the protected mouse, key and drag handlers and finds
 * on-screen points by hit-testing. `loads` records each parent id the tree asked for, so tests can
 * check when loading happened.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using RalbeFen;
using Xunit;

namespace Suite.Tests
{
    /// <summary>The tree control RalbeFen in a form, over an owner's store of (id, parent id, name); 0 is the top.</summary>
    public class RalbeFenTests : IDisposable
    {
        /// <summary>
        /// Subclass used only to reach protected members: CalcHitInfo and the On* input handlers.
        /// </summary>
        class Tree : RalbeFen.RalbeFen
        {
            public Point At(MideviaTreeNode node, HitInfoType type)
            {
                // Scans the client area row by row, every pixel down and every fourth pixel
                // across, from 1 to skip the border. It returns the first point whose hit info
                // names both this node and this part, and throws when none does, as for a node
                // inside a collapsed parent or scrolled out of view.
                for (int y = 1; y < Height; y++)
                    for (int x = 1; x < Width; x += 4)
                    {
                        TreeListHitInfo hi = CalcHitInfo(new Point(x, y));
                        if (hi.Node == node && hi.HitInfoType == type)
                            return new Point(x, y);
                    }
                throw new InvalidOperationException("node not shown");
            }

            public void ClickAt(MideviaTreeNode node, HitInfoType type = HitInfoType.Cell)
            {
                Point p = At(node, type);
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
                // Down, up, then click: the same order a real left click delivers.
                OnMouseDown(e);
                OnMouseUp(e);
                OnMouseClick(e);
            }

            public void Key(Keys key)
            {
                // Goes to the tree's own handler, not to an open editor.
                OnKeyDown(new KeyEventArgs(key));
            }

            public void EditorKey(Keys key)
            {
                // Control.OnKeyDown is protected, so it is invoked by reflection on the active
                // editor; with no editor open the instance is null and Invoke throws.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(ActiveEditor, new object[] { new KeyEventArgs(key) });
            }

            /// <summary>What Windows Forms sends while a node is dragged over the target and dropped.</summary>
            public void Drop(MideviaTreeNode node, MideviaTreeNode target)
            {
                Point p = PointToScreen(At(target, HitInfoType.Cell));
                // The data object carries the dragged node, and the drop point is 9 pixels below
                // the first hit point found for the target's cell.
                DragEventArgs e = new DragEventArgs(new DataObject(node), 0, p.X, p.Y + 9, DragDropEffects.Move, DragDropEffects.None);
                OnDragOver(e);
                // Drop is sent only when drag-over set an effect, so a refused target receives no
                // drop.
                if (e.Effect != DragDropEffects.None)
                    OnDragDrop(e);
            }
        }

        readonly Form form = new Form { Size = new Size(300, 500) };
        readonly Tree tree = new Tree { Dock = DockStyle.Fill };
        /// <summary>
        /// Key is the id; Item1 is the parent id (0 for top level) and Item2 is the name.
        /// </summary>
        readonly Dictionary<long, Tuple<long, string>> store = new Dictionary<long, Tuple<long, string>>
        {
            { 1, Tuple.Create(0L, "Карты") }, { 2, Tuple.Create(0L, "Схемы") }, { 3, Tuple.Create(0L, "Архив") },
            { 11, Tuple.Create(1L, "Район") }, { 12, Tuple.Create(1L, "Город") }, { 111, Tuple.Create(11L, "Улицы") },
            { 21, Tuple.Create(2L, "Сети") },
        };
        /// <summary>
        /// Parent id of each LoadSubNodes call, in call order.
        /// </summary>
        readonly List<long> loads = new List<long>();

        public RalbeFenTests()
        {
            // Single visible column, read back everywhere as GetDisplayText(0).
            tree.Columns.AddRange(new[] { new TreeListColumn { Caption = "Название", Visible = true, VisibleIndex = 0 } });
            tree.LoadSubNodes += (s, ev) =>
            {
                // Both no node and the HasRoot root node map to 0, so the root's children are the
                // top-level items.
                long parent = ev.Node == null || ev.Node == tree.Root ? 0 : ev.Node.Id;
                loads.Add(parent);
                // Children are created in ascending id order, e.g. parent 1 gives 11 then 12. The
                // has-children flag is true when any entry names the item as its parent: 1, 2 and
                // 11 get expand buttons, 3 does not.
                foreach (var item in store.Where(i => i.Value.Item1 == parent).OrderBy(i => i.Key).ToList())
                    ev.CreateNode(new object[] { item.Value.Item2 }, item.Key, store.Values.Any(v => v.Item1 == item.Key), 0, null);
            };
            form.Controls.Add(tree);
            // Shown so the tree has a size and laid-out rows for hit-testing.
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        MideviaTreeNode Find(long id)
        {
            // Searches loaded nodes only, so an id whose parent never loaded yields null.
            return Walk(tree.Nodes.Cast<MideviaTreeNode>()).FirstOrDefault(n => n.Id == id);
        }

        /// <summary>
        /// Depth-first, each node before its children.
        /// </summary>
        static IEnumerable<MideviaTreeNode> Walk(IEnumerable<MideviaTreeNode> nodes)
        {
            foreach (MideviaTreeNode n in nodes)
            {
                yield return n;
                foreach (MideviaTreeNode c in Walk(n.Nodes.Cast<MideviaTreeNode>()))
                    yield return c;
            }
        }

        [Fact]
        public void Expand_LoadsChildrenOnDemand()
        {
            tree.LoadData();
            // At first only the top level is loaded, and node 1 reports children without holding
            // any.
            Assert.Equal(new long[] { 0 }, loads);
            MideviaTreeNode maps = Find(1);
            Assert.True(maps.HasChildren);
            Assert.Equal(0, maps.Nodes.Count);

            // Clicking the expand button is what triggers the load for parent 1.
            tree.ClickAt(maps, HitInfoType.Button);

            Assert.True(maps.Expanded);
            Assert.Equal(new long[] { 0, 1 }, loads);
            Assert.Equal(new[] { "Район", "Город" }, maps.Nodes.Cast<MideviaTreeNode>().Select(n => n.GetDisplayText(0)));
        }

        [Fact]
        public void HasRoot_PutsItemsUnderRootAndBack()
        {
            tree.HasRoot = true;
            tree.RootText = "Каталог";
            tree.LoadData();
            Assert.Equal(1, tree.Nodes.Count);
            Assert.Equal("Каталог", tree.Root.GetDisplayText(0));
            Assert.True(tree.Root.Expanded);
            Assert.Equal(new long[] { 1, 2, 3 }, tree.Root.Nodes.Cast<MideviaTreeNode>().Select(n => n.Id));

            tree.HasRoot = false;

            Assert.Null(tree.Root);
            Assert.Equal(new long[] { 1, 2, 3 }, tree.Nodes.Cast<MideviaTreeNode>().Select(n => n.Id));
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void Rename_InPlace_AcceptedOrRefusedByOwner(bool byF2, bool accept)
        {
            tree.LoadData();
            var renames = new List<object>();
            tree.UpdatingNode += (s, ev) =>
            {
                renames.Add(ev.Value);
                if (accept)
                    store[ev.Node.Id] = Tuple.Create(0L, ev.Value.ToString());
                ev.Updated = accept;
            };
            int focusEvents = 0;
            tree.AfterFocusNode += (s, e) => focusEvents++;
            MideviaTreeNode schemes = Find(2);
            tree.ClickAt(schemes);
            Assert.Null(tree.ActiveEditor);
            // The first click only focuses the node; the editor opens on F2 or on a click on the
            // already focused node.
            Assert.Equal(1, focusEvents);

            if (byF2)
                tree.Key(Keys.F2);
            else
                tree.ClickAt(schemes);
            Assert.Equal("Схемы", tree.ActiveEditor.Text);
            tree.ActiveEditor.Text = "Планы";
            tree.EditorKey(Keys.Enter);

            Assert.Equal(new object[] { "Планы" }, renames);
            if (accept)
            {
                Assert.Null(tree.ActiveEditor);
                Assert.Equal("Планы", tree.CurrentNode.GetDisplayText(0));
                Assert.Equal(2, tree.CurrentNode.Id);
            }
            else
            {
                // A refused rename leaves the editor open, and Escape cancels it, bringing back
                // the stored name.
                Assert.NotNull(tree.ActiveEditor);
                tree.EditorKey(Keys.Escape);
                Assert.Null(tree.ActiveEditor);
                Assert.Equal("Схемы", Find(2).GetDisplayText(0));
            }
        }

        [Fact]
        public void AddNodeVisual_InsertsThroughInsertingNode()
        {
            tree.LoadData();
            MideviaTreeNode archive = Find(3);
            tree.InsertingNode += (s, ev) =>
            {
                // When the event fires the node exists only on screen; the handler stores it under
                // its parent's id, gives it id 50 and accepts.
                Assert.True(ev.Node.VisualCreated);
                store[50] = Tuple.Create(ev.Node.ParentNode.Id, ev.Value.ToString());
                ev.Node.Id = 50;
                ev.Updated = true;
            };

            tree.AddNodeVisual(archive, new object[] { "Новая папка" }, 0, null);
            Assert.True(tree.IsVisualEdited);
            // The typed name replaces the initial text, so 2020 is what reaches the handler.
            tree.ActiveEditor.Text = "2020";
            tree.EditorKey(Keys.Enter);

            Assert.Equal(Tuple.Create(3L, "2020"), store[50]);
            Assert.Equal(50, tree.CurrentNode.Id);
            Assert.False(tree.CurrentNode.VisualCreated);
            Assert.Same(Find(3), tree.CurrentNode.ParentNode);
        }

        [Fact]
        public void DeleteNode_MovesFocusToSiblingOrParent()
        {
            tree.LoadData();
            // `Updated` is true only when the id was in the store.
            tree.DeletingNode += (s, ev) => ev.Updated = store.Remove(ev.Node.Id);
            Find(1).Expanded = true;
            Find(2).Expanded = true;

            tree.DeleteNode(Find(11));
            // Trace: deleting 11 focuses its next sibling 12; deleting 12, which has no sibling
            // left, focuses its parent 1; deleting 21 focuses 2; deleting 3, the last top-level
            // node, focuses the previous sibling 2.
            Assert.Equal(12, tree.CurrentNode.Id);
            tree.DeleteNode(Find(12));
            Assert.Equal(1, tree.CurrentNode.Id);
            Assert.True(Find(2).Expanded);
            tree.DeleteNode(Find(21));
            Assert.Equal(2, tree.CurrentNode.Id);
            tree.DeleteNode(Find(3));
            Assert.Equal(2, tree.CurrentNode.Id);
        }

        [Fact]
        public void Drag_MovesNodeThroughUpdatingNodeParent()
        {
            // Node dragging is switched on for single nodes.
            tree.OptionsDragAndDrop.DragNodesMode = DragNodesMode.Single;
            tree.LoadData();
            Find(1).Expanded = true;
            tree.UpdatingNodeParent += (s, ev) =>
            {
                store[ev.Node.Id] = Tuple.Create(ev.NodeParent.Id, store[ev.Node.Id].Item2);
                ev.Updated = true;
            };

            tree.Drop(Find(12), Find(3));

            // Node 12 dropped on 3 is re-parented in the store and the tree: it stays focused, 3
            // expands, and 1 keeps only 11.
            Assert.Equal(3, store[12].Item1);
            Assert.Equal(12, tree.CurrentNode.Id);
            Assert.Same(Find(3), tree.CurrentNode.ParentNode);
            Assert.True(Find(3).Expanded);
            Assert.Equal(new long[] { 11 }, Find(1).Nodes.Cast<MideviaTreeNode>().Select(n => n.Id));
        }

        [Fact]
        public void RefreshNode_KeepsExpandedAndFocusedNodes()
        {
            tree.LoadData();
            Find(1).Expanded = true;
            Find(11).Expanded = true;
            tree.CurrentNode = Find(111);
            // Added behind the tree's back, so only a reload can show it.
            store[13] = Tuple.Create(1L, "Село");

            // With null the whole tree reloads, yet expansion of 1 and 11 and focus on 111
            // survive, 2 stays collapsed, and the new 13 appears under 1.
            tree.RefreshNode(null);

            Assert.True(Find(1).Expanded && Find(11).Expanded);
            Assert.False(Find(2).Expanded);
            Assert.Equal(111, tree.CurrentNode.Id);
            Assert.NotNull(Find(13));
        }
    }
}
