// Stand-in for DevExpress.XtraLayout.LayoutTabPageChangingEventArgs/Handler: raised before a tabbed
// group selects another page; Cancel keeps the page that is selected.
using System.ComponentModel;

namespace DevExpress.XtraLayout
{
    public delegate void LayoutTabPageChangingEventHandler(object sender, LayoutTabPageChangingEventArgs e);

    public class LayoutTabPageChangingEventArgs : CancelEventArgs
    {
        public LayoutTabPageChangingEventArgs(LayoutGroup page)
        {
            Page = page;
        }

        public LayoutGroup Page { get; }
    }
}
