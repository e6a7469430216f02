/*
 * Exposes a tabbed layout group's spacing, padding and tab-header settings in a property grid, in
 * localized categories and sorted by PropertyOrder. Every property reads and writes the group
 * through a cast of the base wrapper's bli. The local _loc enums are cast by number to and from
 * the DevExpress types. Each ShouldSerialize method compares the group's current value with a
 * default, so only changed settings are saved.
 */
using DevExpress.XtraLayout;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraTab;

namespace LayoutPropertyControl
{
    [TypeConverter(typeof(PropertySorter))]
    public class TabbedControlGroupWrapper : BaseLayoutItemWrapper
    {
        private TabbedControlGroup tcg
        {
            get { return (TabbedControlGroup)bli; }
        }

        /// <summary>
        /// Padding(0) is zero on every side; ShouldSerializeSpacing and ShouldSerializePadding
        /// compare against it.
        /// </summary>
        private Padding def_Spacing = new Padding(0);
        protected Padding def_Padding = new Padding(0);
        protected const DefaultBoolean_loc def_MultiLine = DefaultBoolean_loc.Default;
        protected const TabOrientation_loc def_HeaderOrientation = TabOrientation_loc.Default;
        /// <summary>
        /// TextLocation is compared with this value; MultiLine and HeaderOrientation compare with
        /// the DevExpress Default members directly.
        /// </summary>
        protected const DevExpress.Utils.Locations def_TextLocation = Locations.Default;

        public TabbedControlGroupWrapper(TabbedControlGroup tcg)
            : base(tcg)
        {
        }

        /// <summary>
        /// Spacing and Padding, at orders 6 and 7, come after the three tab settings (orders 1 to
        /// 3) in the sorted list.
        /// </summary>
        [TypeConverter(typeof(PaddingRuTypeConverter)), DisplayNameLocalized(LocAttr.LayoutNames.ltSpacing), CategoryLocalized(LocAttr.LayoutNames.ltCatCommon), PropertyOrder(6)]
        public Padding Spacing
        {
            get { return tcg.Spacing; }
            set { tcg.Spacing = value; }
        }

        public bool ShouldSerializeSpacing()
        {
            return tcg.Spacing != def_Spacing;
        }

        [TypeConverter(typeof(PaddingRuTypeConverter)), DisplayNameLocalized(LocAttr.LayoutNames.ltPadding), CategoryLocalized(LocAttr.LayoutNames.ltCatCommon), PropertyOrder(7)]
        public Padding Padding
        {
            get { return tcg.Padding; }
            set { tcg.Padding = value; }
        }

        public bool ShouldSerializePadding()
        {
            return tcg.Padding != def_Padding;
        }

        // TabbedGroup
        [CategoryLocalized(LocAttr.LayoutNames.ltCatTab), DisplayNameLocalized(LocAttr.LayoutNames.ltTabbedMultiLine), PropertyOrder(1)]
        public DefaultBoolean_loc MultiLine
        {
            // A numeric cast, so each DefaultBoolean_loc member must share its value with
            // DevExpress DefaultBoolean; HeaderOrientation and TextLocation follow the same rule.
            get { return (DefaultBoolean_loc)tcg.MultiLine; }
            set { tcg.MultiLine = (DefaultBoolean)value; }
        }

        public bool ShouldSerializeMultiLine()
        {
            // Saved only when it is not the DevExpress Default value.
            return tcg.MultiLine != DefaultBoolean.Default;
        }

        [CategoryLocalized(LocAttr.LayoutNames.ltCatTab), DisplayNameLocalized(LocAttr.LayoutNames.ltTabbedHeaderOrientation), PropertyOrder(2)]
        public TabOrientation_loc HeaderOrientation
        {
            get { return (TabOrientation_loc)tcg.HeaderOrientation; }
            set { tcg.HeaderOrientation = (TabOrientation)value; }
        }

        public bool ShouldSerializeHeaderOrientation()
        {
            return tcg.HeaderOrientation != TabOrientation.Default;
        }

        [CategoryLocalized(LocAttr.LayoutNames.ltCatTab), DisplayNameLocalized(LocAttr.LayoutNames.ltTabbedHeaderLocation), PropertyOrder(3)]
        public Locations_loc TextLocation
        {
            get { return (Locations_loc)tcg.TextLocation; }
            // Locations_loc values are cast to Locations by number, like the other enums.
            set { tcg.TextLocation = (Locations)value; }
        }

        public bool ShouldSerializeTextLocation()
        {
            return tcg.TextLocation != def_TextLocation;
        }
    }
}
