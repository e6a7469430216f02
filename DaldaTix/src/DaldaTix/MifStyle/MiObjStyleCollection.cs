/*
 * Style of a collection object kept as three independent part styles, any of which may be null.
 * Setters raise PropertyChanged with the property name, and Clone copies each part that is
 * present. Equals and GetHashCode treat a missing part as a value of its own, so two collections
 * match only when the same parts are missing and the rest are equal.
 */
using System;

namespace DaldaTix.MifStyle
{
	/// <summary>
	/// Style of a collection object: one style per part (region, polyline, multipoint); a part
	/// style may be null.
	/// </summary>
	public sealed class MiObjStyleCollection : MiObjStyleBase, IEquatable<MiObjStyleCollection>
	{
		private MiObjStyleRegion styleRegion;
		private MiObjStylePline stylePline;
		private MiObjStylePoint stylePoint;

		internal override void Accept(IMiObjStyleVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override StyleTypes StyleType { get { return StyleTypes.Collection; } }

		public MiObjStyleRegion StyleRegion
		{
			get { return styleRegion; }
			set { styleRegion = value; OnPropertyChanged("StyleRegion"); }
		}

		public MiObjStylePline StylePline
		{
			get { return stylePline; }
			set { stylePline = value; OnPropertyChanged("StylePline"); }
		}

		public MiObjStylePoint StylePoint
		{
			get { return stylePoint; }
			set { stylePoint = value; OnPropertyChanged("StylePoint"); }
		}

		public MiObjStyleCollection(MiObjStyleRegion region, MiObjStylePline pline, MiObjStylePoint point)
		{
			this.styleRegion = region;
			this.stylePline = pline;
			this.stylePoint = point;
		}

		protected override object clone()
		{
			return Clone();
		}

		/// <summary>
		/// Each present part is cloned through its own typed Clone, so edits to the copy's parts
		/// leave this style untouched; null parts stay null.
		/// </summary>
		public new MiObjStyleCollection Clone()
		{
			return new MiObjStyleCollection(styleRegion != null ? styleRegion.Clone() : null,
				stylePline != null ? stylePline.Clone() : null, stylePoint != null ? stylePoint.Clone() : null);
		}

		public override bool Equals(MiObjStyleBase obj)
		{
			return Equals(obj as MiObjStyleCollection);
		}

		public bool Equals(MiObjStyleCollection stl)
		{
			// The cast to object makes the null test a plain reference check.
			if ((object)stl == null || GetType() != stl.GetType())
				return false;
			// Object.Equals counts two null parts as equal and a null part against a set one as
			// unequal; otherwise it calls the part's own Equals.
			return Object.Equals(styleRegion, stl.styleRegion) && Object.Equals(stylePline, stl.stylePline)
				&& Object.Equals(stylePoint, stl.stylePoint);
		}

		public override int GetHashCode()
		{
			// The first term is 6, the position of Collection in StyleTypes, and each missing part
			// adds 0.
			return Utils.CombineHashCodes((int)StyleType, styleRegion != null ? styleRegion.GetHashCode() : 0,
				stylePline != null ? stylePline.GetHashCode() : 0, stylePoint != null ? stylePoint.GetHashCode() : 0);
		}
	}
}
