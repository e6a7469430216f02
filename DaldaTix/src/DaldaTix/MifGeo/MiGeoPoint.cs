/*
 * A single MapInfo point with editable X and Y. Each setter raises PropertyChanged with its own
 * property name. Clone, equality and hashing use the two doubles, and the hash also includes the
 * object kind.
 */
using System;

namespace DaldaTix.MifGeo
{
	//*** MiGeoPoint ***//

	public class MiGeoPoint : MiGeoBase, IEquatable<MiGeoPoint>
	{
		private double x, y;

		internal override void Accept(IMiGeoVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override int ObjType { get { return (int)TObjType.Point; } }
		public override string ObjName { get { return TObjType.Point.ToString(); } }

		public MiGeoPoint(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		public double X
		{
			get { return x; }
			set { x = value; OnPropertyChanged("X"); }
		}

		public double Y
		{
			get { return y; }
			set { y = value; OnPropertyChanged("Y"); }
		}

		protected override object clone()
		{
			return Clone();
		}

		public new MiGeoPoint Clone()
		{
			return new MiGeoPoint(x, y);
		}

		public override bool Equals(MiGeoBase obj)
		{
			return Equals(obj as MiGeoPoint);
		}

		public bool Equals(MiGeoPoint obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			// Exact double comparison: 0.1 + 0.2 and 0.3 differ, and a point holding NaN does not
			// equal even itself.
			return x == obj.x && y == obj.y;
		}

		public override int GetHashCode()
		{
			return Utils.CombineHashCodes(ObjType.GetHashCode(), x.GetHashCode(), y.GetHashCode());
		}
	}
}
