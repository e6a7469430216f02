/*
 * Rectangle geometry held as two corner points that the constructors put in order, so point1 has
 * the smaller X and Y and point2 the larger. It reports type number 8 through TObjType.Rect and
 * hands itself to a geometry visitor. It compares and hashes by runtime type and both corners.
 */
using System;
using DaldaTix.Data;

namespace DaldaTix.MifGeo
{
	//*** MiGeoRect ***//

	/// <summary>
	/// A rectangle given by two corners; the constructors order the corners (lower left, upper right).
	/// </summary>
	public class MiGeoRect : MiGeoBase, IEquatable<MiGeoRect>
	{
		/// <summary>
		/// Corners read back through Point1, Point2 and X1, Y1, X2, Y2.
		/// </summary>
		private KPointXY point1, point2;

		internal override void Accept(IMiGeoVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override int ObjType { get { return (int)TObjType.Rect; } }
		public override string ObjName { get { return TObjType.Rect.ToString(); } }

		public MiGeoRect(KPointXY point1, KPointXY point2)
			: this(point1.X, point1.Y, point2.X, point2.Y) { }

		/// <summary>
		/// Each axis is ordered on its own. For example, (5, 3, 1, 7) becomes corners (1, 3) and
		/// (5, 7), so any two opposite corners give lower left and upper right.
		/// </summary>
		public MiGeoRect(double x1, double y1, double x2, double y2)
		{
			Utils.SwapIfGreater(ref x1, ref x2);
			Utils.SwapIfGreater(ref y1, ref y2);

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

		/// <summary>
		/// Hides the base Clone with a typed result and goes through the ordering constructor,
		/// which leaves already ordered corners as they are.
		/// </summary>
		public new MiGeoRect Clone()
		{
			return new MiGeoRect(this.point1, this.point2);
		}

		public override bool Equals(MiGeoBase obj)
		{
			return Equals(obj as MiGeoRect);
		}

		/// <summary>
		/// Two rectangles are equal only if they have exactly this runtime type and both corners
		/// match in the same order.
		/// </summary>
		public bool Equals(MiGeoRect obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			return this.point1 == obj.point1 && this.point2 == obj.point2;
		}

		/// <summary>
		/// Following Utils.CombineHashCodes this is ((17 * 31 + 8) * 31 + corner1) * 31 + corner2,
		/// computed unchecked so it wraps instead of throwing.
		/// </summary>
		public override int GetHashCode()
		{
			return Utils.CombineHashCodes(ObjType.GetHashCode(), point1.GetHashCode(), point2.GetHashCode());
		}
	}
}
