/*
 * A MapInfo collection object whose three parts may each be null. Each setter replaces one part
 * and raises PropertyChanged with that part's name. Clone copies each present part through the
 * part's own Clone. Equality and hashing treat a null part as a value, so two collections that
 * lack the same parts and match in the rest are equal.
 */
using System;

namespace DaldaTix.MifGeo
{
	//*** MiGeoCollection ***//

	/// <summary>
	/// A collection of at most one region, one polyline and one multipoint; an absent part is null.
	/// </summary>
	public class MiGeoCollection : MiGeoBase, IEquatable<MiGeoCollection>
	{
		private MiGeoRegion region;
		private MiGeoPline pline;
		private MiGeoMultipoint multipoint;

		internal override void Accept(IMiGeoVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override int ObjType { get { return (int)TObjType.Collection; } }
		public override string ObjName { get { return TObjType.Collection.ToString(); } }

		public MiGeoCollection(MiGeoRegion region, MiGeoPline pline, MiGeoMultipoint multipoint)
		{
			this.region = region;
			this.pline = pline;
			this.multipoint = multipoint;
		}

		public MiGeoRegion Region
		{
			get { return region; }
			set { region = value; OnPropertyChanged("Region"); }
		}

		public MiGeoPline Pline
		{
			get { return pline; }
			set { pline = value; OnPropertyChanged("Pline"); }
		}

		public MiGeoMultipoint Multipoint
		{
			get { return multipoint; }
			set { multipoint = value; OnPropertyChanged("Multipoint"); }
		}

		protected override object clone()
		{
			return Clone();
		}

		public new MiGeoCollection Clone()
		{
			// An absent part stays null in the copy; a present one becomes an independent copy.
			return new MiGeoCollection(
				region != null ? region.Clone() : null,
				pline != null ? pline.Clone() : null,
				multipoint != null ? multipoint.Clone() : null);
		}

		public override bool Equals(MiGeoBase obj)
		{
			return Equals(obj as MiGeoCollection);
		}

		public bool Equals(MiGeoCollection obj)
		{
			// The GetType check means an instance of a derived class never equals a base instance,
			// even with the same parts.
			if (obj == null || GetType() != obj.GetType())
				return false;

			// Object.Equals counts two nulls as equal and one null as unequal, and otherwise calls
			// the part's own Equals.
			return Object.Equals(region, obj.region) && Object.Equals(pline, obj.pline) && Object.Equals(multipoint, obj.multipoint);
		}

		public override int GetHashCode()
		{
			// An absent part contributes 0, so equal collections with the same missing parts get
			// the same hash.
			return Utils.CombineHashCodes(ObjType.GetHashCode(),
				region != null ? region.GetHashCode() : 0,
				pline != null ? pline.GetHashCode() : 0,
				multipoint != null ? multipoint.GetHashCode() : 0);
		}
	}
}
