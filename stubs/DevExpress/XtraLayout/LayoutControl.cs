// Stand-in for DevExpress.XtraLayout.LayoutControl: lays out the controls of its items as the
// groups of Root (which fills the control) place them (positions relative to each group, hidden items
// and unselected tab pages hide their controls) and draws the items' captions.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    public partial class LayoutControl : ContainerControl, ISupportInitialize
    {
        static readonly Regex rxTag = new Regex("<[^>]*>");

        LayoutControlGroup root;
        bool initializing;
        internal readonly List<BaseLayoutItem> ShownItems = new List<BaseLayoutItem>();
        /// <summary>An item was put in or taken out since the last layout, which then raises ItemsChanged.</summary>
        internal bool itemsChanged;
        internal event System.EventHandler ItemsChanged;

        public LayoutControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public LayoutControlGroup Root
        {
            get { return root ?? (Root = NewRoot()); }
            set { root = value; DoLayout(); }
        }

        /// <summary>Whether the user may rearrange the items; the stand-in offers no rearranging.</summary>
        public bool AllowCustomization { get; set; } = true;
        public LayoutAppearance Appearance { get; } = new LayoutAppearance();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public OptionsPrint OptionsPrint { get; } = new OptionsPrint();
        public OptionsView OptionsView { get; } = new OptionsView();

        public void BeginInit() { initializing = true; }
        public void EndInit() { initializing = false; DoLayout(); }

        internal void DoLayout()
        {
            if (initializing || root == null)
                return;
            ShownItems.Clear();
            root.Size = ClientSize;
            root.Arrange(this, Point.Empty, true);
            if (itemsChanged) {
                itemsChanged = false;
                ItemsChanged?.Invoke(this, System.EventArgs.Empty);
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var item in ShownItems) {
                bool labelOnly = item is SimpleLabelItem;
                if (!labelOnly && (item.CaptionWidth == 0 || !(item is LayoutControlItem)))
                    continue;
                var r = labelOnly ? item.Bounds : new Rectangle(item.Bounds.X + 2, item.Bounds.Y, item.CaptionWidth, item.Bounds.Height);
                var image = item.ImageOptions.Image;
                if (image != null) {
                    e.Graphics.DrawImage(image, r.X, r.Y + (r.Height - image.Height) / 2);
                    r = new Rectangle(r.X + image.Width + 2, r.Y, r.Width - image.Width - 2, r.Height);
                }
                string text = item.AllowHtmlStringInCaption ? rxTag.Replace(item.Text ?? "", "") : item.Text;
                var flags = TextFormatFlags.VerticalCenter | (item.AppearanceItemCaption.TextOptions.WordWrap == WordWrap.Wrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
                TextRenderer.DrawText(e.Graphics, text, item.AppearanceItemCaption.GetFont(Font), r, ForeColor, flags);
            }
        }
    }

    public class LayoutAppearance
    {
        public AppearanceObject DisabledLayoutGroupCaption { get; } = new AppearanceObject();
        public AppearanceObject DisabledLayoutItem { get; } = new AppearanceObject();
    }

    /// <summary>Where the designer's customization window stood; the stand-in has no such window.</summary>
    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    /// <summary>Caption looks for printing; the stand-in does not print.</summary>
    public class OptionsPrint
    {
        public AppearanceObject AppearanceGroupCaption { get; } = new AppearanceObject();
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
    }

    public class OptionsView
    {
        public bool ShareLookAndFeelWithChildren { get; set; } = true;
    }
}
