/*
 * Wraps objects whose types come from another assembly and reads or writes their members through
 * reflection, so callers need no compile-time reference to those types. Each wrapper stores the
 * wrapped object's runtime type once and, on every access, looks up the public property or method
 * by name and forwards the call. Equality and hashing follow the wrapped object, so two wrappers
 * built around the same instance compare equal. Members typed as other wrappers create a fresh
 * wrapper on each read and pass the raw __obj on each write, with null passed through both ways.
 */
using System;
using System.Reflection;

namespace RalveVio.Win64
{
	using System;
	using System.Data;
	using System.Diagnostics;
	using System.Runtime.Remoting;


	/// <summary>
	/// Exposes a drop-down menu group's properties by reflecting on the object given to the
	/// constructor; it keeps no state beyond that object and its type.
	/// </summary>
	class MapInfoDropDownMenuGroup_wrapped
	{
		/// <summary>
		/// The wrapped instance; public so that setters and conversions in other wrappers can hand
		/// the raw object back to reflection calls.
		/// </summary>
		public object __obj;
		/// <summary>
		/// Runtime type of __obj, fetched once in the constructor and reused by every property and
		/// method lookup.
		/// </summary>
		Type __typ;
		/// <summary>
		/// A null argument throws at GetType, so every wrapper holds a real object.
		/// </summary>
		public MapInfoDropDownMenuGroup_wrapped(object __obj)
		{
			this.__obj = __obj;
			this.__typ = __obj.GetType();
		}
		/// <summary>
		/// Wrappers of a different class are not equal even around the same object, because exact
		/// runtime types are compared first. As __obj is typed object, == compares references, so
		/// two distinct but value-equal objects do not match.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{ return false; }
			return this.__obj == (obj as MapInfoDropDownMenuGroup_wrapped).__obj;
		}
		/// <summary>
		/// Uses the wrapped object's hash so that hashing agrees with Equals, which also goes by
		/// the wrapped object.
		/// </summary>
		public override int GetHashCode()
		{
			return this.__obj.GetHashCode();
		}

		/// <summary>
		/// Overloaded so that == on wrappers compares what they wrap rather than the wrapper
		/// instances themselves.
		/// </summary>
		public static bool operator ==(MapInfoDropDownMenuGroup_wrapped a, MapInfoDropDownMenuGroup_wrapped b)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(a, b))
			{
				return true;
			}

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null))
			{
				return false;
			}
			// Example: two wrappers made from two separate reads that return the same underlying
			// menu group give true here.
			return a.__obj == b.__obj;
		}
		public static bool operator !=(MapInfoDropDownMenuGroup_wrapped a, MapInfoDropDownMenuGroup_wrapped b)
		{
			return !(a == b);
		}
		public String Name
		{
			[DebuggerHidden()]
			get
			{
				
				// The property is resolved by name on each call; if the runtime type has no public
				// Name property, GetProperty returns null and the call throws. The cast needs the
				// value to be a string or null.
				return (string)this.__typ.GetProperty("Name").GetValue(this.__obj, null);
				
			}
		}
		public String Caption
		{
			[DebuggerHidden()]
			get
			{
				
				return (string)this.__typ.GetProperty("Caption").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("Caption").SetValue(this.__obj, value, null);
				
			}
		}
		public Boolean Enabled
		{
			[DebuggerHidden()]
			get
			{
				
				// Unboxing to bool needs the property to return a bool; a null value throws here.
				return (bool)this.__typ.GetProperty("Enabled").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("Enabled").SetValue(this.__obj, value, null);
				
			}
		}
		public String KeyTip
		{
			[DebuggerHidden()]
			get
			{
				
				return (string)this.__typ.GetProperty("KeyTip").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("KeyTip").SetValue(this.__obj, value, null);
				
			}
		}
		/// <summary>
		/// Each read builds a new IRibbonToolTip_wrapped, so the instances differ but compare equal
		/// through the overloaded operators.
		/// </summary>
		public IRibbonToolTip_wrapped ToolTip
		{
			[DebuggerHidden()]
			get
			{
				object res;
				
				res = this.__typ.GetProperty("ToolTip").GetValue(this.__obj, null);
				// A null tool tip stays null instead of reaching the wrapper constructor, which
				// cannot take null.
				if(res!=null)
					return new IRibbonToolTip_wrapped(res);
				return null;
			}
			[DebuggerHidden()]
			set
			{
				
				// The underlying property expects the raw tool tip object, not the wrapper, so
				// __obj is passed; a null value clears it.
				this.__typ.GetProperty("ToolTip").SetValue(this.__obj, (value==null?null:value.__obj), null);
			}
		}
		public Boolean Visible
		{
			[DebuggerHidden()]
			get
			{
				
				return (bool)this.__typ.GetProperty("Visible").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("Visible").SetValue(this.__obj, value, null);
				
			}
		}
		public System.Windows.HorizontalAlignment HorizontalContentAlignment
		{
			[DebuggerHidden()]
			get
			{
				
				// The boxed value is unboxed directly as System.Windows.HorizontalAlignment, so
				// the wrapped property must have that exact enum type.
				return (System.Windows.HorizontalAlignment)this.__typ.GetProperty("HorizontalContentAlignment").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("HorizontalContentAlignment").SetValue(this.__obj, value, null);
				
			}
		}
		public System.Windows.VerticalAlignment VerticalContentAlignment
		{
			[DebuggerHidden()]
			get
			{
				
				return (System.Windows.VerticalAlignment)this.__typ.GetProperty("VerticalContentAlignment").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("VerticalContentAlignment").SetValue(this.__obj, value, null);
				
			}
		}
		public ControlType_wrapped ControlType
		{
			[DebuggerHidden()]
			get
			{
				
				// The boxed value is unboxed as int and then cast, so its numeric value carries
				// over unchanged; this needs the source enum's underlying type to be int.
				return (ControlType_wrapped)(int)this.__typ.GetProperty("ControlType").GetValue(this.__obj, null);
				
			}
		}
		public System.Windows.HorizontalAlignment HorizontalAlignment
		{
			[DebuggerHidden()]
			get
			{
				
				return (System.Windows.HorizontalAlignment)this.__typ.GetProperty("HorizontalAlignment").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("HorizontalAlignment").SetValue(this.__obj, value, null);
				
			}
		}
		public System.Windows.VerticalAlignment VerticalAlignment
		{
			[DebuggerHidden()]
			get
			{
				
				return (System.Windows.VerticalAlignment)this.__typ.GetProperty("VerticalAlignment").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("VerticalAlignment").SetValue(this.__obj, value, null);
				
			}
		}
		public Double Width
		{
			[DebuggerHidden()]
			get
			{
				
				// Same unboxing rule as the flags above: the property must return a double, not
				// another numeric type.
				return (double)this.__typ.GetProperty("Width").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				// Reflection checks the boxed double against the property type and throws
				// ArgumentException if they differ.
				this.__typ.GetProperty("Width").SetValue(this.__obj, value, null);
				
			}
		}
		public Double Height
		{
			[DebuggerHidden()]
			get
			{
				
				return (double)this.__typ.GetProperty("Height").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("Height").SetValue(this.__obj, value, null);
				
			}
		}
		public IMapInfoControlCollection_wrapped Controls
		{
			[DebuggerHidden()]
			get
			{
				object res;
				
				// Read-only; a new collection wrapper is made on every read, or null if the
				// underlying collection is null.
				res = this.__typ.GetProperty("Controls").GetValue(this.__obj, null);
				if(res!=null)
					return new IMapInfoControlCollection_wrapped(res);
				return null;
			}
		}

		/// <summary>
		/// Write-only: there is no getter, and the Uri is passed through unchanged.
		/// </summary>
		public System.Uri SmallIcon
		{
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("SmallIcon").SetValue(this.__obj, value, null);
				
			}
		}
		public System.Uri LargeIcon
		{
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("LargeIcon").SetValue(this.__obj, value, null);
				
			}
		}
		public Boolean IsLarge
		{
			[DebuggerHidden()]
			get
			{
				
				return (bool)this.__typ.GetProperty("IsLarge").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("IsLarge").SetValue(this.__obj, value, null);
				
			}
		}
		public System.Boolean IsExtraSmall
		{
			[DebuggerHidden()]
			get
			{
				
				return (bool)this.__typ.GetProperty("IsExtraSmall").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("IsExtraSmall").SetValue(this.__obj, value, null);
				
			}
		}

		/// <summary>
		/// Returns the invoked method's result raw, not wrapped.
		/// </summary>
		[DebuggerHidden()]
		public System.Object InitializeLifetimeService()
		{
			
			object res = null;
			
			// The empty Type array selects the parameterless overload only.
			var mtd = this.__typ.GetMethod("InitializeLifetimeService", new Type[]
				{
					
				});

			// Exceptions thrown by the invoked method reach the caller wrapped in a
			// TargetInvocationException.
			res = mtd.Invoke(this.__obj, new object[]
				{

				});
			return res;
			
		}
		/// <summary>
		/// Rewraps the button control's underlying object as is; whether that object has the
		/// properties this class reads is only tested when one of them is accessed. A null argument
		/// throws when obj.__obj is read.
		/// </summary>
		public static implicit operator MapInfoDropDownMenuGroup_wrapped(IRibbonButtonControl_wrapped obj)
		{
			return new MapInfoDropDownMenuGroup_wrapped(obj.__obj);
		}
	}
	/// <summary>
	/// Same reflection pattern as the menu group wrapper, for a custom ribbon control; it offers
	/// the common control properties but no Controls collection, icon setters or size flags.
	/// </summary>
	class MapInfoRibbonCustomControl_wrapped
	{
		public object __obj;
		Type __typ;
		/// <summary>
		/// The captured type is the concrete class, so lookups by name find its public properties,
		/// not members it implements explicitly for an interface.
		/// </summary>
		public MapInfoRibbonCustomControl_wrapped(object __obj)
		{
			this.__obj = __obj;
			this.__typ = __obj.GetType();
		}
		/// <summary>
		/// Exact type match means a MapInfoDropDownMenuGroup_wrapped around the same object never
		/// equals this wrapper.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{ return false; }
			return this.__obj == (obj as MapInfoRibbonCustomControl_wrapped).__obj;
		}
		public override int GetHashCode()
		{
			return this.__obj.GetHashCode();
		}

		/// <summary>
		/// The null checks cast to object so that they do not call this same operator again.
		/// </summary>
		public static bool operator ==(MapInfoRibbonCustomControl_wrapped a, MapInfoRibbonCustomControl_wrapped b)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(a, b))
			{
				return true;
			}

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null))
			{
				return false;
			}
			return a.__obj == b.__obj;
		}
		public static bool operator !=(MapInfoRibbonCustomControl_wrapped a, MapInfoRibbonCustomControl_wrapped b)
		{
			return !(a == b);
		}
		public String Name
		{
			[DebuggerHidden()]
			get
			{
				
				// Read-only here: the wrapper offers no setter for Name.
				return (string)this.__typ.GetProperty("Name").GetValue(this.__obj, null);
				
			}
		}
		public Boolean Enabled
		{
			[DebuggerHidden()]
			get
			{
				
				return (bool)this.__typ.GetProperty("Enabled").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("Enabled").SetValue(this.__obj, value, null);
				
			}
		}
		public String Caption
		{
			[DebuggerHidden()]
			get
			{
				
				return (string)this.__typ.GetProperty("Caption").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("Caption").SetValue(this.__obj, value, null);
				
			}
		}
		public System.Windows.HorizontalAlignment HorizontalContentAlignment
		{
			[DebuggerHidden()]
			get
			{
				
				return (System.Windows.HorizontalAlignment)this.__typ.GetProperty("HorizontalContentAlignment").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("HorizontalContentAlignment").SetValue(this.__obj, value, null);
				
			}
		}
		public System.Windows.VerticalAlignment VerticalContentAlignment
		{
			[DebuggerHidden()]
			get
			{
				
				return (System.Windows.VerticalAlignment)this.__typ.GetProperty("VerticalContentAlignment").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("VerticalContentAlignment").SetValue(this.__obj, value, null);
				
			}
		}
		public String KeyTip
		{
			[DebuggerHidden()]
			get
			{
				
				return (string)this.__typ.GetProperty("KeyTip").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("KeyTip").SetValue(this.__obj, value, null);
				
			}
		}
		public IRibbonToolTip_wrapped ToolTip
		{
			[DebuggerHidden()]
			get
			{
				object res;
				
				// Every read yields a new wrapper, or null when the control has no tool tip.
				res = this.__typ.GetProperty("ToolTip").GetValue(this.__obj, null);
				if(res!=null)
					return new IRibbonToolTip_wrapped(res);
				return null;
			}
			[DebuggerHidden()]
			set
			{
				
				// Passes the raw tool tip object or null, never the wrapper itself.
				this.__typ.GetProperty("ToolTip").SetValue(this.__obj, (value==null?null:value.__obj), null);
			}
		}
		public Boolean Visible
		{
			[DebuggerHidden()]
			get
			{
				
				return (bool)this.__typ.GetProperty("Visible").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("Visible").SetValue(this.__obj, value, null);
				
			}
		}
		public ControlType_wrapped ControlType
		{
			[DebuggerHidden()]
			get
			{
				
				// Same int route as the menu group: the numeric value is kept and reinterpreted as
				// ControlType_wrapped.
				return (ControlType_wrapped)(int)this.__typ.GetProperty("ControlType").GetValue(this.__obj, null);
				
			}
		}
		public System.Windows.HorizontalAlignment HorizontalAlignment
		{
			[DebuggerHidden()]
			get
			{
				
				return (System.Windows.HorizontalAlignment)this.__typ.GetProperty("HorizontalAlignment").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("HorizontalAlignment").SetValue(this.__obj, value, null);
				
			}
		}
		public System.Windows.VerticalAlignment VerticalAlignment
		{
			[DebuggerHidden()]
			get
			{
				
				return (System.Windows.VerticalAlignment)this.__typ.GetProperty("VerticalAlignment").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("VerticalAlignment").SetValue(this.__obj, value, null);
				
			}
		}
		public Double Width
		{
			[DebuggerHidden()]
			get
			{
				
				// Unboxing fails if the stored value is not exactly a double.
				return (double)this.__typ.GetProperty("Width").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("Width").SetValue(this.__obj, value, null);
				
			}
		}
		public Double Height
		{
			[DebuggerHidden()]
			get
			{
				
				return (double)this.__typ.GetProperty("Height").GetValue(this.__obj, null);
				
			}
			[DebuggerHidden()]
			set
			{
				
				this.__typ.GetProperty("Height").SetValue(this.__obj, value, null);
				
			}
		}


		[DebuggerHidden()]
		public System.Object InitializeLifetimeService()
		{
			
			object res = null;
			
			// Only a parameterless method of this name matches; if none exists mtd is null and the
			// Invoke call throws.
			var mtd = this.__typ.GetMethod("InitializeLifetimeService", new Type[]
				{
					
				});

			res = mtd.Invoke(this.__obj, new object[]
				{

				});
			return res;
			
		}
		/// <summary>
		/// The button control's raw object is shared, not copied, so changes through either wrapper
		/// reach the same instance.
		/// </summary>
		public static implicit operator MapInfoRibbonCustomControl_wrapped(IRibbonButtonControl_wrapped obj)
		{
			return new MapInfoRibbonCustomControl_wrapped(obj.__obj);
		}
	}
}
