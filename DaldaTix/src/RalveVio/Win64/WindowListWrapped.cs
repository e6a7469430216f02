namespace RalveVio.Win64
{
    namespace WindowListWrapped
    {
        using System;
        using System.Collections;
        using System.Collections.Generic;
        using System.Collections.Specialized;
        using System.Reflection;
        using System.Windows;

        /// <summary>
        /// Maps the window wrappers of this namespace to the host types they stand for, loaded from
        /// the host types assembly, and keeps the host events they attach so Close can detach them.
        /// </summary>
        class __TypeHolder
        {
            static public Dictionary<Type, Type> NewTypes { get; private set; }
            public static RalveVio.Win64.__TypeHolder.DelegateHolder delegateHolder = new RalveVio.Win64.__TypeHolder.DelegateHolder();

            /// <summary>
            /// Calling this again replaces the dictionary, so earlier mappings are lost.
            /// </summary>
            static public void LoadTypes(Assembly asm)
            {
                // Keys are full host type names, values are wrapper class names without the namespace.
                Dictionary<string, string> types = new Dictionary<string, string>();
                types.Add("MapInfo.Types.WindowInfo", "WindowInfo_wrapped");
                NewTypes = new Dictionary<Type, Type>();

                foreach (Module m in asm.GetModules())
                {
                    foreach (Type t in m.GetTypes())
                    {
                        if (types.ContainsKey(t.FullName))
                        {
                            NewTypes.Add(Type.GetType("RalveVio.Win64.WindowListWrapped." + types[t.FullName]), t);
                        }
                    }
                }
            }

            /// <summary>
            /// Detaches every host handler attached through the wrappers of this namespace.
            /// </summary>
            public static void Close()
            {
                delegateHolder.Close();
            }
        }

        /// <summary>
        /// Late-bound view of the host's window list (MapInfoProApplication.Windows). Items are
        /// wrapped as they are enumerated; the lookups walk the list.
        /// </summary>
        internal class WindowList_wrapped : IEnumerable<WindowInfo_wrapped>
        {
            public object __obj;

            private System.Type __typ;

            public WindowList_wrapped(object __obj)
            {
                this.__obj = __obj;
                this.__typ = __obj.GetType();
            }

            /// <summary>
            /// The host list's own CollectionChanged; handlers receive the host's window objects.
            /// </summary>
            public event NotifyCollectionChangedEventHandler CollectionChanged
            {
                add
                {
                    __TypeHolder.delegateHolder.AddEvent(this.__obj, this.__typ.GetEvent("CollectionChanged"), value);
                }
                remove
                {
                    __TypeHolder.delegateHolder.RemoveEvent(this.__obj, this.__typ.GetEvent("CollectionChanged"), value);
                }
            }

            public IEnumerator<WindowInfo_wrapped> GetEnumerator()
            {
                foreach (object w in (IEnumerable)this.__obj)
                {
                    if (w != null)
                        yield return new WindowInfo_wrapped(w);
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            /// <summary>
            /// The window whose docked control has this name (the Name of a DockingParams node of
            /// the host's dock state), or null.
            /// </summary>
            public WindowInfo_wrapped FromName(string name)
            {
                foreach (WindowInfo_wrapped w in this)
                {
                    FrameworkElement uc = w.UserControl;
                    if (uc != null && uc.Name == name)
                        return w;
                }
                return null;
            }

            /// <summary>
            /// The window whose docked control is this element, or null.
            /// </summary>
            public WindowInfo_wrapped FromControl(FrameworkElement control)
            {
                if (control == null) return null;
                foreach (WindowInfo_wrapped w in this)
                {
                    if (w.UserControl == control)
                        return w;
                }
                return null;
            }

            /// <summary>
            /// The window with this MapBasic window id, or null.
            /// </summary>
            public WindowInfo_wrapped FromId(int id)
            {
                foreach (WindowInfo_wrapped w in this)
                {
                    if (w.WindowId == id)
                        return w;
                }
                return null;
            }
        }

        /// <summary>
        /// Late-bound view of one host window. Members are looked up by name on the wrapped
        /// object's runtime type on each call.
        /// </summary>
        internal class WindowInfo_wrapped
        {
            public object __obj;

            private System.Type __typ;

            public WindowInfo_wrapped(object __obj)
            {
                this.__obj = __obj;
                this.__typ = __obj.GetType();
            }

            public bool IsDocumentWindow
            {
                get
                {
                    return (bool)this.__typ.GetProperty("IsDocumentWindow").GetValue(this.__obj, null);
                }
            }

            public FrameworkElement UserControl
            {
                get
                {
                    return this.__typ.GetProperty("UserControl").GetValue(this.__obj, null) as FrameworkElement;
                }
            }

            public int WindowId
            {
                get
                {
                    return (int)this.__typ.GetProperty("WindowId").GetValue(this.__obj, null);
                }
            }

            public string Caption
            {
                get
                {
                    return (string)this.__typ.GetProperty("Caption").GetValue(this.__obj, null);
                }
            }

            public bool Visible
            {
                get
                {
                    return (bool)this.__typ.GetProperty("Visible").GetValue(this.__obj, null);
                }
                set
                {
                    this.__typ.GetProperty("Visible").SetValue(this.__obj, value, null);
                }
            }

            /// <summary>
            /// The host enum is unboxed to int and read as WindowType_wrapped, so both use the same
            /// numbers.
            /// </summary>
            public WindowType_wrapped WindowType
            {
                get
                {
                    return (WindowType_wrapped)(int)this.__typ.GetProperty("WindowType").GetValue(this.__obj, null);
                }
            }

            public string WindowGroup
            {
                set
                {
                    this.__typ.GetProperty("WindowGroup").SetValue(this.__obj, value, null);
                }
            }
        }
    }
}
