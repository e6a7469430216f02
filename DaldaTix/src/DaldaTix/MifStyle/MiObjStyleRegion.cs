/*
 * Region style: border pen, fill brush and an optional label centre. Copies clone the pen and
 * brush and pass the centre on. Equality needs all three to agree, and a missing centre equals
 * only another missing centre.
 */
using System;
using DaldaTix.Data;

namespace DaldaTix.MifStyle
{
	/// <summary>
	/// Style of a region: border pen, fill brush and the point where its label is centred.
	/// </summary>
	public sealed class MiObjStyleRegion : MiObjStyleBase, IEquatable<MiObjStyleRegion>
	{
		private MiStylePen stylePen;
		private MiStyleBrush styleBrush;
		/// <summary>
		/// Null means no centre is set and the host computes it.
		/// </summary>
		private KPointXY? center;

		internal override void Accept(IMiObjStyleVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override StyleTypes StyleType { get { return StyleTypes.Region; } }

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

		public KPointXY? Center
		{
			get { return center; }
			set { center = value; OnPropertyChanged("Center"); }
		}

		public MiObjStyleRegion(MiStylePen pen, MiStyleBrush brush, KPointXY? center)
		{
			this.stylePen = pen;
			this.styleBrush = brush;
			this.center = center;
		}

		protected override object clone()
		{
			return Clone();
		}

		public new MiObjStyleRegion Clone()
		{
			// Only pen and brush get their own copies; the centre is handed to the new style
			// unchanged.
			return new MiObjStyleRegion(stylePen != null ? stylePen.Clone() : null, styleBrush != null ? styleBrush.Clone() : null, center);
		}

		public override bool Equals(MiObjStyleBase obj)
		{
			return Equals(obj as MiObjStyleRegion);
		}

		public bool Equals(MiObjStyleRegion stl)
		{
			if ((object)stl == null || GetType() != stl.GetType())
				return false;
			// Nullable == gives true when neither style has a centre and false when only one has;
			// otherwise it compares the two points.
			return Object.Equals(stylePen, stl.stylePen) && Object.Equals(styleBrush, stl.styleBrush) && center == stl.center;
		}

		public override int GetHashCode()
		{
			// center.GetHashCode() gives 0 when no centre is set, so unlike pen and brush it needs
			// no null check; the first term is 3 from StyleTypes.Region.
			return Utils.CombineHashCodes((int)StyleType, stylePen != null ? stylePen.GetHashCode() : 0,
				styleBrush != null ? styleBrush.GetHashCode() : 0, center.GetHashCode());
		}
	}
}
