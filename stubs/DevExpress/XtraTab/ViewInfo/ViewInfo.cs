// Stand-in for DevExpress.XtraTab.ViewInfo: the hit information of XtraTabControl.CalcHitInfo and the
// arguments of its page-changed hook.
using System;

namespace DevExpress.XtraTab.ViewInfo
{
    public class XtraTabHitInfo
    {
        public XtraTabPage Page { get; internal set; }
    }

    public class ViewInfoTabPageChangedEventArgs : EventArgs
    {
        public ViewInfoTabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }
}
