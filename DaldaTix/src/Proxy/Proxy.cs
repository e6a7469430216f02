/*
 * Exposes objects whose types are known only at run time as typed C# members, and forwards each
 * member to the wrapped instance through reflection. Each wrapper keeps the raw instance in __obj.
 * Its constructor fetches the type to reflect on from __TypeHolder.NewTypes, keyed by the
 * wrapper's own type, so that map needs an entry before any wrapper is built. Properties look
 * themselves up by name on every access. Methods build an exact parameter-type array, resolve the
 * overload with GetMethod and call Invoke. Results that have a wrapper come back wrapped anew, and
 * two wrappers are equal when they hold the same underlying reference.
 */
namespace Proxy {
    using System;
    
    
    /// <summary>
    /// Typed view over an icon object: sizes, flags and handle are read-only, and drawing, picture
    /// creation and scaling are forwarded calls.
    /// </summary>
    internal class ImageManagerIcon_wrapped {
        
        /// <summary>
        /// Public, so any holder of the wrapper can reach the raw object; equality, hashing and
        /// every forwarded call all use this field.
        /// </summary>
        public object __obj;
        
        /// <summary>
        /// Type used for every GetProperty and GetMethod lookup. It comes from the map rather than
        /// from __obj.GetType(), so members resolve against the mapped type even when __obj's
        /// actual type differs.
        /// </summary>
        private System.Type __typ;
        
        public ImageManagerIcon_wrapped(object __obj) {
            this.__obj = __obj;
            // Keyed by the wrapper class itself, so every icon wrapper shares one mapped type;
            // construction relies on that entry being present.
            __typ = __TypeHolder.NewTypes[typeof(ImageManagerIcon_wrapped)];
        }
        
        public override bool Equals(object obj) {
            // Requires an exact type match, so an instance of a class derived from this wrapper
            // never equals a plain instance here.
            if (((obj == null) 
                        || (this.GetType() != obj.GetType()))) {
                return false;
            }
            // object == on the wrapped fields is a reference test: two distinct wrappers around
            // one instance are equal, while wrappers around two separate but identical-looking
            // objects are not.
            return (__obj == ((ImageManagerIcon_wrapped)(obj)).__obj);
        }
        
        public override int GetHashCode() {
            // Hash comes from the wrapped object, so wrappers that Equals treats as equal also
            // hash alike in dictionaries and sets.
            return __obj.GetHashCode();
        }
        
        public static bool operator ==(ImageManagerIcon_wrapped a, ImageManagerIcon_wrapped b) {
            // Handles two nulls, or the same wrapper passed twice, before any field is touched.
            if (System.Object.ReferenceEquals(a, b)) {
                return true;
            }
            // The casts to object keep these null tests from calling this operator again
            // recursively.
            if (((object)(a) == null) 
                        || ((object)(b) == null)) {
                return false;
            }
            // Same reference test as Equals, but without Equals' exact-type check.
            return (a.__obj == b.__obj);
        }
        
        public static bool operator !=(ImageManagerIcon_wrapped a, ImageManagerIcon_wrapped b) {
            return !(a == b);
        }
        
        public int Id {
            get {
                // Each read fetches the property by name again and unboxes the result, so the
                // target property has to yield a boxed int.
                return ((int)(__typ.GetProperty("Id").GetValue(__obj, null)));
            }
        }
        
        public int Width {
            get {
                return ((int)(__typ.GetProperty("Width").GetValue(__obj, null)));
            }
        }
        
        public int Height {
            get {
                return ((int)(__typ.GetProperty("Height").GetValue(__obj, null)));
            }
        }
        
        public bool Scaled {
            get {
                return ((bool)(__typ.GetProperty("Scaled").GetValue(__obj, null)));
            }
        }
        
        public bool Alpha {
            get {
                return ((bool)(__typ.GetProperty("Alpha").GetValue(__obj, null)));
            }
        }
        
        public int Handle {
            get {
                return ((int)(__typ.GetProperty("Handle").GetValue(__obj, null)));
            }
        }
        
        public void Draw(int hDC, int x, int y, int cx, int cy, XTPImageState_wrapped state) {
            // The exact parameter types pick a single overload; if none matches, GetMethod returns
            // null and the Invoke call below fails.
            System.Type[] __params = new System.Type[6];
            __params[0] = typeof(int);
            __params[1] = typeof(int);
            __params[2] = typeof(int);
            __params[3] = typeof(int);
            __params[4] = typeof(int);
            // The sixth parameter's type is the one mapped for XTPImageState_wrapped, while the
            // argument passed for it is the int value of state.
            __params[5] = __TypeHolder.NewTypes[typeof(XTPImageState_wrapped)];
            object[] __args = new object[6];
            __args[0] = hDC;
            __args[1] = x;
            __args[2] = y;
            __args[3] = cx;
            __args[4] = cy;
            __args[5] = ((int)(state));
            System.Reflection.MethodInfo __method = __typ.GetMethod("Draw", __params);
            // Any return value of the target Draw is discarded.
            __method.Invoke(__obj, __args);
        }
        
        /// <summary>
        /// The result is returned as a raw object without any wrapping, unlike Scale.
        /// </summary>
        public object CreatePicture(XTPImageState_wrapped state) {
            System.Type[] __params = new System.Type[1];
            __params[0] = __TypeHolder.NewTypes[typeof(XTPImageState_wrapped)];
            object[] __args = new object[1];
            __args[0] = ((int)(state));
            System.Reflection.MethodInfo __method = __typ.GetMethod("CreatePicture", __params);
            object __ret = __method.Invoke(__obj, __args);
            return ((object)(__ret));
        }

        /// <summary>
        /// Width is forwarded as the only argument; any height handling is left to the target
        /// method.
        /// </summary>
        public ImageManagerIcon_wrapped Scale(int Width) {
            System.Type[] __params = new System.Type[1];
            __params[0] = typeof(int);
            object[] __args = new object[1];
            __args[0] = Width;
            System.Reflection.MethodInfo __method = __typ.GetMethod("Scale", __params);
            object __ret = __method.Invoke(__obj, __args);
            // A null result stays null instead of becoming a wrapper around null. Otherwise the
            // new wrapper reflects on the same mapped type as this icon.
            if (__ret != null) {
                return new ImageManagerIcon_wrapped(__ret);
            }
            return null;
        }
    }

    /// <summary>
    /// Typed view over a property-exchange object. It reads and writes named values, switches
    /// storage backends, and splits into sections that are themselves returned as wrappers.
    /// </summary>
    internal class PropExchange_wrapped {
        
        public object __obj;
        
        private System.Type __typ;
        
        /// <summary>
        /// Same construction pattern as the icon wrapper, keyed by this class in the type map.
        /// </summary>
        public PropExchange_wrapped(object __obj) {
            this.__obj = __obj;
            __typ = __TypeHolder.NewTypes[typeof(PropExchange_wrapped)];
        }
        
        public override bool Equals(object obj) {
            if (((obj == null) 
                        || (this.GetType() != obj.GetType()))) {
                return false;
            }
            return (__obj == ((PropExchange_wrapped)(obj)).__obj);
        }
        
        public override int GetHashCode() {
            return __obj.GetHashCode();
        }
        
        public static bool operator ==(PropExchange_wrapped a, PropExchange_wrapped b) {
            if (System.Object.ReferenceEquals(a, b)) {
                return true;
            }
            if (((object)(a) == null) 
                        || ((object)(b) == null)) {
                return false;
            }
            return (a.__obj == b.__obj);
        }
        
        public static bool operator !=(PropExchange_wrapped a, PropExchange_wrapped b) {
            return !(a == b);
        }
        
        /// <summary>
        /// Value passes through untyped in both directions; no conversion or wrapping is applied.
        /// </summary>
        public object Value {
            get {
                return (__typ.GetProperty("Value").GetValue(__obj, null));
            }
            set {
                __typ.GetProperty("Value").SetValue(__obj, value, null);
            }
        }
        
        /// <summary>
        /// Encoding is a plain string round-tripped through reflection with no validation here.
        /// </summary>
        public string Encoding {
            get {
                return ((string)(__typ.GetProperty("Encoding").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("Encoding").SetValue(__obj, value, null);
            }
        }
        
        /// <summary>
        /// Read-only, like Valid below: only getters are forwarded.
        /// </summary>
        public bool Loading {
            get {
                return ((bool)(__typ.GetProperty("Loading").GetValue(__obj, null)));
            }
        }
        
        public bool Valid {
            get {
                return ((bool)(__typ.GetProperty("Valid").GetValue(__obj, null)));
            }
        }
        
        /// <summary>
        /// Each Create method sends Loading and a string and unboxes the target's bool reply. The
        /// three share the (bool, string) signature and differ only in the method name looked up.
        /// </summary>
        public bool CreateAsXML(bool Loading, string Section) {
            System.Type[] __params = new System.Type[2];
            __params[0] = typeof(bool);
            __params[1] = typeof(string);
            object[] __args = new object[2];
            __args[0] = Loading;
            __args[1] = Section;
            System.Reflection.MethodInfo __method = __typ.GetMethod("CreateAsXML", __params);
            object __ret = __method.Invoke(__obj, __args);
            return ((bool)(__ret));
        }
        
        public bool CreateAsRegistry(bool Loading, string Section) {
            System.Type[] __params = new System.Type[2];
            __params[0] = typeof(bool);
            __params[1] = typeof(string);
            object[] __args = new object[2];
            __args[0] = Loading;
            __args[1] = Section;
            System.Reflection.MethodInfo __method = __typ.GetMethod("CreateAsRegistry", __params);
            object __ret = __method.Invoke(__obj, __args);
            return ((bool)(__ret));
        }
        
        /// <summary>
        /// Same shape as the other Create methods, but the string argument is a file path rather
        /// than a section name.
        /// </summary>
        public bool CreateAsBinaryFile(bool Loading, string Path) {
            System.Type[] __params = new System.Type[2];
            __params[0] = typeof(bool);
            __params[1] = typeof(string);
            object[] __args = new object[2];
            __args[0] = Loading;
            __args[1] = Path;
            System.Reflection.MethodInfo __method = __typ.GetMethod("CreateAsBinaryFile", __params);
            object __ret = __method.Invoke(__obj, __args);
            return ((bool)(__ret));
        }
        
        /// <summary>
        /// The path is forwarded unchanged, and the boolean reply is unboxed from the invoked
        /// method.
        /// </summary>
        public bool LoadFromFile(string Path) {
            System.Type[] __params = new System.Type[1];
            __params[0] = typeof(string);
            object[] __args = new object[1];
            __args[0] = Path;
            System.Reflection.MethodInfo __method = __typ.GetMethod("LoadFromFile", __params);
            object __ret = __method.Invoke(__obj, __args);
            return ((bool)(__ret));
        }
        
        /// <summary>
        /// Fire-and-forget: nothing is returned, so only an exception thrown through Invoke reports
        /// a failure.
        /// </summary>
        public void SaveToFile(string Path) {
            System.Type[] __params = new System.Type[1];
            __params[0] = typeof(string);
            object[] __args = new object[1];
            __args[0] = Path;
            System.Reflection.MethodInfo __method = __typ.GetMethod("SaveToFile", __params);
            __method.Invoke(__obj, __args);
        }
        
        /// <summary>
        /// The section name is forwarded; the result is wrapped like the parent, so section
        /// wrappers support the same exchanges.
        /// </summary>
        public PropExchange_wrapped GetSection(string Section) {
            System.Type[] __params = new System.Type[1];
            __params[0] = typeof(string);
            object[] __args = new object[1];
            __args[0] = Section;
            System.Reflection.MethodInfo __method = __typ.GetMethod("GetSection", __params);
            object __ret = __method.Invoke(__obj, __args);
            // A null section comes back as null, so callers test the result before using it.
            if (__ret != null) {
                return new PropExchange_wrapped(__ret);
            }
            return null;
        }
        
        /// <summary>
        /// Bidirectional exchange: the caller's Value goes in as the by-ref argument, and whatever
        /// the target leaves there comes back out.
        /// </summary>
        public void ExchangeString(string PropName, ref string Value, string DefaultValue) {
            System.Type[] __params = new System.Type[3];
            __params[0] = typeof(string);
            // MakeByRefType makes GetMethod match the overload whose second parameter is ref
            // string; a plain string type would not find it.
            __params[1] = typeof(string).MakeByRefType();
            __params[2] = typeof(string);
            object[] __args = new object[3];
            __args[0] = PropName;
            __args[1] = Value;
            __args[2] = DefaultValue;
            System.Reflection.MethodInfo __method = __typ.GetMethod("ExchangeString", __params);
            __method.Invoke(__obj, __args);
            // Reflection writes a by-ref parameter's final value back into the argument array, so
            // it is read from there after Invoke. The as cast turns a non-string result into null.
            Value = __args[1] as string;
        }
        
        public void ExchangeInt(string PropName, ref int Value, int DefaultValue) {
            System.Type[] __params = new System.Type[3];
            __params[0] = typeof(string);
            // By-ref int type, matching a target overload declared with ref int.
            __params[1] = typeof(int).MakeByRefType();
            __params[2] = typeof(int);
            object[] __args = new object[3];
            __args[0] = PropName;
            __args[1] = Value;
            __args[2] = DefaultValue;
            System.Reflection.MethodInfo __method = __typ.GetMethod("ExchangeInt", __params);
            __method.Invoke(__obj, __args);
            // Value is overwritten only when the slot holds a boxed int. For example, with Value 5
            // and the target leaving 7, the caller sees 7; if the slot held anything else, the
            // caller keeps 5.
            if (__args[1] is int) {
                Value = (int)__args[1];
            }
        }
        
        public void EmptySection() {
            // An empty type array matches only a parameterless overload.
            System.Type[] __params = new System.Type[0];
            object[] __args = new object[0];
            System.Reflection.MethodInfo __method = __typ.GetMethod("EmptySection", __params);
            __method.Invoke(__obj, __args);
        }
    }

    /// <summary>
    /// Holds no wrapped object and no mapped type; the only member is a constructor that does
    /// nothing.
    /// </summary>
    internal class DockingPaneOptions_wrapped {
        
        public DockingPaneOptions_wrapped() {
        }
    }

    /// <summary>
    /// Typed view over a docking-pane options object. All of its properties are readable and
    /// writable, and each forwards by name through the mapped type.
    /// </summary>
    internal class IDockingPaneOptions_wrapped {
        
        public object __obj;
        
        private System.Type __typ;
        
        /// <summary>
        /// Same construction pattern, keyed by this class in the type map.
        /// </summary>
        public IDockingPaneOptions_wrapped(object __obj) {
            this.__obj = __obj;
            __typ = __TypeHolder.NewTypes[typeof(IDockingPaneOptions_wrapped)];
        }
        
        public override bool Equals(object obj) {
            if (((obj == null) 
                        || (this.GetType() != obj.GetType()))) {
                return false;
            }
            return (__obj == ((IDockingPaneOptions_wrapped)(obj)).__obj);
        }
        
        public override int GetHashCode() {
            return __obj.GetHashCode();
        }
        
        public static bool operator ==(IDockingPaneOptions_wrapped a, IDockingPaneOptions_wrapped b) {
            if (System.Object.ReferenceEquals(a, b)) {
                return true;
            }
            if (((object)(a) == null) 
                        || ((object)(b) == null)) {
                return false;
            }
            return (a.__obj == b.__obj);
        }
        
        public static bool operator !=(IDockingPaneOptions_wrapped a, IDockingPaneOptions_wrapped b) {
            return !(a == b);
        }
        
        public bool LunaColors {
            get {
                return ((bool)(__typ.GetProperty("LunaColors").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("LunaColors").SetValue(__obj, value, null);
            }
        }
        
        /// <summary>
        /// Unboxed as double, so the target property has to yield a boxed double and not, for
        /// example, an int.
        /// </summary>
        public double AnimationDelay {
            get {
                return ((double)(__typ.GetProperty("AnimationDelay").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("AnimationDelay").SetValue(__obj, value, null);
            }
        }
        
        public bool HideClient {
            get {
                return ((bool)(__typ.GetProperty("HideClient").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("HideClient").SetValue(__obj, value, null);
            }
        }
        
        public bool UseSplitterTracker {
            get {
                return ((bool)(__typ.GetProperty("UseSplitterTracker").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("UseSplitterTracker").SetValue(__obj, value, null);
            }
        }
        
        public bool LockSplitters {
            get {
                return ((bool)(__typ.GetProperty("LockSplitters").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("LockSplitters").SetValue(__obj, value, null);
            }
        }
        
        public bool ThemedFloatingFrames {
            get {
                return ((bool)(__typ.GetProperty("ThemedFloatingFrames").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("ThemedFloatingFrames").SetValue(__obj, value, null);
            }
        }
        
        /// <summary>
        /// A null caption is passed through to the target as is; nothing here substitutes a
        /// default.
        /// </summary>
        public string FloatingFrameCaption {
            get {
                return ((string)(__typ.GetProperty("FloatingFrameCaption").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("FloatingFrameCaption").SetValue(__obj, value, null);
            }
        }
        
        public bool AlphaDockingContext {
            get {
                return ((bool)(__typ.GetProperty("AlphaDockingContext").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("AlphaDockingContext").SetValue(__obj, value, null);
            }
        }
        
        public bool ShowDockingContextStickers {
            get {
                return ((bool)(__typ.GetProperty("ShowDockingContextStickers").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("ShowDockingContextStickers").SetValue(__obj, value, null);
            }
        }
        
        public PaneOptions_wrapped DefaultPaneOptions {
            get {
                // Read as a boxed int and then converted to the wrapper type. The setter sends the
                // int form, so the target property always receives a number, never the wrapper
                // type itself.
                return (PaneOptions_wrapped)(int)(__typ.GetProperty("DefaultPaneOptions").GetValue(__obj, null));
            }
            set {
                __typ.GetProperty("DefaultPaneOptions").SetValue(__obj, (int)value, null);
            }
        }
        
        public bool CloseGroupOnButtonClick {
            get {
                return ((bool)(__typ.GetProperty("CloseGroupOnButtonClick").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("CloseGroupOnButtonClick").SetValue(__obj, value, null);
            }
        }
        
        public bool HideGroupOnButtonClick {
            get {
                return ((bool)(__typ.GetProperty("HideGroupOnButtonClick").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("HideGroupOnButtonClick").SetValue(__obj, value, null);
            }
        }
        
        public bool SyncActiveFloatingFrames {
            get {
                return ((bool)(__typ.GetProperty("SyncActiveFloatingFrames").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("SyncActiveFloatingFrames").SetValue(__obj, value, null);
            }
        }
        
        public bool ShowCaptionMaximizeButton {
            get {
                return ((bool)(__typ.GetProperty("ShowCaptionMaximizeButton").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("ShowCaptionMaximizeButton").SetValue(__obj, value, null);
            }
        }
        
        /// <summary>
        /// Uses the same int round trip as DefaultPaneOptions, in both directions.
        /// </summary>
        public DockingContextStickerStyle_wrapped StickerStyle {
            get {
                return (DockingContextStickerStyle_wrapped)(int)(__typ.GetProperty("StickerStyle").GetValue(__obj, null));
            }
            set {
                __typ.GetProperty("StickerStyle").SetValue(__obj, (int)value, null);
            }
        }
        
        /// <summary>
        /// Same int round trip; the direction value is whatever integer the target stores.
        /// </summary>
        public DockingPaneCaptionDirection_wrapped CaptionDirection {
            get {
                return (DockingPaneCaptionDirection_wrapped)(int)(__typ.GetProperty("CaptionDirection").GetValue(__obj, null));
            }
            set {
                __typ.GetProperty("CaptionDirection").SetValue(__obj, (int)value, null);
            }
        }
        
        /// <summary>
        /// The timing and margin integers below are forwarded unchanged; no range is checked on
        /// this side.
        /// </summary>
        public int AutoHideAnimationInterval {
            get {
                return ((int)(__typ.GetProperty("AutoHideAnimationInterval").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("AutoHideAnimationInterval").SetValue(__obj, value, null);
            }
        }
        
        public int AutoHideAnimationDuration {
            get {
                return ((int)(__typ.GetProperty("AutoHideAnimationDuration").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("AutoHideAnimationDuration").SetValue(__obj, value, null);
            }
        }
        
        public int AutoHideMouseHoverDelay {
            get {
                return ((int)(__typ.GetProperty("AutoHideMouseHoverDelay").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("AutoHideMouseHoverDelay").SetValue(__obj, value, null);
            }
        }
        
        public int AutoHideInactiveCollapseDelay {
            get {
                return ((int)(__typ.GetProperty("AutoHideInactiveCollapseDelay").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("AutoHideInactiveCollapseDelay").SetValue(__obj, value, null);
            }
        }
        
        public bool ShowFloatingFramePinButton {
            get {
                return ((bool)(__typ.GetProperty("ShowFloatingFramePinButton").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("ShowFloatingFramePinButton").SetValue(__obj, value, null);
            }
        }
        
        public bool ShowContentsWhileDragging {
            get {
                return ((bool)(__typ.GetProperty("ShowContentsWhileDragging").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("ShowContentsWhileDragging").SetValue(__obj, value, null);
            }
        }
        
        public bool ShowSizeCursorWhileDragging {
            get {
                return ((bool)(__typ.GetProperty("ShowSizeCursorWhileDragging").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("ShowSizeCursorWhileDragging").SetValue(__obj, value, null);
            }
        }
        
        public int ClientMargin {
            get {
                return ((int)(__typ.GetProperty("ClientMargin").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("ClientMargin").SetValue(__obj, value, null);
            }
        }
        
        public bool StickyFloatingFrames {
            get {
                return ((bool)(__typ.GetProperty("StickyFloatingFrames").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("StickyFloatingFrames").SetValue(__obj, value, null);
            }
        }
        
        /// <summary>
        /// Opacity is forwarded as a plain int, so any clamping to a valid range is left to the
        /// target.
        /// </summary>
        public int FloatingFramesOpacity {
            get {
                return ((int)(__typ.GetProperty("FloatingFramesOpacity").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("FloatingFramesOpacity").SetValue(__obj, value, null);
            }
        }
        
        public bool SideDocking {
            get {
                return ((bool)(__typ.GetProperty("SideDocking").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("SideDocking").SetValue(__obj, value, null);
            }
        }
        
        public bool ShowPanelScrollButtons {
            get {
                return ((bool)(__typ.GetProperty("ShowPanelScrollButtons").GetValue(__obj, null)));
            }
            set {
                __typ.GetProperty("ShowPanelScrollButtons").SetValue(__obj, value, null);
            }
        }
        
        /// <summary>
        /// Arguments go in the order Left, Top, Right, Bottom; the type array and the argument
        /// array have to match the target signature position by position.
        /// </summary>
        public bool SetSideDockingMargin(int Left, int Top, int Right, int Bottom) {
            System.Type[] __params = new System.Type[4];
            __params[0] = typeof(int);
            __params[1] = typeof(int);
            __params[2] = typeof(int);
            __params[3] = typeof(int);
            object[] __args = new object[4];
            __args[0] = Left;
            __args[1] = Top;
            __args[2] = Right;
            __args[3] = Bottom;
            System.Reflection.MethodInfo __method = __typ.GetMethod("SetSideDockingMargin", __params);
            object __ret = __method.Invoke(__obj, __args);
            // The bool reply is unboxed and returned, so the caller learns whether the target
            // accepted the margins.
            return ((bool)(__ret));
        }
    }

    /// <summary>
    /// Like DockingPaneOptions_wrapped, it has no state and only an empty constructor.
    /// </summary>
    internal class TabPaintManager_wrapped {
        
        public TabPaintManager_wrapped() {
        }
    }
}
