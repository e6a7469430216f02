/*
 * Wraps DevExpress layout items in objects a property grid can edit, so each visible property
 * reads and writes straight through to the wrapped item. A wrapper links itself to its item
 * through Tag and runs a virtual Init during construction. Control-bearing items also expose their
 * hosted object through ExtControl. Conditional properties carry DynamicPropertyFilterAttribute
 * and appear only while another property (SizeConstraintsType or TextAlignMode) holds a listed
 * value. Captions, categories and descriptions come from localized attributes that resolve their
 * text once, when the attribute is constructed. ShouldSerialize methods compare each value against
 * a default field or constant.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using DevExpress.XtraLayout;
using System.Xml.Serialization;
using System.Xml;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;
using System.Globalization;
using System.Reflection;
using static MiInfoEx.MiInfoEx;

namespace LayoutPropertyControl {
    /// <summary>
    /// This is the converter that FilterablePropertyBase.GetConverter resolves and builds for each
    /// wrapper; every derived wrapper repeats the attribute.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]              
    public class BaseLayoutItemWrapper : FilterablePropertyBase {        
        /// <summary>
        /// The wrapped item. Derived wrappers reach it through private casting properties, which
        /// hold because their constructors accept only the matching item type.
        /// </summary>
        protected BaseLayoutItem bli;
        /// <summary>
        /// Tag is set before Init runs. Because Init is virtual and called here, an override sees
        /// its class's field initializers already applied but not its own constructor body.
        /// </summary>
        public BaseLayoutItemWrapper(BaseLayoutItem bli) {
            this.bli = bli;
            bli.Tag = this;
            Init();
        }
        protected virtual void Init()
        {
        }        
        /// <summary>
        /// Never assigned, so it stays Size.Empty and ShouldSerializeSize treats any non-zero size
        /// as changed.
        /// </summary>
        protected Size def_Size ;
        [PropertyOrder(3)]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
        [TypeConverterAttribute(typeof(SizeRuTypeConverter))]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltSize)]
        public Size Size {
            get { return bli.Size; }
            set { bli.Size = value; }
        }
        /// <summary>
        /// ComponentModel finds this method by its ShouldSerialize prefix to decide whether Size
        /// differs from its default, which the grid shows as a changed value.
        /// </summary>
        public bool ShouldSerializeSize() {
            return bli.Size != def_Size;
        }
        /// <summary>
        /// Read-only in the grid, although the setter still writes to the item when called from
        /// code.
        /// </summary>
        [ReadOnly(true)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltControlName)]
        [PropertyOrder(0)]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
        [DescriptionLocalized(LocAttr.LayoutNames.ltControlName_d)]
        public string Name
        {
            get 
            {
                return bli.Name;
            }
            set 
            {
                bli.Name = value;
            }
        }
    }    
    /// <summary>
    /// Exposes an item's hosted object for browsing, with Size hidden from both the grid and XML.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]          
    [System.Xml.Serialization.XmlInclude(typeof(DevExpress.Utils.Locations))]
    public class ExternalInvisibleItemWrapper : BaseLayoutItemWrapper {            
        private LayoutControlItem lctrl { get { return (LayoutControlItem)bli; } }
        private object ctrl;
        public ExternalInvisibleItemWrapper(LayoutControlItem itm) : base(itm){
        }
        /// <summary>
        /// A FixedItemBase item exposes its own wrapper object instead of a control, and that
        /// object is what ExtControl shows. Any other item shows its Control, which can be null.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            if (lctrl is CreateItemsEventArgs.FixedItemBase)
            {
                ctrl = ((CreateItemsEventArgs.FixedItemBase)lctrl).wrapper;
                return;
            }
            ctrl = lctrl.Control;                        
        }
        /// <summary>
        /// Redeclaring Size with new lets Browsable(false) and XmlIgnore hide it, while the
        /// accessors still go to the base property.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public new Size Size {
            get { return base.Size; }
            set { base.Size = value; }
        }

        [DescriptionLocalized(LocAttr.LayoutNames.ltEditorExternal_d)]
        [XmlIgnore]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorExternal)]
        [TypeConverterAttribute(typeof(ExtControlTypeConverter))]
        [PropertyOrder(1)]
        public object ExtControl {
            get { return ctrl; }                
        }

    }

    /// <summary>
    /// The localized name is fetched once, in the constructor. The override returns it whatever
    /// value the base category would otherwise localize.
    /// </summary>
    class CategoryLocalizedAttribute : CategoryAttribute {
        private readonly string _categoryName;
        public CategoryLocalizedAttribute(LocAttr.LayoutNames resourceKey) {
            _categoryName = LocAttr.GetString(resourceKey);
        }

        protected override string GetLocalizedString(string value) {
            return _categoryName;
        }
    }

    /// <summary>
    /// Like the category attribute, this resolves its text once at construction and returns it from
    /// the overridden property.
    /// </summary>
    class DescriptionLocalizedAttribute : DescriptionAttribute {
        private readonly string _description;

        public DescriptionLocalizedAttribute(LocAttr.LayoutNames resourceKey)         
        {
            _description = LocAttr.GetString(resourceKey);    
        }
        public override string Description
        {
            get
            {
                return _description;
            }
        }
    }

    /// <summary>
    /// Also resolved once at construction; the grid shows this text in place of the property's code
    /// name.
    /// </summary>
    class DisplayNameLocalizedAttribute : DisplayNameAttribute {
        private readonly string _displayName;
        public DisplayNameLocalizedAttribute(LocAttr.LayoutNames resourceKey) 
        {
            _displayName = LocAttr.GetString(resourceKey);
        }
        public override string DisplayName
        {
            get
            {
                return _displayName;
            }
        }
    }

    /// <summary>
    /// Gives full editing of a control item: sizing, padding, caption placement and hosted-control
    /// alignment. Several size and text properties are filtered so they appear only for the
    /// constraint or alignment modes they affect.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]    
    [System.Xml.Serialization.XmlInclude(typeof(DevExpress.Utils.Locations))]
    public class ExternalItemWrapper : BaseLayoutItemWrapper {        
        /// <summary>
        /// def_MinSize, def_MaxSize, def_TextSize, def_ControlMinSize and def_ControlMaxSize are
        /// never assigned, so each ShouldSerialize check compares against Size.Empty.
        /// </summary>
        private Size def_MinSize;

        private Size def_MaxSize;

        protected Padding def_Padding = new Padding(0);

        protected Size def_TextSize;

        /// <summary>
        /// The baseline for ShouldSerializeTextToControlDistance: a distance of 5 counts as
        /// unchanged.
        /// </summary>
        protected const int def_TextToControlDistance = 5;
        
        protected Size def_ControlMinSize;
        
        protected  Size def_ControlMaxSize;
        
        protected const SizeConstraintsType def_SerializeSizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Default;
        
        protected const Locations def_TextLocation = Locations.Default;
        
        protected const TextAlignModeItem def_TextAlignMode = TextAlignModeItem.UseParentOptions;

        protected const ContentAlignment def_ControlAlignment = ContentAlignment.TopLeft;

        private LayoutControlItem lctrl { get { return (LayoutControlItem)bli; } }
        private object ctrl;

        public ExternalItemWrapper(LayoutControlItem itm) : base(itm){
        }
        protected override void Init()
        {            
 	         base.Init();
             // Every wrapped item has its padding reset to zero on construction. This matches
             // def_Padding, so ShouldSerializePadding starts out false. The reset comes before the
             // FixedItemBase check, so it applies to both kinds of item.
             lctrl.Padding = def_Padding;
             if (lctrl is CreateItemsEventArgs.FixedItemBase)
             {
                 ctrl = ((CreateItemsEventArgs.FixedItemBase)lctrl).wrapper;
                 return;
             }
            ctrl = lctrl.Control;             
        }
        [PropertyOrder(1)]
        [DisplayName("TabOrder")]        
        [CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]        
        public int TabOrder {
            // Proxies the hosted control's TabIndex. Without a control it reads 0, and the setter
            // drops the value.
            get {
                if (lctrl.Control != null)
                    return lctrl.Control.TabIndex;
                return 0;
            }
            set {    
                if (lctrl.Control != null)
                    lctrl.Control.TabIndex = value;
            }
        }

        /// <summary>
        /// A missing control or a TabIndex of 0 counts as default, matching what the getter
        /// reports.
        /// </summary>
        public bool ShouldSerializeTabOrder() {
            return lctrl.Control != null && lctrl.Control.TabIndex != 0;
        }
        [DescriptionLocalized(LocAttr.LayoutNames.ltSizeConstraintMode_d)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltSizeConstraintMode)]
        [XmlIgnore]
        [PropertyOrder(2)]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
        public SizeConstraintsType_loc SizeConstraintsType 
        {
            // The _loc enum keeps the numeric values of the layout enum, so the two are cast.
            get { 
                return (SizeConstraintsType_loc)lctrl.SizeConstraintsType; 
            }
            set { lctrl.SizeConstraintsType = (SizeConstraintsType)value; }
        }
        /// <summary>
        /// Only the Default mode counts as unchanged.
        /// </summary>
        public bool ShouldSerializeSizeConstraintsType() {
            return lctrl.SizeConstraintsType != DevExpress.XtraLayout.SizeConstraintsType.Default;
        }

        /// <summary>
        /// Shown only while SizeConstraintsType's enum name matches "Custom". The filter strings
        /// must keep matching the member names of SizeConstraintsType_loc, or these size properties
        /// vanish from the grid.
        /// </summary>
        [DynamicPropertyFilter("SizeConstraintsType", "Custom")]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
        [XmlIgnore]
        [TypeConverterAttribute(typeof(SizeRuTypeConverter))]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltSizeMin)]
        [DescriptionLocalized(LocAttr.LayoutNames.ltSizeMin_d)]
        [PropertyOrder(4)]
        public Size MinSize {
            get {
                return ((BaseLayoutItem)lctrl).MinSize; 
            }
            set { ((BaseLayoutItem)lctrl).MinSize = value; }
        }        
       
        public bool ShouldSerializeMinSize() {
            return ((BaseLayoutItem)lctrl).MinSize != def_MinSize;
        }

        [DescriptionLocalized(LocAttr.LayoutNames.ltSizeMax_d)]
        [DynamicPropertyFilter("SizeConstraintsType", "Custom")]
        [TypeConverterAttribute(typeof(SizeRuTypeConverter))]
        [XmlIgnore]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltSizeMax)]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
        [PropertyOrder(5)]
      public Size MaxSize {
            get { 
                return ((BaseLayoutItem)lctrl).MaxSize; 
            }
            set { ((BaseLayoutItem)lctrl).MaxSize = value; }
        }        
        public bool ShouldSerializeMaxSize() {
            return ((BaseLayoutItem)lctrl).MaxSize != def_MaxSize;
        }

        [DescriptionLocalized(LocAttr.LayoutNames.ltPadding_d)]
        [TypeConverterAttribute(typeof(PaddingRuTypeConverter))]
        [XmlIgnore]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltPadding)]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
        [PropertyOrder(7)]
        public Padding Padding {
            get {
                return ((BaseLayoutItem)lctrl).Padding; 
            }
            set { ((BaseLayoutItem)lctrl).Padding = value; }
        }        
        public bool ShouldSerializePadding() {
            return ((BaseLayoutItem)lctrl).Padding != def_Padding;
        }

        [PropertyOrder(0)]
        [DescriptionLocalized(LocAttr.LayoutNames.ltText_d)]        
        [DisplayNameLocalized(LocAttr.LayoutNames.ltText)]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatText)]
        [XmlIgnore]        
        public string Text {
            get { 
                return ((BaseLayoutItem)lctrl).Text; 
            }
            set { ((BaseLayoutItem)lctrl).Text = value; }
        }        

        [XmlIgnore]
        [DescriptionLocalized(LocAttr.LayoutNames.ltTextLocation_d)]
        [PropertyOrder(1)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltTextLocation)]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatText)]
        public Locations_loc TextLocation {
            get { 
                return (Locations_loc)((BaseLayoutItem)lctrl).TextLocation; 
            }
            set { ((BaseLayoutItem)lctrl).TextLocation = (Locations)value; }
        }
        /// <summary>
        /// Locations.Default is the baseline; any other placement is reported as changed.
        /// </summary>
        public bool ShouldSerializeTextLocation() {
            return ((BaseLayoutItem)lctrl).TextLocation != Locations.Default;
        }
        [DescriptionLocalized(LocAttr.LayoutNames.ltTextAlignMode_d)]
        [XmlIgnore]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltTextAlignMode)]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatText)]
        [PropertyOrder(2)]
        public TextAlignModeItem_loc TextAlignMode {
            get { 
                return (TextAlignModeItem_loc)lctrl.TextAlignMode; 
            }
            set { lctrl.TextAlignMode = (TextAlignModeItem)value; }
        }
        /// <summary>
        /// UseParentOptions counts as unchanged. The TextSize and TextToControlDistance filters
        /// depend on this property's enum name.
        /// </summary>
        public bool ShouldSerializeTextAlignMode() {
            return lctrl.TextAlignMode != TextAlignModeItem.UseParentOptions;
        }

        [DescriptionLocalized(LocAttr.LayoutNames.ltTextSize_d)]
        [DynamicPropertyFilter("TextAlignMode", "CustomSize")]
        [XmlIgnore]
        [TypeConverterAttribute(typeof(SizeRuTypeConverter))]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltTextSize)]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatText)]
        [PropertyOrder(3)]
        public Size TextSize {
            get { return ((BaseLayoutItem)lctrl).TextSize; }
            set { ((BaseLayoutItem)lctrl).TextSize = value; }
        }        
        public bool ShouldSerializeTextSize() {
            return ((BaseLayoutItem)lctrl).TextSize != def_TextSize;
        }

        [PropertyOrder(4)]
        [DescriptionLocalized(LocAttr.LayoutNames.ltTextToControlDistance_d)]
        [DynamicPropertyFilter("TextAlignMode", "CustomSize,AutoSize")]
        [XmlIgnore]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltTextToControlDistance)]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatText)]
        public int TextToControlDistance {
            get { 
                return ((BaseLayoutItem)lctrl).TextToControlDistance; 
            }
            set { ((BaseLayoutItem)lctrl).TextToControlDistance = value; }
        }        
        public bool ShouldSerializeTextToControlDistance() {
            return ((BaseLayoutItem)lctrl).TextToControlDistance != def_TextToControlDistance;
        }

        [PropertyOrder(1)]
        [TypeConverterAttribute(typeof(SizeRuTypeConverter))]
        [DescriptionLocalized(LocAttr.LayoutNames.ltControlSizeMin_d)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltControlSizeMin)]
        [XmlIgnore]
        [DynamicPropertyFilter("SizeConstraintsType","Custom")]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatControl)]
        public Size ControlMinSize {
            get {
                return lctrl.ControlMinSize;
            }
            set { lctrl.ControlMinSize = value; }            
        }
        public bool ShouldSerializeControlMinSize() {
            return lctrl.ControlMinSize != def_ControlMinSize;
        }

        [PropertyOrder(2)]
        [DescriptionLocalized(LocAttr.LayoutNames.ltControlSizeMax_d)]
        [XmlIgnore]
        [TypeConverterAttribute(typeof(SizeRuTypeConverter))]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatControl)]
        [DynamicPropertyFilter("SizeConstraintsType", "Custom")]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltControlSizeMax)]
        public Size ControlMaxSize {
            get { 
                return lctrl.ControlMaxSize; 
            }
            set { lctrl.ControlMaxSize = value; }
        }        
        public bool ShouldSerializeControlMaxSize() {
            return lctrl.ControlMaxSize != def_ControlMaxSize;
        }

        [PropertyOrder(3)]
        [DescriptionLocalized(LocAttr.LayoutNames.ltControlAlign_d)]
        [XmlIgnore]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltControlAlign)]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatControl)]
        public ContentAlignment_loc ControlAlignment {
            get { 
                return (ContentAlignment_loc)lctrl.ControlAlignment; 
            }
            // After the alignment is stored, the three top alignments trim the client area to the
            // control and all others leave it untrimmed. Filling the control to the client area is
            // always switched off. Example: MiddleCenter sets TrimClientAreaToControl to false,
            // while TopRight sets it to true. The check reads the value back from the item, not
            // the incoming argument.
            set {
                lctrl.ControlAlignment = (ContentAlignment)value;
                if (lctrl.ControlAlignment == ContentAlignment.TopLeft
                    || lctrl.ControlAlignment == ContentAlignment.TopCenter
                    || lctrl.ControlAlignment == ContentAlignment.TopRight)
                {
                    lctrl.TrimClientAreaToControl = true;
                } else {
                    lctrl.TrimClientAreaToControl = false;
                }                   
                lctrl.FillControlToClientArea = false;
            }
        }
        /// <summary>
        /// TopLeft is the baseline, matching def_ControlAlignment.
        /// </summary>
        public bool ShouldSerializeControlAlignment() {
            return lctrl.ControlAlignment != ContentAlignment.TopLeft;
        }

        [DescriptionLocalized(LocAttr.LayoutNames.ltEditorExternal_d)]
        [XmlIgnore]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorExternal)]
        [TypeConverterAttribute(typeof(ExtControlTypeConverter))]
        [PropertyOrder(1)]
        public object ExtControl {
            get { return ctrl; }                
        }
    }

    /// <summary>
    /// Shows a hosted object as one line of text, while the expandable base lets the grid open it
    /// to browse that object's own properties.
    /// </summary>
    class ExtControlTypeConverter : ExpandableObjectConverter {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType) {
            if (destType == typeof(string)) {
                // A null value is shown as an empty string.
                if (value == null)
                    return string.Empty;
                // The text comes from a ControlDescriptionAttribute on the object's type,
                // including one inherited from a base type. Without one, the short type name is
                // shown.
                object[] atts = value.GetType().GetCustomAttributes(typeof(ControlDescriptionAttribute), true);
                if (atts.Length > 0)
                    return ((ControlDescriptionAttribute)atts[0]).Description; 
                return value.GetType().Name;
            }

            // Conversions to any type other than string are left to the expandable converter.
            return base.ConvertTo(context, culture, value, destType);
        }
    }	
	
    /// <summary>
    /// Marks a property as conditional. PropertyName lists one or more comma-separated controlling
    /// properties and ShowOn a comma-separated list of values. GetFilteredProperties keeps the
    /// property only when every controlling value matches. AllowMultiple keeps its default of
    /// false, so a property carries at most one filter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    class DynamicPropertyFilterAttribute : Attribute {
        private string _propertyName;
        private string _showOn;
        public string PropertyName {
            get { return _propertyName; }
        }

        public string ShowOn {
            get { return _showOn; }
        }
        public DynamicPropertyFilterAttribute(string propertyName, string value) {
            _propertyName = propertyName;
            _showOn = value;
        }
    }

    /// <summary>
    /// Wraps an empty space item, offering the constraint mode and size, plus minimum and maximum
    /// sizes that appear only in the Custom mode.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]   
    public class EmptySpaceItemWrapper : BaseLayoutItemWrapper {        
        private Size def_MinSize;

        private Size def_MaxSize;

        /// <summary>
        /// The cast holds because the constructor accepts only an EmptySpaceItem.
        /// </summary>
        private EmptySpaceItem esi { get { return (EmptySpaceItem)bli; } }
        protected const SizeConstraintsType def_SerializeSizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Default;

        public EmptySpaceItemWrapper(EmptySpaceItem esi) : base(esi) {
        }
        [DisplayNameLocalized(LocAttr.LayoutNames.ltSizeConstraintMode)]
        [PropertyOrder(2)]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
        public SizeConstraintsType_loc SizeConstraintsType {
            get { 
                return (SizeConstraintsType_loc)esi.SizeConstraintsType; 
            }
            set { esi.SizeConstraintsType = (SizeConstraintsType)value; }
        }
        public bool ShouldSerializeSizeConstraintsType() {
            return esi.SizeConstraintsType != DevExpress.XtraLayout.SizeConstraintsType.Default;
        }
        [CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
        [TypeConverterAttribute(typeof(SizeRuTypeConverter))]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltSize)]
        [PropertyOrder(3)]
        public new Size Size {
            get { return esi.Size; }
            set { esi.Size = value; }
        }
        /// <summary>
        /// Filtered on "Custom" like the control item's sizes; SizeConstraintsType_loc member names
        /// must keep matching this string.
        /// </summary>
        [DynamicPropertyFilter("SizeConstraintsType", "Custom")]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
        [TypeConverterAttribute(typeof(SizeRuTypeConverter))]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltSizeMin)]
        [PropertyOrder(4)]
        public Size MinSize {
            get { 
                return esi.MinSize; 
            }
            set { esi.MinSize = value; }
        }        
        /// <summary>
        /// def_MinSize and def_MaxSize are never assigned, so any non-empty limit counts as
        /// changed.
        /// </summary>
        public bool ShouldSerializeMinSize() {
            return esi.MinSize != def_MinSize;
        }

        [DynamicPropertyFilter("SizeConstraintsType", "Custom")]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
        [TypeConverterAttribute(typeof(SizeRuTypeConverter))]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltSizeMax)]
        [PropertyOrder(5)]
        public Size MaxSize {
            get { 
                return esi.MaxSize; 
            }
            set { esi.MaxSize = value; }
        }        
        public bool ShouldSerializeMaxSize() {
            return esi.MaxSize != def_MaxSize;
        }
    }

}
