// Stand-in for DevExpress.XtraLayout members used by SmartButtons (with UndoManager): items added, moved and
// taken out in code (LayoutGroup.AddItem/Add/Clear, LayoutControlItem made for a layout's control,
// BaseLayoutItem.Width and RestoreFromCustomization, TabbedControlGroup.Ungroup), LayoutControl.Clear that
// keeps or disposes what it takes out, the customization tree's context menu (LayoutTreeViewPopupMenuShowing:
// close the form, hide or restore the item) and the undo history of customization, which Reset empties (the
// stand-in's customization steps keep none).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    public class UndoManager
    {
        public void Reset() { }
    }

    public partial class LayoutControl
    {
        public UndoManager UndoManager { get; } = new UndoManager();
        public event PopupMenuShowingEventHandler LayoutTreeViewPopupMenuShowing;

        internal void OnLayoutTreeViewPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            LayoutTreeViewPopupMenuShowing?.Invoke(sender, e);
        }

        /// <summary>Takes out every item of the root group (and the hidden ones when asked), disposing them and their controls when asked.</summary>
        public void Clear(bool clearHiddenItems, bool disposeItemAndControls)
        {
            BeginUpdate();
            try {
                var items = Root.Items.ToList();
                if (clearHiddenItems)
                    items.AddRange(HiddenItems);
                foreach (var item in items) {
                    var all = new List<BaseLayoutItem>();
                    Collect(item, all);
                    item.Detach();
                    item.HideControls();
                    if (disposeItemAndControls) {
                        foreach (var control in all.OfType<LayoutControlItem>().Select(i => i.Control).Where(c => c != null))
                            control.Dispose();
                        item.Dispose();
                    }
                }
            }
            finally {
                EndUpdate();
            }
        }
    }

    public partial class LayoutGroup
    {
        /// <summary>Puts the item (from wherever it is) at the bottom of the group.</summary>
        public BaseLayoutItem AddItem(BaseLayoutItem item)
        {
            return Insert(item, null, InsertType.Bottom);
        }

        public void Add(BaseLayoutItem item)
        {
            Insert(item, null, InsertType.Bottom);
        }

        /// <summary>Takes every item out of the group.</summary>
        public void Clear()
        {
            foreach (var item in Items.ToList()) {
                item.Detach();
                item.HideControls();
            }
            ownerControl?.DoLayout();
        }
    }

    public partial class LayoutControlItem
    {
        public LayoutControlItem() { }

        public LayoutControlItem(LayoutControl layout, Control control)
        {
            ownerControl = layout;
            Control = control;
        }
    }

    public abstract partial class BaseLayoutItem
    {
        public int Width
        {
            get { return Size.Width; }
            set { Size = new Size(value, Size.Height); }
        }

        /// <summary>Puts a hidden item back on the form (at the bottom of the root group).</summary>
        public void RestoreFromCustomization()
        {
            if (IsHidden)
                ownerControl.RestoreHiddenItem(this);
        }
    }

    public partial class TabbedControlGroup
    {
        /// <summary>Puts the items of every page in the tabbed group's place in its group and removes the tabbed group.</summary>
        public void Ungroup()
        {
            var parent = Parent;
            if (parent == null)
                return;
            BaseLayoutItem previous = this;
            foreach (var page in TabPages.OfType<LayoutGroup>().ToList())
                foreach (var item in page.Items.ToList())
                    previous = parent.Insert(item, previous, InsertType.Bottom);
            Detach();
            parent.ownerControl?.DoLayout();
        }
    }
}

namespace DevExpress.XtraLayout.Customization.Controls
{
    public partial class LayoutTreeView
    {
        /// <summary>Right button: the tree's menu (close the form; hide or restore the item), offered to the layout first.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right || owner == null)
                return;
            var node = GetNodeAt(e.Location);
            if (node != null)
                SelectedNode = node;
            var item = (SelectedNode as BaseLayoutItemTreeNode)?.Item;
            var menu = new DXPopupMenu();
            menu.Items.Add(new DXMenuItem("Hide Customization Form", (s, a) => owner.HideCustomizationForm()));
            if (item != null && item != owner.Root)
                menu.Items.Add(item.IsHidden
                    ? new DXMenuItem("Restore Item", (s, a) => { item.RestoreFromCustomization(); Fill(owner); })
                    : new DXMenuItem("Hide Item", (s, a) => { item.HideToCustomization(); Fill(owner); }));
            owner.OnLayoutTreeViewPopupMenuShowing(this, new PopupMenuShowingEventArgs(menu, new BaseLayoutItemHitInfo(item)));
            menu.CreateContextMenu().Show(this, e.Location);
        }
    }

    public partial class ButtonsPanel
    {
        readonly XtraEditors.SimpleButton undoButton = new XtraEditors.SimpleButton { Enabled = false };
        readonly XtraEditors.SimpleButton redoButton = new XtraEditors.SimpleButton { Enabled = false };

        /// <summary>Undo and redo of customization steps; the stand-in keeps no steps, so they stay disabled and off the bar.</summary>
        public XtraEditors.SimpleButton UndoButton { get { return undoButton; } }
        public XtraEditors.SimpleButton RedoButton { get { return redoButton; } }

        protected virtual OpenFileDialog CreateOpenFileDialog()
        {
            return new OpenFileDialog { Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*" };
        }

        protected virtual SaveFileDialog CreateSaveFileDialog()
        {
            return new SaveFileDialog { Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*", DefaultExt = "xml" };
        }
    }

    public partial class ButtonsPanelHintManager
    {
        string loadCaption = "Load Layout", saveCaption = "Save Layout", undoCaption = "Undo", redoCaption = "Redo";

        public void AssignHintToLoadControl(Control control) { Owner.SetToolTip(control, loadCaption); }
        public void AssignHintToSaveControl(Control control) { Owner.SetToolTip(control, saveCaption); }
    }
}

namespace DevExpress.Utils.Menu
{
    public partial class DXMenuItem
    {
        public DXMenuItem(string caption, EventHandler click, Image image) : this(caption, click)
        {
            Image = image;
        }

        public bool Visible { get; set; } = true;
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() : base(null, null) { }

        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();
    }

    public partial class DXMenuItemCollection
    {
        public void Insert(int index, DXMenuItem item) { List.Insert(index, item); }
    }
}
