/*
 * Maps local wrapper types to the matching types in a loaded assembly, and subscribes handlers
 * written against wrapper types to events of the wrapped objects. LoadTypes must run first,
 * because EventWrapper and AddEventWrapped both read NewTypes. DelegateHolder records each
 * attached handler per target and event, so that RemoveEvent can find the delegate actually
 * attached and Close can detach them. A single static DelegateHolder serves all callers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace RalveVio.Win64
{
	class __TypeHolder
	{
		/// <summary>
		/// Key is the local wrapper type, value the type in the loaded assembly found by full name.
		/// </summary>
		static public Dictionary<Type, Type> NewTypes { get; private set; }
		static public Dictionary<Type, Type> OldTypes { get; private set; }
		static public void LoadTypes(Assembly asm)
		{
			// Keys are full type names in the loaded assembly; values are simple names of wrapper
			// types in RalveVio.Win64.
			Dictionary<string, string> types = new Dictionary<string, string>();

            types.Add("MapInfo.Types.IRibbon", "IRibbon_wrapped");
            types.Add("MapInfo.Types.IRibbonTabCollection", "IRibbonTabCollection_wrapped");
            types.Add("MapInfo.Types.IRibbonTab", "IRibbonTab_wrapped");
            types.Add("MapInfo.Types.IRibbonControlGroupCollection", "IRibbonControlGroupCollection_wrapped");
            types.Add("MapInfo.Types.IRibbonControlGroup", "IRibbonControlGroup_wrapped");
            types.Add("MapInfo.Types.ICommandContract", "ICommandContract_wrapped");
            types.Add("MapInfo.Types.IRibbonToolTip", "IRibbonToolTip_wrapped");
            types.Add("MapInfo.Types.IRibbonContextualTabGroupCollection", "IRibbonContextualTabGroupCollection_wrapped");
            types.Add("MapInfo.Types.IRibbonContextualTabGroup", "IRibbonContextualTabGroup_wrapped");
            types.Add("MapInfo.Types.IMapInfoControlCollection", "IMapInfoControlCollection_wrapped");
            types.Add("MapInfo.Types.IMapInfoControl", "IMapInfoControl_wrapped");
            types.Add("MapInfo.Types.ControlType", "ControlType_wrapped");
            types.Add("MapInfo.Types.IRibbonButtonControl", "IRibbonButtonControl_wrapped");
            types.Add("MapInfo.Types.MapInfoRibbonToolTip", "MapInfoRibbonToolTip_wrapped");
			// Recreated on each call, so a second LoadTypes discards the earlier mapping.
			NewTypes = new Dictionary<Type, Type>();
			OldTypes = new Dictionary<Type, Type>();

			foreach (Module m in asm.GetModules())
			{
				foreach (Type t in m.GetTypes())
				{
					if (types.ContainsKey(t.FullName))
					{
						// Type.GetType gets a name with no assembly part, so it searches the
						// calling assembly and mscorlib. Add throws if two modules yield a type
						// with the same mapped name.
						NewTypes.Add(Type.GetType("RalveVio.Win64." + types[t.FullName]), t);
					}
				}
			}
		}

		public static DelegateHolder delegateHolder = new DelegateHolder();
		internal class EventWrapper
		{
			object __obj;
			Type __wrapper;
			MethodInfo __met;
			public EventWrapper(object __obj, MethodInfo __met)
			{
				this.__obj = __obj;
				this.__met = __met;
				// The handler must take at least two parameters; the type of the second decides
				// which wrapper the raw event arguments are put in.
				var t = __met.GetParameters()[1].ParameterType;
				if (__TypeHolder.NewTypes.ContainsKey(t))
				{
					__wrapper = t;
				}
			}
			public void Foo(object sender, object e)
			{
				try
				{
					// The raw arguments go to the wrapper's single-object constructor, and the
					// original method then runs on its original target.
					__met.Invoke(__obj, new object[] { sender, Activator.CreateInstance(__wrapper, new object[] { e }) });
				}
				catch (Exception ex)
				{
					// Errors are shown in a dialog with the full exception text instead of going
					// back to the event source.
					MessageBox.Show("Произошла ошибка при :" + Environment.NewLine + ex.ToString(), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		internal class DelegateHolder
		{
			/// <summary>
			/// Nesting: target object, then event, then the delegate the caller passed, then the
			/// delegates actually attached for it.
			/// </summary>
			private Dictionary<object, Dictionary<EventInfo, Dictionary<Delegate, List<Delegate>>>> events = new Dictionary<object, Dictionary<EventInfo, Dictionary<Delegate, List<Delegate>>>>();

			public DelegateHolder()
			{

			}
			private void AddToDictionary(object __obj, EventInfo ei, Delegate deleg, Delegate deleg_u)
			{
				if (!events.ContainsKey(__obj))
				{
					events.Add(__obj, new Dictionary<EventInfo, Dictionary<Delegate, List<Delegate>>>());
				}
				if (!events[__obj].ContainsKey(ei))
				{
					events[__obj].Add(ei, new Dictionary<Delegate, List<Delegate>>());
				}
				if (!events[__obj][ei].ContainsKey(deleg))
				{
					events[__obj][ei].Add(deleg, new List<Delegate>());
				}
				// Subscribing an equal delegate again adds a second attached delegate to the same
				// list.
				events[__obj][ei][deleg].Add(deleg_u);
			}
			#region
			/// <summary>
			/// Prunes each level once it is empty, so lookups in RemoveEvent see no stale keys; the
			/// caller must make sure the entries exist.
			/// </summary>
			private void RemoveFromDictionary(object __obj, EventInfo ei, Delegate deleg, Delegate deleg_u)
			{

				events[__obj][ei][deleg].Remove(deleg_u);
				if (events[__obj][ei][deleg].Count == 0)
				{
					events[__obj][ei].Remove(deleg);
					if (events[__obj][ei].Count == 0)
					{
						events[__obj].Remove(ei);
						if (events[__obj].Count == 0)
						{
							events.Remove(__obj);
						}
					}
				}
			}
			#endregion
			public void AddEvent(object __obj, EventInfo ei, Delegate deleg)
			{
				ei.AddEventHandler(__obj, deleg);
				AddToDictionary(__obj, ei, deleg, deleg);
			}
			public void AddEventWrapped(object __obj, EventInfo ei, Type delegType, Delegate deleg)
			{
				__TypeHolder.EventWrapper __wrap = new __TypeHolder.EventWrapper(deleg.Target, deleg.Method);
				// Builds a delegate of the mapped foreign type bound to the wrapper's Foo, and
				// records it under the caller's delegate, so the caller can later remove it with
				// that same delegate.
				var deleg_u = Delegate.CreateDelegate(__TypeHolder.NewTypes[delegType], __wrap, __wrap.GetType().GetMethod("Foo"));
				ei.AddEventHandler(__obj, deleg_u);
				AddToDictionary(__obj, ei, deleg, deleg_u);
			}
			public void RemoveEvent(object __obj, EventInfo ei, Delegate deleg)
			{
				// An unknown target, event or delegate is ignored.
				if (events.ContainsKey(__obj) && events[__obj].ContainsKey(ei) && events[__obj][ei].ContainsKey(deleg))
				{
					
					// Takes the oldest attached delegate; each call detaches one subscription.
					var deleg_u = events[__obj][ei][deleg][0];
					ei.RemoveEventHandler(__obj, deleg_u);
					RemoveFromDictionary(__obj, ei, deleg, deleg_u);
				}
			}

			public void Close()
			{
				// Keys are copied first, because RemoveEvent changes the dictionaries and changing
				// them during the foreach would throw.
				List<object[]> ev = new List<object[]>();
				foreach (var __obj in events.Keys)
				{
					foreach (var ei in events[__obj].Keys)
					{
						foreach (var deleg in events[__obj][ei].Keys)
						{
							ev.Add(new object[] { __obj, ei, deleg });
						}
					}
				}

				foreach (var a in ev)
				{
					RemoveEvent(a[0], a[1] as EventInfo, a[2] as Delegate);
				}
			}
		}
		public static void Close()
		{
			delegateHolder.Close();
		}
	}
}
