/*
 * An ellipse kept as two KPointXY corners of its bounding rectangle. The point constructor passes
 * through the coordinate constructor, where each axis is ordered by Utils.SwapIfGreater. The
 * setters store corners as given, while Clone rebuilds through the constructor. Equality and
 * hashing use the stored corners in order.
 */
using System;
using DaldaTix.Data;

namespace DaldaTix.MifGeo
{
	//*** MiGeoEllipse ***//

	/// <summary>
	/// An ellipse inscribed in the rectangle of two corners; the constructors order the corners.
	/// </summary>
	public class MiGeoEllipse : MiGeoBase, IEquatable<MiGeoEllipse>
	{
		private KPointXY point1, point2;

		internal override void Accept(IMiGeoVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override int ObjType { get { return (int)TObjType.Ellipse; } }
		public override string ObjName { get { return TObjType.Ellipse.ToString(); } }

		public MiGeoEllipse(KPointXY point1, KPointXY point2)
			: this(point1.X, point1.Y, point2.X, point2.Y) { }

		public MiGeoEllipse(double x1, double y1, double x2, double y2)
		{
			// Each axis is ordered on its own, so a stored corner may take X from one input point
			// and Y from the other, as with inputs (10, 0) and (0, 5).
			Utils.SwapIfGreater(ref x1, ref x2);
			Utils.SwapIfGreater(ref y1, ref y2);

			this.point1 = new KPointXY(x1, y1);
			this.point2 = new KPointXY(x2, y2);
		}

		public KPointXY Point1
		{
			get { return point1; }
			// Setting a corner assigns it directly, without the ordering the constructor applies.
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

		public new MiGeoEllipse Clone()
		{
			// The corners go through the constructor again, so the copy gets that constructor's
			// ordering even if a setter stored them otherwise.
			return new MiGeoEllipse(this.point1, this.point2);
		}

		public override bool Equals(MiGeoBase obj)
		{
			return Equals(obj as MiGeoEllipse);
		}

		public bool Equals(MiGeoEllipse obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			// Exact comparison of both corners in stored order through the KPointXY == operator.
			return this.point1 == obj.point1 && this.point2 == obj.point2;
		}

		public override int GetHashCode()
		{
			return Utils.CombineHashCodes(ObjType.GetHashCode(), point1.GetHashCode(), point2.GetHashCode());
		}
	}
}
