// Stand-in for DevExpress.XtraTab.TabOrientation: how tab headers are drawn.
namespace DevExpress.XtraTab
{
    public enum TabOrientation { Default, Horizontal, Vertical }
}
