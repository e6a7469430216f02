/*
 * A MapInfo multipoint over a list of KPointXY. The constructor and the Points getter share that
 * list with the caller, so changing its contents changes this object without raising
 * PropertyChanged. Clone copies the list, while equality and hashing follow the points in order,
 * so the same points in another order make a different object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaldaTix.Data;

namespace DaldaTix.MifGeo
{
	//*** MiGeoMultipoint ***//

	public class MiGeoMultipoint : MiGeoBase, IEquatable<MiGeoMultipoint>
	{
		private IList<KPointXY> points;

		internal override void Accept(IMiGeoVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override int ObjType { get { return (int)TObjType.Multipoint; } }
		public override string ObjName { get { return TObjType.Multipoint.ToString(); } }

		/// <summary>
		/// Only replacing the whole list raises PropertyChanged.
		/// </summary>
		public IList<KPointXY> Points
		{
			get { return points; }
			set { points = value; OnPropertyChanged("Points"); }
		}

		/// <summary>
		/// Starts with an empty list sized for capacity points.
		/// </summary>
		public MiGeoMultipoint(int capacity) : this(new List<KPointXY>(capacity)) { }

		/// <summary>
		/// Keeps the caller's list itself, not a copy.
		/// </summary>
		public MiGeoMultipoint(IList<KPointXY> points)
		{
			this.points = points;
		}

		protected override object clone()
		{
			return Clone();
		}

		public new MiGeoMultipoint Clone()
		{
			// ToList builds a new list, and the points are structs, so the clone and the original
			// can change independently.
			return new MiGeoMultipoint(points.ToList());
		}

		public override bool Equals(MiGeoBase obj)
		{
			return Equals(obj as MiGeoMultipoint);
		}

		public bool Equals(MiGeoMultipoint obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			// The same points in the same order; the count is checked by SequenceEqual itself.
			return points.SequenceEqual(obj.points);
		}

		public override int GetHashCode()
		{
			return Utils.CombineHashCodes(ObjType.GetHashCode(), Utils.CombineHashCodes(points.Select(p => p.GetHashCode()).ToArray()));
		}
	}
}
