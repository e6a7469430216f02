// Stand-in for DevExpress.XtraTab.XtraTabControl and XtraTabPageCollection (members called by MiTab):
// the selected page, the tab under a point, moving a page, the page-changed hook, images and appearance.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    public partial class XtraTabControl
    {
        XtraTabPage prevPage;
        bool moving;

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public object Images
        {
            get { return ImageList; }
            set { ImageList = value as ImageList; }
        }

        public DefaultBoolean MultiLine
        {
            get { return Multiline ? DefaultBoolean.True : DefaultBoolean.False; }
            set { Multiline = value == DefaultBoolean.True; }
        }

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { SelectedTab = value; }
        }

        /// <summary>The page whose tab holds the point (client coordinates), or none.</summary>
        public XtraTabHitInfo CalcHitInfo(Point point)
        {
            var info = new XtraTabHitInfo();
            for (int i = 0; i < TabCount; ++i)
                if (GetTabRect(i).Contains(point))
                    info.Page = base.TabPages[i] as XtraTabPage;
            return info;
        }

        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);
            if (Appearance.Options.UseBackColor)
                BackColor = Appearance.BackColor;
        }

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (moving || SelectedTabPage == prevPage)
                return;
            var args = new ViewInfoTabPageChangedEventArgs(prevPage, SelectedTabPage);
            prevPage = SelectedTabPage;
            OnSelectedPageChanged(this, args);
        }

        /// <summary>Raised when another page becomes the selected one.</summary>
        protected virtual void OnSelectedPageChanged(object sender, ViewInfoTabPageChangedEventArgs e)
        {
        }

        /// <summary>Moves a page keeping the selected one (no page-changed call in between).</summary>
        internal void MovePage(int newPosition, XtraTabPage page)
        {
            int old = base.TabPages.IndexOf(page);
            if (old < 0)
                return;
            // The page goes before the page that stood at newPosition.
            if (newPosition > old)
                --newPosition;
            TabPage sel = SelectedTab;
            moving = true;
            try
            {
                base.TabPages.Remove(page);
                base.TabPages.Insert(System.Math.Min(newPosition, base.TabPages.Count), page);
                SelectedTab = sel;
            }
            finally
            {
                moving = false;
            }
        }
    }

    public partial class XtraTabPageCollection
    {
        public int Count
        {
            get { return owner.TabPages.Count; }
        }

        public void Remove(XtraTabPage page)
        {
            owner.TabPages.Remove(page);
        }

        public int IndexOf(XtraTabPage page)
        {
            return owner.TabPages.IndexOf(page);
        }

        public void Move(int newPosition, XtraTabPage page)
        {
            ((XtraTabControl)owner).MovePage(newPosition, page);
        }
    }
}
