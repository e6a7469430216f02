using System;

namespace DaldaTix.Data
{
    /// <summary>
    /// A 2D point with a measure: X, Y and M.
    /// </summary>
    [KPoint(false, true, 3, 2)]
    public struct KPointM : IKPoint, IEquatable<KPointM>
    {
        readonly double x, y, m;

        public KPointM(double x, double y, double m)
        {
            this.x = x;
            this.y = y;
            this.m = m;
        }

        public void Accept(IKPointVisitor visitor)
        {
            visitor.Visit(this);
        }

        public double X { get { return x; } }
        public double Y { get { return y; } }
        public double M { get { return m; } }
        double? IKPoint.Z { get { return null; } }
        double? IKPoint.M { get { return m; } }

        public bool Equals(KPointM other)
        {
            return x == other.x && y == other.y && m == other.m;
        }

        /// <summary>
        /// Points of different kinds never compare equal, even with the same X and Y.
        /// </summary>
        public bool Equals(IKPoint other)
        {
            return other is KPointM && Equals((KPointM)other);
        }

        public override bool Equals(object obj)
        {
            return obj is KPointM && Equals((KPointM)obj);
        }

        public override int GetHashCode()
        {
            return Utils.CombineHashCodes(x.GetHashCode(), y.GetHashCode(), m.GetHashCode());
        }

        /// <summary>
        /// Orders by X, then Y, then Z and M; an absent ordinate sorts before a present one.
        /// </summary>
        public int CompareTo(IKPoint other)
        {
            int c = x.CompareTo(other.X);
            if (c == 0) c = y.CompareTo(other.Y);
            if (c == 0) c = Nullable.Compare(((IKPoint)this).Z, other.Z);
            if (c == 0) c = Nullable.Compare(((IKPoint)this).M, other.M);
            return c;
        }

        public static bool operator ==(KPointM a, KPointM b) { return a.Equals(b); }
        public static bool operator !=(KPointM a, KPointM b) { return !a.Equals(b); }
    }
}
