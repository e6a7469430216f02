using System;
using System.Collections.Generic;
using System.Linq;
using DaldaTix.Data;

namespace DaldaTix.MifGeo
{
	//*** MiGeoPline ***//

	/// <summary>
	/// A polyline of one or more sections; the order of the sections and of their points is kept.
	/// </summary>
	public class MiGeoPline : MiGeoBase, IEquatable<MiGeoPline>
	{
		private IList<KPointList<KPointXY>> sections;

		internal override void Accept(IMiGeoVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override int ObjType { get { return (int)TObjType.Pline; } }
		public override string ObjName { get { return TObjType.Pline.ToString(); } }

		/// <summary>
		/// Only replacing the whole list raises PropertyChanged.
		/// </summary>
		public IList<KPointList<KPointXY>> Sections
		{
			get { return sections; }
			set { sections = value; OnPropertyChanged("Sections"); }
		}

		public MiGeoPline(int capacity) : this(new List<KPointList<KPointXY>>(capacity)) { }

		/// <summary>
		/// Keeps the caller's list itself, not a copy.
		/// </summary>
		public MiGeoPline(IList<KPointList<KPointXY>> sections)
		{
			this.sections = sections;
		}

		protected override object clone()
		{
			return Clone();
		}

		public new MiGeoPline Clone()
		{
			return new MiGeoPline(sections.Select(s => s.Clone()).ToList());
		}

		public override bool Equals(MiGeoBase obj)
		{
			return Equals(obj as MiGeoPline);
		}

		public bool Equals(MiGeoPline obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			return sections.SequenceEqual(obj.sections);
		}

		public override int GetHashCode()
		{
			return Utils.CombineHashCodes(ObjType.GetHashCode(), Utils.CombineHashCodes(sections.Select(s => s.GetHashCode()).ToArray()));
		}
	}
}
