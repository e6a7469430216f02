// Stand-in for DevExpress.XtraLayout.LayoutGroup: a layout item holding other items. Items added with
// AddItem are placed by the group itself (FlowItems): one under the other across the group's width,
// items inserted Left/Right of another one share its row (in either order); a group with one row gives
// the row its whole height.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    public abstract partial class LayoutGroup : BaseLayoutItem
    {
        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();
        public TabbedControlGroup ParentTabbedGroup { get; internal set; }
        /// <summary>Items added without a base item go to the right of the last one (a command bar), not below.</summary>
        internal bool AddsToRow;

        public LayoutControlItem AddItem()
        {
            return (LayoutControlItem)Insert(new LayoutControlItem(), null, InsertType.Bottom);
        }

        public LayoutControlItem AddItem(string text, Control control)
        {
            return AddItem(text, control, null, InsertType.Bottom);
        }

        public LayoutControlItem AddItem(string text, Control control, BaseLayoutItem baseItem, InsertType insertType)
        {
            var item = new LayoutControlItem { Text = text, Control = control };
            return (LayoutControlItem)Insert(item, baseItem, insertType);
        }

        public BaseLayoutItem AddItem(string text, BaseLayoutItem item, BaseLayoutItem baseItem, InsertType insertType)
        {
            if (!string.IsNullOrEmpty(text))
                item.Text = text;
            return Insert(item, baseItem, insertType);
        }

        public TabbedControlGroup AddTabbedGroup()
        {
            return (TabbedControlGroup)Insert(new TabbedControlGroup(), null, InsertType.Bottom);
        }

        /// <summary>Puts item into this group beside baseItem (at the end without one).</summary>
        internal BaseLayoutItem Insert(BaseLayoutItem item, BaseLayoutItem baseItem, InsertType insertType)
        {
            item.Detach();
            if (baseItem == null && AddsToRow && Items.Count > 0) {
                baseItem = Items[Items.Count - 1];
                insertType = InsertType.Right;
            }
            int index = baseItem == null ? -1 : Items.IndexOf(baseItem);
            if (index < 0)
                Items.Add(item);
            else
                Items.Insert(insertType == InsertType.Left || insertType == InsertType.Top ? index : index + 1, item);
            item.SameRowAs = index >= 0 && (insertType == InsertType.Left || insertType == InsertType.Right) ? baseItem : null;
            item.Auto = true;
            item.Parent = this;
            ownerControl?.OnItemAdded(item);
            return item;
        }

        internal void FlowItems()
        {
            var shown = Items.Where(i => i.Auto && i.ShownAtRuntime).ToList();
            var rows = shown.GroupBy(i => RowOf(i, shown)).Select(g => g.ToList()).ToList();
            int y = 0;
            foreach (var row in rows) {
                int height = rows.Count == 1 ? Size.Height : row.Max(i => i.PreferredHeight);
                var fixedWidth = row.Where(i => i.SizeConstraintsType == SizeConstraintsType.Custom && i.MaxSize.Width > 0).ToList();
                int free = Size.Width - fixedWidth.Sum(i => i.MaxSize.Width);
                int shared = row.Count - fixedWidth.Count;
                int x = 0;
                foreach (var item in row) {
                    int width = fixedWidth.Contains(item) ? item.MaxSize.Width : Math.Max(0, free / Math.Max(1, shared));
                    item.Location = new Point(x, y);
                    item.Size = new Size(width, height);
                    x += width;
                }
                y += height;
            }
        }

        /// <summary>The item that stands for item's row: the end of the chain of items each one was put beside,
        /// whether that one comes before or after it.</summary>
        static BaseLayoutItem RowOf(BaseLayoutItem item, List<BaseLayoutItem> shown)
        {
            var chain = new HashSet<BaseLayoutItem> { item };
            while (item.SameRowAs != null && shown.Contains(item.SameRowAs) && chain.Add(item.SameRowAs))
                item = item.SameRowAs;
            return item;
        }

        internal override int PreferredHeight
        {
            get { return Items.Where(i => i.Auto && i.ShownAtRuntime).Sum(i => i.PreferredHeight); }
        }
    }

    /// <summary>The pages of a tabbed group.</summary>
    public class TabbedGroupPages : List<BaseLayoutItem>
    {
        public new LayoutGroup this[int index] { get { return (LayoutGroup)base[index]; } }
    }
}
