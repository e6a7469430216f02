// Stand-in for DevExpress.XtraLayout.BaseLayoutItem (continued): the item's group, its padding and tag, and
// its place among the layout's hidden items (customization).
using System.Drawing;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    public partial class BaseLayoutItem
    {
        public LayoutControlGroup Parent { get; internal set; }
        public object Tag { get; set; }
        public string CustomizationFormText { get; set; }
        public Padding Padding { get; set; }

        public int Width
        {
            get { return Size.Width; }
            set { Size = new Size(value, Size.Height); }
        }

        /// <summary>In a group filled at run time: the item stands right of the previous one instead of starting a row.</summary>
        internal bool SameRow;

        /// <summary>Whether the item is among the layout's hidden items (taken out by customization).</summary>
        public bool IsHidden
        {
            get { return Owner != null && Owner.HiddenItems.Contains(this); }
        }

        /// <summary>Brings a hidden item back, at the bottom of the root group.</summary>
        public void RestoreFromCustomization()
        {
            if (IsHidden)
                Owner.Root.AddItem(this);
        }

        /// <summary>A disposed item leaves its group (or the hidden items) and takes its control(s) off the layout.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Owner != null)
                Owner.Remove(this);
            base.Dispose(disposing);
        }
    }
}
