// Stand-in for DevExpress.XtraLayout.Utils.LayoutVisibility: when a layout item is shown. At run
// time Always and OnlyInRuntime items are shown.
namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
}
