/*
 * Exposes ribbon objects whose types are known only at run time through typed wrapper classes that
 * reach every member by reflection. Each wrapper keeps the target in __obj and a Type in __typ. On
 * every access it looks up the named property or method and invokes it against __obj. Results that
 * are themselves ribbon objects come back wrapped in the matching class, so callers can walk from
 * the ribbon to tabs, groups and tooltips without referencing the real types. Wrapped arguments
 * are unwrapped to __obj before the call, and wrapper identity follows the wrapped object's
 * reference.
 */
namespace RalveVio.Win64 {
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Xml.Serialization;

	using RalveVio;
	using System.Windows.Controls.Primitives;
	


	/// <summary>
	/// Entry point of the wrapper graph: from here callers reach tab collections and contextual tab
	/// groups.
	/// </summary>
	internal class IRibbon_wrapped {
		
		/// <summary>
		/// Public because other wrappers read it to unwrap arguments before passing them to the
		/// target.
		/// </summary>
		public object __obj;
		System.Type __typ;
		
		public IRibbon_wrapped(object __obj) { 
			this.__obj = __obj;
			// The type comes from the __TypeHolder.NewTypes lookup keyed by this wrapper class,
			// not from __obj.GetType(), so __obj must be an instance of that looked-up type for
			// the reflected members to apply.
			this.__typ = __TypeHolder.NewTypes[typeof(IRibbon_wrapped)];
		}

		public override bool Equals(object obj) {
			// Requiring the exact same wrapper class means two different wrapper classes around
			// one object are never Equal.
			if ((obj == null) || (this.GetType() != obj.GetType()))
				return false;
			// Both operands are typed object here, so this is reference equality on the wrapped
			// targets, not a call to their Equals.
			return (this.__obj == ((IRibbon_wrapped) obj).__obj);
		}
		
		public override int GetHashCode() {
			// Delegates to the target so that wrappers which are Equal, because they share one
			// __obj, also hash alike.
			return this.__obj.GetHashCode();
		}
		
		/// <summary>
		/// Two null wrappers compare equal through ReferenceEquals; exactly one null gives false;
		/// otherwise the result is reference equality of __obj. For example, two reads of Tabs
		/// yield distinct wrappers that still compare equal when the target returns the same
		/// collection.
		/// </summary>
		public static bool operator==(IRibbon_wrapped a, IRibbon_wrapped b) {
			if (Object.ReferenceEquals(a, b))
				return true;
			if ((((object)a) == null) || (((object)b) == null))
				return false;
			return a.__obj == b.__obj;
		}
		
		public static bool operator!=(IRibbon_wrapped a, IRibbon_wrapped b) {
			return !(a==b);
		}
        
		public IRibbonTabCollection_wrapped Tabs {
			get {
				// The PropertyInfo is looked up by name on every read and is not cached.
				object __ret = __typ.GetProperty("Tabs").GetValue(this.__obj, null);
				// A null result stays null instead of becoming a wrapper around null.
				if (__ret != null) return new IRibbonTabCollection_wrapped(__ret); else return null;
			}
		}
        
		public IRibbonContextualTabGroupCollection_wrapped ContextualTabGroups {
			get {
				object __ret = __typ.GetProperty("ContextualTabGroups").GetValue(this.__obj, null);
				if (__ret != null) return new IRibbonContextualTabGroupCollection_wrapped(__ret); else return null;
			}
		}
	}
	
	/// <summary>
	/// Wraps a tab collection, forwarding indexers, list members and factory-style calls to the
	/// target by reflection.
	/// </summary>
	internal class IRibbonTabCollection_wrapped {
		
		public object __obj;
		System.Type __typ;
		
		public IRibbonTabCollection_wrapped(object __obj) { 
			this.__obj = __obj;
			// Unlike most wrappers here, the type comes from the object itself, so any collection
			// object exposing members with these names and signatures can be wrapped.
			this.__typ = __obj.GetType();
		}

		public override bool Equals(object obj) {
			if ((obj == null) || (this.GetType() != obj.GetType()))
				return false;
			return (this.__obj == ((IRibbonTabCollection_wrapped) obj).__obj);
		}
		
		public override int GetHashCode() {
			return this.__obj.GetHashCode();
		}
		
		public static bool operator==(IRibbonTabCollection_wrapped a, IRibbonTabCollection_wrapped b) {
			if (Object.ReferenceEquals(a, b))
				return true;
			if ((((object)a) == null) || (((object)b) == null))
				return false;
			return a.__obj == b.__obj;
		}
		
		public static bool operator!=(IRibbonTabCollection_wrapped a, IRibbonTabCollection_wrapped b) {
			return !(a==b);
		}
        
		public IRibbonTab_wrapped this[string name] {
			get {
				// Passing the string parameter type selects the name-keyed Item indexer when the
				// target also has an int-keyed one.
				object __ret = __typ.GetProperty("Item", new Type[] {typeof(string)}).GetValue(this.__obj, new object[] {name});
				if (__ret != null) return new IRibbonTab_wrapped(__ret); else return null;
			}
		}
        
		public IRibbonTab_wrapped this[int index] {
			get {
				object __ret = __typ.GetProperty("Item", new Type[] {typeof(int)}).GetValue(this.__obj, new object[] {index});
				if (__ret != null) return new IRibbonTab_wrapped(__ret); else return null;
			}
			set {
				// The wrapped tab is unwrapped to its target before assignment; a null value is
				// passed through as null.
				__typ.GetProperty("Item", new Type[] {typeof(int)}).SetValue(this.__obj, (value==null?null:value.__obj), new object[] {index});
			}
		}
        
		public int Count {
			get {
				// The boxed result is unboxed to int, so a null or differently typed value throws
				// instead of returning a default.
				int __ret = (int) __typ.GetProperty("Count").GetValue(this.__obj, null);
				return __ret;
			}
		}
        
		public bool IsReadOnly {
			get {
				bool __ret = (bool) __typ.GetProperty("IsReadOnly").GetValue(this.__obj, null);
				return __ret;
			}
		}
        
		public bool Remove(RalveVio.Win64.IRibbonTab_wrapped ribbonTab) {
			// The parameter type comes from NewTypes, the target's own tab type, so GetMethod
			// finds the overload whose signature matches the target rather than one taking the
			// wrapper.
			object __result = __typ.GetMethod("Remove", new Type[] {__TypeHolder.NewTypes[typeof(RalveVio.Win64.IRibbonTab_wrapped)]}).Invoke(__obj, new object[] {(ribbonTab==null?null:((IRibbonTab_wrapped)ribbonTab).__obj)});
			bool __retVal = (bool) __result;
			return __retVal;
		}
        
		public object InitializeLifetimeService() {
			// Forwarded like any other method: an empty Type array selects the parameterless
			// overload on the target.
			object __result = __typ.GetMethod("InitializeLifetimeService", new Type[] {}).Invoke(__obj, new object[] {});
			object __retVal = (object) __result;
			return __retVal;
		}

		public IRibbonTab_wrapped Create(string name, string caption) {
			// Create, Add and the three-argument Insert all forward (name, caption) and wrap the
			// returned tab; what each does to the collection is decided by the target.
			object __result = __typ.GetMethod("Create", new Type[] {typeof(string), typeof(string)}).Invoke(__obj, new object[] {name, caption});
			if (__result != null) return new IRibbonTab_wrapped(__result); else return null;
		}

		public IRibbonTab_wrapped Add(string name, string caption) {
			object __result = __typ.GetMethod("Add", new Type[] {typeof(string), typeof(string)}).Invoke(__obj, new object[] {name, caption});
			if (__result != null) return new IRibbonTab_wrapped(__result); else return null;
		}

		public IRibbonTab_wrapped Insert(int index, string name, string caption) {
			object __result = __typ.GetMethod("Insert", new Type[] {typeof(int), typeof(string), typeof(string)}).Invoke(__obj, new object[] {index, name, caption});
			if (__result != null) return new IRibbonTab_wrapped(__result); else return null;
		}

		public int IndexOf(RalveVio.Win64.IRibbonTab_wrapped item) {
			// The index comes back boxed from the target and is unboxed as int.
			object __result = __typ.GetMethod("IndexOf", new Type[] {__TypeHolder.NewTypes[typeof(RalveVio.Win64.IRibbonTab_wrapped)]}).Invoke(__obj, new object[] {(item==null?null:((IRibbonTab_wrapped)item).__obj)});
			int __retVal = (int) __result;
			return __retVal;
		}

		public void Insert(int index, RalveVio.Win64.IRibbonTab_wrapped item) {
			// The invocation result is discarded, since this overload returns nothing.
			object __result = __typ.GetMethod("Insert", new Type[] {typeof(int), __TypeHolder.NewTypes[typeof(RalveVio.Win64.IRibbonTab_wrapped)]}).Invoke(__obj, new object[] {index, (item==null?null:((IRibbonTab_wrapped)item).__obj)});
		}

		public void RemoveAt(int index) {
			// Index range checking is left to the target; an exception thrown there reaches the
			// caller wrapped in a TargetInvocationException.
			object __result = __typ.GetMethod("RemoveAt", new Type[] {typeof(int)}).Invoke(__obj, new object[] {index});
		}

		public void Add(RalveVio.Win64.IRibbonTab_wrapped item) {
			object __result = __typ.GetMethod("Add", new Type[] {__TypeHolder.NewTypes[typeof(RalveVio.Win64.IRibbonTab_wrapped)]}).Invoke(__obj, new object[] {(item==null?null:((IRibbonTab_wrapped)item).__obj)});
		}

		public void Clear() {
			object __result = __typ.GetMethod("Clear", new Type[] {}).Invoke(__obj, new object[] {});
		}

		public bool Contains(RalveVio.Win64.IRibbonTab_wrapped item) {
			// A null item is passed on as null, so the target decides what containing null means.
			object __result = __typ.GetMethod("Contains", new Type[] {__TypeHolder.NewTypes[typeof(RalveVio.Win64.IRibbonTab_wrapped)]}).Invoke(__obj, new object[] {(item==null?null:((IRibbonTab_wrapped)item).__obj)});
			bool __retVal = (bool) __result;
			return __retVal;
		}
	}
	
	/// <summary>
	/// Wraps a single tab: its selection and tracking flags and its group collection.
	/// </summary>
	internal class IRibbonTab_wrapped {
		
		public object __obj;
		System.Type __typ;
		
		public IRibbonTab_wrapped(object __obj) { 
			this.__obj = __obj;
			this.__typ = __TypeHolder.NewTypes[typeof(IRibbonTab_wrapped)];
		}

		public override bool Equals(object obj) {
			if ((obj == null) || (this.GetType() != obj.GetType()))
				return false;
			return (this.__obj == ((IRibbonTab_wrapped) obj).__obj);
		}
		
		public override int GetHashCode() {
			return this.__obj.GetHashCode();
		}
		
		public static bool operator==(IRibbonTab_wrapped a, IRibbonTab_wrapped b) {
			if (Object.ReferenceEquals(a, b))
				return true;
			if ((((object)a) == null) || (((object)b) == null))
				return false;
			return a.__obj == b.__obj;
		}
		
		public static bool operator!=(IRibbonTab_wrapped a, IRibbonTab_wrapped b) {
			return !(a==b);
		}
        
		public bool IsSelected {
			get {
				bool __ret = (bool) __typ.GetProperty("IsSelected").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				// The value is boxed and written straight through; the wrapper keeps no copy of
				// it.
				__typ.GetProperty("IsSelected").SetValue(this.__obj, value, null);
			}
		}
        
		public bool IsTracked {
			get {
				bool __ret = (bool) __typ.GetProperty("IsTracked").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				__typ.GetProperty("IsTracked").SetValue(this.__obj, value, null);
			}
		}
        
		/// <summary>
		/// Each read builds a fresh group collection wrapper; compare wrappers with == or Equals
		/// rather than by reference.
		/// </summary>
		public IRibbonControlGroupCollection_wrapped Groups {
			get {
				object __ret = __typ.GetProperty("Groups").GetValue(this.__obj, null);
				if (__ret != null) return new IRibbonControlGroupCollection_wrapped(__ret); else return null;
			}
		}
	}
	
	/// <summary>
	/// Wraps a tab's group collection with a name indexer and three group-producing calls.
	/// </summary>
	internal class IRibbonControlGroupCollection_wrapped {
		
		public object __obj;
		System.Type __typ;
		
		public IRibbonControlGroupCollection_wrapped(object __obj) { 
			this.__obj = __obj;
			this.__typ = __TypeHolder.NewTypes[typeof(IRibbonControlGroupCollection_wrapped)];
		}

		public override bool Equals(object obj) {
			if ((obj == null) || (this.GetType() != obj.GetType()))
				return false;
			return (this.__obj == ((IRibbonControlGroupCollection_wrapped) obj).__obj);
		}
		
		public override int GetHashCode() {
			return this.__obj.GetHashCode();
		}
		
		public static bool operator==(IRibbonControlGroupCollection_wrapped a, IRibbonControlGroupCollection_wrapped b) {
			if (Object.ReferenceEquals(a, b))
				return true;
			if ((((object)a) == null) || (((object)b) == null))
				return false;
			return a.__obj == b.__obj;
		}
		
		public static bool operator!=(IRibbonControlGroupCollection_wrapped a, IRibbonControlGroupCollection_wrapped b) {
			return !(a==b);
		}
        
		public IRibbonControlGroup_wrapped this[string name] {
			get {
				// No parameter types are given, so GetProperty throws an AmbiguousMatchException
				// if the target type declares more than one Item property.
				object __ret = __typ.GetProperty("Item").GetValue(this.__obj, new object[] {name});
				if (__ret != null) return new IRibbonControlGroup_wrapped(__ret); else return null;
			}
		}

		public IRibbonControlGroup_wrapped Create(string name, string caption) {
			object __result = __typ.GetMethod("Create", new Type[] {typeof(string), typeof(string)}).Invoke(__obj, new object[] {name, caption});
			if (__result != null) return new IRibbonControlGroup_wrapped(__result); else return null;
		}

		public IRibbonControlGroup_wrapped Add(string name, string caption) {
			object __result = __typ.GetMethod("Add", new Type[] {typeof(string), typeof(string)}).Invoke(__obj, new object[] {name, caption});
			if (__result != null) return new IRibbonControlGroup_wrapped(__result); else return null;
		}

		public IRibbonControlGroup_wrapped Insert(int index, string name, string caption) {
			object __result = __typ.GetMethod("Insert", new Type[] {typeof(int), typeof(string), typeof(string)}).Invoke(__obj, new object[] {index, name, caption});
			if (__result != null) return new IRibbonControlGroup_wrapped(__result); else return null;
		}
	}
	
	/// <summary>
	/// Wraps one control group, forwarding its display, launcher and tooltip settings and its
	/// control collection.
	/// </summary>
	internal class IRibbonControlGroup_wrapped {
		
		public object __obj;
		System.Type __typ;
		
		public IRibbonControlGroup_wrapped(object __obj) { 
			this.__obj = __obj;
			// As with the tab collection, the type is taken from the wrapped object, not from
			// NewTypes.
			this.__typ = __obj.GetType();
		}

		public override bool Equals(object obj) {
			if ((obj == null) || (this.GetType() != obj.GetType()))
				return false;
			return (this.__obj == ((IRibbonControlGroup_wrapped) obj).__obj);
		}
		
		public override int GetHashCode() {
			return this.__obj.GetHashCode();
		}
		
		public static bool operator==(IRibbonControlGroup_wrapped a, IRibbonControlGroup_wrapped b) {
			if (Object.ReferenceEquals(a, b))
				return true;
			if ((((object)a) == null) || (((object)b) == null))
				return false;
			return a.__obj == b.__obj;
		}
		
		public static bool operator!=(IRibbonControlGroup_wrapped a, IRibbonControlGroup_wrapped b) {
			return !(a==b);
		}
        
		/// <summary>
		/// Read-only here: there is no setter, so the name can only be read through the wrapper.
		/// </summary>
		public string Name {
			get {
				string __ret = (string) __typ.GetProperty("Name").GetValue(this.__obj, null);
				return __ret;
			}
		}
        
		public bool Enabled {
			get {
				bool __ret = (bool) __typ.GetProperty("Enabled").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				__typ.GetProperty("Enabled").SetValue(this.__obj, value, null);
			}
		}
        
		public string Caption {
			get {
				string __ret = (string) __typ.GetProperty("Caption").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				__typ.GetProperty("Caption").SetValue(this.__obj, value, null);
			}
		}
        
		public string KeyTip {
			get {
				string __ret = (string) __typ.GetProperty("KeyTip").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				__typ.GetProperty("KeyTip").SetValue(this.__obj, value, null);
			}
		}
        
		public IRibbonToolTip_wrapped ToolTip {
			get {
				object __ret = __typ.GetProperty("ToolTip").GetValue(this.__obj, null);
				if (__ret != null) return new IRibbonToolTip_wrapped(__ret); else return null;
			}
			set {
				// The tooltip wrapper is unwrapped to its target before assignment.
				__typ.GetProperty("ToolTip").SetValue(this.__obj, (value==null?null:value.__obj), null);
			}
		}
        
		public bool Visible {
			get {
				bool __ret = (bool) __typ.GetProperty("Visible").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				__typ.GetProperty("Visible").SetValue(this.__obj, value, null);
			}
		}
        
		public bool IsLauncherVisible {
			get {
				bool __ret = (bool) __typ.GetProperty("IsLauncherVisible").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				__typ.GetProperty("IsLauncherVisible").SetValue(this.__obj, value, null);
			}
		}
        
		/// <summary>
		/// Write-only: with no getter, the value set cannot be read back through this wrapper.
		/// </summary>
		public System.Uri CollapsedImage {
			set {
				__typ.GetProperty("CollapsedImage").SetValue(this.__obj, value, null);
			}
		}
        
		public RalveVio.Win64.ICommandContract_wrapped LauncherCommand {
			get {
				object __ret = __typ.GetProperty("LauncherCommand").GetValue(this.__obj, null);
				// Each read returns a new command wrapper around whatever object the target holds.
				if (__ret != null) return new ICommandContract_wrapped(__ret); else return null;
			}
			set {
				// Accepts any command wrapper, including one obtained from another group's getter,
				// and stores its underlying object on this target.
				__typ.GetProperty("LauncherCommand").SetValue(this.__obj, (value==null?null:value.__obj), null);
			}
		}
        
		/// <summary>
		/// The parameter is passed raw in both directions, neither wrapped nor unwrapped.
		/// </summary>
		public object LauncherCommandParameter {
			get {
				object __ret = __typ.GetProperty("LauncherCommandParameter").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				__typ.GetProperty("LauncherCommandParameter").SetValue(this.__obj, value, null);
			}
		}
        
		public IRibbonToolTip_wrapped LauncherToolTip {
			get {
				object __ret = __typ.GetProperty("LauncherToolTip").GetValue(this.__obj, null);
				if (__ret != null) return new IRibbonToolTip_wrapped(__ret); else return null;
			}
			set {
				__typ.GetProperty("LauncherToolTip").SetValue(this.__obj, (value==null?null:value.__obj), null);
			}
		}
        
		/// <summary>
		/// Write-only like CollapsedImage; the int is boxed for SetValue.
		/// </summary>
		public int LauncherMapInfoCommandId {
			set {
				__typ.GetProperty("LauncherMapInfoCommandId").SetValue(this.__obj, value, null);
			}
		}
        
		public string LauncherCustomMapBasicHandler {
			set {
				__typ.GetProperty("LauncherCustomMapBasicHandler").SetValue(this.__obj, value, null);
			}
		}
        
		public IMapInfoControlCollection_wrapped Controls {
			get {
				object __ret = __typ.GetProperty("Controls").GetValue(this.__obj, null);
				// The control collection is wrapped in IMapInfoControlCollection_wrapped only when
				// the target returns a non-null object.
				if (__ret != null) return new IMapInfoControlCollection_wrapped(__ret); else return null;
			}
		}
        
		public object InitializeLifetimeService() {
			object __result = __typ.GetMethod("InitializeLifetimeService", new Type[] {}).Invoke(__obj, new object[] {});
			object __retVal = (object) __result;
			return __retVal;
		}
	}
	
	/// <summary>
	/// Carries no members besides identity; it exists so a command object can move between
	/// LauncherCommand reads and writes while keeping its real type opaque.
	/// </summary>
	internal class ICommandContract_wrapped {
		
		public object __obj;
		System.Type __typ;
		
		public ICommandContract_wrapped(object __obj) { 
			this.__obj = __obj;
			this.__typ = __TypeHolder.NewTypes[typeof(ICommandContract_wrapped)];
		}

		public override bool Equals(object obj) {
			if ((obj == null) || (this.GetType() != obj.GetType()))
				return false;
			return (this.__obj == ((ICommandContract_wrapped) obj).__obj);
		}
		
		public override int GetHashCode() {
			return this.__obj.GetHashCode();
		}
		
		public static bool operator==(ICommandContract_wrapped a, ICommandContract_wrapped b) {
			if (Object.ReferenceEquals(a, b))
				return true;
			if ((((object)a) == null) || (((object)b) == null))
				return false;
			return a.__obj == b.__obj;
		}
		
		public static bool operator!=(ICommandContract_wrapped a, ICommandContract_wrapped b) {
			return !(a==b);
		}
	}
	
	/// <summary>
	/// Wraps a tooltip's texts, its show-when-disabled flag and its placement settings.
	/// </summary>
	internal class IRibbonToolTip_wrapped {
		
		public object __obj;
		System.Type __typ;
		
		public IRibbonToolTip_wrapped(object __obj) { 
			this.__obj = __obj;
			this.__typ = __TypeHolder.NewTypes[typeof(IRibbonToolTip_wrapped)];
		}

		public override bool Equals(object obj) {
			if ((obj == null) || (this.GetType() != obj.GetType()))
				return false;
			return (this.__obj == ((IRibbonToolTip_wrapped) obj).__obj);
		}
		
		public override int GetHashCode() {
			return this.__obj.GetHashCode();
		}
		
		public static bool operator==(IRibbonToolTip_wrapped a, IRibbonToolTip_wrapped b) {
			if (Object.ReferenceEquals(a, b))
				return true;
			if ((((object)a) == null) || (((object)b) == null))
				return false;
			return a.__obj == b.__obj;
		}
		
		public static bool operator!=(IRibbonToolTip_wrapped a, IRibbonToolTip_wrapped b) {
			return !(a==b);
		}
        
		public string ToolTipDescription {
			get {
				string __ret = (string) __typ.GetProperty("ToolTipDescription").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				__typ.GetProperty("ToolTipDescription").SetValue(this.__obj, value, null);
			}
		}
        
		public string ToolTipText {
			get {
				string __ret = (string) __typ.GetProperty("ToolTipText").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				__typ.GetProperty("ToolTipText").SetValue(this.__obj, value, null);
			}
		}
        
		public string ToolTipDisabledText {
			get {
				string __ret = (string) __typ.GetProperty("ToolTipDisabledText").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				__typ.GetProperty("ToolTipDisabledText").SetValue(this.__obj, value, null);
			}
		}
        
		public bool ShowOnDisabled {
			get {
				bool __ret = (bool) __typ.GetProperty("ShowOnDisabled").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				__typ.GetProperty("ShowOnDisabled").SetValue(this.__obj, value, null);
			}
		}
        
		public System.Nullable<System.Windows.Controls.Primitives.PlacementMode> Placement {
			get {
				// A null returned by the target casts to a Nullable with HasValue false; a boxed
				// PlacementMode casts to one with HasValue true.
				System.Nullable<System.Windows.Controls.Primitives.PlacementMode> __ret = (System.Nullable<System.Windows.Controls.Primitives.PlacementMode>) __typ.GetProperty("Placement").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				// A Nullable with no value boxes to null, so assigning null writes a null to the
				// target property.
				__typ.GetProperty("Placement").SetValue(this.__obj, value, null);
			}
		}
        
		/// <summary>
		/// Reflection name lookup is case-sensitive by default, so the exact spelling
		/// VerticalOffSet has to match the target's property name.
		/// </summary>
		public System.Nullable<double> VerticalOffSet {
			get {
				System.Nullable<double> __ret = (System.Nullable<double>) __typ.GetProperty("VerticalOffSet").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				__typ.GetProperty("VerticalOffSet").SetValue(this.__obj, value, null);
			}
		}
        
		public System.Nullable<double> HorizontalOffSet {
			get {
				System.Nullable<double> __ret = (System.Nullable<double>) __typ.GetProperty("HorizontalOffSet").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				__typ.GetProperty("HorizontalOffSet").SetValue(this.__obj, value, null);
			}
		}
	}
	
	/// <summary>
	/// Wraps the ribbon's contextual tab group collection, mirroring the group collection's indexer
	/// and three factory-style calls.
	/// </summary>
	internal class IRibbonContextualTabGroupCollection_wrapped {
		
		public object __obj;
		System.Type __typ;
		
		public IRibbonContextualTabGroupCollection_wrapped(object __obj) { 
			this.__obj = __obj;
			this.__typ = __TypeHolder.NewTypes[typeof(IRibbonContextualTabGroupCollection_wrapped)];
		}

		public override bool Equals(object obj) {
			if ((obj == null) || (this.GetType() != obj.GetType()))
				return false;
			return (this.__obj == ((IRibbonContextualTabGroupCollection_wrapped) obj).__obj);
		}
		
		public override int GetHashCode() {
			return this.__obj.GetHashCode();
		}
		
		public static bool operator==(IRibbonContextualTabGroupCollection_wrapped a, IRibbonContextualTabGroupCollection_wrapped b) {
			if (Object.ReferenceEquals(a, b))
				return true;
			if ((((object)a) == null) || (((object)b) == null))
				return false;
			return a.__obj == b.__obj;
		}
		
		public static bool operator!=(IRibbonContextualTabGroupCollection_wrapped a, IRibbonContextualTabGroupCollection_wrapped b) {
			return !(a==b);
		}
        
		public IRibbonContextualTabGroup_wrapped this[string name] {
			get {
				// Like the group collection indexer, this lookup gives no parameter types and so
				// needs a single Item property on the target type.
				object __ret = __typ.GetProperty("Item").GetValue(this.__obj, new object[] {name});
				if (__ret != null) return new IRibbonContextualTabGroup_wrapped(__ret); else return null;
			}
		}

		public IRibbonContextualTabGroup_wrapped Create(string name, string caption) {
			object __result = __typ.GetMethod("Create", new Type[] {typeof(string), typeof(string)}).Invoke(__obj, new object[] {name, caption});
			if (__result != null) return new IRibbonContextualTabGroup_wrapped(__result); else return null;
		}

		public IRibbonContextualTabGroup_wrapped Add(string name, string caption) {
			object __result = __typ.GetMethod("Add", new Type[] {typeof(string), typeof(string)}).Invoke(__obj, new object[] {name, caption});
			if (__result != null) return new IRibbonContextualTabGroup_wrapped(__result); else return null;
		}

		public IRibbonContextualTabGroup_wrapped Insert(int index, string name, string caption) {
			object __result = __typ.GetMethod("Insert", new Type[] {typeof(int), typeof(string), typeof(string)}).Invoke(__obj, new object[] {index, name, caption});
			if (__result != null) return new IRibbonContextualTabGroup_wrapped(__result); else return null;
		}
	}
	
	/// <summary>
	/// Wraps one contextual tab group: its background colour and the tabs it holds.
	/// </summary>
	internal class IRibbonContextualTabGroup_wrapped {
		
		public object __obj;
		System.Type __typ;
		
		public IRibbonContextualTabGroup_wrapped(object __obj) { 
			this.__obj = __obj;
			this.__typ = __TypeHolder.NewTypes[typeof(IRibbonContextualTabGroup_wrapped)];
		}

		public override bool Equals(object obj) {
			if ((obj == null) || (this.GetType() != obj.GetType()))
				return false;
			return (this.__obj == ((IRibbonContextualTabGroup_wrapped) obj).__obj);
		}
		
		public override int GetHashCode() {
			return this.__obj.GetHashCode();
		}
		
		public static bool operator==(IRibbonContextualTabGroup_wrapped a, IRibbonContextualTabGroup_wrapped b) {
			if (Object.ReferenceEquals(a, b))
				return true;
			if ((((object)a) == null) || (((object)b) == null))
				return false;
			return a.__obj == b.__obj;
		}
		
		public static bool operator!=(IRibbonContextualTabGroup_wrapped a, IRibbonContextualTabGroup_wrapped b) {
			return !(a==b);
		}
        
		public System.Drawing.Color BackColor {
			get {
				// System.Drawing.Color is a struct, so the boxed result is unboxed, and a null
				// result throws.
				System.Drawing.Color __ret = (System.Drawing.Color) __typ.GetProperty("BackColor").GetValue(this.__obj, null);
				return __ret;
			}
			set {
				__typ.GetProperty("BackColor").SetValue(this.__obj, value, null);
			}
		}
        
		/// <summary>
		/// Reuses the same tab collection wrapper as the ribbon's own Tabs, so all the collection
		/// operations above also apply to a contextual group's tabs.
		/// </summary>
		public IRibbonTabCollection_wrapped Tabs {
			get {
				object __ret = __typ.GetProperty("Tabs").GetValue(this.__obj, null);
				if (__ret != null) return new IRibbonTabCollection_wrapped(__ret); else return null;
			}
		}
	}
}
