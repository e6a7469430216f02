// Stand-in for DevExpress.XtraLayout.OptionsSerialization: which item settings a layout restore takes
// from the saved layout. The stand-in's layout holds only the settings it restores (see
// LayoutControl.RestoreLayoutFromStream), so these options are kept and not consulted.
namespace DevExpress.XtraLayout
{
    public class OptionsSerialization
    {
        public bool RestoreAppearanceItemCaption { get; set; }
        public bool RestoreAppearanceTabPage { get; set; }
        public bool RestoreGroupPadding { get; set; }
        public bool RestoreGroupSpacing { get; set; }
        public bool RestoreLayoutGroupAppearanceGroup { get; set; }
        public bool RestoreLayoutItemCustomizationFormText { get; set; }
        public bool RestoreLayoutItemPadding { get; set; }
        public bool RestoreLayoutItemSpacing { get; set; }
        public bool RestoreLayoutItemText { get; set; }
        public bool RestoreRootGroupPadding { get; set; }
        public bool RestoreRootGroupSpacing { get; set; }
        public bool RestoreTabbedGroupPadding { get; set; }
        public bool RestoreTabbedGroupSpacing { get; set; }
        public bool RestoreTextToControlDistance { get; set; }
    }
}
