/*
 * Common base for geometry objects. Subclasses supply ObjType, ObjName, a typed Equals, a clone
 * hook and visitor dispatch. The base adds change notification, a public Clone that calls the
 * hook, object.Equals routed to the typed Equals, and ToString that returns the MIF text.
 */
using System;
using System.ComponentModel;
using DaldaTix.Data;
using DaldaTix.Mif;
using DaldaTix.MifStyle;

namespace DaldaTix.MifGeo
{
    public abstract class MiGeoBase : INotifyPropertyChanged, ICloneable, IEquatable<MiGeoBase>
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected abstract object clone();

        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot cause a null invocation.
            var p = PropertyChanged;
            if (p != null)
                p(this, new PropertyChangedEventArgs(propertyName));
        }

        internal abstract void Accept(IMiGeoVisitor visitor);

        public object Clone(){return clone();}

        public abstract int ObjType { get; }

        public abstract string ObjName { get; }

        public abstract bool Equals(MiGeoBase obj);
        public override bool Equals(object obj)
        {
            return Equals(obj as MiGeoBase);
        }
        public override int GetHashCode()
        {
            // Every instance hashes to -1 unless a subclass overrides this, as MiGeoArc does.
            return -1;
        }
        public string GetMifString()
        {
            return MiObjMifStringCreator.GetMifString(this).ToString();
        }
        public override string ToString()
        {
            return GetMifString();
        }
    }
}
