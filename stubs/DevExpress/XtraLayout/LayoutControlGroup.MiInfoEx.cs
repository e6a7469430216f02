// Stand-in for DevExpress.XtraLayout.LayoutControlGroup (members used by MiInfoEx): the expand button
// of a bordered group (the stand-in draws no group frame, so it is kept as a setting).
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    public partial class LayoutControlGroup
    {
        public bool ExpandButtonVisible { get; set; }
        public GroupElementLocation ExpandButtonLocation { get; set; }
        public bool Expanded { get; set; } = true;

        internal override void HideControls()
        {
            foreach (var item in Items)
                item.HideControls();
        }
    }

    public partial class OptionsItemText
    {
        public bool AlignControlsWithHiddenText { get; set; }
    }
}
