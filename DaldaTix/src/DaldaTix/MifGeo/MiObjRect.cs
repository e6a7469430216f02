/*
 * Wraps a rectangle geometry and an optional polygon style into one map object. Typed properties
 * read through the base's storage, Clone copies both parts, and Equals and GetHashCode compare
 * geometry and then style.
 */
using System;
using DaldaTix.MifStyle;

namespace DaldaTix.MifGeo
{
	/// <summary>
	/// Объект, соответствующий прямоугольнику
	/// </summary>
	public class MiObjRect : MiObjBase, IEquatable<MiObjRect>
	{
		#region Properties

		public MiObjStylePolygon Style
		{
			get { return base.Style as MiObjStylePolygon; }
			set { base.Style = value; }
		}

		public MiGeoRect Geometry
		{
			get { return base.Geometry as MiGeoRect; }
			set { base.Geometry = value; }
		}

		#endregion

		#region Constructors

		public MiObjRect( MiGeoRect geometry, MiObjStylePolygon style )
			: base( geometry, style )
		{
			// Nothing to do
		}

		#endregion

		internal override void Accept( IMiObjVisitor visitor )
		{
			// The visitor overload for rectangles is chosen at compile time from the static type
			// of this, so each object type reaches its own Visit method.
			visitor.Visit( this );
		}


		protected override object clone()
		{
			return Clone();
		}

		public MiObjRect Clone()
		{
			return new MiObjRect(
				Geometry.Clone(),
				Style != null ? Style.Clone() : null
				);
		}

		public override bool Equals( MiObjBase obj )
		{
			return Equals( obj as MiObjRect );
		}

		public bool Equals( MiObjRect obj )
		{
			// A null from the as-cast in the base-typed overload arrives here and gives false.
			if ( obj == null || GetType() != obj.GetType() )
				return false;

			if ( !object.Equals( Geometry, obj.Geometry ) )
				return false;

			return object.Equals( Style, obj.Style );
		}

		public override int GetHashCode()
		{
			return Utils.CombineHashCodes(
				ObjType.GetHashCode(),
				Geometry.GetHashCode(),
				Style != null ? Style.GetHashCode() : 0
			);
		}
	}
}
