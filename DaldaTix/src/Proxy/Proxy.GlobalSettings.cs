/*
 * Wraps types from two docking-pane assemblies found at run time, and reaches their members
 * through reflection. __TypeHolder's static constructor scans the loaded assemblies and fills
 * NewTypes, which maps each Proxy wrapper type to the library type it stands for. Every wrapper
 * constructor looks itself up in that map, so the map must be built, and the assemblies loaded,
 * before any wrapper is made. Each wrapper keeps the library object in __obj and forwards property
 * and method calls by name, wrapping any library objects it gets back. DelegateHolder attaches
 * event handlers to library objects, records them, and detaches them one at a time or all at once
 * through Close.
 */
namespace Proxy
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;

	/// <summary>
	/// Stands for the library's global settings class. Each member below looks up the library
	/// property or method by name on every call.
	/// </summary>
	class DockingPaneGlobalSettingsClass_wrapped
	{
		/// <summary>
		/// The wrapped library instance; equality and hashing are based on it.
		/// </summary>
		public object __obj;
		/// <summary>
		/// Library type taken from NewTypes; the lookup throws KeyNotFoundException if the assembly
		/// scan found no matching type.
		/// </summary>
		Type __typ;
		public DockingPaneGlobalSettingsClass_wrapped()
		{
			// The lookup key is this wrapper's runtime type, so a subclass would need its own
			// entry in NewTypes.
			__typ = __TypeHolder.NewTypes[this.GetType()];
			// Creates a fresh library object through its public parameterless constructor.
			__obj = Activator.CreateInstance(__typ);
		}
		/// <summary>
		/// Wraps an existing library object, as the getters of other wrappers do with the values
		/// they receive.
		/// </summary>
		public DockingPaneGlobalSettingsClass_wrapped(object __obj)
		{
			this.__obj = __obj;
			__typ = __TypeHolder.NewTypes[this.GetType()];
		}
		public override bool Equals(object obj)
		{
			// Requires the exact same wrapper type, so wrappers of different classes never compare
			// equal, even around the same object.
			if(obj == null || this.GetType() != obj.GetType()) return false;
			// The operands are typed as object, so this compares references: two wrappers made
			// separately around one library object are equal.
			return this.__obj == (obj as DockingPaneGlobalSettingsClass_wrapped).__obj;
		}
	
		public override int GetHashCode()
		{
			// Uses the wrapped object's hash so that wrappers which are equal also hash alike.
			return this.__obj.GetHashCode();
		}
	
		public static bool operator ==(DockingPaneGlobalSettingsClass_wrapped a, DockingPaneGlobalSettingsClass_wrapped b)
		{
			// Covers two nulls and the same wrapper instance.
			if (ReferenceEquals(a, b)) return true;
			if (((object) a == null) || ((object) b == null)) return false;
			// Reference comparison of the wrapped objects, matching Equals.
			return a.__obj == b.__obj;
		}
	
		public static bool operator !=(DockingPaneGlobalSettingsClass_wrapped a, DockingPaneGlobalSettingsClass_wrapped b)
		{
			return !(a == b);
		}
		public string ResourceFile
		{
			get
			{
				// PropertyInfo is fetched again on every access; a null value casts to a null
				// string.
				return (string) __typ.GetProperty("ResourceFile").GetValue(this.__obj, null);
			}
			set
			{
				__typ.GetProperty("ResourceFile").SetValue(this.__obj, value, null);
			}
		}
	
		public string License
		{
			get
			{
				return (string) __typ.GetProperty("License").GetValue(this.__obj, null);
			}
			set
			{
				__typ.GetProperty("License").SetValue(this.__obj, value, null);
			}
		}
	
		public string Title
		{
			get
			{
				return (string) __typ.GetProperty("Title").GetValue(this.__obj, null);
			}
			set
			{
				__typ.GetProperty("Title").SetValue(this.__obj, value, null);
			}
		}
	
		public string Office2007Images
		{
			get
			{
				return (string) __typ.GetProperty("Office2007Images").GetValue(this.__obj, null);
			}
			set
			{
				__typ.GetProperty("Office2007Images").SetValue(this.__obj, value, null);
			}
		}
	
		/// <summary>
		/// Read-only here. A non-null result gets a new IColorManager_wrapped on every read, so
		/// results should be compared with == or Equals rather than by reference.
		/// </summary>
		public IColorManager_wrapped ColorManager
		{
			get
			{
				object __ret = __typ.GetProperty("ColorManager").GetValue(this.__obj, null);
				if (__ret == null) return null;
				return new IColorManager_wrapped(__ret);
			}
		}
	
		/// <summary>
		/// Version, Unicode and OcxPath expose only getters in this wrapper.
		/// </summary>
		public string Version
		{
			get
			{
				return (string) __typ.GetProperty("Version").GetValue(this.__obj, null);
			}
		}
	
		public bool Unicode
		{
			get
			{
				return (bool) __typ.GetProperty("Unicode").GetValue(this.__obj, null);
			}
		}
	
		public string OcxPath
		{
			get
			{
				return (string) __typ.GetProperty("OcxPath").GetValue(this.__obj, null);
			}
		}
	
		public IImageManagerIcons_wrapped Icons
		{
			get
			{
				object __ret = __typ.GetProperty("Icons").GetValue(this.__obj, null);
				if (__ret == null) return null;
				return new IImageManagerIcons_wrapped(__ret);
			}
		}
		public PropExchange_wrapped CreatePropExchange()
		{
			object __ret;
			// The empty type array selects the parameterless overload of the library method.
			System.Reflection.MethodInfo __mi = __typ.GetMethod("CreatePropExchange", new Type[] {});
			__ret = __mi.Invoke(this.__obj, new object[] {});
			if (__ret == null) return null;
			return new PropExchange_wrapped(__ret);
		}
	}
	/// <summary>
	/// Has only an empty constructor and no wrapped object; the type map still pairs it with the
	/// library's color manager class.
	/// </summary>
	class ColorManager_wrapped
	{
		public ColorManager_wrapped()
		{
		}
	}
	/// <summary>
	/// Wraps a color manager object handed over by
	/// DockingPaneGlobalSettingsClass_wrapped.ColorManager; it has no constructor that creates a
	/// library object itself.
	/// </summary>
	class IColorManager_wrapped
	{
		public object __obj;
		Type __typ;
		public IColorManager_wrapped(object __obj)
		{
			this.__obj = __obj;
			__typ = __TypeHolder.NewTypes[this.GetType()];
		}
		public override bool Equals(object obj)
		{
			if(obj == null || this.GetType() != obj.GetType()) return false;
			return this.__obj == (obj as IColorManager_wrapped).__obj;
		}
	
		public override int GetHashCode()
		{
			return this.__obj.GetHashCode();
		}
	
		public static bool operator ==(IColorManager_wrapped a, IColorManager_wrapped b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (((object) a == null) || ((object) b == null)) return false;
			return a.__obj == b.__obj;
		}
	
		public static bool operator !=(IColorManager_wrapped a, IColorManager_wrapped b)
		{
			return !(a == b);
		}
		public XTPCurrentSystemTheme_wrapped SystemTheme
		{
			get
			{
				// Unboxes the returned value as int, which works for an int or an int-based enum,
				// and converts it to the wrapper type; the setter passes the int back.
				return (XTPCurrentSystemTheme_wrapped) (int) __typ.GetProperty("SystemTheme").GetValue(this.__obj, null);
			}
			set
			{
				__typ.GetProperty("SystemTheme").SetValue(this.__obj, (int) value, null);
			}
		}
	
		public bool EnableLunaBlueForRoyaleTheme
		{
			get
			{
				return (bool) __typ.GetProperty("EnableLunaBlueForRoyaleTheme").GetValue(this.__obj, null);
			}
			set
			{
				__typ.GetProperty("EnableLunaBlueForRoyaleTheme").SetValue(this.__obj, value, null);
			}
		}
	
		/// <summary>
		/// Indexed read of the library property named Color. The index goes over as its int value,
		/// so this[x] calls GetValue(__obj, new object[] { (int)x }).
		/// </summary>
		public uint this[XTPColorManagerColor_wrapped Index]
		{
			get
			{
				return (uint) __typ.GetProperty("Color").GetValue(this.__obj, new object[] {(int) Index});
			}
		}
		public void SetColor(XTPColorManagerColor_wrapped Index, uint Color)
		{
			// The overload is chosen by the library's own index type, found through NewTypes, plus
			// uint; the index itself is then passed as its int value.
			System.Reflection.MethodInfo __mi = __typ.GetMethod("SetColor", new Type[] {__TypeHolder.NewTypes[typeof(XTPColorManagerColor_wrapped)], typeof(uint)});
			__mi.Invoke(this.__obj, new object[] {(int) Index, Color});
		}
		public XTPCurrentSystemTheme_wrapped GetCurrentSystemTheme()
		{
			object __ret;
			System.Reflection.MethodInfo __mi = __typ.GetMethod("GetCurrentSystemTheme", new Type[] {});
			__ret = __mi.Invoke(this.__obj, new object[] {});
			// Same int conversion as SystemTheme.
			return (XTPCurrentSystemTheme_wrapped) (int) __ret;
		}
	}
	/// <summary>
	/// Holds the type map built once by the static constructor and the shared DelegateHolder used
	/// for event subscriptions.
	/// </summary>
	class __TypeHolder
	{
		/// <summary>
		/// Single shared instance; Close below detaches everything it recorded.
		/// </summary>
		internal static DelegateHolder delegateHolder = new DelegateHolder();
		/// <summary>
		/// Adapts a handler written against wrapper types into one the library can call. The
		/// library passes its own event-argument object, and Foo wraps it before calling the
		/// handler.
		/// </summary>
		internal class EventWrapper
		{
			private MethodInfo __met;
			private Type __wrapper;
			private object __obj;
			public EventWrapper(object __obj, MethodInfo __met)
			{
				this.__obj = __obj;
				this.__met = __met;
				// The handler's second parameter is its event-argument wrapper type; it is kept
				// only when NewTypes knows it as a wrapper.
				Type __wrapper = __met.GetParameters()[1].ParameterType;
				if (NewTypes.ContainsKey(__wrapper)) this.__wrapper = __wrapper;
			}
			public void Foo(object sender, object e)
			{
				try
				{
					// Builds the argument wrapper through its one-argument constructor from the
					// library's argument object, then calls the handler's method on its original
					// target; sender passes through unchanged.
					this.__met.Invoke(this.__obj, new object[] {sender, Activator.CreateInstance(this.__wrapper, new object[] {e})});
				}
				catch (Exception ex)
				{
					// Any exception from the handler, which Invoke wraps in
					// TargetInvocationException, is shown in an error box instead of propagating
					// back into the library's event raising.
					System.Windows.Forms.MessageBox.Show(null, SmartPanelsRes.Properties.Resources.ErrorText + Environment.NewLine + RalveVio.Utils.GetExceptionString(ex), SmartPanelsRes.Properties.Resources.SmartPanelsMenuName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
			}
		}
		/// <summary>
		/// Records each handler attached to a library object, so it can be detached later with the
		/// delegate the caller holds even when a different delegate was attached.
		/// </summary>
		internal class DelegateHolder
		{
			/// <summary>
			/// Keyed by library object, then event, then the caller's delegate. The list holds the
			/// delegates actually attached, one per AddEvent or AddEventWrapped call, so adding the
			/// same handler twice gives a list of two.
			/// </summary>
			private Dictionary<object, Dictionary<EventInfo, Dictionary<Delegate, List<Delegate>>>> events = new Dictionary<object, Dictionary<EventInfo, Dictionary<Delegate, List<Delegate>>>>();
			public DelegateHolder()
			{
			}
			private void AddToDictionary(object __obj, EventInfo ei, Delegate deleg, Delegate deleg_u)
			{
				// Builds the three levels lazily on first use.
				if (!events.ContainsKey(__obj)) events.Add(__obj, new Dictionary<EventInfo, Dictionary<Delegate, List<Delegate>>>());
				if (!events[__obj].ContainsKey(ei)) events[__obj].Add(ei, new Dictionary<Delegate, List<Delegate>>());
				if (!events[__obj][ei].ContainsKey(deleg)) events[__obj][ei].Add(deleg, new List<Delegate>());
				events[__obj][ei][deleg].Add(deleg_u);
			}
			private void RemoveFromDictionary(object __obj, EventInfo ei, Delegate deleg, Delegate deleg_u)
			{
				// Removes the given attached delegate, then prunes each emptied level upward so no
				// empty dictionary is left for an object or event.
				events[__obj][ei][deleg].Remove(deleg_u);
				if (events[__obj][ei][deleg].Count == 0)
				{
					events[__obj][ei].Remove(deleg);
					if (events[__obj][ei].Count == 0)
					{
						events[__obj].Remove(ei);
						if (events[__obj].Count == 0) events.Remove(__obj);
					}
				}
			}
			public void AddEvent(object __obj, EventInfo ei, Delegate deleg)
			{
				// The caller's delegate is attached directly, so it serves as both the key and the
				// attached delegate.
				ei.AddEventHandler(__obj, deleg);
				AddToDictionary(__obj, ei, deleg, deleg);
			}
			public void AddEventWrapped(object __obj, EventInfo ei, Type delegType, Delegate deleg)
			{
				// deleg.Target is null for a static handler method; Invoke on a static method
				// ignores the target.
				EventWrapper wrapper = new EventWrapper(deleg.Target, deleg.Method);
				// delegType is a wrapper delegate type, and NewTypes gives the matching library
				// delegate type. The new delegate is bound to wrapper.Foo, so the key stored is
				// the caller's delegate while the one attached is this new delegate.
				Delegate deleg_u = Delegate.CreateDelegate(NewTypes[delegType], wrapper, wrapper.GetType().GetMethod("Foo"));
				ei.AddEventHandler(__obj, deleg_u);
				AddToDictionary(__obj, ei, deleg, deleg_u);
			}
			public void RemoveEvent(object __obj, EventInfo ei, Delegate deleg)
			{
				// An unknown object, event or delegate is ignored without error.
				if (events.ContainsKey(__obj) && events[__obj].ContainsKey(ei) && events[__obj][ei].ContainsKey(deleg))
				{
					// Detaches only the first recorded attachment. With a list of two from
					// duplicate adds, one RemoveEvent leaves one attachment in place and still
					// recorded.
					Delegate deleg_u = events[__obj][ei][deleg][0];
					ei.RemoveEventHandler(__obj, deleg_u);
					RemoveFromDictionary(__obj, ei, deleg, deleg_u);
				}
			}
			public void Close()
			{
				// Triples are collected first because RemoveEvent changes the dictionaries, and
				// changing a Dictionary while enumerating its keys throws
				// InvalidOperationException.
				List<object[]> l = new List<object[]>();
				foreach (object __obj in events.Keys)
				{
					foreach (EventInfo ei in events[__obj].Keys)
					{
						foreach (Delegate deleg in events[__obj][ei].Keys)
						{
							l.Add(new object[] {__obj, ei, deleg});
						}
					}
				}
				foreach (object[] pars in l)
				{
					RemoveEvent(pars[0], (EventInfo) pars[1], (Delegate) pars[2]);
				}
			}
		}
		/// <summary>
		/// Maps each Proxy wrapper type to the library type it stands for; the private setter is
		/// used only by the static constructor.
		/// </summary>
		public static Dictionary<Type, Type> NewTypes { get; private set; }
		public static Dictionary<Type, Type> OldTypes { get; private set; }
		static __TypeHolder()
		{
			// Keys are library full type names; values are Proxy class names without the
			// namespace.
			Dictionary<string, string> dictP2A = new Dictionary<string, string>();
			dictP2A.Add("AxXtremeDockingPane.AxDockingPane", "AxDockingPane_wrapped");
			dictP2A.Add("XtremeDockingPane.VisualTheme", "VisualTheme_wrapped");
			dictP2A.Add("XtremeDockingPane.XTPScaleMode", "XTPScaleMode_wrapped");
			dictP2A.Add("XtremeDockingPane.ImageManagerIcons", "ImageManagerIcons_wrapped");
			dictP2A.Add("XtremeDockingPane.IImageManagerIcons", "IImageManagerIcons_wrapped");
			dictP2A.Add("XtremeDockingPane.XTPImageState", "XTPImageState_wrapped");
			dictP2A.Add("XtremeDockingPane.ImageManagerIcon", "ImageManagerIcon_wrapped");
			dictP2A.Add("XtremeDockingPane.PropExchange", "PropExchange_wrapped");
			dictP2A.Add("XtremeDockingPane.DockingPaneOptions", "DockingPaneOptions_wrapped");
			dictP2A.Add("XtremeDockingPane.IDockingPaneOptions", "IDockingPaneOptions_wrapped");
			dictP2A.Add("XtremeDockingPane.PaneOptions", "PaneOptions_wrapped");
			dictP2A.Add("XtremeDockingPane.DockingContextStickerStyle", "DockingContextStickerStyle_wrapped");
			dictP2A.Add("XtremeDockingPane.DockingPaneCaptionDirection", "DockingPaneCaptionDirection_wrapped");
			dictP2A.Add("XtremeDockingPane.TabPaintManager", "TabPaintManager_wrapped");
			dictP2A.Add("XtremeDockingPane.ITabPaintManager", "ITabPaintManager_wrapped");
			dictP2A.Add("XtremeDockingPane.XTPTabAppearanceStyle", "XTPTabAppearanceStyle_wrapped");
			dictP2A.Add("XtremeDockingPane.XTPTabColorStyle", "XTPTabColorStyle_wrapped");
			dictP2A.Add("XtremeDockingPane.XTPTabLayoutStyle", "XTPTabLayoutStyle_wrapped");
			dictP2A.Add("XtremeDockingPane.XTPTabPosition", "XTPTabPosition_wrapped");
			dictP2A.Add("XtremeDockingPane.XTPTabClientFrame", "XTPTabClientFrame_wrapped");
			dictP2A.Add("XtremeDockingPane.XTPTabToolTipBehaviour", "XTPTabToolTipBehaviour_wrapped");
			dictP2A.Add("XtremeDockingPane.XTPTabDrawTextFormat", "XTPTabDrawTextFormat_wrapped");
			dictP2A.Add("XtremeDockingPane.TabManagerMargin", "TabManagerMargin_wrapped");
			dictP2A.Add("XtremeDockingPane.ITabManagerMargin", "ITabManagerMargin_wrapped");
			dictP2A.Add("XtremeDockingPane.TabPaintManagerColorSet", "TabPaintManagerColorSet_wrapped");
			dictP2A.Add("XtremeDockingPane.ITabPaintManagerColorSet", "ITabPaintManagerColorSet_wrapped");
			dictP2A.Add("XtremeDockingPane.Pane", "Pane_wrapped");
			dictP2A.Add("XtremeDockingPane.IPane", "IPane_wrapped");
			dictP2A.Add("XtremeDockingPane.DockingPaneEnableOptions", "DockingPaneEnableOptions_wrapped");
			dictP2A.Add("XtremeDockingPane.DockingPaneTrackSize", "DockingPaneTrackSize_wrapped");
			dictP2A.Add("XtremeDockingPane.IDockingPaneTrackSize", "IDockingPaneTrackSize_wrapped");
			dictP2A.Add("XtremeDockingPane.PaneContainer", "PaneContainer_wrapped");
			dictP2A.Add("XtremeDockingPane.IPaneContainer", "IPaneContainer_wrapped");
			dictP2A.Add("XtremeDockingPane.DockingPaneType", "DockingPaneType_wrapped");
			dictP2A.Add("XtremeDockingPane.DockingDirection", "DockingDirection_wrapped");
			dictP2A.Add("XtremeDockingPane.DockingPanePaintManager", "DockingPanePaintManager_wrapped");
			dictP2A.Add("XtremeDockingPane.IDockingPanePaintManager", "IDockingPanePaintManager_wrapped");
			dictP2A.Add("XtremeDockingPane.DockingPaneSplitterStyle", "DockingPaneSplitterStyle_wrapped");
			dictP2A.Add("XtremeDockingPane.DockingPaneCaptionButtonStyle", "DockingPaneCaptionButtonStyle_wrapped");
			dictP2A.Add("XtremeDockingPane.ToolTipContext", "ToolTipContext_wrapped");
			dictP2A.Add("XtremeDockingPane.IToolTipContext", "IToolTipContext_wrapped");
			dictP2A.Add("XtremeDockingPane.XTPToolTipStyle", "XTPToolTipStyle_wrapped");
			dictP2A.Add("XtremeDockingPane.XTPToolTipIcon", "XTPToolTipIcon_wrapped");
			dictP2A.Add("XtremeDockingPane.DockingPaneLayout", "DockingPaneLayout_wrapped");
			dictP2A.Add("XtremeDockingPane.IDockingPaneLayout", "IDockingPaneLayout_wrapped");
			dictP2A.Add("XtremeDockingPane.DockingPaneKeyboardNavigate", "DockingPaneKeyboardNavigate_wrapped");
			dictP2A.Add("AxXtremeDockingPane._DDockingPaneEvents_AttachPaneEvent", "_DDockingPaneEvents_AttachPaneEvent_wrapped");
			dictP2A.Add("AxXtremeDockingPane._DDockingPaneEvents_AttachPaneEventHandler", "_DDockingPaneEvents_AttachPaneEventHandler_wrapped");
			dictP2A.Add("AxXtremeDockingPane._DDockingPaneEvents_GetClientBordersWidthEvent", "_DDockingPaneEvents_GetClientBordersWidthEvent_wrapped");
			dictP2A.Add("AxXtremeDockingPane._DDockingPaneEvents_GetClientBordersWidthEventHandler", "_DDockingPaneEvents_GetClientBordersWidthEventHandler_wrapped");
			dictP2A.Add("AxXtremeDockingPane._DDockingPaneEvents_ActionEvent", "_DDockingPaneEvents_ActionEvent_wrapped");
			dictP2A.Add("XtremeDockingPane.DockingPaneAction", "DockingPaneAction_wrapped");
			dictP2A.Add("XtremeDockingPane.PaneActionContainer", "PaneActionContainer_wrapped");
			dictP2A.Add("XtremeDockingPane.IPaneActionContainer", "IPaneActionContainer_wrapped");
			dictP2A.Add("AxXtremeDockingPane._DDockingPaneEvents_ActionEventHandler", "_DDockingPaneEvents_ActionEventHandler_wrapped");
			dictP2A.Add("AxXtremeDockingPane._DDockingPaneEvents_ResizeClientEvent", "_DDockingPaneEvents_ResizeClientEvent_wrapped");
			dictP2A.Add("AxXtremeDockingPane._DDockingPaneEvents_ResizeClientEventHandler", "_DDockingPaneEvents_ResizeClientEventHandler_wrapped");
			dictP2A.Add("AxXtremeDockingPane._DDockingPaneEvents_RClickEvent", "_DDockingPaneEvents_RClickEvent_wrapped");
			dictP2A.Add("AxXtremeDockingPane._DDockingPaneEvents_RClickEventHandler", "_DDockingPaneEvents_RClickEventHandler_wrapped");
			dictP2A.Add("AxXtremeDockingPane._DDockingPaneEvents_PanePopupMenuEvent", "_DDockingPaneEvents_PanePopupMenuEvent_wrapped");
			dictP2A.Add("AxXtremeDockingPane._DDockingPaneEvents_PanePopupMenuEventHandler", "_DDockingPaneEvents_PanePopupMenuEventHandler_wrapped");
			dictP2A.Add("XtremeDockingPane.DockingPaneGlobalSettingsClass", "DockingPaneGlobalSettingsClass_wrapped");
			dictP2A.Add("XtremeDockingPane.ColorManager", "ColorManager_wrapped");
			dictP2A.Add("XtremeDockingPane.IColorManager", "IColorManager_wrapped");
			dictP2A.Add("XtremeDockingPane.XTPCurrentSystemTheme", "XTPCurrentSystemTheme_wrapped");
			dictP2A.Add("XtremeDockingPane.XTPColorManagerColor", "XTPColorManagerColor_wrapped");
			NewTypes = new Dictionary<Type, Type>();
			OldTypes = new Dictionary<Type, Type>();
			// Scans only the assemblies already loaded when the type is first touched, so the
			// library assemblies must be loaded by then.
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				List<string> dllname = new List<string>();
				dllname.Add("axxtremedockingpane");
				dllname.Add("xtremedockingpane");
				// The simple name is the part of FullName before the first comma, lowercased, so
				// the match ignores case and version.
				if (dllname.Contains(a.FullName.Substring(0, a.FullName.IndexOf(",")).ToLower()))
				{
					foreach (Module m in a.GetModules())
					{
						foreach (Type t in m.GetTypes())
						{
							if (dictP2A.ContainsKey(t.FullName))
							{
								if (NewTypes.ContainsKey(Type.GetType("Proxy."+dictP2A[t.FullName])))
								{
									System.Windows.Forms.MessageBox.Show(t.FullName);
								}
								// Type.GetType with a namespace-qualified name and no assembly
								// searches the calling assembly, which is where the Proxy classes
								// are found.
								NewTypes.Add(Type.GetType("Proxy."+dictP2A[t.FullName]), t);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Detaches all handlers recorded through delegateHolder.
		/// </summary>
		public static void Close()
		{
			delegateHolder.Close();
		}
	}
}
