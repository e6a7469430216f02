using System;

namespace DaldaTix.Data
{
    /// <summary>
    /// A point with height: X, Y and Z.
    /// </summary>
    [KPoint(true, false, 3, 3)]
    public struct KPointH : IKPoint, IEquatable<KPointH>
    {
        readonly double x, y, z;

        public KPointH(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public void Accept(IKPointVisitor visitor)
        {
            visitor.Visit(this);
        }

        public double X { get { return x; } }
        public double Y { get { return y; } }
        public double Z { get { return z; } }
        double? IKPoint.Z { get { return z; } }
        double? IKPoint.M { get { return null; } }

        public bool Equals(KPointH other)
        {
            return x == other.x && y == other.y && z == other.z;
        }

        /// <summary>
        /// Points of different kinds never compare equal, even with the same X and Y.
        /// </summary>
        public bool Equals(IKPoint other)
        {
            return other is KPointH && Equals((KPointH)other);
        }

        public override bool Equals(object obj)
        {
            return obj is KPointH && Equals((KPointH)obj);
        }

        public override int GetHashCode()
        {
            return Utils.CombineHashCodes(x.GetHashCode(), y.GetHashCode(), z.GetHashCode());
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

        public static bool operator ==(KPointH a, KPointH b) { return a.Equals(b); }
        public static bool operator !=(KPointH a, KPointH b) { return !a.Equals(b); }
    }
}
