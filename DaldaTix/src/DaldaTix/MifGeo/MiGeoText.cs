/*
 * Holds a text object as two corner points and a string, with X1 to Y2 read directly from the
 * corners. The constructors pass each coordinate pair through Utils.SwapIfGreater. Both the
 * constructors and the TextString setter turn null into an empty string, so textString is never
 * null. Equals compares corners and string, and GetHashCode combines the type number with the same
 * three values.
 */
using System;
using DaldaTix.Data;

namespace DaldaTix.MifGeo
{
	//*** MiGeoText ***//

	public class MiGeoText : MiGeoBase, IEquatable<MiGeoText>
	{
		private KPointXY point1, point2;
		private string textString;

		//*** Copy-Paste ***//

		internal override void Accept(IMiGeoVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override int ObjType { get { return (int)TObjType.Text; } }
		public override string ObjName { get { return TObjType.Text.ToString(); } }

		public MiGeoText(KPointXY point1, KPointXY point2, string textString)
			: this(point1.X, point1.Y, point2.X, point2.Y, textString) { }

		public MiGeoText(double x1, double y1, double x2, double y2, string textString)
		{
			Utils.SwapIfGreater(ref x1, ref x2);
			Utils.SwapIfGreater(ref y1, ref y2);

			this.point1 = new KPointXY(x1, y1);
			this.point2 = new KPointXY(x2, y2);
			// Keeping the field non-null lets GetHashCode call textString.GetHashCode without a
			// check, and makes null and empty input equal.
			this.textString = textString ?? "";
		}

		public KPointXY Point1
		{
			get { return point1; }
			// Unlike the constructors, this stores the point without reordering its coordinates.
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

		public string TextString
		{
			get { return textString; }
			set { textString = value ?? ""; OnPropertyChanged("TextString"); }
		}

		protected override object clone()
		{
			return Clone();
		}

		public new MiGeoText Clone()
		{
			return new MiGeoText(this.point1, this.point2, this.textString);
		}

		public override bool Equals(MiGeoBase obj)
		{
			return Equals(obj as MiGeoText);
		}

		public bool Equals(MiGeoText obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			if (this.point1 != obj.point1 || this.point2 != obj.point2)
				return false;

			// String == is ordinal and case-sensitive, so "Road" and "road" differ.
			return (this.textString == obj.textString);
		}

		public override int GetHashCode()
		{
			int typenum = ObjType;

			//textString - без сортировки
			return Utils.CombineHashCodes(typenum.GetHashCode(), point1.GetHashCode(), point2.GetHashCode(), textString.GetHashCode());
		}
	}
}
