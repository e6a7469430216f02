/*
 * Wraps an object whose type is found at runtime and forwards the properties, methods and events
 * of a docking-pane control to it through reflection. The constructor stores the target and gets
 * its Type from __TypeHolder.NewTypes, keyed by this wrapper class. Each member then looks up its
 * counterpart by name on that Type every time it runs and invokes it on the stored object. Enum
 * values cross as int, wrapper arguments are unwrapped to their __obj, and non-null object results
 * come back in new wrapper instances. Event subscriptions go to __TypeHolder.delegateHolder, which
 * attaches them to the target's event.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;

namespace Proxy {
	/// <summary>
	/// Identity follows the target: two wrappers are equal when they hold the same object
	/// reference. So a new wrapper returned by a getter equals an earlier one whenever the target
	/// hands back the same object.
	/// </summary>
	internal class AxDockingPane_wrapped {
		/// <summary>
		/// Public so other wrappers can unwrap it when passing it as an argument, as the Icons
		/// setter does with value.__obj.
		/// </summary>
		public Object __obj;
		/// <summary>
		/// Set once in the constructor and used by all property and method lookups; the event
		/// accessors look up their type in NewTypes themselves.
		/// </summary>
		Type __typ;
		/// <summary>
		/// The stored object is not checked against the looked-up type, so a mismatch only shows up
		/// when a member is invoked on it.
		/// </summary>
		public AxDockingPane_wrapped(Object __obj){ this.__obj = __obj; __typ = __TypeHolder.NewTypes[typeof(AxDockingPane_wrapped)];}
		/// <summary>
		/// The exact runtime type must match, so a subclass instance is never equal to a base
		/// instance. Both __obj fields are typed Object, so == compares references, not values.
		/// </summary>
		public override bool Equals(System.Object obj) {
			if (obj == null || GetType() != obj.GetType())
				return false;
			return __obj == (obj as AxDockingPane_wrapped).__obj;
		}
		/// <summary>
		/// Taken from the target, which keeps it consistent with Equals, since equal wrappers share
		/// one target.
		/// </summary>
		public override int GetHashCode() { return __obj.GetHashCode(); }
		public static bool operator==(AxDockingPane_wrapped a, AxDockingPane_wrapped b) {
			// Covers two nulls and the same instance passed twice.
			if (object.ReferenceEquals (a, b))
				return true;
			// The object casts make these null checks skip this operator, so it does not call
			// itself recursively.
			if (((object) a == null) || ((object) b == null))
				return false;
			return a.__obj == b.__obj;
		}
		public static bool operator!=(AxDockingPane_wrapped a, AxDockingPane_wrapped b) { return !(a == b); }
		/// <summary>
		/// The getter unboxes to int before casting to the wrapper enum, so the wrapper's numeric
		/// values have to line up with the target's. The setter passes the same int back.
		/// </summary>
		public VisualTheme_wrapped VisualTheme { get { return (VisualTheme_wrapped)(int)__typ.GetProperty("VisualTheme").GetValue(__obj, null);} set {__typ.GetProperty("VisualTheme").SetValue(__obj,(int)value, null);} }
		/// <summary>
		/// Passed through in both directions without wrapping or unwrapping.
		/// </summary>
		public System.Object ImageList { get { return (System.Object)__typ.GetProperty("ImageList").GetValue(__obj, null);} set {__typ.GetProperty("ImageList").SetValue(__obj,value, null);} }
		public XTPScaleMode_wrapped ScaleMode { get { return (XTPScaleMode_wrapped)(int)__typ.GetProperty("ScaleMode").GetValue(__obj, null);} set {__typ.GetProperty("ScaleMode").SetValue(__obj,(int)value, null);} }
		/// <summary>
		/// A null result stays null and a null value is set as null; each non-null read builds a
		/// new wrapper around the returned object.
		/// </summary>
		public IImageManagerIcons_wrapped Icons { get {
				Object __ret = __typ.GetProperty("Icons").GetValue(__obj, null);
				if(__ret != null) return new IImageManagerIcons_wrapped(__ret); return (IImageManagerIcons_wrapped)null;
			} set {__typ.GetProperty("Icons").SetValue(__obj,(value == null) ? null : value.__obj, null);} }
		/// <summary>
		/// Read-only. The other object-valued getters below follow the same null-or-new-wrapper
		/// pattern.
		/// </summary>
		public IDockingPaneOptions_wrapped Options { get {
				Object __ret = __typ.GetProperty("Options").GetValue(__obj, null);
				if(__ret != null) return new IDockingPaneOptions_wrapped(__ret); return (IDockingPaneOptions_wrapped)null;
			}}
		/// <summary>
		/// Fetched from the target on every access; nothing is cached.
		/// </summary>
		public Int32 PanesCount { get { return (Int32)__typ.GetProperty("PanesCount").GetValue(__obj, null);} }
		public ITabPaintManager_wrapped TabPaintManager { get {
				Object __ret = __typ.GetProperty("TabPaintManager").GetValue(__obj, null);
				if(__ret != null) return new ITabPaintManager_wrapped(__ret); return (ITabPaintManager_wrapped)null;
			}}
		public ITabPaintManager_wrapped PanelPaintManager { get {
				Object __ret = __typ.GetProperty("PanelPaintManager").GetValue(__obj, null);
				if(__ret != null) return new ITabPaintManager_wrapped(__ret); return (ITabPaintManager_wrapped)null;
			}}
		/// <summary>
		/// Maps the indexer onto the target's indexed "Panes" property, with nIndex passed as its
		/// single index argument.
		/// </summary>
		public IPane_wrapped this[Int32 nIndex] { get {
				Object __ret = __typ.GetProperty("Panes").GetValue(__obj, new object[] { nIndex });
				if(__ret != null) return new IPane_wrapped(__ret); return (IPane_wrapped)null;
			}}
		public IDockingPanePaintManager_wrapped PaintManager { get {
				Object __ret = __typ.GetProperty("PaintManager").GetValue(__obj, null);
				if(__ret != null) return new IDockingPanePaintManager_wrapped(__ret); return (IDockingPanePaintManager_wrapped)null;
			}}
		public IPane_wrapped ActivePane { get {
				Object __ret = __typ.GetProperty("ActivePane").GetValue(__obj, null);
				if(__ret != null) return new IPane_wrapped(__ret); return (IPane_wrapped)null;
			}}
		public IToolTipContext_wrapped ToolTipContext { get {
				Object __ret = __typ.GetProperty("ToolTipContext").GetValue(__obj, null);
				if(__ret != null) return new IToolTipContext_wrapped(__ret); return (IToolTipContext_wrapped)null;
			}}
		public IDockingPaneLayout_wrapped CtlLayout { get {
				Object __ret = __typ.GetProperty("CtlLayout").GetValue(__obj, null);
				if(__ret != null) return new IDockingPaneLayout_wrapped(__ret); return (IDockingPaneLayout_wrapped)null;
			}}
		/// <summary>
		/// The overload is picked by exact parameter types. The fourth type is the one registered
		/// for DockingDirection_wrapped, and direction is sent as its int value.
		/// </summary>
		public IPane_wrapped CreatePane(System.Int32 id, System.Int32 cx, System.Int32 cy, DockingDirection_wrapped direction) {
			Object[] __args = new Object[] { id, cx, cy, (int)direction };
			Object __ret = __typ.GetMethod("CreatePane", new Type[] { typeof(System.Int32), typeof(System.Int32), typeof(System.Int32), __TypeHolder.NewTypes[typeof(DockingDirection_wrapped)] }).Invoke(__obj, __args);
			if(__ret != null) return new IPane_wrapped(__ret); return null;
		}
		/// <summary>
		/// Unlike the wrapper arguments elsewhere, neighbour is passed as given and is not
		/// unwrapped.
		/// </summary>
		public IPane_wrapped CreatePane(System.Int32 id, System.Int32 cx, System.Int32 cy, DockingDirection_wrapped direction, Object neighbour) {
			Object[] __args = new Object[] { id, cx, cy, (int)direction, neighbour };
			Object __ret = __typ.GetMethod("CreatePane", new Type[] { typeof(System.Int32), typeof(System.Int32), typeof(System.Int32), __TypeHolder.NewTypes[typeof(DockingDirection_wrapped)], typeof(Object) }).Invoke(__obj, __args);
			if(__ret != null) return new IPane_wrapped(__ret); return null;
		}
		/// <summary>
		/// Both wrappers are unwrapped, and a null wrapper becomes a null argument. The parameter
		/// types come from the type registered for Pane_wrapped.
		/// </summary>
		public void AttachPane(IPane_wrapped pane, IPane_wrapped neighbour) {
			Object[] __args = new Object[] { (pane == null) ? null : pane.__obj, (neighbour == null) ? null : neighbour.__obj };
			__typ.GetMethod("AttachPane", new Type[] { __TypeHolder.NewTypes[typeof(Pane_wrapped)], __TypeHolder.NewTypes[typeof(Pane_wrapped)] }).Invoke(__obj, __args);
		}
		public void HidePane(IPane_wrapped pane) {
			Object[] __args = new Object[] { (pane == null) ? null : pane.__obj };
			__typ.GetMethod("HidePane", new Type[] { __TypeHolder.NewTypes[typeof(Pane_wrapped)] }).Invoke(__obj, __args);
		}
		/// <summary>
		/// Takes a pane id where HidePane takes a pane wrapper.
		/// </summary>
		public void ShowPane(System.Int32 id) {
			Object[] __args = new Object[] { id };
			__typ.GetMethod("ShowPane", new Type[] { typeof(System.Int32) }).Invoke(__obj, __args);
		}
		/// <summary>
		/// Returns null when the target returns null; otherwise it returns a new wrapper.
		/// </summary>
		public IPane_wrapped FindPane(System.Int32 id) {
			Object __ret = __typ.GetMethod("FindPane", new Type[] { typeof(System.Int32) }).Invoke(__obj, new object[] { id });
			if(__ret != null) return new IPane_wrapped(__ret); return null;
		}
		/// <summary>
		/// The four slots start as null, and reflection writes the by-ref results back into the
		/// array during Invoke. Each slot is then unboxed into its out parameter; for example,
		/// results 0, 0, 800, 600 give left=0, top=0, right=800, bottom=600.
		/// </summary>
		public void GetClientRect(out System.Int32 left, out System.Int32 top, out System.Int32 right, out System.Int32 bottom) {
			Object[] __args;
			__args = new Object[4];
			__typ.GetMethod("GetClientRect", new Type[] { typeof(System.Int32).MakeByRefType(), typeof(System.Int32).MakeByRefType(), typeof(System.Int32).MakeByRefType(), typeof(System.Int32).MakeByRefType() }).Invoke(__obj, __args);
			left = (System.Int32)__args[0]; top = (System.Int32)__args[1]; right = (System.Int32)__args[2]; bottom = (System.Int32)__args[3];
		}
		/// <summary>
		/// The empty type array selects the parameterless overload.
		/// </summary>
		public void RecalcLayout() {
			__typ.GetMethod("RecalcLayout", new Type[] {  }).Invoke(__obj, new object[] {  });
		}
		/// <summary>
		/// The three strings are passed straight through; LoadState below takes the same three
		/// arguments.
		/// </summary>
		public void SaveState(System.String registryKey, System.String appName, System.String section) {
			Object[] __args = new Object[] { registryKey, appName, section };
			__typ.GetMethod("SaveState", new Type[] { typeof(System.String), typeof(System.String), typeof(System.String) }).Invoke(__obj, __args);
		}
		public void LoadState(System.String registryKey, System.String appName, System.String section) {
			Object[] __args = new Object[] { registryKey, appName, section };
			__typ.GetMethod("LoadState", new Type[] { typeof(System.String), typeof(System.String), typeof(System.String) }).Invoke(__obj, __args);
		}
		public void SetCommandBars(Object commandBars) {
			Object[] __args = new Object[] { commandBars };
			__typ.GetMethod("SetCommandBars", new Type[] { typeof(Object) }).Invoke(__obj, __args);
		}
		public void AddIconHandle(System.Int32 icon, System.Int32 id) {
			Object[] __args = new Object[] { icon, id };
			__typ.GetMethod("AddIconHandle", new Type[] { typeof(System.Int32), typeof(System.Int32) }).Invoke(__obj, __args);
		}
		/// <summary>
		/// The string is passed through unchanged.
		/// </summary>
		public void LoadStateFromString(System.String node) {
			Object[] __args = new Object[] { node };
			__typ.GetMethod("LoadStateFromString", new Type[] { typeof(System.String) }).Invoke(__obj, __args);
		}
		/// <summary>
		/// The result is cast to string, so a null result stays null.
		/// </summary>
		public System.String SaveStateToString() {
			Object __ret = __typ.GetMethod("SaveStateToString", new Type[] {  }).Invoke(__obj, new object[] {  });
			return (System.String)__ret;
		}
		public void RedrawPanes() {
			__typ.GetMethod("RedrawPanes", new Type[] {  }).Invoke(__obj, new object[] {  });
		}
		/// <summary>
		/// The pane is unwrapped the same way as in HidePane.
		/// </summary>
		public void DestroyPane(IPane_wrapped pane) {
			Object[] __args = new Object[] { (pane == null) ? null : pane.__obj };
			__typ.GetMethod("DestroyPane", new Type[] { __TypeHolder.NewTypes[typeof(Pane_wrapped)] }).Invoke(__obj, __args);
		}
		public void DestroyAll() {
			__typ.GetMethod("DestroyAll", new Type[] {  }).Invoke(__obj, new object[] {  });
		}
		public void CloseAll() {
			__typ.GetMethod("CloseAll", new Type[] {  }).Invoke(__obj, new object[] {  });
		}
		/// <summary>
		/// A public GetEnumerator lets foreach run over the wrapper. The items it yields are the
		/// target's own objects, not wrappers.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator() {
			Object __ret = __typ.GetMethod("GetEnumerator", new Type[] {  }).Invoke(__obj, new object[] {  });
			return (System.Collections.IEnumerator)__ret;
		}
		/// <summary>
		/// The pane is unwrapped, and the four coordinates are passed in left, top, right, bottom
		/// order.
		/// </summary>
		public void FloatPane(IPane_wrapped pane, System.Int32 left, System.Int32 top, System.Int32 right, System.Int32 bottom) {
			Object[] __args = new Object[] { (pane == null) ? null : pane.__obj, left, top, right, bottom };
			__typ.GetMethod("FloatPane", new Type[] { __TypeHolder.NewTypes[typeof(Pane_wrapped)], typeof(System.Int32), typeof(System.Int32), typeof(System.Int32), typeof(System.Int32) }).Invoke(__obj, __args);
		}
		public void NormalizeSplitters() {
			__typ.GetMethod("NormalizeSplitters", new Type[] {  }).Invoke(__obj, new object[] {  });
		}
		/// <summary>
		/// Returns a new wrapper around the target's layout object, ready to be passed to GetLayout
		/// or SetLayout.
		/// </summary>
		public IDockingPaneLayout_wrapped CreateLayout() {
			Object __ret = __typ.GetMethod("CreateLayout", new Type[] {  }).Invoke(__obj, new object[] {  });
			if(__ret != null) return new IDockingPaneLayout_wrapped(__ret); return null;
		}
		/// <summary>
		/// The layout is unwrapped, and the parameter type is the one registered for
		/// DockingPaneLayout_wrapped.
		/// </summary>
		public void GetLayout(IDockingPaneLayout_wrapped layout) {
			Object[] __args = new Object[] { (layout == null) ? null : layout.__obj };
			__typ.GetMethod("GetLayout", new Type[] { __TypeHolder.NewTypes[typeof(DockingPaneLayout_wrapped)] }).Invoke(__obj, __args);
		}
		public void SetLayout(IDockingPaneLayout_wrapped layout) {
			Object[] __args = new Object[] { (layout == null) ? null : layout.__obj };
			__typ.GetMethod("SetLayout", new Type[] { __TypeHolder.NewTypes[typeof(DockingPaneLayout_wrapped)] }).Invoke(__obj, __args);
		}
		/// <summary>
		/// The window handle is passed as an Int32, as in AttachToWindow below.
		/// </summary>
		public void SetMDIClient(System.Int32 hWnd) {
			Object[] __args = new Object[] { hWnd };
			__typ.GetMethod("SetMDIClient", new Type[] { typeof(System.Int32) }).Invoke(__obj, __args);
		}
		public void UpdatePanes() {
			__typ.GetMethod("UpdatePanes", new Type[] {  }).Invoke(__obj, new object[] {  });
		}
		public void AttachToWindow(System.Int32 hWnd) {
			Object[] __args = new Object[] { hWnd };
			__typ.GetMethod("AttachToWindow", new Type[] { typeof(System.Int32) }).Invoke(__obj, __args);
		}
		/// <summary>
		/// The same overload selection as CreatePane, but it acts on an existing pane, which is
		/// unwrapped first.
		/// </summary>
		public void DockPane(IPane_wrapped pane, System.Int32 cx, System.Int32 cy, DockingDirection_wrapped direction) {
			Object[] __args = new Object[] { (pane == null) ? null : pane.__obj, cx, cy, (int)direction };
			__typ.GetMethod("DockPane", new Type[] { __TypeHolder.NewTypes[typeof(Pane_wrapped)], typeof(System.Int32), typeof(System.Int32), __TypeHolder.NewTypes[typeof(DockingDirection_wrapped)] }).Invoke(__obj, __args);
		}
		public void DockPane(IPane_wrapped pane, System.Int32 cx, System.Int32 cy, DockingDirection_wrapped direction, Object neighbour) {
			Object[] __args = new Object[] { (pane == null) ? null : pane.__obj, cx, cy, (int)direction, neighbour };
			__typ.GetMethod("DockPane", new Type[] { __TypeHolder.NewTypes[typeof(Pane_wrapped)], typeof(System.Int32), typeof(System.Int32), __TypeHolder.NewTypes[typeof(DockingDirection_wrapped)], typeof(Object) }).Invoke(__obj, __args);
		}
		/// <summary>
		/// The wrapper enum is sent as its int value.
		/// </summary>
		public void EnableKeyboardNavigate(DockingPaneKeyboardNavigate_wrapped options) {
			Object[] __args = new Object[] { (int)options };
			__typ.GetMethod("EnableKeyboardNavigate", new Type[] { __TypeHolder.NewTypes[typeof(DockingPaneKeyboardNavigate_wrapped)] }).Invoke(__obj, __args);
		}
		/// <summary>
		/// The pane is unwrapped, offset is passed through, and direction is sent as int.
		/// </summary>
		public void DockSidePane(IPane_wrapped pane, System.Int32 offset, DockingDirection_wrapped direction) {
			Object[] __args = new Object[] { (pane == null) ? null : pane.__obj, offset, (int)direction };
			__typ.GetMethod("DockSidePane", new Type[] { __TypeHolder.NewTypes[typeof(Pane_wrapped)], typeof(System.Int32), __TypeHolder.NewTypes[typeof(DockingDirection_wrapped)] }).Invoke(__obj, __args);
		}
		public void AboutBox() {
			__typ.GetMethod("AboutBox", new Type[] {  }).Invoke(__obj, new object[] {  });
		}
		/// <summary>
		/// The EventInfo comes from the type registered for this wrapper's runtime type. Adding
		/// passes the wrapper delegate type so delegateHolder can bridge the target's event to it;
		/// removing passes only the handler.
		/// </summary>
		public event _DDockingPaneEvents_AttachPaneEventHandler_wrapped AttachPaneEvent {
			add { System.Reflection.EventInfo __evt = __TypeHolder.NewTypes[GetType()].GetEvent("AttachPaneEvent"); __TypeHolder.delegateHolder.AddEventWrapped(__obj, __evt, typeof(_DDockingPaneEvents_AttachPaneEventHandler_wrapped), value); }
			remove { System.Reflection.EventInfo __evt = __TypeHolder.NewTypes[GetType()].GetEvent("AttachPaneEvent"); __TypeHolder.delegateHolder.RemoveEvent(__obj, __evt, value); }
		}
		public event _DDockingPaneEvents_GetClientBordersWidthEventHandler_wrapped GetClientBordersWidth {
			add { System.Reflection.EventInfo __evt = __TypeHolder.NewTypes[GetType()].GetEvent("GetClientBordersWidth"); __TypeHolder.delegateHolder.AddEventWrapped(__obj, __evt, typeof(_DDockingPaneEvents_GetClientBordersWidthEventHandler_wrapped), value); }
			remove { System.Reflection.EventInfo __evt = __TypeHolder.NewTypes[GetType()].GetEvent("GetClientBordersWidth"); __TypeHolder.delegateHolder.RemoveEvent(__obj, __evt, value); }
		}
		/// <summary>
		/// A plain EventHandler needs no delegate type, so it uses AddEvent instead of
		/// AddEventWrapped.
		/// </summary>
		public event System.EventHandler ResizeEvent {
			add { System.Reflection.EventInfo __evt = __TypeHolder.NewTypes[GetType()].GetEvent("ResizeEvent"); __TypeHolder.delegateHolder.AddEvent(__obj, __evt, value); }
			remove { System.Reflection.EventInfo __evt = __TypeHolder.NewTypes[GetType()].GetEvent("ResizeEvent"); __TypeHolder.delegateHolder.RemoveEvent(__obj, __evt, value); }
		}
		public event _DDockingPaneEvents_ActionEventHandler_wrapped Action {
			add { System.Reflection.EventInfo __evt = __TypeHolder.NewTypes[GetType()].GetEvent("Action"); __TypeHolder.delegateHolder.AddEventWrapped(__obj, __evt, typeof(_DDockingPaneEvents_ActionEventHandler_wrapped), value); }
			remove { System.Reflection.EventInfo __evt = __TypeHolder.NewTypes[GetType()].GetEvent("Action"); __TypeHolder.delegateHolder.RemoveEvent(__obj, __evt, value); }
		}
		public event _DDockingPaneEvents_ResizeClientEventHandler_wrapped ResizeClient {
			add { System.Reflection.EventInfo __evt = __TypeHolder.NewTypes[GetType()].GetEvent("ResizeClient"); __TypeHolder.delegateHolder.AddEventWrapped(__obj, __evt, typeof(_DDockingPaneEvents_ResizeClientEventHandler_wrapped), value); }
			remove { System.Reflection.EventInfo __evt = __TypeHolder.NewTypes[GetType()].GetEvent("ResizeClient"); __TypeHolder.delegateHolder.RemoveEvent(__obj, __evt, value); }
		}
		public event _DDockingPaneEvents_RClickEventHandler_wrapped RClick {
			add { System.Reflection.EventInfo __evt = __TypeHolder.NewTypes[GetType()].GetEvent("RClick"); __TypeHolder.delegateHolder.AddEventWrapped(__obj, __evt, typeof(_DDockingPaneEvents_RClickEventHandler_wrapped), value); }
			remove { System.Reflection.EventInfo __evt = __TypeHolder.NewTypes[GetType()].GetEvent("RClick"); __TypeHolder.delegateHolder.RemoveEvent(__obj, __evt, value); }
		}
		public event _DDockingPaneEvents_PanePopupMenuEventHandler_wrapped PanePopupMenu {
			add { System.Reflection.EventInfo __evt = __TypeHolder.NewTypes[GetType()].GetEvent("PanePopupMenu"); __TypeHolder.delegateHolder.AddEventWrapped(__obj, __evt, typeof(_DDockingPaneEvents_PanePopupMenuEventHandler_wrapped), value); }
			remove { System.Reflection.EventInfo __evt = __TypeHolder.NewTypes[GetType()].GetEvent("PanePopupMenu"); __TypeHolder.delegateHolder.RemoveEvent(__obj, __evt, value); }
		}
	}
}
