/*
 * Wraps an object whose type is known only at run time and forwards each property and method to it
 * by reflection. The constructor stores the object and takes its type from __TypeHolder.NewTypes,
 * keyed by this wrapper's own type. Every member then finds the real member on that stored type by
 * name, and for methods also by parameter types, on each call. Enum-typed arguments are passed as
 * int, wrapper arguments are unwrapped to their __obj, and non-null object results are wrapped
 * again. Two wrappers count as equal when they hold the same underlying reference.
 */
using System;
namespace Proxy
{
    class IImageManagerIcons_wrapped
    {
        /// <summary>
        /// The wrapped object; other wrappers read this field directly when they pass this one as
        /// an argument.
        /// </summary>
        public object __obj;
        /// <summary>
        /// Looked up once in the constructor and reused for all later reflection lookups.
        /// </summary>
        Type __typ;
        public IImageManagerIcons_wrapped(object __obj) { this.__obj = __obj; this.__typ = __TypeHolder.NewTypes[typeof(IImageManagerIcons_wrapped)]; }
        public override bool Equals(object obj)
            {
                // Checks the exact run-time type, so an instance of a derived wrapper type never
                // equals a base one.
                if (obj == null || GetType() != obj.GetType())
                {
                    return false;
                }
                // Compares references, not values, so two wrappers around the same object are
                // equal even though the wrappers are different instances.
                return __obj == ((IImageManagerIcons_wrapped)obj).__obj;
            }
            public override int GetHashCode()
            {
                // Uses the wrapped object's hash so it agrees with Equals, which compares the
                // wrapped objects.
                return __obj.GetHashCode();
            }
            public static bool operator ==(IImageManagerIcons_wrapped a, IImageManagerIcons_wrapped b)
            {
                // Covers both null and the same wrapper instance before any field is read.
                if (System.Object.ReferenceEquals(a, b))
                {
                    return true;
                }
                
                // The casts to object stop this from calling the overloaded operator again and
                // recursing.
                if (((object)a == null) || ((object)b == null))
                {
                    return false;
                }
                // Same reference rule as Equals, so == and Equals give the same answer for two
                // non-null wrappers.
                return a.__obj == b.__obj;
            }
            public static bool operator !=(IImageManagerIcons_wrapped a, IImageManagerIcons_wrapped b)
            {
                return !(a == b);
            }
            
            public System.Boolean DrawReverted
            {
                get
                {
                    // GetValue returns a boxed value, and the cast unboxes it; it throws if the
                    // real property holds another type.
                    return (System.Boolean)__typ.GetProperty("DrawReverted").GetValue(__obj, null)
                    ;
                }
                set
                {
                    // The property is found by name on every access; nothing is cached between
                    // calls.
                    __typ.GetProperty("DrawReverted").SetValue(__obj, value, null)
                    ;
                }
            }
            public System.UInt32 MaskColor
            {
                get
                {
                    return (System.UInt32)__typ.GetProperty("MaskColor").GetValue(__obj, null)
                    ;
                }
                set
                {
                    __typ.GetProperty("MaskColor").SetValue(__obj, value, null)
                    ;
                }
            }
            /// <summary>
            /// Read-only here because only a getter is forwarded.
            /// </summary>
            public System.Int32 Count
            {
                get
                {
                    return (System.Int32)__typ.GetProperty("Count").GetValue(__obj, null)
                    ;
                }
                
            }
            public System.Boolean IsAlphaIconsSupported
            {
                get
                {
                    return (System.Boolean)__typ.GetProperty("IsAlphaIconsSupported").GetValue(__obj, null)
                    ;
                }
                
            }
            public void AddIcon(System.Int32 Handle, System.Int32 Command, XTPImageState_wrapped imageState)
            {
                {
                    // Overloads are matched by exact parameter types, so the third type must be
                    // the mapped enum type, not the wrapper enum itself.
                    System.Reflection.MethodInfo method = __typ.GetMethod("AddIcon", new System.Type[] { typeof(System.Int32), typeof(System.Int32), __TypeHolder.NewTypes[typeof(XTPImageState_wrapped)] });
                    // The wrapper enum is converted to int, and reflection turns it into the real
                    // enum type when it binds the argument. Any exception thrown by the target
                    // reaches the caller wrapped in a TargetInvocationException.
                    method.Invoke(__obj, new object[] { Handle, Command, (int)imageState });
                }

            }

            public void LoadIcon(System.String Path, System.Int32 Command, XTPImageState_wrapped imageState)
            {
                {
                    System.Reflection.MethodInfo method = __typ.GetMethod("LoadIcon", new System.Type[] { typeof(System.String), typeof(System.Int32), __TypeHolder.NewTypes[typeof(XTPImageState_wrapped)] });
                    method.Invoke(__obj, new object[] { Path, Command, (int)imageState });
                }

            }

            public void AddBitmap(System.Int32 Handle, object Commands, XTPImageState_wrapped imageState, System.Boolean Alpha)
            {
                {
                    System.Reflection.MethodInfo method = __typ.GetMethod("AddBitmap", new System.Type[] { typeof(System.Int32), typeof(System.Object), __TypeHolder.NewTypes[typeof(XTPImageState_wrapped)], typeof(System.Boolean) });
                    // Commands is passed through untouched, since the target parameter is declared
                    // as object.
                    method.Invoke(__obj, new object[] { Handle, Commands, (int)imageState, Alpha });
                }

            }

            public void LoadBitmap(System.String Path, object Commands, XTPImageState_wrapped imageState)
            {
                {
                    System.Reflection.MethodInfo method = __typ.GetMethod("LoadBitmap", new System.Type[] { typeof(System.String), typeof(System.Object), __TypeHolder.NewTypes[typeof(XTPImageState_wrapped)] });
                    method.Invoke(__obj, new object[] { Path, Commands, (int)imageState });
                }

            }

            public void LoadBitmapFromResource(System.Int32 Module, System.Int32 Resource, object Commands, XTPImageState_wrapped imageState)
            {
                {
                    System.Reflection.MethodInfo method = __typ.GetMethod("LoadBitmapFromResource", new System.Type[] { typeof(System.Int32), typeof(System.Int32), typeof(System.Object), __TypeHolder.NewTypes[typeof(XTPImageState_wrapped)] });
                    method.Invoke(__obj, new object[] { Module, Resource, Commands, (int)imageState });
                }

            }

            public void LoadIconFromResource(System.Int32 Module, System.Int32 Resource, System.Int32 Command, XTPImageState_wrapped imageState)
            {
                {
                    System.Reflection.MethodInfo method = __typ.GetMethod("LoadIconFromResource", new System.Type[] { typeof(System.Int32), typeof(System.Int32), typeof(System.Int32), __TypeHolder.NewTypes[typeof(XTPImageState_wrapped)] });
                    method.Invoke(__obj, new object[] { Module, Resource, Command, (int)imageState });
                }

            }

            public void RemoveAll()
            {
                {
                    // An empty type array selects the overload that takes no parameters.
                    System.Reflection.MethodInfo method = __typ.GetMethod("RemoveAll", new System.Type[] {  });
                    method.Invoke(__obj, new object[] {  });
                }

            }

            public void AddIcons(IImageManagerIcons_wrapped Icons)
            {
                {
                    // The parameter type is looked up through the concrete
                    // ImageManagerIcons_wrapped key, even though the argument is declared as the
                    // interface wrapper.
                    System.Reflection.MethodInfo method = __typ.GetMethod("AddIcons", new System.Type[] { __TypeHolder.NewTypes[typeof(ImageManagerIcons_wrapped)] });
                    // Unwraps the argument and passes null through unchanged, so the target gets
                    // the raw object and never the wrapper.
                    method.Invoke(__obj, new object[] { Icons == null ? null : Icons.__obj });
                }

            }

            public void RemoveIcon(System.Int32 Command)
            {
                {
                    System.Reflection.MethodInfo method = __typ.GetMethod("RemoveIcon", new System.Type[] { typeof(System.Int32) });
                    method.Invoke(__obj, new object[] { Command });
                }

            }

            public void RefreshAll()
            {
                {
                    System.Reflection.MethodInfo method = __typ.GetMethod("RefreshAll", new System.Type[] {  });
                    method.Invoke(__obj, new object[] {  });
                }

            }

            public ImageManagerIcon_wrapped GetImage(System.Int32 Command, System.Int32 Width)
            {
                // If no method matches these parameter types, GetMethod returns null and the
                // Invoke call below throws a NullReferenceException.
                System.Reflection.MethodInfo method = __typ.GetMethod("GetImage", new System.Type[] { typeof(System.Int32), typeof(System.Int32) });
                var ___ret = method.Invoke(__obj, new object[] { Command, Width });
                // A null result stays null; for example, asking for a command with no image gives
                // null instead of an empty wrapper.
                return ___ret != null ? new ImageManagerIcon_wrapped(___ret) : null;
            }

            public void DoPropExchange(PropExchange_wrapped pPX)
            {
                {
                    System.Reflection.MethodInfo method = __typ.GetMethod("DoPropExchange", new System.Type[] { __TypeHolder.NewTypes[typeof(PropExchange_wrapped)] });
                    // Unwraps the argument the same way AddIcons does, so a null pPX is passed
                    // through as null.
                    method.Invoke(__obj, new object[] { pPX == null ? null : pPX.__obj });
                }

            }
    }
}
