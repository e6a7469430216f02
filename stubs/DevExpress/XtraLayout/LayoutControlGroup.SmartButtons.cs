// Stand-in for DevExpress.XtraLayout.LayoutControlGroup (continued): items added, moved and removed at run
// time. A group filled this way is laid out by the LayoutControl in rows (see LayoutControl.SmartButtons.cs).
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    public partial class LayoutControlGroup
    {
        /// <summary>The items are placed by the LayoutControl's row layout, not by their Location.</summary>
        internal bool Flow;

        /// <summary>Adds the item (or moves it from its group) in a new row at the bottom.</summary>
        public BaseLayoutItem AddItem(BaseLayoutItem item)
        {
            Insert(item, Items.Count, false);
            return item;
        }

        public LayoutControlItem AddItem(string text, Control control)
        {
            return (LayoutControlItem)AddItem(new LayoutControlItem { Name = control.Name, Text = text, Control = control });
        }

        /// <summary>Puts a new item for the control beside (Left/Right) or above/below (Top/Bottom) the row of baseItem.</summary>
        public LayoutControlItem AddItem(string text, Control control, BaseLayoutItem baseItem, InsertType insertType)
        {
            var item = new LayoutControlItem { Name = control.Name, Text = text, Control = control };
            int i = Items.IndexOf(baseItem);
            if (i < 0)
                return (LayoutControlItem)AddItem(item);
            switch (insertType)
            {
                case InsertType.Left:
                    Insert(item, i, baseItem.SameRow);
                    baseItem.SameRow = true;
                    break;
                case InsertType.Right:
                    Insert(item, i + 1, true);
                    break;
                case InsertType.Top:
                    while (i > 0 && Items[i].SameRow) i--;
                    Insert(item, i, false);
                    break;
                default:
                    do i++; while (i < Items.Count && Items[i].SameRow);
                    Insert(item, i, false);
                    break;
            }
            return item;
        }

        public void Add(BaseLayoutItem item)
        {
            AddItem(item);
        }

        /// <summary>Takes every item out of the group (their controls leave the layout).</summary>
        public void Clear()
        {
            foreach (var item in Items.ToList())
                Owner?.Detach(item);
            Items.Clear();
            Owner?.Changed();
        }

        internal void Insert(BaseLayoutItem item, int index, bool sameRow)
        {
            var owner = Owner;
            if (item.Parent != null || item.IsHidden)
            {
                if (item.Parent == this && Items.IndexOf(item) < index)
                    index--;
                item.Owner.Detach(item);
            }
            item.SameRow = sameRow && index > 0;
            item.Parent = this;
            Items.Insert(index, item);
            Flow = true;
            if (owner != null)
            {
                owner.Attach(item);
                owner.Changed();
            }
        }
    }
}
