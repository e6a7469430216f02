// Stand-in for DevExpress.XtraTab.XtraTabControl, XtraTabPage and XtraTabPageCollection: a Windows
// Forms TabControl whose TabPages.Add(text) makes and returns a new page.
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public partial class XtraTabControl : TabControl
    {
        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
        }

        public new XtraTabPageCollection TabPages { get; }
    }

    public class XtraTabPage : TabPage
    {
    }

    public partial class XtraTabPageCollection
    {
        readonly TabControl owner;

        internal XtraTabPageCollection(TabControl owner)
        {
            this.owner = owner;
        }

        public void Add(XtraTabPage page)
        {
            owner.TabPages.Add(page);
        }

        public XtraTabPage Add(string text)
        {
            var page = new XtraTabPage { Text = text };
            Add(page);
            return page;
        }
    }
}
