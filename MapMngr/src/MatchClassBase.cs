using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
	/// <summary>
	/// One match of a WorParser pattern. Positions are absolute in the parsed text: _shift is the
	/// offset of the string the match was run on.
	/// </summary>
	public abstract class MatchClassBase
	{
		protected int _shift;
		private readonly Match _m;

		protected MatchClassBase(int pos, Match m)
		{
			_shift = pos;
			_m = m;
		}

		public abstract string ClassName { get; }
		protected abstract List<string> ClassGroups { get; }
		public abstract MatchClassBase[] Matches { get; }

		public int Match_Pos { get { return _shift + _m.Index; } }
		public string Match_Value { get { return _m.Value; } }

		/// <summary>
		/// Every capture of the class's named groups, paired with the group name. A class whose own
		/// group nests in its pattern (a group layer holds group layers) does not list the capture
		/// that is the match itself.
		/// </summary>
		protected IEnumerable<Tuple<string, Capture>> GroupCaptures
		{
			get
			{
				string own = ClassName.Substring(0, ClassName.Length - "_Class".Length);
				return ClassGroups.SelectMany(g => _m.Groups[g].Captures.Cast<Capture>()
					.Where(c => g != own || c.Index != _m.Index || c.Length != _m.Length)
					.Select(c => Tuple.Create(g, c)));
			}
		}
	}

	/// <summary>
	/// The matches of one named group: each capture is matched again with the group's own pattern,
	/// which yields the capture's sub-groups.
	/// </summary>
	public abstract class ClassGroupBase<T> : IEnumerable<T> where T : MatchClassBase
	{
		protected int _shift;
		private List<T> _items;

		protected ClassGroupBase(int pos, Capture[] cc)
		{
			_shift = pos;
			_cc = cc;
		}
		private readonly Capture[] _cc;

		protected abstract Regex rx { get; }
		protected abstract T CreateClass(int pos, Match m);

		// Built on first use: rx is a static field of the derived class.
		private List<T> Items
		{
			get
			{
				if (_items == null)
					_items = _cc.Select(c => new { c, m = rx.Match(c.Value) }).Where(x => x.m.Success).Select(x => CreateClass(x.c.Index, x.m)).ToList();
				return _items;
			}
		}

		public int Count { get { return Items.Count; } }
		public T this[int index] { get { return Items[index]; } }

		public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
