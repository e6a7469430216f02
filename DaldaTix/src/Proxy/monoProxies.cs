/*
 * Exposes objects whose types are known only at run time through fixed wrapper classes that
 * forward every member access via reflection. Each wrapper keeps the target object in __obj. Its
 * constructor looks up the run-time type for its own wrapper class in __TypeHolder.NewTypes, so
 * that mapping must be filled before any wrapper is built. Properties and methods resolve the
 * member by name on that type on every call. Enum values cross as int, and object results come
 * back freshly wrapped, or null. Arguments that are wrappers are unwrapped to their __obj, and
 * wrappers compare equal when they hold the same target reference.
 */
using System;
using System.Collections.Generic;

namespace Proxy
{
    /// <summary>
    /// Wraps one pane object. Every property and method below does a by-name reflection lookup on
    /// __typ on each call, with no caching. If a name is absent from the mapped type, GetProperty
    /// or GetMethod returns null and the next call throws NullReferenceException. Exceptions thrown
    /// inside the target arrive wrapped in TargetInvocationException.
    /// </summary>
    class IPane_wrapped {
        /// <summary>
        /// The wrapped target; it is public so other wrappers can unwrap it when passing this pane
        /// as an argument, as AttachTo and the event setters do.
        /// </summary>
        public object __obj;
        /// <summary>
        /// Run-time type used for all member lookups; it comes from the type mapping, not from
        /// __obj.GetType(), so lookups follow the mapped type even if the target is a subclass.
        /// </summary>
        System.Type __typ;
        /// <summary>
        /// Accepts any object, including null, without checking it against the mapped type; a
        /// mismatch only surfaces on the first member call.
        /// </summary>
        public IPane_wrapped(object __obj) { this.__obj = __obj; __typ = __TypeHolder.NewTypes[typeof(IPane_wrapped)];}

        /// <summary>
        /// Equality is by identity of the wrapped target, not by wrapper identity: two wrappers
        /// created separately around the same pane p are Equal. The exact GetType() check makes a
        /// subclass instance never equal to a base instance.
        /// </summary>
        public override bool Equals(object obj) {
            if(obj == null || GetType()!=obj.GetType())
                return false;
            // Uses object ==, so this is a reference comparison even if the target type overloads
            // equality.
            return (__obj == (obj as IPane_wrapped).__obj);
        }

        /// <summary>
        /// Hashes the target so equal wrappers hash alike, which lets wrappers be dictionary keys;
        /// a wrapper around null throws NullReferenceException here.
        /// </summary>
        public override int GetHashCode() {
            return __obj.GetHashCode();
        }

        /// <summary>
        /// Mirrors Equals so == and Equals agree. Example: w1 = new IPane_wrapped(p) and w2 = new
        /// IPane_wrapped(p) are different instances, so ReferenceEquals is false, but both __obj
        /// fields are p and the result is true.
        /// </summary>
        public static bool operator ==(IPane_wrapped a, IPane_wrapped b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
                return true;

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
                return false;
            // The casts to object above avoid recursing into this operator; here __obj is already
            // typed object, so this is a plain reference check.
            return a.__obj == b.__obj;
        }

        public static bool operator !=(IPane_wrapped a, IPane_wrapped b) {
            return !(a == b);
        }

        /// <summary>
        /// Pattern for the simple properties: GetValue returns a boxed value that is cast to the
        /// declared type, and SetValue boxes the argument back. The null index argument means a
        /// non-indexed property.
        /// </summary>
        public string Title {
            get { return (string)(__typ.GetProperty("Title").GetValue(__obj, null)); }
            set { __typ.GetProperty("Title").SetValue(__obj, value, null); }
        }
        public int Id {
            get { return (int)(__typ.GetProperty("Id").GetValue(__obj, null)); }
            set { __typ.GetProperty("Id").SetValue(__obj, value, null); }
        }
        public int IconId {
            get { return (int)(__typ.GetProperty("IconId").GetValue(__obj, null)); }
            set { __typ.GetProperty("IconId").SetValue(__obj, value, null); }
        }
        public int Handle {
            get { return (int)(__typ.GetProperty("Handle").GetValue(__obj, null)); }
            set { __typ.GetProperty("Handle").SetValue(__obj, value, null); }
        }
        public bool Hidden {
            get { return (bool)(__typ.GetProperty("Hidden").GetValue(__obj, null)); }
            set { __typ.GetProperty("Hidden").SetValue(__obj, value, null); }
        }
        public bool Closed {
            get { return (bool)(__typ.GetProperty("Closed").GetValue(__obj, null)); }
            set { __typ.GetProperty("Closed").SetValue(__obj, value, null); }
        }
        public bool Selected {
            get { return (bool)(__typ.GetProperty("Selected").GetValue(__obj, null)); }
            set { __typ.GetProperty("Selected").SetValue(__obj, value, null); }
        }
        /// <summary>
        /// Enum-typed properties cross the boundary as int: the getter unboxes to int and then
        /// converts to the wrapper enum, and the setter converts back to int before SetValue.
        /// Values outside the wrapper enum's named members pass through unchanged.
        /// </summary>
        public PaneOptions_wrapped Options {
            get { return (PaneOptions_wrapped)(int)(__typ.GetProperty("Options").GetValue(__obj, null)); }
            set { __typ.GetProperty("Options").SetValue(__obj, (int)value, null); }
        }
        public bool Floating {
            get { return (bool)(__typ.GetProperty("Floating").GetValue(__obj, null)); }
            set { __typ.GetProperty("Floating").SetValue(__obj, value, null); }
        }
        public int Tag {
            get { return (int)(__typ.GetProperty("Tag").GetValue(__obj, null)); }
            set { __typ.GetProperty("Tag").SetValue(__obj, value, null); }
        }
        /// <summary>
        /// Unboxing with (uint) succeeds only if the target boxes a uint or a uint-based enum; a
        /// boxed int would throw InvalidCastException.
        /// </summary>
        public uint TabColor {
            get { return (uint)(__typ.GetProperty("TabColor").GetValue(__obj, null)); }
            set { __typ.GetProperty("TabColor").SetValue(__obj, value, null); }
        }
        public DockingPaneEnableOptions_wrapped Enabled {
            get { return (DockingPaneEnableOptions_wrapped)(int)(__typ.GetProperty("Enabled").GetValue(__obj, null)); }
            set { __typ.GetProperty("Enabled").SetValue(__obj, (int)value, null); }
        }
        public bool Maximized {
            get { return (bool)(__typ.GetProperty("Maximized").GetValue(__obj, null)); }
            set { __typ.GetProperty("Maximized").SetValue(__obj, value, null); }
        }
        /// <summary>
        /// Object-valued properties return a new wrapper on each read, so two reads give different
        /// wrapper instances that still compare equal. A null from the target stays null rather
        /// than becoming a wrapper around null.
        /// </summary>
        public IDockingPaneTrackSize_wrapped MinTrackSize {
            get {
                object ret = (object)(__typ.GetProperty("MinTrackSize").GetValue(__obj, null));
                if (ret != null)
                    return new IDockingPaneTrackSize_wrapped(ret);
                else
                    return null;
            }
        }
        public IDockingPaneTrackSize_wrapped MaxTrackSize {
            get {
                object ret = (object)(__typ.GetProperty("MaxTrackSize").GetValue(__obj, null));
                if (ret != null)
                    return new IDockingPaneTrackSize_wrapped(ret);
                else
                    return null;
            }
        }
        /// <summary>
        /// Same wrap-or-null pattern, but the result looks up its members on the type mapped for
        /// IPaneContainer_wrapped.
        /// </summary>
        public IPaneContainer_wrapped ParentContainer {
            get {
                object ret = (object)(__typ.GetProperty("ParentContainer").GetValue(__obj, null));
                if (ret != null)
                    return new IPaneContainer_wrapped(ret);
                else
                    return null;
            }
        }
        /// <summary>
        /// Makes no reflection call: it rewraps this same target as a container. Later calls on the
        /// result reflect on the container's mapped type against this pane object, so they work
        /// only if that object exposes those members.
        /// </summary>
        public IPaneContainer_wrapped SelfContainer {
            get { return new IPaneContainer_wrapped(__obj); }
        }
        /// <summary>
        /// Read-only: there is no setter, so the target's value can be read but not changed through
        /// this wrapper.
        /// </summary>
        public DockingPaneType_wrapped Type {
            get { return (DockingPaneType_wrapped)(int)(__typ.GetProperty("Type").GetValue(__obj, null)); }
        }
        public DockingDirection_wrapped Position {
            get { return (DockingDirection_wrapped)(int)(__typ.GetProperty("Position").GetValue(__obj, null)); }
        }
        /// <summary>
        /// The explicit signature array picks the overload taking exactly one int, so an overload
        /// with other parameter types is not matched.
        /// </summary>
        public void SetHandle(int hWnd) {
            object[] paramsArray = new object[] { hWnd };
            System.Reflection.MethodInfo mi = __typ.GetMethod("SetHandle",new System.Type[] {typeof(int)});
            mi.Invoke(__obj, paramsArray);
        }
        /// <summary>
        /// The four parameters are by-ref on the target, so the lookup uses MakeByRefType for each.
        /// Reflection writes out and ref results back into the argument array, and they are copied
        /// from there after the call.
        /// </summary>
        public void GetClientRect(out int Left, out int Top, out int Right, out int Bottom) {
            // Seeds each slot with 0. After Invoke, if the target sets Left=5, Top=10, Right=205
            // and Bottom=110, paramsArray holds {5,10,205,110}, and each out parameter is read
            // from its slot.
            object[] paramsArray = new object[] { default(int),default(int),default(int),default(int) };
            System.Reflection.MethodInfo mi = __typ.GetMethod("GetClientRect",new System.Type[] {typeof(int).MakeByRefType(),typeof(int).MakeByRefType(),typeof(int).MakeByRefType(),typeof(int).MakeByRefType()});
            mi.Invoke(__obj, paramsArray);
            // Each slot must hold a boxed int after the call for these unboxing casts to succeed.
            Left = (int)paramsArray[0];
            Top = (int)paramsArray[1];
            Right = (int)paramsArray[2];
            Bottom = (int)paramsArray[3];
        }
        /// <summary>
        /// Parameterless methods are matched with an empty type array, so only the zero-argument
        /// overload is found.
        /// </summary>
        public void Hide() {
            System.Reflection.MethodInfo mi = __typ.GetMethod("Hide", new System.Type[0]);
            mi.Invoke(__obj, new object[0]);
        }
        public void Close() {
            System.Reflection.MethodInfo mi = __typ.GetMethod("Close", new System.Type[0]);
            mi.Invoke(__obj, new object[0]);
        }
        public void Select() {
            System.Reflection.MethodInfo mi = __typ.GetMethod("Select", new System.Type[0]);
            mi.Invoke(__obj, new object[0]);
        }
        /// <summary>
        /// Passes the neighbour's raw target, or null when no neighbour is given.
        /// </summary>
        public void AttachTo(IPane_wrapped Neighbour) {
            object[] paramsArray = new object[] { (Neighbour == null ? null : Neighbour.__obj) };
            // The parameter type is resolved through the mapping for Pane_wrapped rather than
            // IPane_wrapped, so that entry must also be present or this lookup fails before the
            // call.
            System.Reflection.MethodInfo mi = __typ.GetMethod("AttachTo",new System.Type[] {__TypeHolder.NewTypes[typeof(Pane_wrapped)]});
            mi.Invoke(__obj, paramsArray);
        }
    }
    /// <summary>
    /// Declares no members and has no constructor that takes a target.
    /// </summary>
    class DockingPaneTrackSize_wrapped {
    }
    /// <summary>
    /// Wraps a width-and-height size object using the same field layout, identity-based equality
    /// and by-name reflection forwarding as IPane_wrapped.
    /// </summary>
    class IDockingPaneTrackSize_wrapped {
        public object __obj;
        System.Type __typ;
        public IDockingPaneTrackSize_wrapped(object __obj) { this.__obj = __obj; __typ = __TypeHolder.NewTypes[typeof(IDockingPaneTrackSize_wrapped)];}

        public override bool Equals(object obj) {
            if(obj == null || GetType()!=obj.GetType())
                return false;
            return (__obj == (obj as IDockingPaneTrackSize_wrapped).__obj);
        }

        public override int GetHashCode() {
            return __obj.GetHashCode();
        }

        public static bool operator ==(IDockingPaneTrackSize_wrapped a, IDockingPaneTrackSize_wrapped b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
                return true;

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
                return false;
            return a.__obj == b.__obj;
        }

        public static bool operator !=(IDockingPaneTrackSize_wrapped a, IDockingPaneTrackSize_wrapped b) {
            return !(a == b);
        }

        public int Width {
            get { return (int)(__typ.GetProperty("Width").GetValue(__obj, null)); }
            set { __typ.GetProperty("Width").SetValue(__obj, value, null); }
        }
        public int Height {
            get { return (int)(__typ.GetProperty("Height").GetValue(__obj, null)); }
            set { __typ.GetProperty("Height").SetValue(__obj, value, null); }
        }
        /// <summary>
        /// Sends both values in one call, while setting Width and Height separately takes two
        /// reflection calls.
        /// </summary>
        public void SetSize(int Width, int Height) {
            object[] paramsArray = new object[] { Width,Height };
            System.Reflection.MethodInfo mi = __typ.GetMethod("SetSize",new System.Type[] {typeof(int),typeof(int)});
            mi.Invoke(__obj, paramsArray);
        }
    }
    class PaneContainer_wrapped {
    }
    /// <summary>
    /// Wraps a pane container. Its members are read-only, and child and parent lookups return new
    /// container wrappers.
    /// </summary>
    class IPaneContainer_wrapped {
        public object __obj;
        System.Type __typ;
        public IPaneContainer_wrapped(object __obj) { this.__obj = __obj; __typ = __TypeHolder.NewTypes[typeof(IPaneContainer_wrapped)];}

        public override bool Equals(object obj) {
            if(obj == null || GetType()!=obj.GetType())
                return false;
            return (__obj == (obj as IPaneContainer_wrapped).__obj);
        }

        public override int GetHashCode() {
            return __obj.GetHashCode();
        }

        public static bool operator ==(IPaneContainer_wrapped a, IPaneContainer_wrapped b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
                return true;

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
                return false;
            return a.__obj == b.__obj;
        }

        public static bool operator !=(IPaneContainer_wrapped a, IPaneContainer_wrapped b) {
            return !(a == b);
        }

        public int Count {
            get { return (int)(__typ.GetProperty("Count").GetValue(__obj, null)); }
        }
        /// <summary>
        /// The target's indexed property is named Pane, and the index is passed as the single
        /// element of the index array. Each element, whatever it is on the target, comes back
        /// wrapped as a container, or null.
        /// </summary>
        public IPaneContainer_wrapped this[int Index] {
            get {
                // GetValue with a non-null index array reads the indexed property; an out-of-range
                // Index fails inside the target and surfaces as TargetInvocationException.
                object ret = (object)(__typ.GetProperty("Pane").GetValue(__obj,new object[] {Index}));
                if (ret != null)
                    return new IPaneContainer_wrapped(ret);
                else
                    return null;
            }
        }
        public IPaneContainer_wrapped ParentContainer {
            get {
                object ret = (object)(__typ.GetProperty("ParentContainer").GetValue(__obj, null));
                if (ret != null)
                    return new IPaneContainer_wrapped(ret);
                else
                    return null;
            }
        }
        public DockingPaneType_wrapped Type {
            get { return (DockingPaneType_wrapped)(int)(__typ.GetProperty("Type").GetValue(__obj, null)); }
        }
        /// <summary>
        /// Returns the target's window handle as int, with no conversion.
        /// </summary>
        public int hWnd {
            get { return (int)(__typ.GetProperty("hWnd").GetValue(__obj, null)); }
        }
        public bool IsEmpty {
            get { return (bool)(__typ.GetProperty("IsEmpty").GetValue(__obj, null)); }
        }
        public DockingDirection_wrapped Position {
            get { return (DockingDirection_wrapped)(int)(__typ.GetProperty("Position").GetValue(__obj, null)); }
        }
        /// <summary>
        /// Returns the target's own enumerator unchanged. Having a public GetEnumerator lets
        /// foreach be used on the wrapper, but the loop yields raw target objects, not wrappers, so
        /// callers must wrap items themselves.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator() {
            System.Reflection.MethodInfo mi = __typ.GetMethod("GetEnumerator", new System.Type[0]);
            return (System.Collections.IEnumerator)mi.Invoke(__obj, new object[0]);
        }
    }
    class DockingPanePaintManager_wrapped {
    }
    /// <summary>
    /// Wraps a painting-settings object; each property reads or writes straight through to the
    /// target with no local state.
    /// </summary>
    class IDockingPanePaintManager_wrapped {
        public object __obj;
        System.Type __typ;
        public IDockingPanePaintManager_wrapped(object __obj) { this.__obj = __obj; __typ = __TypeHolder.NewTypes[typeof(IDockingPanePaintManager_wrapped)];}

        public override bool Equals(object obj) {
            if(obj == null || GetType()!=obj.GetType())
                return false;
            return (__obj == (obj as IDockingPanePaintManager_wrapped).__obj);
        }

        public override int GetHashCode() {
            return __obj.GetHashCode();
        }

        public static bool operator ==(IDockingPanePaintManager_wrapped a, IDockingPanePaintManager_wrapped b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
                return true;

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
                return false;
            return a.__obj == b.__obj;
        }

        public static bool operator !=(IDockingPanePaintManager_wrapped a, IDockingPanePaintManager_wrapped b) {
            return !(a == b);
        }

        public bool ShowCaption {
            get { return (bool)(__typ.GetProperty("ShowCaption").GetValue(__obj, null)); }
            set { __typ.GetProperty("ShowCaption").SetValue(__obj, value, null); }
        }
        /// <summary>
        /// Typed as object, so whatever the target holds is returned and assigned without any cast
        /// or wrapping.
        /// </summary>
        public object CaptionFont {
            get { return __typ.GetProperty("CaptionFont").GetValue(__obj, null); }
            set { __typ.GetProperty("CaptionFont").SetValue(__obj, value, null); }
        }
        public bool HighlightActiveCaption {
            get { return (bool)(__typ.GetProperty("HighlightActiveCaption").GetValue(__obj, null)); }
            set { __typ.GetProperty("HighlightActiveCaption").SetValue(__obj, value, null); }
        }
        public bool DrawSingleTab {
            get { return (bool)(__typ.GetProperty("DrawSingleTab").GetValue(__obj, null)); }
            set { __typ.GetProperty("DrawSingleTab").SetValue(__obj, value, null); }
        }
        public int SplitterSize {
            get { return (int)(__typ.GetProperty("SplitterSize").GetValue(__obj, null)); }
            set { __typ.GetProperty("SplitterSize").SetValue(__obj, value, null); }
        }
        /// <summary>
        /// Splitter style crosses as int, like the other enum-typed properties.
        /// </summary>
        public DockingPaneSplitterStyle_wrapped SplitterStyle {
            get { return (DockingPaneSplitterStyle_wrapped)(int)(__typ.GetProperty("SplitterStyle").GetValue(__obj, null)); }
            set { __typ.GetProperty("SplitterStyle").SetValue(__obj, (int)value, null); }
        }
        public uint SplitterColor {
            get { return (uint)(__typ.GetProperty("SplitterColor").GetValue(__obj, null)); }
            set { __typ.GetProperty("SplitterColor").SetValue(__obj, value, null); }
        }
        public DockingPaneCaptionButtonStyle_wrapped CaptionButtonStyle {
            get { return (DockingPaneCaptionButtonStyle_wrapped)(int)(__typ.GetProperty("CaptionButtonStyle").GetValue(__obj, null)); }
            set { __typ.GetProperty("CaptionButtonStyle").SetValue(__obj, (int)value, null); }
        }
        public int CaptionMargin {
            get { return (int)(__typ.GetProperty("CaptionMargin").GetValue(__obj, null)); }
            set { __typ.GetProperty("CaptionMargin").SetValue(__obj, value, null); }
        }
        public bool DrawCaptionIcon {
            get { return (bool)(__typ.GetProperty("DrawCaptionIcon").GetValue(__obj, null)); }
            set { __typ.GetProperty("DrawCaptionIcon").SetValue(__obj, value, null); }
        }
    }
    class ToolTipContext_wrapped {
    }
    /// <summary>
    /// Wraps a tooltip settings object; properties forward by name, and methods look up exact
    /// signatures before invoking.
    /// </summary>
    class IToolTipContext_wrapped {
        public object __obj;
        System.Type __typ;
        public IToolTipContext_wrapped(object __obj) { this.__obj = __obj; __typ = __TypeHolder.NewTypes[typeof(IToolTipContext_wrapped)];}

        public override bool Equals(object obj) {
            if(obj == null || GetType()!=obj.GetType())
                return false;
            return (__obj == (obj as IToolTipContext_wrapped).__obj);
        }

        public override int GetHashCode() {
            return __obj.GetHashCode();
        }

        public static bool operator ==(IToolTipContext_wrapped a, IToolTipContext_wrapped b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
                return true;

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
                return false;
            return a.__obj == b.__obj;
        }

        public static bool operator !=(IToolTipContext_wrapped a, IToolTipContext_wrapped b) {
            return !(a == b);
        }

        public XTPToolTipStyle_wrapped Style {
            get { return (XTPToolTipStyle_wrapped)(int)(__typ.GetProperty("Style").GetValue(__obj, null)); }
            set { __typ.GetProperty("Style").SetValue(__obj, (int)value, null); }
        }
        public int MaxTipWidth {
            get { return (int)(__typ.GetProperty("MaxTipWidth").GetValue(__obj, null)); }
            set { __typ.GetProperty("MaxTipWidth").SetValue(__obj, value, null); }
        }
        public uint TipBkColor {
            get { return (uint)(__typ.GetProperty("TipBkColor").GetValue(__obj, null)); }
            set { __typ.GetProperty("TipBkColor").SetValue(__obj, value, null); }
        }
        public uint TipTextColor {
            get { return (uint)(__typ.GetProperty("TipTextColor").GetValue(__obj, null)); }
            set { __typ.GetProperty("TipTextColor").SetValue(__obj, value, null); }
        }
        /// <summary>
        /// Passed through as object, with no conversion in either direction.
        /// </summary>
        public object Font {
            get { return __typ.GetProperty("Font").GetValue(__obj, null); }
            set { __typ.GetProperty("Font").SetValue(__obj, value, null); }
        }
        public bool ShowOfficeBorder {
            get { return (bool)(__typ.GetProperty("ShowOfficeBorder").GetValue(__obj, null)); }
            set { __typ.GetProperty("ShowOfficeBorder").SetValue(__obj, value, null); }
        }
        public bool ShowShadow {
            get { return (bool)(__typ.GetProperty("ShowShadow").GetValue(__obj, null)); }
            set { __typ.GetProperty("ShowShadow").SetValue(__obj, value, null); }
        }
        /// <summary>
        /// The icon is converted to int in the argument array, while the lookup signature uses the
        /// run-time type mapped for XTPToolTipIcon_wrapped, so that mapping entry must exist.
        /// </summary>
        public void ShowTitleAndDescription(bool ShowTitleAndDescription, XTPToolTipIcon_wrapped IconTitle) {
            object[] paramsArray = new object[] { ShowTitleAndDescription,(int)IconTitle };
            System.Reflection.MethodInfo mi = __typ.GetMethod("ShowTitleAndDescription",new System.Type[] {typeof(bool),__TypeHolder.NewTypes[typeof(XTPToolTipIcon_wrapped)]});
            mi.Invoke(__obj, paramsArray);
        }
        /// <summary>
        /// Unboxes the invoked result to bool; a null or non-bool return would throw here.
        /// </summary>
        public bool IsBalloonStyleSupported() {
            System.Reflection.MethodInfo mi = __typ.GetMethod("IsBalloonStyleSupported", new System.Type[0]);
            return (bool)(mi.Invoke(__obj, new object[0]));
        }
        /// <summary>
        /// All four margins go in one call, in the order Left, Top, Right, Bottom, matching the
        /// int-typed signature lookup.
        /// </summary>
        public void SetMargin(int Left, int Top, int Right, int Bottom) {
            object[] paramsArray = new object[] { Left,Top,Right,Bottom };
            System.Reflection.MethodInfo mi = __typ.GetMethod("SetMargin",new System.Type[] {typeof(int),typeof(int),typeof(int),typeof(int)});
            mi.Invoke(__obj, paramsArray);
        }
        /// <summary>
        /// Both arguments are forwarded as given, with no range check on ImageBase.
        /// </summary>
        public void ShowImage(bool ShowImage, int ImageBase) {
            object[] paramsArray = new object[] { ShowImage,ImageBase };
            System.Reflection.MethodInfo mi = __typ.GetMethod("ShowImage",new System.Type[] {typeof(bool),typeof(int)});
            mi.Invoke(__obj, paramsArray);
        }
    }
    class DockingPaneLayout_wrapped {
    }
    /// <summary>
    /// Wraps a docking layout. It exposes counts, indexed panes and containers, the top and client
    /// containers, property exchange and enumeration.
    /// </summary>
    class IDockingPaneLayout_wrapped {
        public object __obj;
        System.Type __typ;
        public IDockingPaneLayout_wrapped(object __obj) { this.__obj = __obj; __typ = __TypeHolder.NewTypes[typeof(IDockingPaneLayout_wrapped)];}

        public override bool Equals(object obj) {
            if(obj == null || GetType()!=obj.GetType())
                return false;
            return (__obj == (obj as IDockingPaneLayout_wrapped).__obj);
        }

        public override int GetHashCode() {
            return __obj.GetHashCode();
        }

        public static bool operator ==(IDockingPaneLayout_wrapped a, IDockingPaneLayout_wrapped b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
                return true;

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
                return false;
            return a.__obj == b.__obj;
        }

        public static bool operator !=(IDockingPaneLayout_wrapped a, IDockingPaneLayout_wrapped b) {
            return !(a == b);
        }

        public int PanesCount {
            get { return (int)(__typ.GetProperty("PanesCount").GetValue(__obj, null)); }
        }
        /// <summary>
        /// Unlike the container indexer, the indexed Pane property here yields pane wrappers, or
        /// null for a null element.
        /// </summary>
        public IPane_wrapped this[int Index] {
            get {
                object ret = (object)(__typ.GetProperty("Pane").GetValue(__obj,new object[] {Index}));
                if (ret != null)
                    return new IPane_wrapped(ret);
                else
                    return null;
            }
        }
        public int ContainersCount {
            get { return (int)(__typ.GetProperty("ContainersCount").GetValue(__obj, null)); }
        }
        /// <summary>
        /// C# cannot declare a named indexed property, so this helper gives callers
        /// layout.Container[i] syntax. It holds the layout's target and type, and each index is
        /// forwarded to the target's Container property.
        /// </summary>
        internal class IPaneContainer_wrapped_indexer {
            private object __obj;
            System.Type __typ;
            public IPaneContainer_wrapped_indexer(object __obj, System.Type __typ) {
                this.__obj = __obj;
                this.__typ = __typ;
            }

            /// <summary>
            /// Looks up Container on the layout's mapped type, not on a container type, since __typ
            /// was handed over from the layout.
            /// </summary>
            public IPaneContainer_wrapped this[int Index] {
                get {
                    object ret = (object)(__typ.GetProperty("Container").GetValue(__obj,new object[] {Index}));
                    if (ret != null)
                        return new IPaneContainer_wrapped(ret);
                    else
                        return null;
                }
            }
        }
        /// <summary>
        /// Creates a new indexer helper on every access; it keeps no state besides the two
        /// references it was given.
        /// </summary>
        public IDockingPaneLayout_wrapped.IPaneContainer_wrapped_indexer Container {
            get { return new IDockingPaneLayout_wrapped.IPaneContainer_wrapped_indexer(__obj, __typ);}
        }
        /// <summary>
        /// Same wrap-or-null pattern as the other object-valued properties; each read gives a new
        /// wrapper.
        /// </summary>
        public IPaneContainer_wrapped TopContainer {
            get {
                object ret = (object)(__typ.GetProperty("TopContainer").GetValue(__obj, null));
                if (ret != null)
                    return new IPaneContainer_wrapped(ret);
                else
                    return null;
            }
        }
        public IPaneContainer_wrapped ClientContainer {
            get {
                object ret = (object)(__typ.GetProperty("ClientContainer").GetValue(__obj, null));
                if (ret != null)
                    return new IPaneContainer_wrapped(ret);
                else
                    return null;
            }
        }
        /// <summary>
        /// Unwraps the exchange argument, keeping null as null, and resolves the parameter type
        /// through the mapping for PropExchange_wrapped.
        /// </summary>
        public void DoPropExchange(PropExchange_wrapped pPX) {
            object[] paramsArray = new object[] { (pPX == null ? null : pPX.__obj) };
            System.Reflection.MethodInfo mi = __typ.GetMethod("DoPropExchange",new System.Type[] {__TypeHolder.NewTypes[typeof(PropExchange_wrapped)]});
            mi.Invoke(__obj, paramsArray);
        }
        /// <summary>
        /// Like the container enumerator, items come back as raw target objects.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator() {
            System.Reflection.MethodInfo mi = __typ.GetMethod("GetEnumerator", new System.Type[0]);
            return (System.Collections.IEnumerator)mi.Invoke(__obj, new object[0]);
        }
    }
    /// <summary>
    /// Wraps event-argument objects that expose public fields rather than properties, so members
    /// use GetField instead of GetProperty.
    /// </summary>
    class _DDockingPaneEvents_AttachPaneEvent_wrapped {
        public object __obj;
        System.Type __typ;
        public _DDockingPaneEvents_AttachPaneEvent_wrapped(object __obj) { this.__obj = __obj; __typ = __TypeHolder.NewTypes[typeof(_DDockingPaneEvents_AttachPaneEvent_wrapped)];}

        public override bool Equals(object obj) {
            if(obj == null || GetType()!=obj.GetType())
                return false;
            return (__obj == (obj as _DDockingPaneEvents_AttachPaneEvent_wrapped).__obj);
        }

        public override int GetHashCode() {
            return __obj.GetHashCode();
        }

        public static bool operator ==(_DDockingPaneEvents_AttachPaneEvent_wrapped a, _DDockingPaneEvents_AttachPaneEvent_wrapped b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
                return true;

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
                return false;
            return a.__obj == b.__obj;
        }

        public static bool operator !=(_DDockingPaneEvents_AttachPaneEvent_wrapped a, _DDockingPaneEvents_AttachPaneEvent_wrapped b) {
            return !(a == b);
        }

        public IPane_wrapped item {
            get {
                // FieldInfo.GetValue takes no index argument; a null field value gives a null
                // result, not a wrapper.
                object ret = (object)(__typ.GetField("item").GetValue(__obj));
                if (ret != null)
                    return new IPane_wrapped(ret);
                else
                    return null;
            }
            // Unwraps the pane before storing it, and stores null when value is null.
            set { __typ.GetField("item").SetValue(__obj, (value==null?null:value.__obj)); }
        }
    }
    /// <summary>
    /// Four int fields read and written on the target event object; changes land directly in the
    /// target's fields.
    /// </summary>
    class _DDockingPaneEvents_GetClientBordersWidthEvent_wrapped {
        public object __obj;
        System.Type __typ;
        public _DDockingPaneEvents_GetClientBordersWidthEvent_wrapped(object __obj) { this.__obj = __obj; __typ = __TypeHolder.NewTypes[typeof(_DDockingPaneEvents_GetClientBordersWidthEvent_wrapped)];}

        public override bool Equals(object obj) {
            if(obj == null || GetType()!=obj.GetType())
                return false;
            return (__obj == (obj as _DDockingPaneEvents_GetClientBordersWidthEvent_wrapped).__obj);
        }

        public override int GetHashCode() {
            return __obj.GetHashCode();
        }

        public static bool operator ==(_DDockingPaneEvents_GetClientBordersWidthEvent_wrapped a, _DDockingPaneEvents_GetClientBordersWidthEvent_wrapped b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
                return true;

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
                return false;
            return a.__obj == b.__obj;
        }

        public static bool operator !=(_DDockingPaneEvents_GetClientBordersWidthEvent_wrapped a, _DDockingPaneEvents_GetClientBordersWidthEvent_wrapped b) {
            return !(a == b);
        }

        /// <summary>
        /// GetField returns null if the target has no public field named left, and the next call
        /// then throws.
        /// </summary>
        public int left {
            get { return (int)(__typ.GetField("left").GetValue(__obj)); }
            set { __typ.GetField("left").SetValue(__obj, value); }
        }
        public int top {
            get { return (int)(__typ.GetField("top").GetValue(__obj)); }
            set { __typ.GetField("top").SetValue(__obj, value); }
        }
        public int right {
            get { return (int)(__typ.GetField("right").GetValue(__obj)); }
            set { __typ.GetField("right").SetValue(__obj, value); }
        }
        public int bottom {
            get { return (int)(__typ.GetField("bottom").GetValue(__obj)); }
            set { __typ.GetField("bottom").SetValue(__obj, value); }
        }
    }
    /// <summary>
    /// Wraps an action event's arguments: an action code, the pane and container involved, and a
    /// cancel flag.
    /// </summary>
    class _DDockingPaneEvents_ActionEvent_wrapped {
        public object __obj;
        System.Type __typ;
        public _DDockingPaneEvents_ActionEvent_wrapped(object __obj) { this.__obj = __obj; __typ = __TypeHolder.NewTypes[typeof(_DDockingPaneEvents_ActionEvent_wrapped)];}

        public override bool Equals(object obj) {
            if(obj == null || GetType()!=obj.GetType())
                return false;
            return (__obj == (obj as _DDockingPaneEvents_ActionEvent_wrapped).__obj);
        }

        public override int GetHashCode() {
            return __obj.GetHashCode();
        }

        public static bool operator ==(_DDockingPaneEvents_ActionEvent_wrapped a, _DDockingPaneEvents_ActionEvent_wrapped b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
                return true;

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
                return false;
            return a.__obj == b.__obj;
        }

        public static bool operator !=(_DDockingPaneEvents_ActionEvent_wrapped a, _DDockingPaneEvents_ActionEvent_wrapped b) {
            return !(a == b);
        }

        /// <summary>
        /// The action field is unboxed to int on read and assigned as int on write, as with enum
        /// properties.
        /// </summary>
        public DockingPaneAction_wrapped action {
            get { return (DockingPaneAction_wrapped)(int)(__typ.GetField("action").GetValue(__obj)); }
            set { __typ.GetField("action").SetValue(__obj, (int)value); }
        }
        public IPane_wrapped pane {
            get {
                object ret = (object)(__typ.GetField("pane").GetValue(__obj));
                if (ret != null)
                    return new IPane_wrapped(ret);
                else
                    return null;
            }
            set { __typ.GetField("pane").SetValue(__obj, (value==null?null:value.__obj)); }
        }
        /// <summary>
        /// Reads wrap a non-null container in a new IPaneActionContainer_wrapped, and writes store
        /// the unwrapped target.
        /// </summary>
        public IPaneActionContainer_wrapped container {
            get {
                object ret = (object)(__typ.GetField("container").GetValue(__obj));
                if (ret != null)
                    return new IPaneActionContainer_wrapped(ret);
                else
                    return null;
            }
            set { __typ.GetField("container").SetValue(__obj, (value==null?null:value.__obj)); }
        }
        /// <summary>
        /// Writes directly to the target's cancel field; nothing is cached in the wrapper.
        /// </summary>
        public bool cancel {
            get { return (bool)(__typ.GetField("cancel").GetValue(__obj)); }
            set { __typ.GetField("cancel").SetValue(__obj, value); }
        }
    }
    /// <summary>
    /// Declares no members and has no constructor that takes a target.
    /// </summary>
    class PaneActionContainer_wrapped {
    }
}
