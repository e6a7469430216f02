using System;

namespace DaldaTix.Data
{
    /// <summary>
    /// A 2D point (X, Y).
    /// </summary>
    [KPoint(false, false, 2, 2)]
    public struct KPointXY : IKPoint, IEquatable<KPointXY>
    {
        readonly double x, y;

        public KPointXY(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public void Accept(IKPointVisitor visitor)
        {
            visitor.Visit(this);
        }

        public double X { get { return x; } }
        public double Y { get { return y; } }
        double? IKPoint.Z { get { return null; } }
        double? IKPoint.M { get { return null; } }

        public bool Equals(KPointXY other)
        {
            return x == other.x && y == other.y;
        }

        /// <summary>
        /// Points of different kinds never compare equal, even with the same X and Y.
        /// </summary>
        public bool Equals(IKPoint other)
        {
            return other is KPointXY && Equals((KPointXY)other);
        }

        public override bool Equals(object obj)
        {
            return obj is KPointXY && Equals((KPointXY)obj);
        }

        public override int GetHashCode()
        {
            return Utils.CombineHashCodes(x.GetHashCode(), y.GetHashCode());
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

        public static bool operator ==(KPointXY a, KPointXY b) { return a.Equals(b); }
        public static bool operator !=(KPointXY a, KPointXY b) { return !a.Equals(b); }
    }
}
