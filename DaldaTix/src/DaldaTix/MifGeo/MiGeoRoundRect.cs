/*
 * Holds a rounded rectangle as two corner points plus a rounding value, with X1 to Y2 read
 * straight off the corners. Both constructors run the x pair and the y pair through
 * Utils.SwapIfGreater before building the corners. Equals compares corners and rounding, and
 * GetHashCode mixes the type number with the same three values so that equal objects hash alike.
 */
using System;
using DaldaTix.Data;

namespace DaldaTix.MifGeo
{
	//*** MiGeoRoundRect ***//

	public class MiGeoRoundRect : MiGeoBase, IEquatable<MiGeoRoundRect>
	{
		private KPointXY point1, point2;
		private double rounding;

		//*** Copy-Paste ***//

		internal override void Accept(IMiGeoVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override int ObjType { get { return (int)TObjType.RoundRect; } }
		public override string ObjName { get { return TObjType.RoundRect.ToString(); } }

		public MiGeoRoundRect(KPointXY point1, KPointXY point2, double rounding)
			: this(point1.X, point1.Y, point2.X, point2.Y, rounding) { }

		public MiGeoRoundRect(double x1, double y1, double x2, double y2, double rounding)
		{
			Utils.SwapIfGreater(ref x1, ref x2);
			Utils.SwapIfGreater(ref y1, ref y2);

			this.point1 = new KPointXY(x1, y1);
			this.point2 = new KPointXY(x2, y2);
			this.rounding = rounding;
		}

		public KPointXY Point1
		{
			get { return point1; }
			// The setters store the point as given, without the SwapIfGreater step the
			// constructors apply.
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

		public double Rounding
		{
			get { return rounding; }
			set { rounding = value; OnPropertyChanged("Rounding"); }
		}

		protected override object clone()
		{
			return Clone();
		}

		public new MiGeoRoundRect Clone()
		{
			// Goes through the point constructor, so the stored corners pass through SwapIfGreater
			// once more.
			return new MiGeoRoundRect(this.point1, this.point2, this.rounding);
		}

		public override bool Equals(MiGeoBase obj)
		{
			return Equals(obj as MiGeoRoundRect);
		}

		public bool Equals(MiGeoRoundRect obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			if (this.point1 != obj.point1 || this.point2 != obj.point2)
				return false;

			// Exact double comparison: a rounding that differs only in the last bit makes the
			// rectangles unequal.
			return (this.rounding == obj.rounding);
		}

		public override int GetHashCode()
		{
			int typenum = ObjType;

			//rounding - без сортировки
			return Utils.CombineHashCodes(typenum.GetHashCode(), point1.GetHashCode(), point2.GetHashCode(), rounding.GetHashCode());
		}
	}
}
