/*
 * Binds an ellipse geometry to a polygon style through MiObjBase, exposing both under their
 * concrete types by casting with as. Clone, Equals and GetHashCode all work on the pair: the
 * geometry is required, while a null style is copied as null, compared through Object.Equals and
 * hashed as 0.
 */
using System;
using DaldaTix.Data;
using DaldaTix.MifStyle;

namespace DaldaTix.MifGeo
{
	//*** MiObjEllipse ***//

	public class MiObjEllipse : MiObjBase, IEquatable<MiObjEllipse>
	{
		//*** Copy-Paste ***//

		internal override void Accept(IMiObjVisitor visitor)
		{
			visitor.Visit(this);
		}

		public DaldaTix.MifStyle.MiObjStylePolygon Style
		{
			get { return base.Style as DaldaTix.MifStyle.MiObjStylePolygon; }
			// Writes through the base setter, which raises PropertyChanged("Style"); assigning
			// null is allowed.
			set { base.Style = value; }
		}

		public MiGeoEllipse Geometry
		{
			get { return base.Geometry as MiGeoEllipse; }
			set { base.Geometry = value; }
		}

		public MiObjEllipse(MiGeoEllipse geometry, DaldaTix.MifStyle.MiObjStylePolygon style)
			: base(geometry, style) { }

		protected override object clone()
		{
			return Clone();
		}

		public new MiObjEllipse Clone()
		{
			var geo = Geometry.Clone();
			var sty = Style != null ? Style.Clone() : null;

			return new MiObjEllipse(geo, sty);
		}

		public override bool Equals(MiObjBase obj)
		{
			return Equals(obj as MiObjEllipse);
		}

		public bool Equals(MiObjEllipse obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			return Object.Equals(this.Geometry, obj.Geometry) && Object.Equals(this.Style, obj.Style);
		}

		public override int GetHashCode()
		{
			// ObjType reads the geometry's type, so a null geometry fails here before hashing
			// starts.
			int typenum = ObjType;

			//в Equals: this.Geometry.Equals(obj.Geometry) && this.Style.Equals(obj.Style)
			return Utils.CombineHashCodes(
				typenum.GetHashCode(),
				Geometry.GetHashCode(),
				Style != null ? Style.GetHashCode() : 0);
		}
	}
}
