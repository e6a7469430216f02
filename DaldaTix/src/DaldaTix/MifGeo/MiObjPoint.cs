/*
 * Wraps a point geometry and an optional point style into one map object. Typed properties read
 * through the base's storage, Clone makes a deep copy, and Equals and GetHashCode compare geometry
 * and then style.
 */
using System;
using DaldaTix.MifStyle;

namespace DaldaTix.MifGeo
{
	/// <summary>
	/// Объект, соответствующий точке
	/// </summary>
	public class MiObjPoint : MiObjBase, IEquatable<MiObjPoint>
	{
		#region Properties

		public MiObjStylePoint Style
		{
			// The as-cast returns null, not an exception, when the base holds a style of another
			// type.
			get { return base.Style as MiObjStylePoint; }
			set { base.Style = value; }
		}

		public MiGeoPoint Geometry
		{
			get { return base.Geometry as MiGeoPoint; }
			set { base.Geometry = value; }
		}

		#endregion

		#region Constructors

		public MiObjPoint( MiGeoPoint geometry, MiObjStylePoint style )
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

		public MiObjPoint Clone()
		{
			// Geometry must be non-null here, while a null style simply stays null in the copy.
			return new MiObjPoint(
				Geometry.Clone(),
				Style != null ? Style.Clone() : null
				);
		}

		public override bool Equals( MiObjBase obj )
		{
			return Equals( obj as MiObjPoint );
		}

		public bool Equals( MiObjPoint obj )
		{
			// The exact type check keeps an instance of a subclass from equaling a plain point.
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
