/*
 * Wraps a rounded-rectangle geometry and an optional polygon style into one map object. Typed
 * properties read through the base's storage, Clone copies both parts, and Equals and GetHashCode
 * compare geometry and then style.
 */
using System;
using DaldaTix.MifStyle;

namespace DaldaTix.MifGeo
{
	/// <summary>
	/// Объект, соответствующий прямоугольнику с закругленными вершинами
	/// </summary>
	public class MiObjRoundRect : MiObjBase, IEquatable<MiObjRoundRect>
	{
		#region Properties

		public MiObjStylePolygon Style
		{
			get { return base.Style as MiObjStylePolygon; }
			set { base.Style = value; }
		}

		public MiGeoRoundRect Geometry
		{
			// Returns null when the base holds geometry that is not a rounded rectangle.
			get { return base.Geometry as MiGeoRoundRect; }
			set { base.Geometry = value; }
		}

		#endregion

		#region Constructors

		public MiObjRoundRect( MiGeoRoundRect geometry, MiObjStylePolygon style )
			: base( geometry, style )
		{
			// Nothing to do
		}

		#endregion

		internal override void Accept( IMiObjVisitor visitor )
		{
			visitor.Visit( this );
		}


		protected override object clone()
		{
			return Clone();
		}

		public MiObjRoundRect Clone()
		{
			return new MiObjRoundRect(
				Geometry.Clone(),
				Style != null ? Style.Clone() : null
				);
		}

		public override bool Equals( MiObjBase obj )
		{
			// An argument of any other type, or null, is cast to null and so compares unequal.
			return Equals( obj as MiObjRoundRect );
		}

		public bool Equals( MiObjRoundRect obj )
		{
			if ( obj == null || GetType() != obj.GetType() )
				return false;

			if ( !object.Equals( Geometry, obj.Geometry ) )
				return false;

			return object.Equals( Style, obj.Style );
		}

		public override int GetHashCode()
		{
			// The object type, geometry and style hashes are combined, so equal objects hash
			// alike. Geometry must not be null here.
			return Utils.CombineHashCodes(
				ObjType.GetHashCode(),
				Geometry.GetHashCode(),
				Style != null ? Style.GetHashCode() : 0
			);
		}
	}
}
