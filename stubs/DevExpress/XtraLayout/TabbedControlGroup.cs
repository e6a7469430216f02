// Stand-in for DevExpress.XtraLayout.TabbedControlGroup (with LayoutTabPageChangedEventArgs/Handler):
// a layout item whose pages (groups) lie on top of each other; only the selected one is shown.
// The stand-in draws no tab headers: pages are switched through SelectedTabPage.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraLayout
{
    public delegate void LayoutTabPageChangedEventHandler(object sender, LayoutTabPageChangedEventArgs e);

    public class LayoutTabPageChangedEventArgs : EventArgs
    {
        public LayoutTabPageChangedEventArgs(LayoutControlGroup prevPage, LayoutControlGroup page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public LayoutControlGroup PrevPage { get; }
        public LayoutControlGroup Page { get; }
    }

    public partial class TabbedControlGroup : BaseLayoutItem
    {
        /// <summary>The page frame: pages start this far inside the tabbed group.</summary>
        static readonly Size PageIndent = new Size(5, 3);

        LayoutControlGroup selected;

        public TabbedGroupPages TabPages { get; } = new TabbedGroupPages();
        public event LayoutTabPageChangedEventHandler SelectedPageChanged;

        public LayoutControlGroup SelectedTabPage
        {
            get { return selected; }
            set
            {
                if (selected == value)
                    return;
                var changing = new LayoutTabPageChangingEventArgs(value);
                SelectedPageChanging?.Invoke(this, changing);
                if (changing.Cancel)
                    return;
                var prev = selected;
                selected = value;
                ownerControl?.DoLayout();
                SelectedPageChanged?.Invoke(this, new LayoutTabPageChangedEventArgs(prev, value));
            }
        }

        public int SelectedTabPageIndex
        {
            get { return TabPages.IndexOf(selected); }
            set { if (value >= 0 && value < TabPages.Count) SelectedTabPage = (LayoutControlGroup)TabPages[value]; }
        }

        internal override void Arrange(LayoutControl owner, Point origin, bool shown)
        {
            base.Arrange(owner, origin, shown);
            SizePages(PageIndent);
            foreach (var page in TabPages)
                page.Arrange(owner, Bounds.Location + PageIndent, shown && ShownAtRuntime && page == selected);
        }
    }
}
