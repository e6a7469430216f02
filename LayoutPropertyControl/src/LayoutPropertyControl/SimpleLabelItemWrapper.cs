/*
 * Exposes a layout label item's text in a property grid, on top of the empty-space wrapper's
 * properties. The item is held by the base wrapper and is cast back to SimpleLabelItem on each
 * access.
 */
using DevExpress.XtraLayout;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;
using MiInfoEx.Properties;

namespace LayoutPropertyControl
{
    [TypeConverter(typeof(PropertySorter))]
    public class SimpleLabelItemWrapper : EmptySpaceItemWrapper
    {
        private SimpleLabelItem sli
        {
            get { return (SimpleLabelItem)bli; }
        }

        public SimpleLabelItemWrapper(SimpleLabelItem sli)
            : base(sli)
        {
        }

        /// <summary>
        /// Order 0 places the text first among its sorted properties.
        /// </summary>
        [DisplayNameLocalized(LocAttr.LayoutNames.ltText), CategoryLocalized(LocAttr.LayoutNames.ltCatText), PropertyOrder(0)]
        public string Text
        {
            get { return sli.Text; }
            set { sli.Text = value; }
        }
    }
}
