/*
 * Models the parts of a Select statement as pairs of regex-backed types. A group type holds the
 * pattern for one part, and a class type wraps one match of it and exposes its named sub-captures
 * as further groups. Each class builds its child groups lazily from its own captures, filtered by
 * name and sorted by start index, and passes its _shift down to them. Matches merges a class's
 * child groups into one array ordered by position, with the longer match first on a tie, and
 * caches it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
	public partial class WorParser
	{
		/// <summary>
		/// The tables after From, bare or quoted, separated by commas.
		/// </summary>
		public class sel_tables_ClassGroup : ClassGroupBase<sel_tables_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public sel_tables_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			/// <summary>
			/// Adds the group's _shift to pos before building the class: with _shift 100 and pos 7
			/// the class starts at 107, so nested positions stay in one frame.
			/// </summary>
			protected override sel_tables_Class CreateClass(int pos, Match m) { return new sel_tables_Class(_shift + pos, m); }
			/// <summary>
			/// A table is either a bare name or a name in double quotes. A bare name ends at
			/// whitespace, commas, dots, brackets and path or wildcard characters. A quoted name
			/// may hold spaces but no line break. For States, "World Cities" the pattern yields
			/// name States and nameq World Cities, without the quotes, and spaces around the comma
			/// are allowed. ExplicitCapture stops the unnamed parentheses from capturing, so only
			/// the named groups are recorded.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<sel_tables>((?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)"")(\s*,\s*((?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)""))*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class sel_tables_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private name_ClassGroup _name;
			private nameq_ClassGroup _nameq;
			public sel_tables_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "sel_tables_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// Computed once, on first read. Bare and quoted tables go into one array in
					// the order written, so a reader of Matches sees the list as it stands in the
					// text.
					if (_matches == null)
						_matches = name.Cast<MatchClassBase>().Concat(nameq.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public name_ClassGroup name
			{
				get
				{
					// Takes this match's captures named name, orders them by start index and wraps
					// them with this class's _shift. With no bare table the group gets an empty
					// array. The group is cached, so later reads return the same object.
					if (_name == null)
						_name = new name_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "name").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _name;
				}
			}
			public nameq_ClassGroup nameq
			{
				get
				{
					if (_nameq == null)
						_nameq = new nameq_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "nameq").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _nameq;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "name", "nameq" };
		}
		/// <summary>
		/// The Where condition as one expression; it stops before Into, Group By or Order By, which are
		/// no operators.
		/// </summary>
		public class sel_where_ClassGroup : ClassGroupBase<sel_where_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public sel_where_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override sel_where_Class CreateClass(int pos, Match m) { return new sel_where_Class(_shift + pos, m); }
			/// <summary>
			/// An expression is an operand, optionally after prefix signs or Not, followed by zero
			/// or more operator and operand pairs. An operand is a quoted string, in which a
			/// doubled quote does not end it, or a run of word and symbol characters with an
			/// optional bracketed list, or a bracketed list alone. Word operators need whitespace
			/// on both sides; symbol operators do not. The bracket part counts depth with a
			/// balancing group and fails unless every bracket closes. Strings inside brackets are
			/// matched whole, so a bracket inside quotes leaves the depth unchanged.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<sel_where>Where\s+(?<expr>(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))((?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))))*))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		/// <summary>
		/// For Where Pop &gt; 1000 And Name Like "A%" Into Sel the expr capture is Pop &gt; 1000
		/// And Name Like "A%". After the string no listed operator follows, because Into is not
		/// one, so the repeated operator and operand part ends there.
		/// </summary>
		public class sel_where_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private expr_ClassGroup _expr;
			public sel_where_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "sel_where_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
						_matches = expr.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public expr_ClassGroup expr
			{
				get
				{
					// The Where pattern has a single, unrepeated expr group, so this group is
					// built from one capture.
					if (_expr == null)
						_expr = new expr_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "expr").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _expr;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "expr" };
		}
		/// <summary>
		/// The result table of the query, bare or quoted.
		/// </summary>
		public class sel_into_ClassGroup : ClassGroupBase<sel_into_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public sel_into_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override sel_into_Class CreateClass(int pos, Match m) { return new sel_into_Class(_shift + pos, m); }
			/// <summary>
			/// Into takes one table after whitespace, and a comma with a second name is left
			/// outside the match. Into Result yields name Result, and Into "My Result" yields nameq
			/// My Result.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<sel_into>Into\s+((?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)""))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class sel_into_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private name_ClassGroup _name;
			private nameq_ClassGroup _nameq;
			public sel_into_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "sel_into_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// Only one of name and nameq can be captured here, so the merged array draws
					// on a single capture.
					if (_matches == null)
						_matches = name.Cast<MatchClassBase>().Concat(nameq.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public name_ClassGroup name
			{
				get
				{
					if (_name == null)
						_name = new name_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "name").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _name;
				}
			}
			public nameq_ClassGroup nameq
			{
				get
				{
					if (_nameq == null)
						_nameq = new nameq_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "nameq").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _nameq;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "name", "nameq" };
		}
		/// <summary>
		/// The Group By columns, each a name with an optional table prefix.
		/// </summary>
		public class sel_group_ClassGroup : ClassGroupBase<sel_group_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public sel_group_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override sel_group_Class CreateClass(int pos, Match m) { return new sel_group_Class(_shift + pos, m); }
			/// <summary>
			/// Each column is a name, bare or quoted, optionally followed by a dot and a second
			/// name, and commas separate the columns. Both halves of a prefixed column go to the
			/// same name or nameq group. So Group By States.Region, "Pop Total" yields name States
			/// and Region and nameq Pop Total, and which name was the prefix is not kept as its own
			/// group.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<sel_group>Group\s+By\s+((?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)"")(\s*\.\s*((?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)""))?(\s*,\s*((?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)"")(\s*\.\s*((?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)""))?)*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class sel_group_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private name_ClassGroup _name;
			private nameq_ClassGroup _nameq;
			public sel_group_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "sel_group_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// Merging name and nameq by position restores the column order of the clause;
					// for the example above the order is States, Region, Pop Total.
					if (_matches == null)
						_matches = name.Cast<MatchClassBase>().Concat(nameq.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public name_ClassGroup name
			{
				get
				{
					if (_name == null)
						_name = new name_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "name").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _name;
				}
			}
			public nameq_ClassGroup nameq
			{
				get
				{
					if (_nameq == null)
						_nameq = new nameq_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "nameq").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _nameq;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "name", "nameq" };
		}
		public partial class Select_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private sel_tables_ClassGroup _sel_tables;
			private sel_where_ClassGroup _sel_where;
			private sel_into_ClassGroup _sel_into;
			private sel_group_ClassGroup _sel_group;
			public Select_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "Select_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// Merges the tables, Where, Into and Group By groups. Sorting by start index
					// puts them in the order the clauses appear in the statement. On equal starts
					// the longer match comes first, so an enclosing match precedes one it
					// contains.
					if (_matches == null)
						_matches = sel_tables.Cast<MatchClassBase>()
							.Concat(sel_where.Cast<MatchClassBase>())
							.Concat(sel_into.Cast<MatchClassBase>())
							.Concat(sel_group.Cast<MatchClassBase>())
							.OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
		}
	}
}
