/*
 * Defines the option sets used by layout properties, and tags each member with a
 * DescriptionLocalized attribute whose key comes from LocAttr.LayoutNames. Every enum except
 * MiTableType is bound to EnumTypeConverter through TypeConverterAttribute, so
 * TypeDescriptor-based consumers such as a PropertyGrid convert its values with that class instead
 * of the standard EnumConverter. Members carry explicit numeric values, so stored or cast integers
 * keep their meaning if members are reordered. Some enums do not start at zero or leave gaps in
 * their numbering.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace LayoutPropertyControl
{
    /// <summary>
    /// The converter attribute is placed on the enum type, so it applies to every property of this
    /// type without needing an attribute on each property.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum AutoCompleteType_loc
    {
        /// <summary>
        /// Default is 0, so a zero-initialized field of this type holds Default.
        /// </summary>
        [DescriptionLocalized(LocAttr.LayoutNames.ltAutoCompleteType_Default_d)]
        Default = 0,
        [DescriptionLocalized(LocAttr.LayoutNames.ltAutoCompleteType_None_d)]
        None = 1,
        [DescriptionLocalized(LocAttr.LayoutNames.ltAutoCompleteType_Strong_d)]
        Strong = 2,
        [DescriptionLocalized(LocAttr.LayoutNames.ltAutoCompleteType_Optimistic_d)]
        Optimistic = 3
    }

    /// <summary>
    /// The editor is named by an assembly-qualified string rather than typeof, so its assembly is
    /// resolved only when something asks TypeDescriptor for the editor. typeof(UITypeEditor) gives
    /// the editor base type, which is why System.Drawing.Design is imported.
    /// </summary>
    [Editor("System.Drawing.Design.ContentAlignmentEditor, System.Drawing.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum ContentAlignment_loc
    {
        /// <summary>
        /// Values equal those of System.Drawing.ContentAlignment, with one bit per cell of a
        /// three-by-three grid and each row four bits apart: the top row uses bits 0-2 (1, 2, 4),
        /// the middle row bits 4-6 (16, 32, 64) and the bottom row bits 8-10 (256, 512, 1024). A
        /// cast between the two enums keeps the same position; for example, MiddleCenter is 32 in
        /// both. Zero matches no member.
        /// </summary>
        [DescriptionLocalized(LocAttr.LayoutNames.ltContentAlignment_TopLeft_d)]
        TopLeft = 1,
        [DescriptionLocalized(LocAttr.LayoutNames.ltContentAlignment_TopCenter_d)]
        TopCenter = 2,
        [DescriptionLocalized(LocAttr.LayoutNames.ltContentAlignment_TopRight_d)]
        TopRight = 4,
        [DescriptionLocalized(LocAttr.LayoutNames.ltContentAlignment_MiddleLeft_d)]
        MiddleLeft = 16,
        [DescriptionLocalized(LocAttr.LayoutNames.ltContentAlignment_MiddleCenter_d)]
        MiddleCenter = 32,
        [DescriptionLocalized(LocAttr.LayoutNames.ltContentAlignment_MiddleRight_d)]
        MiddleRight = 64,
        [DescriptionLocalized(LocAttr.LayoutNames.ltContentAlignment_BottomLeft_d)]
        BottomLeft = 256,
        [DescriptionLocalized(LocAttr.LayoutNames.ltContentAlignment_BottomCenter_d)]
        BottomCenter = 512,
        [DescriptionLocalized(LocAttr.LayoutNames.ltContentAlignment_BottomRight_d)]
        BottomRight = 1024
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum DataSortType
    {
        [DescriptionLocalized(LocAttr.LayoutNames.ltDataSortType_ByID_d)]
        ByID = 0,
        [DescriptionLocalized(LocAttr.LayoutNames.ltDataSortType_ByName_d)]
        ByName = 1
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum DefaultBoolean_loc
    {
        /// <summary>
        /// True is 0 and Default is 2, so a zero-initialized field or default(DefaultBoolean_loc)
        /// reads as True, not Default. Code that needs Default must set it explicitly.
        /// </summary>
        [DescriptionLocalized(LocAttr.LayoutNames.ltDefaultBoolean_True_d)]
        True = 0,
        [DescriptionLocalized(LocAttr.LayoutNames.ltDefaultBoolean_False_d)]
        False = 1,
        [DescriptionLocalized(LocAttr.LayoutNames.ltDefaultBoolean_Default_d)]
        Default = 2
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum EditorType
    {
        [DescriptionLocalized(LocAttr.LayoutNames.ltEditorType_Text_d)]
        Text = 0,
        [DescriptionLocalized(LocAttr.LayoutNames.ltEditorType_SimpleCombo_d)]
        SimpleCombo = 1,
        [DescriptionLocalized(LocAttr.LayoutNames.ltEditorType_TableCombo_d)]
        TableCombo = 2,
        [DescriptionLocalized(LocAttr.LayoutNames.ltEditorType_CheckBox_d)]
        CheckBox = 3
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum FieldType
    {
        /// <summary>
        /// Numbering starts at 1, so default(FieldType) is 0, which matches no member and has no
        /// description.
        /// </summary>
        [DescriptionLocalized(LocAttr.LayoutNames.ltFieldType_String_d)]
        String = 1,
        [DescriptionLocalized(LocAttr.LayoutNames.ltFieldType_Integer_d)]
        Integer = 2,
        [DescriptionLocalized(LocAttr.LayoutNames.ltFieldType_Float_d)]
        Float = 3,
        [DescriptionLocalized(LocAttr.LayoutNames.ltFieldType_Decimal_d)]
        Decimal = 4,
        [DescriptionLocalized(LocAttr.LayoutNames.ltFieldType_Date_d)]
        Date = 5,
        [DescriptionLocalized(LocAttr.LayoutNames.ltFieldType_Time_d)]
        Time = 6,
        [DescriptionLocalized(LocAttr.LayoutNames.ltFieldType_DateTime_d)]
        DateTime = 7,
        [DescriptionLocalized(LocAttr.LayoutNames.ltFieldType_Logical_d)]
        Logical = 8
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum FormatType_loc
    {
        [DescriptionLocalized(LocAttr.LayoutNames.ltFormatType_None_d)]
        None = 0,
        [DescriptionLocalized(LocAttr.LayoutNames.ltFormatType_Numeric_d)]
        Numeric = 1,
        /// <summary>
        /// The member is named Date, but its description key is the DateTime one.
        /// </summary>
        [DescriptionLocalized(LocAttr.LayoutNames.ltFormatType_DateTime_d)]
        Date = 2
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum GroupElementLocation_loc
    {
        [DescriptionLocalized(LocAttr.LayoutNames.ltGroupElementLocation_Default_d)]
        Default = 0,
        [DescriptionLocalized(LocAttr.LayoutNames.ltGroupElementLocation_BeforeText_d)]
        BeforeText = 1,
        [DescriptionLocalized(LocAttr.LayoutNames.ltGroupElementLocation_AfterText_d)]
        AfterText = 2
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum Locations_loc
    {
        [DescriptionLocalized(LocAttr.LayoutNames.ltLocations_Default_d)]
        Default = 0,
        [DescriptionLocalized(LocAttr.LayoutNames.ltLocations_Left_d)]
        Left = 1,
        [DescriptionLocalized(LocAttr.LayoutNames.ltLocations_Right_d)]
        Right = 2,
        [DescriptionLocalized(LocAttr.LayoutNames.ltLocations_Top_d)]
        Top = 3,
        [DescriptionLocalized(LocAttr.LayoutNames.ltLocations_Bottom_d)]
        Bottom = 4
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum MaskType_loc
    {
        [DescriptionLocalized(LocAttr.LayoutNames.ltMaskType_None_d)]
        None = 0,
        [DescriptionLocalized(LocAttr.LayoutNames.ltMaskType_DateTime_d)]
        DateTime = 1,
        [DescriptionLocalized(LocAttr.LayoutNames.ltMaskType_DateTimeAdvancingCaret_d)]
        DateTimeAdvancingCaret = 2,
        [DescriptionLocalized(LocAttr.LayoutNames.ltMaskType_Numeric_d)]
        Numeric = 3,
        [DescriptionLocalized(LocAttr.LayoutNames.ltMaskType_RegEx_d)]
        RegEx = 4,
        /// <summary>
        /// Regular and Custom are marked non-browsable and have no description key. Their values 5
        /// and 7 are still members that parse and cast like the others.
        /// </summary>
        [Browsable(false)]
        Regular = 5,
        [DescriptionLocalized(LocAttr.LayoutNames.ltMaskType_Simple_d)]
        Simple = 6,
        [Browsable(false)]
        Custom = 7
    }

    /// <summary>
    /// This enum has no TypeConverter attribute, so TypeDescriptor falls back to the standard
    /// EnumConverter, which converts by member name.
    /// </summary>
    public enum MiTableType
    {
        [DescriptionLocalized(LocAttr.LayoutNames.ltMiTableType_MapInfo_d)]
        MapInfo = 0,
        /// <summary>
        /// The member name DataBase differs from the SUBD part of its description key.
        /// </summary>
        [DescriptionLocalized(LocAttr.LayoutNames.ltMiTableType_SUBD_d)]
        DataBase = 1
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum SizeConstraintsType_loc
    {
        [DescriptionLocalized(LocAttr.LayoutNames.ltSizeConstraintsType_Default_d)]
        Default = 0,
        /// <summary>
        /// Custom is 2 and no member has value 1, so a stored 1 converts to no named member.
        /// </summary>
        [DescriptionLocalized(LocAttr.LayoutNames.ltSizeConstraintsType_Custom_d)]
        Custom = 2
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum TabOrientation_loc
    {
        [DescriptionLocalized(LocAttr.LayoutNames.ltTabOrientation_Default_d)]
        Default = 0,
        [DescriptionLocalized(LocAttr.LayoutNames.ltTabOrientation_Horizontal_d)]
        Horizontal = 1,
        [DescriptionLocalized(LocAttr.LayoutNames.ltTabOrientation_Vertical_d)]
        Vertical = 2
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum TextAlignModeGroup_loc
    {
        /// <summary>
        /// Group and item modes are numbered differently: AutoSize is 2 here but 1 in
        /// TextAlignModeItem_loc, and CustomSize is 3 here but 2 there. Their values therefore
        /// cannot be cast directly between the two enums.
        /// </summary>
        [DescriptionLocalized(LocAttr.LayoutNames.ltTextAlignModeGroup_UseParentOptions_d)]
        UseParentOptions = 0,
        [DescriptionLocalized(LocAttr.LayoutNames.ltTextAlignModeGroup_AlignLocal_d)]
        AlignLocal = 1,
        [DescriptionLocalized(LocAttr.LayoutNames.ltTextAlignModeGroup_AutoSize_d)]
        AutoSize = 2,
        [DescriptionLocalized(LocAttr.LayoutNames.ltTextAlignModeGroup_CustomSize_d)]
        CustomSize = 3
    }

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum TextAlignModeItem_loc
    {
        [DescriptionLocalized(LocAttr.LayoutNames.ltTextAlignModeItem_UseParentOptions_d)]
        UseParentOptions = 0,
        [DescriptionLocalized(LocAttr.LayoutNames.ltTextAlignModeItem_AutoSize_d)]
        AutoSize = 1,
        [DescriptionLocalized(LocAttr.LayoutNames.ltTextAlignModeItem_CustomSize_d)]
        CustomSize = 2
    }
}
