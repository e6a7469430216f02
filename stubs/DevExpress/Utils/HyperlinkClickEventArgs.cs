// Stand-in for DevExpress.Utils.HyperlinkClickEventArgs/Handler: a click on an <href=...> link in
// a label's HTML text.
using System;

namespace DevExpress.Utils
{
    public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);

    public class HyperlinkClickEventArgs : EventArgs
    {
        public HyperlinkClickEventArgs(string link)
        {
            Link = link;
        }

        /// <summary>The target written in the tag, e.g. "mailto:a@b" for &lt;href=mailto:a@b&gt;.</summary>
        public string Link { get; }
    }
}
