/*
 * Joins a polyline geometry and a polyline style on MiObjBase, reading them back as their concrete
 * types with as-casts. Clone, Equals and GetHashCode handle the pair together; the geometry must
 * be present, while the style may be null.
 */
using System;
using DaldaTix.Data;
using DaldaTix.MifStyle;

namespace DaldaTix.MifGeo
{
	//*** MiObjPline ***//

	public class MiObjPline : MiObjBase, IEquatable<MiObjPline>
	{
		//*** Copy-Paste ***//

		internal override void Accept(IMiObjVisitor visitor)
		{
			visitor.Visit(this);
		}

		public DaldaTix.MifStyle.MiObjStylePline Style
		{
			get { return base.Style as DaldaTix.MifStyle.MiObjStylePline; }
			set { base.Style = value; }
		}

		public MiGeoPline Geometry
		{
			get { return base.Geometry as MiGeoPline; }
			set { base.Geometry = value; }
		}

		public MiObjPline(MiGeoPline geometry, DaldaTix.MifStyle.MiObjStylePline style)
			: base(geometry, style) { }

		protected override object clone()
		{
			return Clone();
		}

		public new MiObjPline Clone()
		{
			var geo = Geometry.Clone();
			var sty = Style != null ? Style.Clone() : null;

			// The copy is built through the public constructor, so its PropertyChanged event
			// starts with no handlers.
			return new MiObjPline(geo, sty);
		}

		public override bool Equals(MiObjBase obj)
		{
			return Equals(obj as MiObjPline);
		}

		public bool Equals(MiObjPline obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			return Object.Equals(this.Geometry, obj.Geometry) && Object.Equals(this.Style, obj.Style);
		}

		public override int GetHashCode()
		{
			// Comes from Geometry.ObjType via MiObjBase, tying the hash to the polyline's type
			// number.
			int typenum = ObjType;

			//в Equals: this.Geometry.Equals(obj.Geometry) && this.Style.Equals(obj.Style)
			return Utils.CombineHashCodes(
				typenum.GetHashCode(),
				Geometry.GetHashCode(),
				Style != null ? Style.GetHashCode() : 0);
		}
	}

}
