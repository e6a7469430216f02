/*
 * Wraps a DevExpress MaskProperties for a property grid, with each property reading and writing
 * straight through to the wrapped object. The parameterless constructor creates a new mask and
 * applies the def_ fields through InitVal. The other constructor adopts the given mask as it is.
 * Each ShouldSerialize method compares the current option with the same def_ field, so only
 * changed options are written. PropertyOrder fixes the grid order, and the MaskType value decides
 * which options appear.
 */
using System;
using System.ComponentModel;
 
using DevExpress.XtraEditors.Mask;
using MiInfoEx.Properties;

namespace LayoutPropertyControl
{
    /// <summary>
    /// Grid view of DevExpress mask settings. DynamicPropertyFilter hides the options that do not
    /// apply to the chosen MaskType.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class MyMask : FilterablePropertyBase
    {
        /// <summary>
        /// Every property reads and writes this object directly, so a mask passed to the
        /// constructor is edited in place and any other holder of it sees the changes.
        /// </summary>
        private MaskProperties val;

        // const for default values
        private bool def_UseMaskAsDisplayFormat;
        /// <summary>
        /// These values serve both InitVal and the ShouldSerialize checks, so changing one also
        /// changes which values count as default when saving. The two fields without an initializer
        /// hold false and the enum's zero value.
        /// </summary>
        private char def_PlaceHolder = '_';
        private AutoCompleteType def_AutoComplete;
        private bool def_ShowPlaceHolders = true;
        private bool def_SaveLiteral = true;

        public MyMask()
        {
            val = new MaskProperties();
            // Must run after val is assigned, because it writes into that object.
            InitVal();
        }

        public MyMask(MaskProperties mask)
        {
            // No defaults are applied here, so an option that differs from its def_ field is saved
            // even if it was never edited through this wrapper.
            val = mask;
        }

        /// <summary>
        /// Sets the options of a new MaskProperties to the defaults; a mask passed in from an
        /// editor keeps its own.
        /// </summary>
        private void InitVal()
        {
            val.UseMaskAsDisplayFormat = def_UseMaskAsDisplayFormat;
            val.AutoComplete = def_AutoComplete;
            val.ShowPlaceHolders = def_ShowPlaceHolders;
            val.PlaceHolder = def_PlaceHolder;
            val.SaveLiteral = def_SaveLiteral;
        }

        [Browsable(false), System.Xml.Serialization.XmlIgnore]
        public MaskProperties Inner
        {
            get { return val; }
            set { val = value; }
        }

        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorMaskType), PropertyOrder(0)]
        public MaskType_loc MaskType
        {
            // Enum casts map by underlying number, so each MaskType_loc member must have the same
            // value as its DevExpress MaskType counterpart.
            get { return (MaskType_loc)val.MaskType; }
            set { val.MaskType = (DevExpress.XtraEditors.Mask.MaskType)value; }
        }

        public bool ShouldSerializeMaskType()
        {
            // A mask type of None is the unsaved default.
            return val.MaskType != DevExpress.XtraEditors.Mask.MaskType.None;
        }

        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorMaskUseForDisplay), DynamicPropertyFilter("MaskType", "DateTime,DateTimeAdvancingCaret,Numeric,RegEx,Simple"), PropertyOrder(1)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool UseMaskAsDisplayFormat
        {
            get { return val.UseMaskAsDisplayFormat; }
            set { val.UseMaskAsDisplayFormat = value; }
        }

        public bool ShouldSerializeUseMaskAsDisplayFormat()
        {
            return val.UseMaskAsDisplayFormat != def_UseMaskAsDisplayFormat;
        }

        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorMask), DynamicPropertyFilter("MaskType", "DateTime,DateTimeAdvancingCaret,Numeric,RegEx,Simple"), PropertyOrder(2)]
        public string Mask
        {
            get { return val.EditMask; }
            set { val.EditMask = value; }
        }

        public bool ShouldSerializeMask()
        {
            // Only a non-empty mask text is saved.
            return val.EditMask != "";
        }

        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorMaskAutoComplete), DynamicPropertyFilter("MaskType", "RegEx"), PropertyOrder(3)]
        public AutoCompleteType_loc AutoComplete
        {
            // Same numeric mapping as MaskType: AutoCompleteType_loc values must line up with
            // AutoCompleteType.
            get { return (AutoCompleteType_loc)val.AutoComplete; }
            set { val.AutoComplete = (AutoCompleteType)value; }
        }


        public bool ShouldSerializeAutoComplete()
        {
            return val.AutoComplete != def_AutoComplete;
        }

        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorMaskShowPlaceHolder), PropertyOrder(4), DynamicPropertyFilter("MaskType", "RegEx"), TypeConverter(typeof(BooleanTypeConverter))]
        public bool ShowPlaceHolders
        {
            get { return val.ShowPlaceHolders; }
            set { val.ShowPlaceHolders = value; }
        }

        public bool ShouldSerializeShowPlaceHolders()
        {
            return val.ShowPlaceHolders != def_ShowPlaceHolders;
        }

        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorMaskPlaceHolderSymbol), PropertyOrder(5), DynamicPropertyFilter("MaskType", "RegEx,Simple")]
        public char PlaceHolder
        {
            get { return val.PlaceHolder; }
            set { val.PlaceHolder = value; }
        }

        public bool ShouldSerializePlaceHolder()
        {
            // The default '_' is not saved; any other symbol is.
            return val.PlaceHolder != def_PlaceHolder;
        }

        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorMaskSaveLiteral), DynamicPropertyFilter("MaskType", "Simple"), PropertyOrder(6), TypeConverter(typeof(BooleanTypeConverter))]
        public bool SaveLiteral
        {
            get { return val.SaveLiteral; }
            set { val.SaveLiteral = value; }
        }

        public bool ShouldSerializeSaveLiteral()
        {
            return val.SaveLiteral != def_SaveLiteral;
        }

        /// <summary>
        /// A non-empty localized summary while a mask type is set, otherwise empty.
        /// MyTextEditor.ShouldSerializeMask relies on that empty value.
        /// </summary>
        public override string ToString()
        {
            // The summary depends only on the type. For example, a Numeric mask shows the same
            // resource text whatever its EditMask is, while None gives an empty string.
            if (val.MaskType != DevExpress.XtraEditors.Mask.MaskType.None)
                return Resources.ltEditorMaskString;
            return "";
        }
    }
}
