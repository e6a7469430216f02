/*
 * Wrapper classes that expose a fixed set of members and forward each one, by reflection, to an
 * object held only as object. That object is either passed in or, for the tooltip, created from a
 * type looked up in __TypeHolder.NewTypes. Every property read or write, indexer access and method
 * call asks the stored System.Type for the member by name, then invokes it on __obj. Results that
 * are themselves target objects are wrapped in the matching wrapper, and wrapper arguments are
 * unwrapped to their __obj before the call. Equality across all wrappers means "same target
 * reference", and the implicit conversions rewrap one target under a different member set without
 * copying it.
 */
namespace RalveVio.Win64
{
    using System.Reflection;

    /// <summary>
    /// Forwards list-style operations (count, indexers, add, insert, remove, search) to a
    /// collection object, wrapping each returned control in IMapInfoControl_wrapped.
    /// </summary>
    internal class IMapInfoControlCollection_wrapped
    {
        /// <summary>
        /// The target all calls go to; public so other wrappers can unwrap it when passing this
        /// collection as an argument or property value.
        /// </summary>
        public object __obj;

        /// <summary>
        /// Resolved once in the constructor and reused for every member lookup; the lookups
        /// themselves are not cached and run again on each access.
        /// </summary>
        private System.Type __typ;

        /// <summary>
        /// The argument must be non-null, because its GetType() is read immediately and would throw
        /// NullReferenceException otherwise.
        /// </summary>
        public IMapInfoControlCollection_wrapped(object __obj)
        {
            this.__obj = __obj;
            // Uses the concrete runtime type, so members are found as the actual collection class
            // declares them rather than through a mapped type.
            this.__typ = __obj.GetType();
        }


        public override bool Equals(object obj)
        {
            // The exact-type check means a wrapper of a different wrapper class around the same
            // target is never equal, even though both hold the same __obj.
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            // Both sides are typed object, so this == is reference equality: two separately
            // created wrappers of one target compare equal, while two distinct but value-equal
            // targets do not.
            return this.__obj == ((IMapInfoControlCollection_wrapped)obj).__obj;
        }

        public override int GetHashCode()
        {
            // Consistent with Equals, because equal wrappers hold the same reference and so get
            // the same hash; a dictionary keyed by wrappers groups them by target.
            return this.__obj.GetHashCode();
        }

        public static bool operator ==(IMapInfoControlCollection_wrapped a, IMapInfoControlCollection_wrapped b)
        {
            // Covers both-null and same-instance cases before any field access, so a == null with
            // a null a returns true without dereferencing.
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            // Casting to object forces reference comparison here; using == on the wrapper type
            // itself would call this operator again and recurse without end.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Example: var a = new IMapInfoControlCollection_wrapped(t); var b = new
            // IMapInfoControlCollection_wrapped(t); a == b is true because both __obj fields point
            // at t.
            return a.__obj == b.__obj;
        }

        public static bool operator !=(IMapInfoControlCollection_wrapped a, IMapInfoControlCollection_wrapped b)
        {
            return !(a == b);
        }

        public int Count
        {
            get
            {
                // The boxed result is unboxed straight to int, so the target's Count must be
                // exactly an int property or the cast throws InvalidCastException.
                return (int)this.__typ.GetProperty("Count").GetValue(this.__obj, null);
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return (bool)this.__typ.GetProperty("IsReadOnly").GetValue(this.__obj, null);
            }
        }

        /// <summary>
        /// A null slot comes back as null rather than a wrapper around null; setting null stores
        /// null on the target instead of dereferencing value.
        /// </summary>
        public IMapInfoControl_wrapped this[int index]
        {
            get
            {
                // "Item" is the name the C# compiler gives indexers; the type array picks the int
                // overload out of the two indexers the target is expected to have.
                object ret = this.__typ.GetProperty("Item", new System.Type[] { typeof(int) }).GetValue(this.__obj, new object[] { index });
                if(ret != null)
                    return new IMapInfoControl_wrapped(ret);
                return null;
            }
            set
            {
                // Unwraps value to the raw control so the target receives its own object type, not
                // the wrapper.
                this.__typ.GetProperty("Item", new System.Type[] { typeof(int) }).SetValue(this.__obj, value == null ? null : value.__obj, new object[] { index });
            }
        }

        /// <summary>
        /// Read-only lookup by name; selects the string overload of "Item", distinct from the int
        /// one above by its parameter type.
        /// </summary>
        public IMapInfoControl_wrapped this[string name]
        {
            get
            {
                object ret = this.__typ.GetProperty("Item", new System.Type[] { typeof(string) }).GetValue(this.__obj, new object[] { name });
                if(ret != null)
                    return new IMapInfoControl_wrapped(ret);
                return null;
            }
        }

        /// <summary>
        /// Adds an existing control; the overload taking name, caption and type further down builds
        /// a new one instead.
        /// </summary>
        public void Add(IMapInfoControl_wrapped item)
        {
            // A null item is passed through as null, so the target's own Add decides what a null
            // means.
            object[] __args = new object[] { item == null ? null : item.__obj };
            // The parameter type comes from the NewTypes map rather than from item, so the lookup
            // still works when item is null and matches the signature the target declares.
            System.Reflection.MethodInfo __method = this.__typ.GetMethod("Add", new System.Type[] { __TypeHolder.NewTypes[typeof(IMapInfoControl_wrapped)] });
            // Any exception thrown by the target reaches the caller wrapped in
            // TargetInvocationException, as MethodInfo.Invoke does.
            __method.Invoke(this.__obj, __args);
                                                
        }

        /// <summary>
        /// An empty Type array selects the parameterless Clear overload specifically.
        /// </summary>
        public void Clear()
        {
            System.Reflection.MethodInfo __method = this.__typ.GetMethod("Clear", new System.Type[] {  });
            __method.Invoke(this.__obj, new object[] {  });
                                                
        }

        /// <summary>
        /// Membership is decided by the target using the unwrapped object, so the wrapper's own
        /// Equals plays no part.
        /// </summary>
        public bool Contains(IMapInfoControl_wrapped item)
        {
            object[] __args = new object[] { item == null ? null : item.__obj };
            object __result;
            System.Reflection.MethodInfo __method = this.__typ.GetMethod("Contains", new System.Type[] { __TypeHolder.NewTypes[typeof(IMapInfoControl_wrapped)] });
            __result = __method.Invoke(this.__obj, __args);
            // Unboxed directly to bool; the target's Contains must return bool.
            return (bool)__result;
                                                
        }

        /// <summary>
        /// Returns the target's own result, which for list-like Remove is false when the item was
        /// not present.
        /// </summary>
        public bool Remove(IMapInfoControl_wrapped item)
        {
            object[] __args = new object[] { item == null ? null : item.__obj };
            object __result;
            System.Reflection.MethodInfo __method = this.__typ.GetMethod("Remove", new System.Type[] { __TypeHolder.NewTypes[typeof(IMapInfoControl_wrapped)] });
            __result = __method.Invoke(this.__obj, __args);
            return (bool)__result;
                                                
        }

        /// <summary>
        /// Returns whatever index the target reports, for example -1 from a list-style IndexOf when
        /// the control is absent.
        /// </summary>
        public int IndexOf(IMapInfoControl_wrapped item)
        {
            object[] __args = new object[] { item == null ? null : item.__obj };
            object __result;
            System.Reflection.MethodInfo __method = this.__typ.GetMethod("IndexOf", new System.Type[] { __TypeHolder.NewTypes[typeof(IMapInfoControl_wrapped)] });
            __result = __method.Invoke(this.__obj, __args);
            return (int)__result;
                                                
        }

        /// <summary>
        /// Example: Insert(2, item) builds args {2, item.__obj} and looks up Insert(int, mapped
        /// control type), so the int overload here never collides with the four-argument Insert
        /// below.
        /// </summary>
        public void Insert(int index, IMapInfoControl_wrapped item)
        {
            object[] __args = new object[] { index, item == null ? null : item.__obj };
            System.Reflection.MethodInfo __method = this.__typ.GetMethod("Insert", new System.Type[] { typeof(int), __TypeHolder.NewTypes[typeof(IMapInfoControl_wrapped)] });
            __method.Invoke(this.__obj, __args);
                                                
        }

        /// <summary>
        /// Only the index is forwarded; the target performs any range check.
        /// </summary>
        public void RemoveAt(int index)
        {
            object[] __args = new object[] { index };
            System.Reflection.MethodInfo __method = this.__typ.GetMethod("RemoveAt", new System.Type[] { typeof(int) });
            __method.Invoke(this.__obj, __args);
                                                
        }

        /// <summary>
        /// Asks the target to build a control from name, caption and type; whether it is also added
        /// depends on the target's Create, which is not visible here.
        /// </summary>
        public IMapInfoControl_wrapped Create(string name, string caption, ControlType_wrapped controlType)
        {
            // The wrapper enum is passed as its int value, so its numbers must line up with the
            // target's enum members.
            object[] __args = new object[] { name, caption, (int)controlType };
            object __result;
            // The third parameter type is whatever NewTypes maps ControlType_wrapped to, so this
            // finds the target's real Create(string, string, enum) overload.
            System.Reflection.MethodInfo __method = this.__typ.GetMethod("Create", new System.Type[] { typeof(string), typeof(string), __TypeHolder.NewTypes[typeof(ControlType_wrapped)] });
            __result = __method.Invoke(this.__obj, __args);
            // A null result stays null instead of becoming a wrapper around null.
            if (__result != null)
                return new IMapInfoControl_wrapped(__result);
            else
                return null;
                                                
        }

        /// <summary>
        /// Same three-argument shape as Create; overload resolution against the other Add relies on
        /// the differing parameter type arrays.
        /// </summary>
        public IMapInfoControl_wrapped Add(string name, string caption, ControlType_wrapped controlType)
        {
            object[] __args = new object[] { name, caption, (int)controlType };
            object __result;
            System.Reflection.MethodInfo __method = this.__typ.GetMethod("Add", new System.Type[] { typeof(string), typeof(string), __TypeHolder.NewTypes[typeof(ControlType_wrapped)] });
            __result = __method.Invoke(this.__obj, __args);
            if (__result != null)
                return new IMapInfoControl_wrapped(__result);
            else
                return null;
                                                
        }

        /// <summary>
        /// Four-argument form: position first, then the same name, caption and type as Create; the
        /// returned control is wrapped only when non-null.
        /// </summary>
        public IMapInfoControl_wrapped Insert(int index, string name, string caption, ControlType_wrapped controlType)
        {
            object[] __args = new object[] { index, name, caption, (int)controlType };
            object __result;
            System.Reflection.MethodInfo __method = this.__typ.GetMethod("Insert", new System.Type[] { typeof(int), typeof(string), typeof(string), __TypeHolder.NewTypes[typeof(ControlType_wrapped)] });
            __result = __method.Invoke(this.__obj, __args);
            if (__result != null)
                return new IMapInfoControl_wrapped(__result);
            else
                return null;
                                                
        }

        /// <summary>
        /// Returns the target's raw result unwrapped; callers get whatever object the target
        /// produces.
        /// </summary>
        public object InitializeLifetimeService()
        {
            object __result;
            System.Reflection.MethodInfo __method = this.__typ.GetMethod("InitializeLifetimeService", new System.Type[] {  });
            __result = __method.Invoke(this.__obj, new object[] {  });
            return __result;
                                                
        }

    }

    /// <summary>
    /// Forwards layout properties and the control type of a single control; convertible to
    /// IRibbonButtonControl_wrapped to reach button members of the same target.
    /// </summary>
    internal class IMapInfoControl_wrapped
    {
        public object __obj;

        private System.Type __typ;

        public IMapInfoControl_wrapped(object __obj)
        {
            this.__obj = __obj;
            // Unlike the other wrappers, members are looked up on the mapped type from NewTypes
            // rather than on __obj.GetType(); reflection still invokes them on __obj, so __obj
            // must be an instance of that mapped type.
            this.__typ = __TypeHolder.NewTypes[typeof(IMapInfoControl_wrapped)];
        }


        /// <summary>
        /// Same reference-based equality as the collection wrapper: equal only for the same wrapper
        /// class and the same target reference.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            return this.__obj == ((IMapInfoControl_wrapped)obj).__obj;
        }

        public override int GetHashCode()
        {
            return this.__obj.GetHashCode();
        }

        /// <summary>
        /// Null handling mirrors the collection wrapper: both null is equal, exactly one null is
        /// unequal, otherwise targets are compared by reference.
        /// </summary>
        public static bool operator ==(IMapInfoControl_wrapped a, IMapInfoControl_wrapped b)
        {
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.__obj == b.__obj;
        }

        public static bool operator !=(IMapInfoControl_wrapped a, IMapInfoControl_wrapped b)
        {
            return !(a == b);
        }

        /// <summary>
        /// The alignment properties pass WPF enum values straight through in both directions; the
        /// target's properties must use these exact enum types for the unboxing casts to succeed.
        /// </summary>
        public System.Windows.HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return (System.Windows.HorizontalAlignment)this.__typ.GetProperty("HorizontalAlignment").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("HorizontalAlignment").SetValue(this.__obj, value, null);
            }
        }

        public System.Windows.VerticalAlignment VerticalAlignment
        {
            get
            {
                return (System.Windows.VerticalAlignment)this.__typ.GetProperty("VerticalAlignment").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("VerticalAlignment").SetValue(this.__obj, value, null);
            }
        }

        public System.Windows.HorizontalAlignment HorizontalContentAlignment
        {
            get
            {
                return (System.Windows.HorizontalAlignment)this.__typ.GetProperty("HorizontalContentAlignment").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("HorizontalContentAlignment").SetValue(this.__obj, value, null);
            }
        }

        public System.Windows.VerticalAlignment VerticalContentAlignment
        {
            get
            {
                return (System.Windows.VerticalAlignment)this.__typ.GetProperty("VerticalContentAlignment").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("VerticalContentAlignment").SetValue(this.__obj, value, null);
            }
        }

        public double Width
        {
            get
            {
                return (double)this.__typ.GetProperty("Width").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("Width").SetValue(this.__obj, value, null);
            }
        }

        public double Height
        {
            get
            {
                return (double)this.__typ.GetProperty("Height").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("Height").SetValue(this.__obj, value, null);
            }
        }

        /// <summary>
        /// Read-only here; no setter is forwarded.
        /// </summary>
        public ControlType_wrapped ControlType
        {
            get
            {
                // Unboxes to int first, then converts, so the two enums are matched by numeric
                // value rather than by name or type.
                return (ControlType_wrapped)(int)this.__typ.GetProperty("ControlType").GetValue(this.__obj, null);
            }
        }
        /// <summary>
        /// Rewraps the same target under the button member set without checking that it really has
        /// those members; a missing one only surfaces when that member is used.
        /// </summary>
        public static implicit operator IRibbonButtonControl_wrapped(IMapInfoControl_wrapped obj)
        {
          
            // The source must be non-null, since its __obj is read directly; the new wrapper
            // resolves members on the target's runtime type, not the mapped control type.
            return new IRibbonButtonControl_wrapped(obj.__obj);
        }

    }

    /// <summary>
    /// Forwards button members (text, icons, command binding, toggle state, sizing) of a ribbon
    /// control; reached either directly or through the implicit conversion from
    /// IMapInfoControl_wrapped.
    /// </summary>
    internal class IRibbonButtonControl_wrapped
    {
        public object __obj;

        private System.Type __typ;

        public IRibbonButtonControl_wrapped(object __obj)
        {
            this.__obj = __obj;
            // Lookup uses the concrete runtime type, so members exist here even if the mapped
            // control type lacks them.
            this.__typ = __obj.GetType();
        }


        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            return this.__obj == ((IRibbonButtonControl_wrapped)obj).__obj;
        }

        public override int GetHashCode()
        {
            return this.__obj.GetHashCode();
        }

        public static bool operator ==(IRibbonButtonControl_wrapped a, IRibbonButtonControl_wrapped b)
        {
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.__obj == b.__obj;
        }

        public static bool operator !=(IRibbonButtonControl_wrapped a, IRibbonButtonControl_wrapped b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Read-only: no setter is forwarded for Name.
        /// </summary>
        public string Name
        {
            get
            {
                return (string)this.__typ.GetProperty("Name").GetValue(this.__obj, null);
            }
        }

        public bool Enabled
        {
            get
            {
                return (bool)this.__typ.GetProperty("Enabled").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("Enabled").SetValue(this.__obj, value, null);
            }
        }

        public string Caption
        {
            get
            {
                return (string)this.__typ.GetProperty("Caption").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("Caption").SetValue(this.__obj, value, null);
            }
        }

        public string KeyTip
        {
            get
            {
                return (string)this.__typ.GetProperty("KeyTip").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("KeyTip").SetValue(this.__obj, value, null);
            }
        }

        /// <summary>
        /// Wraps the returned tooltip only when non-null; a null tooltip reads as null.
        /// </summary>
        public IRibbonToolTip_wrapped ToolTip
        {
            get
            {
                object ret = this.__typ.GetProperty("ToolTip").GetValue(this.__obj, null);
                if(ret != null)
                    return new IRibbonToolTip_wrapped(ret);
                return null;
            }
            set
            {
                // Accepts any IRibbonToolTip_wrapped, including one converted from
                // MapInfoRibbonToolTip_wrapped, and stores its raw target; null clears it.
                this.__typ.GetProperty("ToolTip").SetValue(this.__obj, value == null ? null : value.__obj, null);
            }
        }

        public System.Windows.HorizontalAlignment HorizontalContentAlignment
        {
            get
            {
                return (System.Windows.HorizontalAlignment)this.__typ.GetProperty("HorizontalContentAlignment").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("HorizontalContentAlignment").SetValue(this.__obj, value, null);
            }
        }

        public System.Windows.VerticalAlignment VerticalContentAlignment
        {
            get
            {
                return (System.Windows.VerticalAlignment)this.__typ.GetProperty("VerticalContentAlignment").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("VerticalContentAlignment").SetValue(this.__obj, value, null);
            }
        }

        /// <summary>
        /// Write-only, as is LargeIcon: the wrapper forwards no getter, so the current icon cannot
        /// be read back through it.
        /// </summary>
        public System.Uri SmallIcon
        {
            set
            {
                this.__typ.GetProperty("SmallIcon").SetValue(this.__obj, value, null);
            }
        }

        public System.Uri LargeIcon
        {
            set
            {
                this.__typ.GetProperty("LargeIcon").SetValue(this.__obj, value, null);
            }
        }

        /// <summary>
        /// Command objects are wrapped and unwrapped like the tooltip, so the target only ever sees
        /// its own command object.
        /// </summary>
        public ICommandContract_wrapped Command
        {
            get
            {
                object ret = this.__typ.GetProperty("Command").GetValue(this.__obj, null);
                if(ret != null)
                    return new ICommandContract_wrapped(ret);
                return null;
            }
            set
            {
                this.__typ.GetProperty("Command").SetValue(this.__obj, value == null ? null : value.__obj, null);
            }
        }

        /// <summary>
        /// Passed through untouched in both directions, with no wrapping, so callers deal with raw
        /// objects here.
        /// </summary>
        public object CommandParameter
        {
            get
            {
                return this.__typ.GetProperty("CommandParameter").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("CommandParameter").SetValue(this.__obj, value, null);
            }
        }

        /// <summary>
        /// Write-only numeric id forwarded as a boxed int; the target's property must be int for
        /// SetValue to accept it.
        /// </summary>
        public int MapInfoCommandId
        {
            set
            {
                this.__typ.GetProperty("MapInfoCommandId").SetValue(this.__obj, value, null);
            }
        }

        /// <summary>
        /// Write-only string; no getter is forwarded.
        /// </summary>
        public string CustomMapBasicHandler
        {
            set
            {
                this.__typ.GetProperty("CustomMapBasicHandler").SetValue(this.__obj, value, null);
            }
        }

        /// <summary>
        /// Untyped pass-through like CommandParameter: whatever the target returns is handed back
        /// as is.
        /// </summary>
        public object ContextHelpIdentifier
        {
            get
            {
                return this.__typ.GetProperty("ContextHelpIdentifier").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("ContextHelpIdentifier").SetValue(this.__obj, value, null);
            }
        }

        public bool IsToggle
        {
            get
            {
                return (bool)this.__typ.GetProperty("IsToggle").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("IsToggle").SetValue(this.__obj, value, null);
            }
        }

        public bool IsSelected
        {
            get
            {
                return (bool)this.__typ.GetProperty("IsSelected").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("IsSelected").SetValue(this.__obj, value, null);
            }
        }

        public bool IsLarge
        {
            get
            {
                return (bool)this.__typ.GetProperty("IsLarge").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("IsLarge").SetValue(this.__obj, value, null);
            }
        }

        public bool IsExtraSmall
        {
            get
            {
                return (bool)this.__typ.GetProperty("IsExtraSmall").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("IsExtraSmall").SetValue(this.__obj, value, null);
            }
        }

        /// <summary>
        /// Same int-based enum conversion as the control wrapper's ControlType.
        /// </summary>
        public ControlType_wrapped ControlType
        {
            get
            {
                return (ControlType_wrapped)(int)this.__typ.GetProperty("ControlType").GetValue(this.__obj, null);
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

        public System.Windows.HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return (System.Windows.HorizontalAlignment)this.__typ.GetProperty("HorizontalAlignment").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("HorizontalAlignment").SetValue(this.__obj, value, null);
            }
        }

        public System.Windows.VerticalAlignment VerticalAlignment
        {
            get
            {
                return (System.Windows.VerticalAlignment)this.__typ.GetProperty("VerticalAlignment").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("VerticalAlignment").SetValue(this.__obj, value, null);
            }
        }

        public double Width
        {
            get
            {
                return (double)this.__typ.GetProperty("Width").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("Width").SetValue(this.__obj, value, null);
            }
        }

        public double Height
        {
            get
            {
                return (double)this.__typ.GetProperty("Height").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("Height").SetValue(this.__obj, value, null);
            }
        }

        /// <summary>
        /// Identical forwarding to the collection's version, resolved on this wrapper's runtime
        /// type.
        /// </summary>
        public object InitializeLifetimeService()
        {
            object __result;
            System.Reflection.MethodInfo __method = this.__typ.GetMethod("InitializeLifetimeService", new System.Type[] {  });
            __result = __method.Invoke(this.__obj, new object[] {  });
            return __result;
                                                
        }

    }

    /// <summary>
    /// Wraps a tooltip object that this code can create itself, and converts implicitly to
    /// IRibbonToolTip_wrapped so it can be assigned to a button's ToolTip.
    /// </summary>
    internal class MapInfoRibbonToolTip_wrapped
    {
        public object __obj;

        private System.Type __typ;

        /// <summary>
        /// Builds a fresh target from the mapped type, which therefore needs a public parameterless
        /// constructor, or Activator.CreateInstance throws.
        /// </summary>
        public MapInfoRibbonToolTip_wrapped()
        {
            this.__obj = System.Activator.CreateInstance(__TypeHolder.NewTypes[typeof(MapInfoRibbonToolTip_wrapped)]);
            // Members are then resolved on the created instance's type, which matches the mapped
            // type.
            this.__typ = __obj.GetType();
        }

        /// <summary>
        /// Wraps an existing tooltip object; it must be non-null because GetType() is called on it.
        /// </summary>
        public MapInfoRibbonToolTip_wrapped(object __obj)
        {
            this.__obj = __obj;
            this.__typ = __obj.GetType();
        }


        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            return this.__obj == ((MapInfoRibbonToolTip_wrapped)obj).__obj;
        }

        public override int GetHashCode()
        {
            return this.__obj.GetHashCode();
        }

        public static bool operator ==(MapInfoRibbonToolTip_wrapped a, MapInfoRibbonToolTip_wrapped b)
        {
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.__obj == b.__obj;
        }

        public static bool operator !=(MapInfoRibbonToolTip_wrapped a, MapInfoRibbonToolTip_wrapped b)
        {
            return !(a == b);
        }

        /// <summary>
        /// The three text properties are plain string pass-throughs; a null from the target comes
        /// back as null.
        /// </summary>
        public string ToolTipDescription
        {
            get
            {
                return (string)this.__typ.GetProperty("ToolTipDescription").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("ToolTipDescription").SetValue(this.__obj, value, null);
            }
        }

        public string ToolTipText
        {
            get
            {
                return (string)this.__typ.GetProperty("ToolTipText").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("ToolTipText").SetValue(this.__obj, value, null);
            }
        }

        public string ToolTipDisabledText
        {
            get
            {
                return (string)this.__typ.GetProperty("ToolTipDisabledText").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("ToolTipDisabledText").SetValue(this.__obj, value, null);
            }
        }

        public bool ShowOnDisabled
        {
            get
            {
                return (bool)this.__typ.GetProperty("ShowOnDisabled").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("ShowOnDisabled").SetValue(this.__obj, value, null);
            }
        }

        /// <summary>
        /// Nullable placement: a boxed null from the target casts to a Nullable with no value, and
        /// assigning null clears the target's setting.
        /// </summary>
        public System.Nullable<System.Windows.Controls.Primitives.PlacementMode> Placement
        {
            get
            {
                // The cast succeeds both for a boxed PlacementMode and for null, since unboxing to
                // Nullable accepts either.
                return (System.Nullable<System.Windows.Controls.Primitives.PlacementMode>)this.__typ.GetProperty("Placement").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("Placement").SetValue(this.__obj, value, null);
            }
        }

        /// <summary>
        /// Same Nullable&lt;double&gt; pattern as HorizontalOffSet; the property names are spelled
        /// with a capital S and must match the target exactly.
        /// </summary>
        public System.Nullable<double> VerticalOffSet
        {
            get
            {
                return (System.Nullable<double>)this.__typ.GetProperty("VerticalOffSet").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("VerticalOffSet").SetValue(this.__obj, value, null);
            }
        }

        public System.Nullable<double> HorizontalOffSet
        {
            get
            {
                return (System.Nullable<double>)this.__typ.GetProperty("HorizontalOffSet").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("HorizontalOffSet").SetValue(this.__obj, value, null);
            }
        }
        /// <summary>
        /// Rewraps the same tooltip object, so setting button.ToolTip = tooltip hands the button
        /// the very object this wrapper built.
        /// </summary>
        public static implicit operator IRibbonToolTip_wrapped(MapInfoRibbonToolTip_wrapped obj)
        {
            // obj must be non-null, as its __obj is read directly.
            return new IRibbonToolTip_wrapped(obj.__obj);
        }
    }

    /// <summary>
    /// Forwards drop-down button members, which include everything a plain button shows for layout
    /// plus a Controls collection of child controls.
    /// </summary>
    internal class MapInfoDropDownButton_wrapped
    {
        public object __obj;

        private System.Type __typ;

        public MapInfoDropDownButton_wrapped(object __obj)
        {
            this.__obj = __obj;
            this.__typ = __obj.GetType();
        }


        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            return this.__obj == ((MapInfoDropDownButton_wrapped)obj).__obj;
        }

        public override int GetHashCode()
        {
            return this.__obj.GetHashCode();
        }

        public static bool operator ==(MapInfoDropDownButton_wrapped a, MapInfoDropDownButton_wrapped b)
        {
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.__obj == b.__obj;
        }

        public static bool operator !=(MapInfoDropDownButton_wrapped a, MapInfoDropDownButton_wrapped b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Name is read-only here, as on the button wrapper.
        /// </summary>
        public string Name
        {
            get
            {
                return (string)this.__typ.GetProperty("Name").GetValue(this.__obj, null);
            }
        }

        public string Caption
        {
            get
            {
                return (string)this.__typ.GetProperty("Caption").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("Caption").SetValue(this.__obj, value, null);
            }
        }

        public bool Enabled
        {
            get
            {
                return (bool)this.__typ.GetProperty("Enabled").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("Enabled").SetValue(this.__obj, value, null);
            }
        }

        public string KeyTip
        {
            get
            {
                return (string)this.__typ.GetProperty("KeyTip").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("KeyTip").SetValue(this.__obj, value, null);
            }
        }

        /// <summary>
        /// Tooltip handling matches the button wrapper: null in either direction is kept as null,
        /// and wrappers are unwrapped before being stored.
        /// </summary>
        public IRibbonToolTip_wrapped ToolTip
        {
            get
            {
                object ret = this.__typ.GetProperty("ToolTip").GetValue(this.__obj, null);
                if(ret != null)
                    return new IRibbonToolTip_wrapped(ret);
                return null;
            }
            set
            {
                this.__typ.GetProperty("ToolTip").SetValue(this.__obj, value == null ? null : value.__obj, null);
            }
        }

        public System.Windows.HorizontalAlignment HorizontalContentAlignment
        {
            get
            {
                return (System.Windows.HorizontalAlignment)this.__typ.GetProperty("HorizontalContentAlignment").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("HorizontalContentAlignment").SetValue(this.__obj, value, null);
            }
        }

        public System.Windows.VerticalAlignment VerticalContentAlignment
        {
            get
            {
                return (System.Windows.VerticalAlignment)this.__typ.GetProperty("VerticalContentAlignment").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("VerticalContentAlignment").SetValue(this.__obj, value, null);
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
        /// Both icon properties are write-only, forwarding a Uri to the target.
        /// </summary>
        public System.Uri SmallIcon
        {
            set
            {
                this.__typ.GetProperty("SmallIcon").SetValue(this.__obj, value, null);
            }
        }

        public System.Uri LargeIcon
        {
            set
            {
                this.__typ.GetProperty("LargeIcon").SetValue(this.__obj, value, null);
            }
        }

        public bool IsLarge
        {
            get
            {
                return (bool)this.__typ.GetProperty("IsLarge").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("IsLarge").SetValue(this.__obj, value, null);
            }
        }

        public bool IsExtraSmall
        {
            get
            {
                return (bool)this.__typ.GetProperty("IsExtraSmall").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("IsExtraSmall").SetValue(this.__obj, value, null);
            }
        }

        /// <summary>
        /// Same numeric enum conversion as the other ControlType getters.
        /// </summary>
        public ControlType_wrapped ControlType
        {
            get
            {
                return (ControlType_wrapped)(int)this.__typ.GetProperty("ControlType").GetValue(this.__obj, null);
            }
        }

        public System.Windows.HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return (System.Windows.HorizontalAlignment)this.__typ.GetProperty("HorizontalAlignment").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("HorizontalAlignment").SetValue(this.__obj, value, null);
            }
        }

        public System.Windows.VerticalAlignment VerticalAlignment
        {
            get
            {
                return (System.Windows.VerticalAlignment)this.__typ.GetProperty("VerticalAlignment").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("VerticalAlignment").SetValue(this.__obj, value, null);
            }
        }

        public double Width
        {
            get
            {
                return (double)this.__typ.GetProperty("Width").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("Width").SetValue(this.__obj, value, null);
            }
        }

        public double Height
        {
            get
            {
                return (double)this.__typ.GetProperty("Height").GetValue(this.__obj, null);
            }
            set
            {
                this.__typ.GetProperty("Height").SetValue(this.__obj, value, null);
            }
        }

        /// <summary>
        /// Gives access to the child controls; the collection wrapper then forwards Add, Create,
        /// Insert and the indexers to this same underlying collection.
        /// </summary>
        public IMapInfoControlCollection_wrapped Controls
        {
            get
            {
                // The returned collection is wrapped freshly on each read; because equality is by
                // target, two reads still compare equal.
                object ret = this.__typ.GetProperty("Controls").GetValue(this.__obj, null);
                if(ret != null)
                    return new IMapInfoControlCollection_wrapped(ret);
                return null;
            }
        }

        /// <summary>
        /// Same forwarding as the other wrappers' InitializeLifetimeService, returning the raw
        /// result.
        /// </summary>
        public object InitializeLifetimeService()
        {
            object __result;
            System.Reflection.MethodInfo __method = this.__typ.GetMethod("InitializeLifetimeService", new System.Type[] {  });
            __result = __method.Invoke(this.__obj, new object[] {  });
            return __result;
                                                
        }

        /// <summary>
        /// Lets a button obtained from the collection be treated as a drop-down button; nothing
        /// checks the target's kind, so members missing from it fail only when used.
        /// </summary>
        public static implicit operator MapInfoDropDownButton_wrapped(IRibbonButtonControl_wrapped  obj)
        {
            // The source must be non-null; the result shares its target, so changes made through
            // either wrapper affect the same object.
            return new MapInfoDropDownButton_wrapped(obj.__obj);
        }
    }
}
