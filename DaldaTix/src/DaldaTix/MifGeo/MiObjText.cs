using System;
using DaldaTix.MifStyle;

namespace DaldaTix.MifGeo
{
	/// <summary>
	/// Объект, соответствующий тексту
	/// </summary>
	public class MiObjText : MiObjBase, IEquatable<MiObjText>
	{
		#region Properties

		/// <summary>
		/// Typed view of the base style; returns null when the stored style is not a text style.
		/// </summary>
		public MiObjStyleText Style
		{
			get { return base.Style as MiObjStyleText; }
			set { base.Style = value; }
		}

		public MiGeoText Geometry
		{
			get { return base.Geometry as MiGeoText; }
			set { base.Geometry = value; }
		}

		#endregion

		#region Constructors

		public MiObjText( MiGeoText geometry, MiObjStyleText style )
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

		public MiObjText Clone()
		{
			// A full copy: both geometry and style are cloned, so changing the copy leaves this
			// text untouched.
			return new MiObjText(
				Geometry.Clone(),
				Style != null ? Style.Clone() : null
				);
		}

		public override bool Equals( MiObjBase obj )
		{
			return Equals( obj as MiObjText );
		}

		public bool Equals( MiObjText obj )
		{
			// The exact type check keeps equality symmetric when derived types exist.
			if ( obj == null || GetType() != obj.GetType() )
				return false;

			if ( !object.Equals( Geometry, obj.Geometry ) )
				return false;

			return object.Equals( Style, obj.Style );
		}

		public override int GetHashCode()
		{
			// Must stay in step with Equals: type, geometry and style, with 0 standing for a
			// missing style.
			return Utils.CombineHashCodes(
				ObjType.GetHashCode(),
				Geometry.GetHashCode(),
				Style != null ? Style.GetHashCode() : 0
			);
		}
	}
}
