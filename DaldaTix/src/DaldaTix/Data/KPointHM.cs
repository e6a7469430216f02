using System;

namespace DaldaTix.Data
{
    /// <summary>
    /// A point with height and measure: X, Y, Z and M.
    /// </summary>
    [KPoint(true, true, 4, 3)]
    public struct KPointHM : IKPoint, IEquatable<KPointHM>
    {
        readonly double x, y, z, m;

        public KPointHM(double x, double y, double z, double m)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.m = m;
        }

        public void Accept(IKPointVisitor visitor)
        {
            visitor.Visit(this);
        }

        public double X { get { return x; } }
        public double Y { get { return y; } }
        public double Z { get { return z; } }
        public double M { get { return m; } }
        double? IKPoint.Z { get { return z; } }
        double? IKPoint.M { get { return m; } }

        public bool Equals(KPointHM other)
        {
            return x == other.x && y == other.y && z == other.z && m == other.m;
        }

        /// <summary>
        /// Points of different kinds never compare equal, even with the same X and Y.
        /// </summary>
        public bool Equals(IKPoint other)
        {
            return other is KPointHM && Equals((KPointHM)other);
        }

        public override bool Equals(object obj)
        {
            return obj is KPointHM && Equals((KPointHM)obj);
        }

        public override int GetHashCode()
        {
            return Utils.CombineHashCodes(x.GetHashCode(), y.GetHashCode(), z.GetHashCode(), m.GetHashCode());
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

        public static bool operator ==(KPointHM a, KPointHM b) { return a.Equals(b); }
        public static bool operator !=(KPointHM a, KPointHM b) { return !a.Equals(b); }
    }
}
