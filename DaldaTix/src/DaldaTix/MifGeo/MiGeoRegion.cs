/*
 * Holds a region as a list of polygons, each a KPointList<KPointXY>, and acts as that list by
 * forwarding every IList member to it. Equals and GetHashCode both put the polygons in
 * KPointListComparer order first, so the order in which polygons were added does not decide
 * equality. Clone rebuilds the list from cloned polygons, and Accept hands the region to a
 * visitor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DaldaTix.Data;

namespace DaldaTix.MifGeo
{
	//*** MiGeoRegion ***//

	public class MiGeoRegion : MiGeoBase, System.Collections.Generic.IList<KPointList<KPointXY>>, IEquatable<MiGeoRegion>
	{
		/// <summary>
		/// The list-taking constructor and the Polygons setter store the caller's list as given, so
		/// the list is shared, not copied. It must not be null, since every member below
		/// dereferences it.
		/// </summary>
		private System.Collections.Generic.IList<KPointList<KPointXY>> polygons;

		//*** Copy-Paste ***//

		internal override void Accept(IMiGeoVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override int ObjType { get { return (int)TObjType.Region; } }
		public override string ObjName { get { return TObjType.Region.ToString(); } }

		public System.Collections.Generic.IList<KPointList<KPointXY>> Polygons
		{
			get { return polygons; }
			// Only replacing the whole list raises PropertyChanged; edits through Add, Insert,
			// Remove, Clear or the indexer do not.
			set { polygons = value; OnPropertyChanged("Polygons"); }
		}

		public MiGeoRegion() : this(new System.Collections.Generic.List<KPointList<KPointXY>>()) { }
		public MiGeoRegion(int capacity) : this(new System.Collections.Generic.List<KPointList<KPointXY>>(capacity)) { }

		public MiGeoRegion(System.Collections.Generic.IList<KPointList<KPointXY>> polygons)
		{
			this.polygons = polygons;
		}

		protected override object clone()
		{
			return Clone();
		}

		public new MiGeoRegion Clone()
		{
			// Each polygon goes through its own Clone and the results fill a new List, so later
			// edits to this region's list do not reach the copy.
			var polygons = this.polygons.Select(s => s.Clone()).ToList();
			return new MiGeoRegion(polygons);
		}

		public override bool Equals(MiGeoBase obj)
		{
			return Equals(obj as MiGeoRegion);
		}

		public bool Equals(MiGeoRegion obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			if (this.polygons.Count != obj.polygons.Count)
				return false;

			// Sorting both sides with one comparer makes polygon order irrelevant: [a, b] against
			// [b, a] ends up in the same order and is then matched pair by pair.
			var comparer = new DaldaTix.Data.KPointListComparer<KPointXY>();
			var this_polygons = this.polygons.OrderBy(l => l, comparer).ToList();
			var obj_polygons = obj.polygons.OrderBy(l => l, comparer).ToList();

			//тесты показали, что для выявления неравенства проще использовать сравнение точек,
			//нежели просто сравнение списков. Мы уже знаем,
			//что обе последовательности одинаковой длины
			if (!this_polygons.Select(s => s.Count).SequenceEqual(obj_polygons.Select(s => s.Count)))
				return false;

			return this_polygons.SequenceEqual(obj_polygons); //производит посимвольное сравнение точек списков
		}

		public override int GetHashCode()
		{
			int typenum = ObjType;

			// Gets the same KPointListComparer that Equals sorts with, combined with the type
			// number.
			return Utils.CombineHashCodes(typenum.GetHashCode(), Utils.GetHashCodeSorted(polygons, new KPointListComparer<KPointXY>()));
		}

		// realization of IList<KPointList<KPointXY>>

		public void Add(KPointList<KPointXY> item)
		{
			polygons.Add(item);
		}

		public void Insert(int index, KPointList<KPointXY> item)
		{
			polygons.Insert(index, item);
		}

		public bool Remove(KPointList<KPointXY> item)
		{
			return polygons.Remove(item);
		}

		public void RemoveAt(int index)
		{
			polygons.RemoveAt(index);
		}

		public void Clear()
		{
			polygons.Clear();
		}

		public bool Contains(KPointList<KPointXY> item)
		{
			return polygons.Contains(item);
		}

		public int IndexOf(KPointList<KPointXY> item)
		{
			return polygons.IndexOf(item);
		}

		public void CopyTo(KPointList<KPointXY>[] array, int index)
		{
			polygons.CopyTo(array, index);
		}

		public int Count
		{
			get { return polygons.Count; }
		}

		public bool IsReadOnly
		{
			get { return polygons.IsReadOnly; }
		}

		public System.Collections.Generic.IEnumerator<KPointList<KPointXY>> GetEnumerator()
		{
			return polygons.GetEnumerator();
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return polygons.GetEnumerator();
		}

		public KPointList<KPointXY> this[int index]
		{
			get { return polygons[index]; }
			set { polygons[index] = value; }
		}

	}

}
