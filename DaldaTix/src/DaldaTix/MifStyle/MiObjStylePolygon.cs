/*
 * Style for closed shapes with a pen for the border and a brush for the fill, either of which may
 * be null. Clone copies both parts. Equals needs both to match, with two nulls counting as equal.
 * The hash starts from 2, the position of Polygon in StyleTypes.
 */
using System;

namespace DaldaTix.MifStyle
{
	/// <summary>
	/// Style of a closed shape without a centre (rectangle, rounded rectangle, ellipse): border
	/// pen and fill brush.
	/// </summary>
	public sealed class MiObjStylePolygon : MiObjStyleBase, IEquatable<MiObjStylePolygon>
	{
		private MiStylePen stylePen;
		private MiStyleBrush styleBrush;

		internal override void Accept(IMiObjStyleVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override StyleTypes StyleType { get { return StyleTypes.Polygon; } }

		public MiStylePen StylePen
		{
			get { return stylePen; }
			set { stylePen = value; OnPropertyChanged("StylePen"); }
		}

		public MiStyleBrush StyleBrush
		{
			get { return styleBrush; }
			set { styleBrush = value; OnPropertyChanged("StyleBrush"); }
		}

		public MiObjStylePolygon(MiStylePen pen, MiStyleBrush brush)
		{
			this.stylePen = pen;
			this.styleBrush = brush;
		}

		protected override object clone()
		{
			return Clone();
		}

		public new MiObjStylePolygon Clone()
		{
			// Pen and brush are cloned separately; a null part stays null in the copy.
			return new MiObjStylePolygon(stylePen != null ? stylePen.Clone() : null, styleBrush != null ? styleBrush.Clone() : null);
		}

		public override bool Equals(MiObjStyleBase obj)
		{
			return Equals(obj as MiObjStylePolygon);
		}

		public bool Equals(MiObjStylePolygon stl)
		{
			if ((object)stl == null || GetType() != stl.GetType())
				return false;
			// Both tests must hold, so equal pens with different brushes do not make two polygon
			// styles equal.
			return Object.Equals(stylePen, stl.stylePen) && Object.Equals(styleBrush, stl.styleBrush);
		}

		public override int GetHashCode()
		{
			// Pen comes before brush, and the order changes the result; each contributes 0 when
			// null.
			return Utils.CombineHashCodes((int)StyleType, stylePen != null ? stylePen.GetHashCode() : 0,
				styleBrush != null ? styleBrush.GetHashCode() : 0);
		}
	}
}
