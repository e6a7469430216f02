/*
 * Combines a multipoint geometry with a point style through MiObjBase, which stores them and
 * signals replacement via PropertyChanged. The typed properties cast the stored values with as,
 * returning null if they hold another type.
 */
using System;
using DaldaTix.Data;
using DaldaTix.MifStyle;

namespace DaldaTix.MifGeo
{
	//*** MiObjMultipoint ***//

	public class MiObjMultipoint : MiObjBase, IEquatable<MiObjMultipoint>
	{
		//*** Copy-Paste ***//

		internal override void Accept(IMiObjVisitor visitor)
		{
			visitor.Visit(this);
		}

		public DaldaTix.MifStyle.MiObjStylePoint Style
		{
			get { return base.Style as DaldaTix.MifStyle.MiObjStylePoint; }
			set { base.Style = value; }
		}

		public MiGeoMultipoint Geometry
		{
			get { return base.Geometry as MiGeoMultipoint; }
			set { base.Geometry = value; }
		}

		public MiObjMultipoint(MiGeoMultipoint geometry, DaldaTix.MifStyle.MiObjStylePoint style)
			: base(geometry, style) { }

		protected override object clone()
		{
			return Clone();
		}

		public new MiObjMultipoint Clone()
		{
			// Throws if Geometry is null, because Clone is called on it directly; the style is
			// cloned only when present.
			var geo = Geometry.Clone();
			var sty = Style != null ? Style.Clone() : null;

			return new MiObjMultipoint(geo, sty);
		}

		public override bool Equals(MiObjBase obj)
		{
			return Equals(obj as MiObjMultipoint);
		}

		public bool Equals(MiObjMultipoint obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			// Geometry and style must both match; Object.Equals lets a null style equal another
			// null style.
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
