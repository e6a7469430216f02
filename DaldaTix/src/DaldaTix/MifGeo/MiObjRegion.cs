/*
 * Wraps a region geometry and an optional region style into one map object. Typed properties read
 * through the base's storage, Clone makes a deep copy, and Equals and GetHashCode compare geometry
 * and then style.
 */
using System;
using DaldaTix.MifStyle;

namespace DaldaTix.MifGeo
{
	/// <summary>
	/// Объект, соответствующий региону
	/// </summary>
	public class MiObjRegion : MiObjBase, IEquatable<MiObjRegion>
	{
		#region Properties

		public MiObjStyleRegion Style
		{
			get { return base.Style as MiObjStyleRegion; }
			set { base.Style = value; }
		}

		public MiGeoRegion Geometry
		{
			get { return base.Geometry as MiGeoRegion; }
			set { base.Geometry = value; }
		}

		#endregion

		#region Constructors

		public MiObjRegion( MiGeoRegion geometry, MiObjStyleRegion style )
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
			// Sends the base class's untyped cloning to the typed Clone, so both paths give the
			// same deep copy.
			return Clone();
		}

		public MiObjRegion Clone()
		{
			return new MiObjRegion(
				Geometry.Clone(),
				Style != null ? Style.Clone() : null
				);
		}

		public override bool Equals( MiObjBase obj )
		{
			return Equals( obj as MiObjRegion );
		}

		public bool Equals( MiObjRegion obj )
		{
			if ( obj == null || GetType() != obj.GetType() )
				return false;

			if ( !object.Equals( Geometry, obj.Geometry ) )
				return false;

			// object.Equals treats two null styles as equal, which matches the 0 hash used for a
			// null style below.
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
