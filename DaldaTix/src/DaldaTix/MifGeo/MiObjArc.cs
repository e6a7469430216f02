/*
 * Pairs an arc geometry with a line style on top of MiObjBase, which keeps both and raises
 * PropertyChanged when either is replaced. The typed Style and Geometry properties cast the stored
 * values with as, so a value of another type reads back as null.
 */
using System;
using DaldaTix.Data;
using DaldaTix.MifStyle;

namespace DaldaTix.MifGeo
{
	//*** MiObjArc ***//

	public class MiObjArc : MiObjBase, IEquatable<MiObjArc>
	{
		//*** Copy-Paste ***//

		internal override void Accept(IMiObjVisitor visitor)
		{
			visitor.Visit(this);
		}

		public DaldaTix.MifStyle.MiObjStyleLine Style
		{
			get { return base.Style as DaldaTix.MifStyle.MiObjStyleLine; }
			set { base.Style = value; }
		}

		public MiGeoArc Geometry
		{
			get { return base.Geometry as MiGeoArc; }
			set { base.Geometry = value; }
		}

		public MiObjArc(MiGeoArc geometry, DaldaTix.MifStyle.MiObjStyleLine style)
			:base(geometry, style) { }

		protected override object clone()
		{
			return Clone();
		}

		public new MiObjArc Clone()
		{
			// Geometry must be non-null here; a missing style stays null in the copy.
			var geo = Geometry.Clone();
			var sty = Style != null ? Style.Clone() : null;

			return new MiObjArc(geo, sty);
		}

		public override bool Equals(MiObjBase obj)
		{
			return Equals(obj as MiObjArc);
		}

		public bool Equals(MiObjArc obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			// Object.Equals accepts null on either side, so two arcs without a style can still be
			// equal.
			return Object.Equals(this.Geometry, obj.Geometry) && Object.Equals(this.Style, obj.Style);
		}

		public override int GetHashCode()
		{
			int typenum = ObjType;

			//в Equals: this.Geometry.Equals(obj.Geometry) && this.Style.Equals(obj.Style)
			return Utils.CombineHashCodes(
				typenum.GetHashCode(),
				Geometry.GetHashCode(),
				Style != null ? Style.GetHashCode() : 0);
		}
	}
}
