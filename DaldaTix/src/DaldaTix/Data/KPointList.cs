using System;
using System.Collections.Generic;
using System.Linq;

namespace DaldaTix.Data
{
    /// <summary>
    /// A list of points (a line section or a ring). Two lists are equal when they hold equal
    /// points in the same order, so lists can be compared with SequenceEqual and used as keys.
    /// </summary>
    public class KPointList<T> : List<T>, IEquatable<KPointList<T>>
        where T : struct, IKPoint
    {
        public KPointList() { }
        public KPointList(int capacity) : base(capacity) { }
        public KPointList(IEnumerable<T> points) : base(points) { }

        /// <summary>
        /// The points are structs, so copying the list copies them too.
        /// </summary>
        public KPointList<T> Clone()
        {
            return new KPointList<T>(this);
        }

        public bool Equals(KPointList<T> other)
        {
            if ((object)other == null || GetType() != other.GetType())
                return false;
            return Count == other.Count && this.SequenceEqual(other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as KPointList<T>);
        }

        public override int GetHashCode()
        {
            return Utils.CombineHashCodes(this.Select(p => p.GetHashCode()).ToArray());
        }
    }

    /// <summary>
    /// Orders point lists by their length, then point by point.
    /// </summary>
    public class KPointListComparer<T> : IComparer<KPointList<T>>
        where T : struct, IKPoint
    {
        public int Compare(KPointList<T> a, KPointList<T> b)
        {
            if (a == null || b == null)
                return (a == null ? 0 : 1) - (b == null ? 0 : 1);
            int c = a.Count.CompareTo(b.Count);
            for (int i = 0; c == 0 && i < a.Count; i++)
                c = a[i].CompareTo(b[i]);
            return c;
        }
    }
}
