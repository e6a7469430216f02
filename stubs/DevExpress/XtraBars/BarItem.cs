// Stand-in for DevExpress.XtraBars.BarItem, BarButtonItem, BarCheckItem, BarSubItem, their enums and
// ItemClickEventArgs/Handler: toolbar commands. Each is shown as a ToolStrip item (a submenu as a
// drop-down button); a check-style button or check item toggles its state before ItemClick.
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }

    public abstract class BarItem : Component
    {
        readonly List<ToolStripItem> views = new List<ToolStripItem>();
        bool enabled = true;

        protected BarItem() { }

        protected BarItem(BarManager manager, string caption, int imageIndex)
        {
            Manager = manager;
            Caption = caption;
            ImageIndex = imageIndex;
        }

        public BarManager Manager { get; set; }
        public string Caption { get; set; }
        public string Hint { get; set; }
        public int Id { get; set; }
        public int ImageIndex { get; set; } = -1;
        public string Name { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public event ItemClickEventHandler ItemClick;

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; foreach (var v in views) v.Enabled = value; }
        }

        /// <summary>Runs the item's command, as a click on it does.</summary>
        public void PerformClick()
        {
            OnClick();
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, null));
        }

        protected virtual void OnClick() { }

        internal ToolStripItem CreateView()
        {
            var view = NewView();
            view.ToolTipText = Hint;
            view.Enabled = enabled;
            view.Image = Manager?.Image(ImageIndex);
            bool caption = PaintStyle == BarItemPaintStyle.Caption || PaintStyle == BarItemPaintStyle.CaptionGlyph || view.Image == null;
            view.Text = caption ? Caption : "";
            view.DisplayStyle = caption && view.Image != null ? ToolStripItemDisplayStyle.ImageAndText
                : caption ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.Image;
            view.Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            views.Add(view);
            view.Disposed += (s, e) => views.Remove(view);
            return view;
        }

        protected virtual ToolStripItem NewView()
        {
            var button = new ToolStripButton();
            button.Click += (s, e) => PerformClick();
            return button;
        }

        protected IEnumerable<ToolStripItem> Views { get { return views; } }
    }

    public class BarButtonItem : BarItem
    {
        bool down;

        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) : base(manager, caption, -1) { }
        public BarButtonItem(BarManager manager, string caption, int imageIndex) : base(manager, caption, imageIndex) { }

        public BarButtonStyle ButtonStyle { get; set; }

        /// <summary>Whether a check-style button is pressed.</summary>
        public bool Down
        {
            get { return down; }
            set { down = value; foreach (ToolStripButton v in Views) v.Checked = value; }
        }

        protected override void OnClick()
        {
            if (ButtonStyle == BarButtonStyle.Check)
                Down = !Down;
        }
    }

    public class BarCheckItem : BarItem
    {
        bool isChecked;

        public BarCheckItem(BarManager manager) : base(manager, "", -1) { }

        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; foreach (ToolStripButton v in Views) v.Checked = value; }
        }

        protected override void OnClick()
        {
            Checked = !Checked;
        }
    }

    public class BarSubItem : BarItem
    {
        public BarSubItem(BarManager manager, string caption) : base(manager, caption, -1) { Init(); }
        public BarSubItem(BarManager manager, string caption, int imageIndex) : base(manager, caption, imageIndex) { Init(); }

        void Init()
        {
            ItemLinks = new BarItemLinkCollection(() => Manager?.Rebuild());
        }

        public BarItemLinkCollection ItemLinks { get; private set; }

        public BarItemLink AddItem(BarItem item) { return ItemLinks.Add(item); }
        public BarItemLink InsertItem(BarItemLink before, BarItem item) { return ItemLinks.Insert(before, item); }
        public void RemoveLink(BarItemLink link) { ItemLinks.Remove(link); }

        public void AddItems(BarItem[] items)
        {
            foreach (var item in items)
                ItemLinks.Add(item);
        }

        protected override ToolStripItem NewView()
        {
            var button = new ToolStripDropDownButton();
            foreach (var link in ItemLinks.Links) {
                if (link.BeginGroup && button.DropDownItems.Count > 0)
                    button.DropDownItems.Add(new ToolStripSeparator());
                link.Item.Manager = link.Item.Manager ?? Manager;
                var view = link.Item.CreateView();
                view.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                view.Text = link.Item.Caption;
                button.DropDownItems.Add(view);
            }
            return button;
        }
    }
}
