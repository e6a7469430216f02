// Stand-in for DevExpress.XtraLayout.BaseLayoutItem (with TextAlignModeItem, TextAlignModeGroup and
// SizeConstraintsType): an item of a LayoutControl, placed at Location with Size inside its group;
// its caption (Text, TextSize wide) is drawn by the LayoutControl.
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    public enum TextAlignModeItem { UseParentOptions, AutoSize, CustomSize }
    public enum TextAlignModeGroup { UseParentOptions, AlignLocal, AutoSize, CustomSize }
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    public abstract partial class BaseLayoutItem : Component, ISupportInitialize
    {
        LayoutVisibility visibility;
        internal LayoutControl ownerControl;

        string name;

        /// <summary>Changing it fills the customization tree anew (through the owning control's next layout).</summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (name == value)
                    return;
                name = value;
                if (ownerControl != null) {
                    ownerControl.itemsChanged = true;
                    ownerControl.DoLayout();
                }
            }
        }
        string text = "";

        /// <summary>Changing it lays the owning control out again (the caption is drawn anew).</summary>
        public string Text
        {
            get { return text; }
            set
            {
                if (text == value)
                    return;
                text = value;
                ownerControl?.DoLayout();
            }
        }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public bool TextVisible { get; set; } = true;
        public Size TextSize { get; set; }
        public TextAlignModeItem TextAlignMode { get; set; }
        public int TextToControlDistance { get; set; } = 5;
        public bool AllowHotTrack { get; set; }
        public bool AllowHtmlStringInCaption { get; set; }
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
        public ImageOptions ImageOptions { get; } = new ImageOptions();

        /// <summary>Setting it lays the owning control out again.</summary>
        public LayoutVisibility Visibility
        {
            get { return visibility; }
            set { visibility = value; ownerControl?.DoLayout(); }
        }

        internal bool ShownAtRuntime =>
            visibility == LayoutVisibility.Always || visibility == LayoutVisibility.OnlyInRuntime;

        /// <summary>Where the item lies in the LayoutControl after the last layout.</summary>
        internal Rectangle Bounds { get; private set; }

        /// <summary>Places the item with its group's origin at origin; shown is false inside a hidden group.</summary>
        internal virtual void Arrange(LayoutControl owner, Point origin, bool shown)
        {
            ownerControl = owner;
            Bounds = new Rectangle(origin.X + Location.X, origin.Y + Location.Y, Size.Width, Size.Height);
            if (shown && ShownAtRuntime)
                owner.ShownItems.Add(this);
        }

        /// <summary>The caption's width inside the item, 0 when no caption is drawn.</summary>
        internal int CaptionWidth => TextVisible ? (TextSize.Width > 0 || !Auto ? TextSize.Width : AutoTextWidth()) : 0;

        public void BeginInit() { }
        public void EndInit() { ownerControl?.DoLayout(); }
    }
}
