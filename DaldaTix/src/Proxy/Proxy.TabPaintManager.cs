/*
 * Gives typed access to objects whose real types are only known at run time, by forwarding each
 * property and method call through reflection. Each wrapper keeps the target object plus a Type
 * taken from __TypeHolder.NewTypes under the wrapper's own type, and every accessor looks a member
 * up by name on that Type before reading or writing it. Enum-like values cross the boundary as
 * their int numbers, and nested objects such as margins and color sets are handed back inside
 * fresh wrappers. Two wrappers count as equal when they hold the same target object by reference.
 */
using System;

namespace Proxy
{
    /// <summary>
    /// Wraps one target object and mirrors its tab painting settings, margins, color set and two
    /// methods, all resolved by name through reflection on each access.
    /// </summary>
    class ITabPaintManager_wrapped
    {
        /// <summary>
        /// The raw target object that every accessor reads from and writes to. It is public, so
        /// code outside the class can reach it directly.
        /// </summary>
        public object __obj;
        /// <summary>
        /// Type used for every member lookup. It comes from the type table, not from
        /// __obj.GetType(), so the lookups follow whatever type is registered for this wrapper.
        /// </summary>
        private System.Type __typ;

        public ITabPaintManager_wrapped(object __obj)
        {
            this.__obj = __obj;
            // The type is resolved once here and reused by all accessors. The table needs an entry
            // for this wrapper class when the object is built.
            __typ = __TypeHolder.NewTypes[typeof(ITabPaintManager_wrapped)];
        }

        public override bool Equals(object obj)
        {
            // Requiring the exact same runtime type rules out other wrapper classes, so the cast
            // below cannot give null.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // Both operands are typed as object, so this is reference equality: two separate
            // wrappers around the same target compare equal.
            return __obj == (obj as ITabPaintManager_wrapped).__obj;
        }

        public override int GetHashCode()
        {
            // Hashes the target rather than the wrapper, so wrappers that Equals treats as equal
            // also hash alike.
            return __obj.GetHashCode();
        }

        public static bool operator ==(ITabPaintManager_wrapped a, ITabPaintManager_wrapped b)
        {
            // ReferenceEquals handles the case where both sides are null, and the case where both
            // are the same wrapper, before any member is touched.
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // Casting to object makes these null checks use reference comparison instead of
            // calling this operator again, which would recurse without end.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Same rule as Equals: the wrappers are equal when they share the same target
            // reference.
            return a.__obj == b.__obj;
        }

        public static bool operator !=(ITabPaintManager_wrapped a, ITabPaintManager_wrapped b)
        {
            // Defined as the negation of == so the two operators cannot disagree.
            return !(a == b);
        }

        /// <summary>
        /// Each access calls GetProperty by name. If the registered type has no property with that
        /// name, GetProperty returns null and the call throws a NullReferenceException.
        /// </summary>
        public XTPTabAppearanceStyle_wrapped Appearance
        {
            // The boxed result is unboxed to int and then cast to the wrapped enum. This is a
            // plain numeric mapping, so each wrapped member must have the same number as the
            // matching target value.
            get { return (XTPTabAppearanceStyle_wrapped)(int) __typ.GetProperty("Appearance").GetValue(__obj,null); }
            // The wrapped enum is written back as its int number, so a value numbered 2 reaches
            // the target as 2.
            set { __typ.GetProperty("Appearance").SetValue(__obj, (int) value, null); }
        }
        public XTPTabColorStyle_wrapped Color
        {
            // Same int-based mapping as Appearance, here used for the color style.
            get { return (XTPTabColorStyle_wrapped)(int) __typ.GetProperty("Color").GetValue(__obj,null); }
            set { __typ.GetProperty("Color").SetValue(__obj, (int) value, null); }
        }
        public XTPTabLayoutStyle_wrapped Layout
        {
            // Layout goes through the same int-based mapping.
            get { return (XTPTabLayoutStyle_wrapped)(int) __typ.GetProperty("Layout").GetValue(__obj,null); }
            set { __typ.GetProperty("Layout").SetValue(__obj, (int) value, null); }
        }
        public XTPTabPosition_wrapped Position
        {
            // The tab position is carried across as its int number.
            get { return (XTPTabPosition_wrapped)(int) __typ.GetProperty("Position").GetValue(__obj,null); }
            set { __typ.GetProperty("Position").SetValue(__obj, (int) value, null); }
        }
        public bool BoldSelected
        {
            // The boxed value is unboxed straight to bool, so the target property has to give back
            // a boolean.
            get { return (bool) __typ.GetProperty("BoldSelected").GetValue(__obj,null); }
            set { __typ.GetProperty("BoldSelected").SetValue(__obj, value, null); }
        }
        public bool HotTracking
        {
            get { return (bool) __typ.GetProperty("HotTracking").GetValue(__obj,null); }
            set { __typ.GetProperty("HotTracking").SetValue(__obj, value, null); }
        }
        public bool ShowIcons
        {
            get { return (bool) __typ.GetProperty("ShowIcons").GetValue(__obj,null); }
            set { __typ.GetProperty("ShowIcons").SetValue(__obj, value, null); }
        }
        public bool DisableLunaColors
        {
            get { return (bool) __typ.GetProperty("DisableLunaColors").GetValue(__obj,null); }
            set { __typ.GetProperty("DisableLunaColors").SetValue(__obj, value, null); }
        }
        public bool OneNoteColors
        {
            get { return (bool) __typ.GetProperty("OneNoteColors").GetValue(__obj,null); }
            set { __typ.GetProperty("OneNoteColors").SetValue(__obj, value, null); }
        }
        /// <summary>
        /// The client frame setting crosses as an int, like the other enum-valued properties.
        /// </summary>
        public XTPTabClientFrame_wrapped ClientFrame
        {
            get { return (XTPTabClientFrame_wrapped)(int) __typ.GetProperty("ClientFrame").GetValue(__obj,null); }
            set { __typ.GetProperty("ClientFrame").SetValue(__obj, (int) value, null); }
        }
        public bool StaticFrame
        {
            get { return (bool) __typ.GetProperty("StaticFrame").GetValue(__obj,null); }
            set { __typ.GetProperty("StaticFrame").SetValue(__obj, value, null); }
        }
        public bool DrawTextPathEllipsis
        {
            get { return (bool) __typ.GetProperty("DrawTextPathEllipsis").GetValue(__obj,null); }
            set { __typ.GetProperty("DrawTextPathEllipsis").SetValue(__obj, value, null); }
        }
        public bool DrawTextNoPrefix
        {
            get { return (bool) __typ.GetProperty("DrawTextNoPrefix").GetValue(__obj,null); }
            set { __typ.GetProperty("DrawTextNoPrefix").SetValue(__obj, value, null); }
        }
        /// <summary>
        /// The font is passed through untouched as an object, with no wrapping. Callers get back,
        /// and must supply, whatever object type the target uses.
        /// </summary>
        public object Font
        {
            get { return (object) __typ.GetProperty("Font").GetValue(__obj,null); }
            set { __typ.GetProperty("Font").SetValue(__obj, value, null); }
        }
        public bool MultiRowFixedSelection
        {
            get { return (bool) __typ.GetProperty("MultiRowFixedSelection").GetValue(__obj,null); }
            set { __typ.GetProperty("MultiRowFixedSelection").SetValue(__obj, value, null); }
        }
        public bool MultiRowJustified
        {
            get { return (bool) __typ.GetProperty("MultiRowJustified").GetValue(__obj,null); }
            set { __typ.GetProperty("MultiRowJustified").SetValue(__obj, value, null); }
        }
        /// <summary>
        /// The tooltip behaviour is mapped through its int number in both directions.
        /// </summary>
        public XTPTabToolTipBehaviour_wrapped ToolTipBehaviour
        {
            get { return (XTPTabToolTipBehaviour_wrapped)(int) __typ.GetProperty("ToolTipBehaviour").GetValue(__obj,null); }
            set { __typ.GetProperty("ToolTipBehaviour").SetValue(__obj, (int) value, null); }
        }
        /// <summary>
        /// Exposed as an int because the target property may hold either a bool or an int. Each
        /// access reads the current value to find out which kind it holds.
        /// </summary>
        public int SelectTabOnDragOver
        {
            get 
            {
                // The property is read once here just to test its kind, and read a second time
                // below to get the value.
                if (__typ.GetProperty("SelectTabOnDragOver").GetValue(__obj,null) is bool)
                {
                    // Booleans are shown as 1 for true and 0 for false.
                    return ((bool)__typ.GetProperty("SelectTabOnDragOver").GetValue(__obj,null)) ? 1 : 0;
                }
                else
                {
                    return (int)(__typ.GetProperty("SelectTabOnDragOver").GetValue(__obj,null));
                }
            }
            set
            {
                // The setter reads the property first, because the value it writes has to match
                // the kind the target currently holds.
                if (__typ.GetProperty("SelectTabOnDragOver").GetValue(__obj,null) is bool)
                {
                    // Any positive number becomes true. For example, 5 stores true, while 0 or -1
                    // store false, so a later read of a bool target gives back only 1 or 0.
                    __typ.GetProperty("SelectTabOnDragOver").SetValue(__obj, value > 0, null);
                }
                else
                {
                    // When the target holds an int, the number is stored unchanged.
                    __typ.GetProperty("SelectTabOnDragOver").SetValue(__obj, value, null);
                }
            }
        }
        public bool FillBackground
        {
            get { return (bool) __typ.GetProperty("FillBackground").GetValue(__obj,null); }
            set { __typ.GetProperty("FillBackground").SetValue(__obj, value, null); }
        }
        public bool RotateImageOnVerticalDraw
        {
            get { return (bool) __typ.GetProperty("RotateImageOnVerticalDraw").GetValue(__obj,null); }
            set { __typ.GetProperty("RotateImageOnVerticalDraw").SetValue(__obj, value, null); }
        }
        /// <summary>
        /// Widths are plain ints passed in both directions with no conversion or range check here.
        /// </summary>
        public int FixedTabWidth
        {
            get { return (int) __typ.GetProperty("FixedTabWidth").GetValue(__obj,null); }
            set { __typ.GetProperty("FixedTabWidth").SetValue(__obj, value, null); }
        }
        public int MinTabWidth
        {
            get { return (int) __typ.GetProperty("MinTabWidth").GetValue(__obj,null); }
            set { __typ.GetProperty("MinTabWidth").SetValue(__obj, value, null); }
        }
        public int MaxTabWidth
        {
            get { return (int) __typ.GetProperty("MaxTabWidth").GetValue(__obj,null); }
            set { __typ.GetProperty("MaxTabWidth").SetValue(__obj, value, null); }
        }
        /// <summary>
        /// The text format flags cross as an int. A combined flag value keeps its full number as
        /// long as the wrapped enum permits it.
        /// </summary>
        public XTPTabDrawTextFormat_wrapped DrawTextFormat
        {
            get { return (XTPTabDrawTextFormat_wrapped)(int) __typ.GetProperty("DrawTextFormat").GetValue(__obj,null); }
            set { __typ.GetProperty("DrawTextFormat").SetValue(__obj, (int) value, null); }
        }
        public bool ShowTabs
        {
            get { return (bool) __typ.GetProperty("ShowTabs").GetValue(__obj,null); }
            set { __typ.GetProperty("ShowTabs").SetValue(__obj, value, null); }
        }
        public bool ClearTypeTextQuality
        {
            get { return (bool) __typ.GetProperty("ClearTypeTextQuality").GetValue(__obj,null); }
            set { __typ.GetProperty("ClearTypeTextQuality").SetValue(__obj, value, null); }
        }
        /// <summary>
        /// Read-only. Each read builds a new wrapper around the returned margin object, so two
        /// reads return different wrappers that still compare equal with == and Equals.
        /// </summary>
        public ITabManagerMargin_wrapped ClientMargin
        {
            get
            {
                object __ret = __typ.GetProperty("ClientMargin").GetValue(__obj, null);
                // A null margin from the target comes back as null instead of as a wrapper around
                // null.
                return __ret == null ? null : new ITabManagerMargin_wrapped(__ret);
            }
        }
        /// <summary>
        /// Same pattern as ClientMargin: a new wrapper on each read, or null.
        /// </summary>
        public ITabManagerMargin_wrapped ControlMargin
        {
            get
            {
                object __ret = __typ.GetProperty("ControlMargin").GetValue(__obj, null);
                return __ret == null ? null : new ITabManagerMargin_wrapped(__ret);
            }
        }
        /// <summary>
        /// The header margin is wrapped fresh on each read and is null when the target returns
        /// null.
        /// </summary>
        public ITabManagerMargin_wrapped HeaderMargin
        {
            get
            {
                object __ret = __typ.GetProperty("HeaderMargin").GetValue(__obj, null);
                return __ret == null ? null : new ITabManagerMargin_wrapped(__ret);
            }
        }
        /// <summary>
        /// The button margin follows the same wrap-or-null rule.
        /// </summary>
        public ITabManagerMargin_wrapped ButtonMargin
        {
            get
            {
                object __ret = __typ.GetProperty("ButtonMargin").GetValue(__obj, null);
                return __ret == null ? null : new ITabManagerMargin_wrapped(__ret);
            }
        }
        /// <summary>
        /// Gives the target's color set inside a new color set wrapper, or null when the target has
        /// none.
        /// </summary>
        public ITabPaintManagerColorSet_wrapped ColorSet
        {
            get
            {
                object __ret = __typ.GetProperty("ColorSet").GetValue(__obj, null);
                return __ret == null ? null : new ITabPaintManagerColorSet_wrapped(__ret);
            }
        }

        /// <summary>
        /// The parameter type for the overload lookup is the registered type for the color enum
        /// wrapper, so the target's own enum overload is chosen. The argument is passed as its int
        /// number and the result is unboxed to bool.
        /// </summary>
        public bool IsColorSupported(XTPTabColorStyle_wrapped Color)
        {
            return (bool)(__typ.GetMethod("IsColorSupported", new [] {__TypeHolder.NewTypes[typeof(XTPTabColorStyle_wrapped)]}).Invoke(__obj, new object[] { (int) Color } ));
        }
        public void SetIconSize(int cx, int cy)
        {
            // Finds the overload that takes two ints and passes the two sizes in the order given.
            __typ.GetMethod("SetIconSize", new [] {typeof(int), typeof(int)}).Invoke(__obj, new object[] { cx, cy } );
        }}
    /// <summary>
    /// Carries no state and forwards nothing. It has only a parameterless constructor.
    /// </summary>
    class TabManagerMargin_wrapped
    {
        public TabManagerMargin_wrapped()
        {
        }
    }
    /// <summary>
    /// Wraps a margin object and exposes its four edges, using the same reflection, lookup and
    /// equality scheme as the paint manager wrapper.
    /// </summary>
    class ITabManagerMargin_wrapped
    {
        /// <summary>
        /// The target margin object, exposed publicly like the other wrappers' __obj.
        /// </summary>
        public object __obj;
        /// <summary>
        /// Type registered for this wrapper class, used for every member lookup.
        /// </summary>
        private System.Type __typ;

        public ITabManagerMargin_wrapped(object __obj)
        {
            this.__obj = __obj;
            // Looked up once per wrapper, so a new wrapper is built on each read of a margin
            // property.
            __typ = __TypeHolder.NewTypes[typeof(ITabManagerMargin_wrapped)];
        }

        public override bool Equals(object obj)
        {
            // Only another margin wrapper of exactly this class can compare equal.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            return __obj == (obj as ITabManagerMargin_wrapped).__obj;
        }

        public override int GetHashCode()
        {
            // Matches the reference-based equality by hashing the target object.
            return __obj.GetHashCode();
        }

        public static bool operator ==(ITabManagerMargin_wrapped a, ITabManagerMargin_wrapped b)
        {
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // The casts to object keep these checks from calling the overloaded operator again.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.__obj == b.__obj;
        }

        public static bool operator !=(ITabManagerMargin_wrapped a, ITabManagerMargin_wrapped b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Each edge is a plain int read and written by name. Setting one edge leaves the other
        /// three as they are.
        /// </summary>
        public int Left
        {
            get { return (int) __typ.GetProperty("Left").GetValue(__obj,null); }
            set { __typ.GetProperty("Left").SetValue(__obj, value, null); }
        }
        public int Top
        {
            get { return (int) __typ.GetProperty("Top").GetValue(__obj,null); }
            set { __typ.GetProperty("Top").SetValue(__obj, value, null); }
        }
        public int Right
        {
            get { return (int) __typ.GetProperty("Right").GetValue(__obj,null); }
            set { __typ.GetProperty("Right").SetValue(__obj, value, null); }
        }
        public int Bottom
        {
            get { return (int) __typ.GetProperty("Bottom").GetValue(__obj,null); }
            set { __typ.GetProperty("Bottom").SetValue(__obj, value, null); }
        }

        /// <summary>
        /// Sets all four edges in one reflection call, in the order left, top, right, bottom,
        /// instead of four separate property writes.
        /// </summary>
        public void SetRect(int Left, int Top, int Right, int Bottom)
        {
            __typ.GetMethod("SetRect", new [] {typeof(int), typeof(int), typeof(int), typeof(int)}).Invoke(__obj, new object[] { Left, Top, Right, Bottom } );
        }}
    /// <summary>
    /// Empty marker class with no fields and no forwarded members.
    /// </summary>
    class TabPaintManagerColorSet_wrapped
    {
        public TabPaintManagerColorSet_wrapped()
        {
        }
    }
    /// <summary>
    /// Wraps the color set object and exposes its colors as uint values, using the same type lookup
    /// and equality rules as the other wrappers.
    /// </summary>
    class ITabPaintManagerColorSet_wrapped
    {
        /// <summary>
        /// The target color set object, left public like the other wrappers' __obj.
        /// </summary>
        public object __obj;
        private System.Type __typ;

        public ITabPaintManagerColorSet_wrapped(object __obj)
        {
            this.__obj = __obj;
            // The Type for all color lookups comes from the table entry for this wrapper class.
            __typ = __TypeHolder.NewTypes[typeof(ITabPaintManagerColorSet_wrapped)];
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // Two color set wrappers are equal only when they wrap the same target reference.
            return __obj == (obj as ITabPaintManagerColorSet_wrapped).__obj;
        }

        public override int GetHashCode()
        {
            return __obj.GetHashCode();
        }

        public static bool operator ==(ITabPaintManagerColorSet_wrapped a, ITabPaintManagerColorSet_wrapped b)
        {
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Compares targets by reference once the null cases have been handled above.
            return a.__obj == b.__obj;
        }

        public static bool operator !=(ITabPaintManagerColorSet_wrapped a, ITabPaintManagerColorSet_wrapped b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Each color is unboxed straight to uint, and a uint is written back with no conversion.
        /// The wrapper reads and writes the number as it is and does not interpret it.
        /// </summary>
        public uint HeaderFaceLight { get { return (uint) __typ.GetProperty("HeaderFaceLight").GetValue(__obj,null); } set { __typ.GetProperty("HeaderFaceLight").SetValue(__obj, value, null); } }
        public uint HeaderFaceDark { get { return (uint) __typ.GetProperty("HeaderFaceDark").GetValue(__obj,null); } set { __typ.GetProperty("HeaderFaceDark").SetValue(__obj, value, null); } }
        public uint FrameBorder { get { return (uint) __typ.GetProperty("FrameBorder").GetValue(__obj,null); } set { __typ.GetProperty("FrameBorder").SetValue(__obj, value, null); } }
        public uint ControlFace { get { return (uint) __typ.GetProperty("ControlFace").GetValue(__obj,null); } set { __typ.GetProperty("ControlFace").SetValue(__obj, value, null); } }
        public uint BorderHighlight { get { return (uint) __typ.GetProperty("BorderHighlight").GetValue(__obj,null); } set { __typ.GetProperty("BorderHighlight").SetValue(__obj, value, null); } }
        public uint ButtonSelected { get { return (uint) __typ.GetProperty("ButtonSelected").GetValue(__obj,null); } set { __typ.GetProperty("ButtonSelected").SetValue(__obj, value, null); } }
        public uint ButtonNormal { get { return (uint) __typ.GetProperty("ButtonNormal").GetValue(__obj,null); } set { __typ.GetProperty("ButtonNormal").SetValue(__obj, value, null); } }
        public uint NormalText { get { return (uint) __typ.GetProperty("NormalText").GetValue(__obj,null); } set { __typ.GetProperty("NormalText").SetValue(__obj, value, null); } }
        public uint InActiveText { get { return (uint) __typ.GetProperty("InActiveText").GetValue(__obj,null); } set { __typ.GetProperty("InActiveText").SetValue(__obj, value, null); } }
        public uint SelectedText { get { return (uint) __typ.GetProperty("SelectedText").GetValue(__obj,null); } set { __typ.GetProperty("SelectedText").SetValue(__obj, value, null); } }
        public uint HighlightText { get { return (uint) __typ.GetProperty("HighlightText").GetValue(__obj,null); } set { __typ.GetProperty("HighlightText").SetValue(__obj, value, null); } }
        public uint DisabledText { get { return (uint) __typ.GetProperty("DisabledText").GetValue(__obj,null); } set { __typ.GetProperty("DisabledText").SetValue(__obj, value, null); } }
        /// <summary>
        /// This group of border colors is forwarded by name in the same way as the rest. Each one
        /// is a separate lookup and call on every access.
        /// </summary>
        public uint TabExcelSelectedLeftInnerBorder { get { return (uint) __typ.GetProperty("TabExcelSelectedLeftInnerBorder").GetValue(__obj,null); } set { __typ.GetProperty("TabExcelSelectedLeftInnerBorder").SetValue(__obj, value, null); } }
        public uint TabExcelSelectedTopInnerBorder { get { return (uint) __typ.GetProperty("TabExcelSelectedTopInnerBorder").GetValue(__obj,null); } set { __typ.GetProperty("TabExcelSelectedTopInnerBorder").SetValue(__obj, value, null); } }
        public uint TabExcelSelectedRightInnerBorder { get { return (uint) __typ.GetProperty("TabExcelSelectedRightInnerBorder").GetValue(__obj,null); } set { __typ.GetProperty("TabExcelSelectedRightInnerBorder").SetValue(__obj, value, null); } }
        public uint TabExcelSelectedLeftOuterBorder { get { return (uint) __typ.GetProperty("TabExcelSelectedLeftOuterBorder").GetValue(__obj,null); } set { __typ.GetProperty("TabExcelSelectedLeftOuterBorder").SetValue(__obj, value, null); } }
        public uint TabExcelSelectedRightOuterBorder { get { return (uint) __typ.GetProperty("TabExcelSelectedRightOuterBorder").GetValue(__obj,null); } set { __typ.GetProperty("TabExcelSelectedRightOuterBorder").SetValue(__obj, value, null); } }
        public uint TabExcelSelectedTopOuterBorder { get { return (uint) __typ.GetProperty("TabExcelSelectedTopOuterBorder").GetValue(__obj,null); } set { __typ.GetProperty("TabExcelSelectedTopOuterBorder").SetValue(__obj, value, null); } }
        public uint TabExcelNormalLeftInnerBorder { get { return (uint) __typ.GetProperty("TabExcelNormalLeftInnerBorder").GetValue(__obj,null); } set { __typ.GetProperty("TabExcelNormalLeftInnerBorder").SetValue(__obj, value, null); } }
        public uint TabExcelNormalTopInnerBorder { get { return (uint) __typ.GetProperty("TabExcelNormalTopInnerBorder").GetValue(__obj,null); } set { __typ.GetProperty("TabExcelNormalTopInnerBorder").SetValue(__obj, value, null); } }
        public uint TabExcelNormalRightInnerBorder { get { return (uint) __typ.GetProperty("TabExcelNormalRightInnerBorder").GetValue(__obj,null); } set { __typ.GetProperty("TabExcelNormalRightInnerBorder").SetValue(__obj, value, null); } }
        public uint TabExcelNormalLeftOuterBorder { get { return (uint) __typ.GetProperty("TabExcelNormalLeftOuterBorder").GetValue(__obj,null); } set { __typ.GetProperty("TabExcelNormalLeftOuterBorder").SetValue(__obj, value, null); } }
        public uint TabExcelNormalRightOuterBorder { get { return (uint) __typ.GetProperty("TabExcelNormalRightOuterBorder").GetValue(__obj,null); } set { __typ.GetProperty("TabExcelNormalRightOuterBorder").SetValue(__obj, value, null); } }
        public uint TabExcelNormalTopOuterBorder { get { return (uint) __typ.GetProperty("TabExcelNormalTopOuterBorder").GetValue(__obj,null); } set { __typ.GetProperty("TabExcelNormalTopOuterBorder").SetValue(__obj, value, null); } }
        /// <summary>
        /// The property page colors use the same uint pass-through as the other colors.
        /// </summary>
        public uint TabPropertyPageHighlight { get { return (uint) __typ.GetProperty("TabPropertyPageHighlight").GetValue(__obj,null); } set { __typ.GetProperty("TabPropertyPageHighlight").SetValue(__obj, value, null); } }
        public uint TabPropertyPageShadow { get { return (uint) __typ.GetProperty("TabPropertyPageShadow").GetValue(__obj,null); } set { __typ.GetProperty("TabPropertyPageShadow").SetValue(__obj, value, null); } }
        public uint TabPropertyPageDarkShadow { get { return (uint) __typ.GetProperty("TabPropertyPageDarkShadow").GetValue(__obj,null); } set { __typ.GetProperty("TabPropertyPageDarkShadow").SetValue(__obj, value, null); } }
        public uint TabPropertyPage2003DarkShadow { get { return (uint) __typ.GetProperty("TabPropertyPage2003DarkShadow").GetValue(__obj,null); } set { __typ.GetProperty("TabPropertyPage2003DarkShadow").SetValue(__obj, value, null); } }
        public uint TabPropertyPage2003FrameBorder { get { return (uint) __typ.GetProperty("TabPropertyPage2003FrameBorder").GetValue(__obj,null); } set { __typ.GetProperty("TabPropertyPage2003FrameBorder").SetValue(__obj, value, null); } }
        public uint TabPropertyPage2003BorderLeftHighlight { get { return (uint) __typ.GetProperty("TabPropertyPage2003BorderLeftHighlight").GetValue(__obj,null); } set { __typ.GetProperty("TabPropertyPage2003BorderLeftHighlight").SetValue(__obj, value, null); } }
        public uint TabPropertyPage2003BorderTopHighlight { get { return (uint) __typ.GetProperty("TabPropertyPage2003BorderTopHighlight").GetValue(__obj,null); } set { __typ.GetProperty("TabPropertyPage2003BorderTopHighlight").SetValue(__obj, value, null); } }
        /// <summary>
        /// The state button colors are read and written one at a time, so setting several of them
        /// costs one reflection call each.
        /// </summary>
        public uint TabStateButtonFaceLight { get { return (uint) __typ.GetProperty("TabStateButtonFaceLight").GetValue(__obj,null); } set { __typ.GetProperty("TabStateButtonFaceLight").SetValue(__obj, value, null); } }
        public uint TabStateButtonFaceDark { get { return (uint) __typ.GetProperty("TabStateButtonFaceDark").GetValue(__obj,null); } set { __typ.GetProperty("TabStateButtonFaceDark").SetValue(__obj, value, null); } }
        public uint TabStateButtonBorderTopLeft { get { return (uint) __typ.GetProperty("TabStateButtonBorderTopLeft").GetValue(__obj,null); } set { __typ.GetProperty("TabStateButtonBorderTopLeft").SetValue(__obj, value, null); } }
        public uint TabStateButtonBorderBottomRight { get { return (uint) __typ.GetProperty("TabStateButtonBorderBottomRight").GetValue(__obj,null); } set { __typ.GetProperty("TabStateButtonBorderBottomRight").SetValue(__obj, value, null); } }
        public uint PaneFace { get { return (uint) __typ.GetProperty("PaneFace").GetValue(__obj,null); } set { __typ.GetProperty("PaneFace").SetValue(__obj, value, null); } }
        /// <summary>
        /// Last color in the set, handled with the same uint pass-through as the rest.
        /// </summary>
        public uint ButtonHighlighted { get { return (uint) __typ.GetProperty("ButtonHighlighted").GetValue(__obj,null); } set { __typ.GetProperty("ButtonHighlighted").SetValue(__obj, value, null); } }
    }
    /// <summary>
    /// Empty class with only a parameterless constructor. It holds no target and forwards no calls.
    /// </summary>
    class Pane_wrapped
    {
        public Pane_wrapped()
        {
        }
    }
}
