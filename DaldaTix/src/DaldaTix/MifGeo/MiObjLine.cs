/*
 * Couples a line geometry with a line style on top of MiObjBase, reading both back through
 * as-casts to their concrete types. Cloning copies the geometry and, if present, the style.
 * Equality and hashing treat the pair together, with a missing style hashed as 0.
 */
using System;
using DaldaTix.Data;
using DaldaTix.MifStyle;

namespace DaldaTix.MifGeo
{
	//*** MiObjLine ***//

	public class MiObjLine : MiObjBase, IEquatable<MiObjLine>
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

		public MiGeoLine Geometry
		{
			get { return base.Geometry as MiGeoLine; }
			// Public here although the base setter is protected, so callers may swap the geometry
			// and trigger PropertyChanged("Geometry").
			set { base.Geometry = value; }
		}

		public MiObjLine(MiGeoLine geometry, DaldaTix.MifStyle.MiObjStyleLine style)
			: base(geometry, style) { }

		protected override object clone()
		{
			return Clone();
		}

		public new MiObjLine Clone()
		{
			var geo = Geometry.Clone();
			var sty = Style != null ? Style.Clone() : null;

			return new MiObjLine(geo, sty);
		}

		public override bool Equals(MiObjBase obj)
		{
			return Equals(obj as MiObjLine);
		}

		public bool Equals(MiObjLine obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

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
