/*
 * Names the keys of the property grid's localized strings as enum members, and looks each key up
 * by name in the plug-in's resources. A key's text is its member name, so the members and the
 * resource entries must match name for name. The numeric values of the members play no part in
 * GetString's lookup.
 */
using MiInfoEx.Properties;

namespace LayoutPropertyControl
{
    /// <summary>
    /// Keys of the property grid's localized labels. Each key is the name of a string in the
    /// plug-in's resources: lt&lt;Property&gt; is a label, lt&lt;Property&gt;_d its description,
    /// lt&lt;Enum&gt;_&lt;Member&gt;_d the label of an enum member and ltCat&lt;Name&gt; a category.
    /// </summary>
    public static class LocAttr
    {
        /// <summary>
        /// A property key usually has a _d partner holding its description. Keys such as
        /// ltEditorFormat or ltTabbedMultiLine have no _d entry, so they have a label and no
        /// description.
        /// </summary>
        public enum LayoutNames
        {
            /// <summary>
            /// Category keys, one for each group that the grid's properties are sorted under.
            /// </summary>
            ltCatCommon, ltCatControl, ltCatEditor, ltCatGroup, ltCatGroupAlign, ltCatTab, ltCatText,
            /// <summary>
            /// These label enum members: ltAutoCompleteType_None_d is the text shown for the None
            /// member of AutoCompleteType.
            /// </summary>
            ltAutoCompleteType_Default_d, ltAutoCompleteType_None_d, ltAutoCompleteType_Optimistic_d, ltAutoCompleteType_Strong_d,
            ltColumnName, ltColumnName_d,
            /// <summary>
            /// The ContentAlignment keys cover all nine members of ContentAlignment, three rows by
            /// three columns.
            /// </summary>
            ltContentAlignment_BottomCenter_d, ltContentAlignment_BottomLeft_d, ltContentAlignment_BottomRight_d,
            ltContentAlignment_MiddleCenter_d, ltContentAlignment_MiddleLeft_d, ltContentAlignment_MiddleRight_d,
            ltContentAlignment_TopCenter_d, ltContentAlignment_TopLeft_d, ltContentAlignment_TopRight_d,
            ltControlAlign, ltControlAlign_d, ltControlName, ltControlName_d,
            ltControlSizeMax, ltControlSizeMax_d, ltControlSizeMin, ltControlSizeMin_d,
            ltDataSortType_ByID_d, ltDataSortType_ByName_d,
            ltDefaultBoolean_Default_d, ltDefaultBoolean_False_d, ltDefaultBoolean_True_d,
            ltEditorColumnType, ltEditorColumnType_d, ltEditorDisplayFormat, ltEditorDisplayFormat_d,
            ltEditorDisplayZero, ltEditorDisplayZero_d, ltEditorExternal, ltEditorExternal_d,
            ltEditorFormat, ltEditorFormatType, ltEditorMask, ltEditorMask_d, ltEditorMaskAutoComplete,
            ltEditorMaskPlaceHolderSymbol, ltEditorMaskSaveLiteral, ltEditorMaskShowPlaceHolder, ltEditorMaskType,
            ltEditorMaskUseForDisplay, ltEditorReadOnly, ltEditorReadOnly_d, ltEditorSaveFormat, ltEditorSaveFormat_d,
            ltEditorSortBy, ltEditorSortBy_d, ltEditorSymbolMaxCount, ltEditorSymbolMaxCount_d,
            ltEditorTableAppearanceCopy, ltEditorTableAppearanceCopy_d, ltEditorTableHideZero, ltEditorTableHideZero_d,
            ltEditorTableKeyColumn, ltEditorTableKeyColumn_d, ltEditorTableName, ltEditorTableName_d,
            ltEditorTableSortColumn, ltEditorTableSortColumn_d, ltEditorTableStyleColumn, ltEditorTableStyleColumn_d,
            ltEditorTableType, ltEditorTableType_d, ltEditorTableValueColumn, ltEditorTableValueColumn_d,
            ltEditorType, ltEditorType_d, ltEditorType_CheckBox_d, ltEditorType_SimpleCombo_d, ltEditorType_TableCombo_d,
            ltEditorType_Text_d, ltEditorUseKeys, ltEditorUseKeys_d, ltEditorValues, ltEditorValues_d,
            ltFieldType_DateTime_d, ltFieldType_Date_d, ltFieldType_Decimal_d, ltFieldType_Float_d, ltFieldType_Integer_d,
            ltFieldType_Logical_d, ltFieldType_String_d, ltFieldType_Time_d,
            ltFormatType_DateTime_d, ltFormatType_None_d, ltFormatType_Numeric_d,
            ltGroupAlignControlsWithHiddenText, ltGroupAlignControlsWithHiddenText_d, ltGroupAlignMode, ltGroupAlignMode_d,
            ltGroupElementLocation_AfterText_d, ltGroupElementLocation_BeforeText_d, ltGroupElementLocation_Default_d,
            ltGroupExpandButtonLocation, ltGroupExpandButtonLocation_d, ltGroupExpandButtonVisible, ltGroupExpandButtonVisible_d,
            ltGroupExpanded, ltGroupExpanded_d,
            ltLocations_Bottom_d, ltLocations_Default_d, ltLocations_Left_d, ltLocations_Right_d, ltLocations_Top_d,
            ltMaskType_DateTimeAdvancingCaret_d, ltMaskType_DateTime_d, ltMaskType_None_d, ltMaskType_Numeric_d,
            ltMaskType_RegEx_d, ltMaskType_Simple_d,
            ltMiTableType_MapInfo_d, ltMiTableType_SUBD_d,
            /// <summary>
            /// ltPadding_All to ltPadding_Top, ltSize_Height and ltSize_Width have no _d partner,
            /// so each has a label and no description.
            /// </summary>
            ltPadding, ltPadding_d, ltPadding_All, ltPadding_Bottom, ltPadding_Left, ltPadding_Right, ltPadding_Top,
            ltShowBorder, ltShowBorder_d, ltSize, ltSize_Height, ltSize_Width,
            ltSizeConstraintMode, ltSizeConstraintMode_d, ltSizeConstraintsType_Custom_d, ltSizeConstraintsType_Default_d,
            ltSizeMax, ltSizeMax_d, ltSizeMin, ltSizeMin_d, ltSpacing, ltSpacing_d, ltTabOrder, ltTabOrder_d,
            ltTabOrientation_Default_d, ltTabOrientation_Horizontal_d, ltTabOrientation_Vertical_d,
            ltTabbedHeaderLocation, ltTabbedHeaderOrientation, ltTabbedMultiLine,
            ltText, ltText_d, ltTextAlignMode, ltTextAlignMode_d,
            /// <summary>
            /// Group and item alignment modes have separate key sets, and only the group set has an
            /// AlignLocal entry.
            /// </summary>
            ltTextAlignModeGroup_AlignLocal_d, ltTextAlignModeGroup_AutoSize_d, ltTextAlignModeGroup_CustomSize_d,
            ltTextAlignModeGroup_UseParentOptions_d,
            ltTextAlignModeItem_AutoSize_d, ltTextAlignModeItem_CustomSize_d, ltTextAlignModeItem_UseParentOptions_d,
            ltTextLocation, ltTextLocation_d, ltTextSize, ltTextSize_d, ltTextToControlDistance, ltTextToControlDistance_d
        }

        /// <summary>
        /// Turns the member into its name and looks that name up: LayoutNames.ltText asks the
        /// resources for the string named ltText.
        /// </summary>
        public static string GetString(LayoutNames key)
        {
            // ResourceManager.GetString returns null for a name that has no entry, and while
            // Resources.Culture is null the current UI culture chooses the translation.
            return Resources.ResourceManager.GetString(key.ToString(), Resources.Culture);
        }
    }
}
