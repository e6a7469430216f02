/*
 * A MapInfo line segment between two KPointXY ends. The constructor stores the ends exactly as
 * given, without the reordering the ellipse applies. Clone, equality and hashing all take point1
 * first and point2 second, so a segment and its reversal are different objects with, in general,
 * different hashes.
 */
using System;
using DaldaTix.Data;

namespace DaldaTix.MifGeo
{
	//*** MiGeoLine ***//

	/// <summary>
	/// A line segment from point 1 to point 2; the ends keep their order, as the direction of a line matters.
	/// </summary>
	public class MiGeoLine : MiGeoBase, IEquatable<MiGeoLine>
	{
		private KPointXY point1, point2;

		internal override void Accept(IMiGeoVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override int ObjType { get { return (int)TObjType.Line; } }
		public override string ObjName { get { return TObjType.Line.ToString(); } }

		public MiGeoLine(KPointXY point1, KPointXY point2)
			: this(point1.X, point1.Y, point2.X, point2.Y) { }

		public MiGeoLine(double x1, double y1, double x2, double y2)
		{
			// The ends are stored unchanged, so swapping the arguments gives a segment that does
			// not equal the first.
			this.point1 = new KPointXY(x1, y1);
			this.point2 = new KPointXY(x2, y2);
		}

		public KPointXY Point1
		{
			get { return point1; }
			set { point1 = value; OnPropertyChanged("Point1"); }
		}

		public KPointXY Point2
		{
			get { return point2; }
			set { point2 = value; OnPropertyChanged("Point2"); }
		}

		public double X1
		{
			get { return point1.X; }
		}

		public double Y1
		{
			get { return point1.Y; }
		}

		public double X2
		{
			get { return point2.X; }
		}

		public double Y2
		{
			get { return point2.Y; }
		}

		protected override object clone()
		{
			return Clone();
		}

		public new MiGeoLine Clone()
		{
			return new MiGeoLine(this.point1, this.point2);
		}

		public override bool Equals(MiGeoBase obj)
		{
			return Equals(obj as MiGeoLine);
		}

		public bool Equals(MiGeoLine obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			// The doubles are compared exactly through KPointXY, so 0.1 + 0.2 does not match 0.3,
			// and an end holding NaN never matches.
			return this.point1 == obj.point1 && this.point2 == obj.point2;
		}

		public override int GetHashCode()
		{
			// The object kind and both ends are combined in order.
			return Utils.CombineHashCodes(ObjType.GetHashCode(), point1.GetHashCode(), point2.GetHashCode());
		}
	}
}
