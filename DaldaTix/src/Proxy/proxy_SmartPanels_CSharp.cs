/*
 * Wraps objects reached only through reflection, so that pane-action containers and docking-pane
 * event arguments can be read and written through typed members. Each wrapper keeps the raw object
 * in __obj and, in its constructor, takes the System.Type used for member lookups from
 * __TypeHolder.NewTypes, keyed by the wrapper's own type. Every property then finds the real
 * property or field by its name on each access and converts the result. Object-valued results come
 * back as new wrappers around the returned object, and setters pass the raw object back in.
 * Equality between wrappers is decided by the wrapped objects, not by the wrapper instances.
 */
using System;

namespace Proxy
{
    /// <summary>
    /// Read-only view over a pane action container, giving its Container and Direction.
    /// </summary>
    internal class IPaneActionContainer_wrapped
    {
        /// <summary>
        /// The raw wrapped object; other wrappers read this field when they hand the object back
        /// through reflection.
        /// </summary>
        public object __obj;

        private System.Type __typ;

        public IPaneActionContainer_wrapped(object __obj)
        {
            this.__obj = __obj;
            // The lookup type is resolved once here and reused by every member access on this
            // instance.
            __typ = __TypeHolder.NewTypes[typeof(IPaneActionContainer_wrapped)];
        }

        public override bool Equals(object obj)
        {
            // Requires the exact same runtime type, so an instance of a derived type never
            // compares equal to a base wrapper.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // On object operands == is reference equality, so two wrappers are equal only when
            // they hold the very same object.
            return __obj == (obj as IPaneActionContainer_wrapped).__obj;
        }

        public override int GetHashCode()
        {
            // The hash comes from the wrapped object, which makes two wrappers around one object
            // hash alike; a null __obj throws here.
            return __obj.GetHashCode();
        }

        public static bool operator ==(IPaneActionContainer_wrapped a, IPaneActionContainer_wrapped b)
        {
            // This covers two references to one wrapper and also the case where both operands are
            // null.
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            if (a is null || b is null)
            {
                return false;
            }

            // Getters create a new wrapper on every read, so comparing wrapper instances would
            // fail; comparing the held objects makes repeated reads of one property compare equal.
            return a.__obj == b.__obj;
        }

        public static bool operator !=(IPaneActionContainer_wrapped a, IPaneActionContainer_wrapped b)
        {
            return !(a == b);
        }

        public IPaneContainer_wrapped Container
        {
            get
            {
                // Looks up the property by name on every read, then wraps a non-null result in a
                // new IPaneContainer_wrapped; a null value is returned as null rather than
                // wrapped.
                var value = __typ.GetProperty("Container").GetValue(__obj, null);
                if (value != null)
                    return new IPaneContainer_wrapped(value);
                return null;
            }
        }

        public DockingDirection_wrapped Direction
        {
            get
            {
                // The boxed value is first unboxed as int and then converted to
                // DockingDirection_wrapped, so values map by their numbers, not by name.
                return (DockingDirection_wrapped)(int)__typ.GetProperty("Direction").GetValue(__obj, null);
            }
        }
    }

    /// <summary>
    /// Exposes the left, top, right and bottom fields of a resize-client event as readable and
    /// writable ints.
    /// </summary>
    internal class _DDockingPaneEvents_ResizeClientEvent_wrapped
    {
        public object __obj;

        private System.Type __typ;

        public _DDockingPaneEvents_ResizeClientEvent_wrapped(object __obj)
        {
            this.__obj = __obj;
            __typ = __TypeHolder.NewTypes[typeof(_DDockingPaneEvents_ResizeClientEvent_wrapped)];
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            return __obj == (obj as _DDockingPaneEvents_ResizeClientEvent_wrapped).__obj;
        }

        public override int GetHashCode()
        {
            return __obj.GetHashCode();
        }

        public static bool operator ==(_DDockingPaneEvents_ResizeClientEvent_wrapped a, _DDockingPaneEvents_ResizeClientEvent_wrapped b)
        {
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            if (a is null || b is null)
            {
                return false;
            }

            return a.__obj == b.__obj;
        }

        public static bool operator !=(_DDockingPaneEvents_ResizeClientEvent_wrapped a, _DDockingPaneEvents_ResizeClientEvent_wrapped b)
        {
            return !(a == b);
        }

        public int left
        {
            get
            {
                // The unboxing cast only succeeds when the field holds an int.
                return (int)__typ.GetField("left").GetValue(__obj);
            }
            set
            {
                // Writes the field directly on the wrapped object through reflection.
                __typ.GetField("left").SetValue(__obj, value);
            }
        }

        public int top
        {
            get
            {
                return (int)__typ.GetField("top").GetValue(__obj);
            }
            set
            {
                __typ.GetField("top").SetValue(__obj, value);
            }
        }

        public int right
        {
            get
            {
                return (int)__typ.GetField("right").GetValue(__obj);
            }
            set
            {
                __typ.GetField("right").SetValue(__obj, value);
            }
        }

        public int bottom
        {
            get
            {
                return (int)__typ.GetField("bottom").GetValue(__obj);
            }
            set
            {
                __typ.GetField("bottom").SetValue(__obj, value);
            }
        }
    }

    /// <summary>
    /// Exposes the pane field of a right-click event, wrapped as IPane_wrapped.
    /// </summary>
    internal class _DDockingPaneEvents_RClickEvent_wrapped
    {
        public object __obj;

        private System.Type __typ;

        public _DDockingPaneEvents_RClickEvent_wrapped(object __obj)
        {
            this.__obj = __obj;
            __typ = __TypeHolder.NewTypes[typeof(_DDockingPaneEvents_RClickEvent_wrapped)];
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            return __obj == (obj as _DDockingPaneEvents_RClickEvent_wrapped).__obj;
        }

        public override int GetHashCode()
        {
            return __obj.GetHashCode();
        }

        public static bool operator ==(_DDockingPaneEvents_RClickEvent_wrapped a, _DDockingPaneEvents_RClickEvent_wrapped b)
        {
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            if (a is null || b is null)
            {
                return false;
            }

            return a.__obj == b.__obj;
        }

        public static bool operator !=(_DDockingPaneEvents_RClickEvent_wrapped a, _DDockingPaneEvents_RClickEvent_wrapped b)
        {
            return !(a == b);
        }

        public IPane_wrapped pane
        {
            get
            {
                // A non-null field value is wrapped afresh on each read; a null one is returned as
                // null.
                var value = __typ.GetField("pane").GetValue(__obj);
                if (value != null)
                    return new IPane_wrapped(value);
                return null;
            }
            set
            {
                // The wrapper is unwrapped before storing, so the field receives the raw object
                // and a null wrapper stores null.
                __typ.GetField("pane").SetValue(__obj, value == null ? null : value.__obj);
            }
        }
    }

    /// <summary>
    /// Exposes the pane, x, y and handled fields of a pane popup-menu event for reading and
    /// writing.
    /// </summary>
    internal class _DDockingPaneEvents_PanePopupMenuEvent_wrapped
    {
        public object __obj;

        private System.Type __typ;

        public _DDockingPaneEvents_PanePopupMenuEvent_wrapped(object __obj)
        {
            this.__obj = __obj;
            __typ = __TypeHolder.NewTypes[typeof(_DDockingPaneEvents_PanePopupMenuEvent_wrapped)];
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            return __obj == (obj as _DDockingPaneEvents_PanePopupMenuEvent_wrapped).__obj;
        }

        public override int GetHashCode()
        {
            return __obj.GetHashCode();
        }

        public static bool operator ==(_DDockingPaneEvents_PanePopupMenuEvent_wrapped a, _DDockingPaneEvents_PanePopupMenuEvent_wrapped b)
        {
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            if (a is null || b is null)
            {
                return false;
            }

            return a.__obj == b.__obj;
        }

        public static bool operator !=(_DDockingPaneEvents_PanePopupMenuEvent_wrapped a, _DDockingPaneEvents_PanePopupMenuEvent_wrapped b)
        {
            return !(a == b);
        }

        public IPane_wrapped pane
        {
            get
            {
                var value = __typ.GetField("pane").GetValue(__obj);
                if (value != null)
                    return new IPane_wrapped(value);
                return null;
            }
            set
            {
                // As with the right-click event, only the raw object from value.__obj is stored,
                // never the wrapper.
                __typ.GetField("pane").SetValue(__obj, value == null ? null : value.__obj);
            }
        }

        public int x
        {
            get
            {
                // The coordinate is read from the field named x on the wrapped object and must be
                // a boxed int.
                return (int)__typ.GetField("x").GetValue(__obj);
            }
            set
            {
                __typ.GetField("x").SetValue(__obj, value);
            }
        }

        public int y
        {
            get
            {
                return (int)__typ.GetField("y").GetValue(__obj);
            }
            set
            {
                __typ.GetField("y").SetValue(__obj, value);
            }
        }

        public bool handled
        {
            get
            {
                // The unboxing cast only succeeds when the field holds a bool.
                return (bool)__typ.GetField("handled").GetValue(__obj);
            }
            set
            {
                // The new flag is written straight into the event object, so code that reads the
                // same object sees the change.
                __typ.GetField("handled").SetValue(__obj, value);
            }
        }
    }
}
