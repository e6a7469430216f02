// Stand-in for DevExpress.XtraLayout.BaseLayoutItem (members used by MiInfoEx): the owner and parent
// of an item, its caption location, spacings, customization text, hiding to the customization list.
using System;
using System.Linq;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;
using Padding = DevExpress.XtraLayout.Utils.Padding;

namespace DevExpress.XtraLayout
{
    public abstract partial class BaseLayoutItem
    {
        public ILayoutControl Owner
        {
            get { return ownerControl; }
            set { ownerControl = value as LayoutControl; }
        }

        public LayoutGroup Parent { get; internal set; }
        public object Tag { get; set; }
        public Locations TextLocation { get; set; }
        public Padding Padding { get; set; }
        public Padding Spacing { get; set; }
        public string CustomizationFormText { get; set; }
        public virtual string TypeName { get { return GetType().Name; } }
        public virtual string GetDefaultText() { return Name; }

        /// <summary>Whether the item lies in its layout control's customization list.</summary>
        public bool IsHidden { get { return ownerControl != null && ownerControl.HiddenItems.Contains(this); } }

        /// <summary>Placed by its group's flow rather than by Location/Size.</summary>
        internal bool Auto;
        /// <summary>The item whose row this one shares (null: a row of its own).</summary>
        internal BaseLayoutItem SameRowAs;

        /// <summary>The caption width of an item placed by its group: the widest caption among its group's items.</summary>
        int AutoTextWidth()
        {
            var font = ownerControl?.Font ?? System.Windows.Forms.Control.DefaultFont;
            var items = Parent != null ? Parent.Items : new System.Collections.Generic.List<BaseLayoutItem> { this };
            return items.OfType<LayoutControlItem>().Where(i => i.Auto && i.TextVisible)
                .Select(i => System.Windows.Forms.TextRenderer.MeasureText(i.Text ?? "", font).Width).DefaultIfEmpty(0).Max() + 4;
        }

        internal virtual int PreferredHeight { get { return Math.Max(MinSize.Height, 24); } }

        /// <summary>Moves the item from the form to the customization list.</summary>
        public void HideToCustomization()
        {
            var owner = ownerControl;
            Detach();
            if (owner == null)
                return;
            ownerControl = owner;
            owner.HiddenItems.Add(this);
            HideControls();
            owner.DoLayout();
        }

        internal virtual void HideControls() { }

        /// <summary>Takes the item out of its group, tabbed group or the customization list.</summary>
        internal void Detach()
        {
            Parent?.Items.Remove(this);
            (this as LayoutGroup)?.ParentTabbedGroup?.TabPages.Remove(this);
            ownerControl?.HiddenItems.Remove(this);
            Parent = null;
            SameRowAs = null;
            if (ownerControl != null)
                ownerControl.itemsChanged = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                var owner = ownerControl;
                Detach();
                owner?.DoLayout();
            }
            base.Dispose(disposing);
        }
    }
}
