/*
 * Wraps a collection geometry (MiGeoCollection) with a collection style on top of MiObjBase,
 * reading both back through as-casts. A second constructor builds the MiGeoCollection itself from
 * an optional region, polyline and multipoint, so callers need not create it first. Clone, Equals
 * and GetHashCode treat geometry and style as one pair, and the style may be null.
 */
using System;
using DaldaTix.Data;
using DaldaTix.MifStyle;

namespace DaldaTix.MifGeo
{
	//*** MiObjCollection ***//

	public class MiObjCollection : MiObjBase, IEquatable<MiObjCollection>
	{
		//*** Copy-Paste ***//

		internal override void Accept(IMiObjVisitor visitor)
		{
			visitor.Visit(this);
		}

		public DaldaTix.MifStyle.MiObjStyleCollection Style
		{
			get { return base.Style as DaldaTix.MifStyle.MiObjStyleCollection; }
			set { base.Style = value; }
		}

		public MiGeoCollection Geometry
		{
			get { return base.Geometry as MiGeoCollection; }
			set { base.Geometry = value; }
		}

		public MiObjCollection(MiGeoCollection geometry, DaldaTix.MifStyle.MiObjStyleCollection style)
			: base(geometry, style) { }

		/// <summary>
		/// Every argument defaults to null, so new MiObjCollection() hands three nulls to the
		/// MiGeoCollection constructor and sets no style.
		/// </summary>
		public MiObjCollection(
			MiGeoRegion region = null,
			MiGeoPline pline = null, 
			MiGeoMultipoint multipoint = null, 
			DaldaTix.MifStyle.MiObjStyleCollection style = null)
			: this(new MiGeoCollection(region, pline, multipoint), style) { }

		protected override object clone()
		{
			return Clone();
		}

		public new MiObjCollection Clone()
		{
			var geo = Geometry.Clone();
			var sty = Style != null ? Style.Clone() : null;

			return new MiObjCollection(geo, sty);
		}

		public override bool Equals(MiObjBase obj)
		{
			return Equals(obj as MiObjCollection);
		}

		public bool Equals(MiObjCollection obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			// Null styles on both sides compare equal through Object.Equals.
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
