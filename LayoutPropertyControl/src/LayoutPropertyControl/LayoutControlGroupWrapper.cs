/*
 * Wraps a DevExpress LayoutControlGroup so that a property grid can edit it through localized
 * names, categories and descriptions. Each property reads and writes straight through to the
 * group, and its ShouldSerialize method reports whether the value differs from the default. Some
 * setters cascade: hiding borders hides the expand button, and hiding the button expands the
 * group. Many properties carry filters keyed on IsNonTabbedGroup, GroupBordersVisible,
 * ExpandButtonVisible or TextAlignMode, so each one depends on those other values.
 */
using DevExpress.XtraLayout;

namespace LayoutPropertyControl
{
	[System.ComponentModel.TypeConverter(typeof(PropertySorter))]
	public class LayoutСontrolGroupWrapper : BaseLayoutItemWrapper
	{
		#region Defaults
		protected const bool def_GroupBordersVisible               = false;
		protected const bool def_ExpandButtonVisible               = false;
		protected const bool def_Expanded                          = true;
		protected const GroupElementLocation_loc def_ExpandButtonLocation             = GroupElementLocation_loc.Default;
		protected const TextAlignModeGroup def_TextAlignMode       = TextAlignModeGroup.UseParentOptions;
		protected const bool def_AlignControlsWithHiddenText       = false;
		protected const int  def_TextToControlDistance             = 3;		
		#endregion

		/// <summary>
		/// Casts the base item bli on every access, which relies on the constructor having passed a
		/// LayoutControlGroup to the base.
		/// </summary>
		private DevExpress.XtraLayout.LayoutControlGroup lcg { get { return (DevExpress.XtraLayout.LayoutControlGroup)bli; } }

		/// <summary>
		/// The ShouldSerialize methods compare against these all-zero paddings, so any nonzero
		/// side, such as Padding(0,0,5,0), is reported as changed.
		/// </summary>
		private DevExpress.XtraLayout.Utils.Padding       def_Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
		protected DevExpress.XtraLayout.Utils.Padding     def_Padding = new DevExpress.XtraLayout.Utils.Padding(0);

		public LayoutСontrolGroupWrapper(LayoutControlGroup lcg) : base(lcg)
		{
		}

		[CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltSpacing)]
		[DescriptionLocalized(LocAttr.LayoutNames.ltSpacing_d)]
		[DynamicPropertyFilter("IsNonTabbedGroup", "True")]
		[System.ComponentModel.TypeConverter(typeof(PaddingRuTypeConverter))]
		[PropertyOrder(6)]
		public DevExpress.XtraLayout.Utils.Padding Spacing
		{
			get { return lcg.Spacing; }
			set { lcg.Spacing = value; }
		}
		public bool ShouldSerializeSpacing() { return lcg.Spacing != def_Spacing; }

		[DynamicPropertyFilter("IsNonTabbedGroup", "True")]
		[System.ComponentModel.TypeConverter(typeof(PaddingRuTypeConverter))]
		[DescriptionLocalized(LocAttr.LayoutNames.ltPadding_d)]
		[CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltPadding)]
		[PropertyOrder(7)]
		public DevExpress.XtraLayout.Utils.Padding Padding
		{
			get { return lcg.Padding; }
			set { lcg.Padding = value; }
		}
		public bool ShouldSerializePadding() { return lcg.Padding != def_Padding; }

		[DisplayNameLocalized(LocAttr.LayoutNames.ltText)]
		[DescriptionLocalized(LocAttr.LayoutNames.ltText_d)]
		[CategoryLocalized(LocAttr.LayoutNames.ltCatText)]
		[PropertyOrder(0)]
		public string Text
		{
			get { return lcg.Text; }
			set { lcg.Text = value; }
		}

        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
		public bool IsNonTabbedGroup
		{
			// True when the group is not a page of a tabbed group. Spacing, Padding and the group
			// border and expand options are filtered on this being True.
			get { return lcg.ParentTabbedGroup == null; }
		}

		[DescriptionLocalized(LocAttr.LayoutNames.ltShowBorder_d)]
		[System.ComponentModel.TypeConverter(typeof(BooleanTypeConverter))]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltShowBorder)]
		[PropertyOrder(1)]
		[CategoryLocalized(LocAttr.LayoutNames.ltCatGroup)]
		[DynamicPropertyFilter("IsNonTabbedGroup", "True")]
		public bool GroupBordersVisible
		{
			get { return lcg.GroupBordersVisible; }
			set 
			{
				lcg.GroupBordersVisible = value;
				// Tests the group's state after assignment rather than value. Setting false runs
				// the ExpandButtonVisible setter, which then forces Expanded to true.
				if (! lcg.GroupBordersVisible)
					ExpandButtonVisible = false;
			}
		}
		/// <summary>
		/// Returning the flag itself works because the default is false, so only true counts as
		/// changed.
		/// </summary>
		public bool ShouldSerializeGroupBordersVisible() { return lcg.GroupBordersVisible; }

		[DisplayNameLocalized(LocAttr.LayoutNames.ltGroupExpandButtonVisible)]
		[DescriptionLocalized(LocAttr.LayoutNames.ltGroupExpandButtonVisible_d)]
		[DynamicPropertyFilter("GroupBordersVisible,IsNonTabbedGroup", "True")]
		[System.ComponentModel.TypeConverter(typeof(BooleanTypeConverter))]
		[PropertyOrder(2)]
		[CategoryLocalized(LocAttr.LayoutNames.ltCatGroup)]
		public bool ExpandButtonVisible
		{
			get { return lcg.ExpandButtonVisible; }
			set 
			{
				lcg.ExpandButtonVisible = value;
				// Turning the button off leaves no way to expand the group again, so the group is
				// expanded here. For example, GroupBordersVisible = false leads to
				// ExpandButtonVisible = false and then Expanded = true.
				if (! lcg.ExpandButtonVisible)  
					Expanded = true;
			}
		}
		public bool ShouldSerializeExpandButtonVisible() { return lcg.ExpandButtonVisible; }


		[System.ComponentModel.TypeConverter(typeof(BooleanTypeConverter))]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltGroupExpanded)]
		[PropertyOrder(3)]
		[CategoryLocalized(LocAttr.LayoutNames.ltCatGroup)]
		[DescriptionLocalized(LocAttr.LayoutNames.ltGroupExpanded_d)]
		[DynamicPropertyFilter("ExpandButtonVisible,IsNonTabbedGroup", "True")]
		public bool Expanded
		{
			get { return lcg.Expanded; }
			set { lcg.Expanded = value; }
		}
		/// <summary>
		/// The default is expanded, so only a collapsed group counts as changed.
		/// </summary>
		public bool ShouldSerializeExpanded() { return ! lcg.Expanded; }

		[CategoryLocalized(LocAttr.LayoutNames.ltCatGroup)]
		[DynamicPropertyFilter("ExpandButtonVisible,IsNonTabbedGroup", "True")]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltGroupExpandButtonLocation)]
		[PropertyOrder(4)]
		[DescriptionLocalized(LocAttr.LayoutNames.ltGroupExpandButtonLocation_d)]
		public GroupElementLocation_loc ExpandButtonLocation
		{
			// Converts between the local enum and the DevExpress enum by underlying numeric value,
			// so the members of both enums must line up value for value.
			get { return (GroupElementLocation_loc)lcg.ExpandButtonLocation; }
			set { lcg.ExpandButtonLocation = (DevExpress.Utils.GroupElementLocation)value; }
		}
		public bool ShouldSerializeExpandButtonLocation() { return lcg.ExpandButtonLocation != DevExpress.Utils.GroupElementLocation.Default; }

		[DescriptionLocalized(LocAttr.LayoutNames.ltGroupAlignMode_d)]
		[CategoryLocalized(LocAttr.LayoutNames.ltCatGroupAlign)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltGroupAlignMode)]
		[PropertyOrder(1)]
		public TextAlignModeGroup_loc TextAlignMode
		{
			// Uses the same numeric-value cast between TextAlignModeGroup_loc and
			// TextAlignModeGroup as ExpandButtonLocation.
			get { return (TextAlignModeGroup_loc)lcg.OptionsItemText.TextAlignMode; }
			set { lcg.OptionsItemText.TextAlignMode = (TextAlignModeGroup)value; }
		}
		/// <summary>
		/// UseParentOptions is the default, which hides AlignControlsWithHiddenText and
		/// TextToControlDistance because their filters list only AlignLocal, AutoSize and
		/// CustomSize.
		/// </summary>
		public bool ShouldSerializeTextAlignMode() { return lcg.OptionsItemText.TextAlignMode != TextAlignModeGroup.UseParentOptions; }

		[CategoryLocalized(LocAttr.LayoutNames.ltCatGroupAlign)]
		[DynamicPropertyFilter("TextAlignMode", "AlignLocal,AutoSize,CustomSize")]
		[System.ComponentModel.TypeConverter(typeof(BooleanTypeConverter))]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltGroupAlignControlsWithHiddenText)]
		[PropertyOrder(2)]
		[DescriptionLocalized(LocAttr.LayoutNames.ltGroupAlignControlsWithHiddenText_d)]
		public bool AlignControlsWithHiddenText
		{
			get { return lcg.OptionsItemText.AlignControlsWithHiddenText; }
			set { lcg.OptionsItemText.AlignControlsWithHiddenText = value; }
		}
		/// <summary>
		/// Only true counts as changed, because the default is false.
		/// </summary>
		public bool ShouldSerializeAlignControlsWithHiddenText() { return lcg.OptionsItemText.AlignControlsWithHiddenText; }

		[DescriptionLocalized(LocAttr.LayoutNames.ltTextToControlDistance_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltTextToControlDistance)]
		[DynamicPropertyFilter("TextAlignMode", "AlignLocal,AutoSize,CustomSize")]
		[CategoryLocalized(LocAttr.LayoutNames.ltCatGroupAlign)]
		[PropertyOrder(3)]
		public int TextToControlDistance
		{
			get { return lcg.OptionsItemText.TextToControlDistance; }
			set { lcg.OptionsItemText.TextToControlDistance = value; }
		}
		/// <summary>
		/// Compared with def_TextToControlDistance, so any distance other than 3, including 0,
		/// counts as changed.
		/// </summary>
		public bool ShouldSerializeTextToControlDistance() { return lcg.OptionsItemText.TextToControlDistance != def_TextToControlDistance; }

	}
}
