/*
 * Recognises the option keywords that can follow an OpenTable statement and wraps each hit as a
 * match object. Each option has two parts. A ClassGroupBase subclass owns a static compiled regex
 * and builds its class from a position and a Match. A MatchClassBase subclass exposes child groups
 * and a Matches list. Child groups and Matches are built lazily on first access and cached in
 * private fields. The cached groups are made from GroupCaptures, filtered by group name and
 * ordered by capture Index. Parent Matches arrays merge the children, sorted by position with the
 * longer match first when two start at the same place.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace MapMngr
{
	public partial class WorParser
	{
		public partial class ot_asName_Class : MatchClassBase
		{
			/// <summary>
			/// Built on first read from the captures named "nameq", in text order, and shifted by
			/// this match's _shift; later reads return the same group.
			/// </summary>
			public nameq_ClassGroup nameq
			{
				get
				{
					if(_nameq == null) {
						_nameq = new nameq_ClassGroup(_shift, GroupCaptures.Where((cc) => cc.Item1=="nameq").Select((ss) => ss.Item2).OrderBy((c)=> c.Index).ToArray());
					}
					return _nameq;
				}
			}
			/// <summary>
			/// Lists both name and nameq as child groups of the as-name clause, although only nameq
			/// gets its accessor in this part of the class.
			/// </summary>
			private static readonly List<string> _classGroups = new List<string>() {"name",
"nameq"};
		}
		
		/// <summary>
		/// Turns captures of the Hide keyword into ot_hide_Class matches through the regex below.
		/// </summary>
		public class ot_hide_ClassGroup : ClassGroupBase<ot_hide_Class>
		{
			protected override Regex rx
			{
				get
				{
					return _rx;
				}
			}
			public ot_hide_ClassGroup(int pos, Capture[] cc)
				:base(pos, cc)
			{
			}

			/// <summary>
			/// Adds this group's _shift to the pos it receives, so the new match carries the
			/// combined offset rather than a position relative to the capture alone.
			/// </summary>
			protected override ot_hide_Class CreateClass(int pos, Match m)
			{
				return new ot_hide_Class(_shift + pos, m);
			}
			/// <summary>
			/// The \b stops the match at a word boundary, so "Hide" matches but "Hidden" does not;
			/// IgnoreCase also accepts "HIDE". ExplicitCapture means only the named group is
			/// captured.
			/// </summary>
			private static readonly Regex _rx = new Regex("(?<ot_hide>Hide\\b)", (RegexOptions.IgnoreCase | (RegexOptions.Multiline | (RegexOptions.ExplicitCapture | RegexOptions.Compiled))));
		}
		
		/// <summary>
		/// A keyword-only option: it has no named subgroups, so it is a leaf in the match tree.
		/// </summary>
		public class ot_hide_Class : MatchClassBase
		{
			public ot_hide_Class(int pos, Match m)
				:base(pos, m)
			{
			}

			public override string ClassName
			{
				get
				{
					return "ot_hide_Class";
				}
			}

			protected override List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}

			public override MatchClassBase[] Matches
			{
				get
				{
					if(_matches == null) {
						// No child groups exist, so the first read caches an empty array rather
						// than null, and callers can always enumerate Matches.
						_matches = new MatchClassBase[] {};
					}
					return _matches;
				}
			}
			private MatchClassBase[] _matches;
			/// <summary>
			/// Empty because the Hide regex captures nothing beyond the keyword itself.
			/// </summary>
			private static readonly List<string> _classGroups = new List<string>() {
			};
		}
		
		public class ot_readOnly_ClassGroup : ClassGroupBase<ot_readOnly_Class>
		{
			protected override Regex rx
			{
				get
				{
					return _rx;
				}
			}
			public ot_readOnly_ClassGroup(int pos, Capture[] cc)
				:base(pos, cc)
			{
			}

			protected override ot_readOnly_Class CreateClass(int pos, Match m)
			{
				return new ot_readOnly_Class(_shift + pos, m);
			}
			/// <summary>
			/// The same pattern shape as Hide: one named group around the keyword, with \b ending
			/// it so "ReadOnlyX" is rejected.
			/// </summary>
			private static readonly Regex _rx = new Regex("(?<ot_readOnly>ReadOnly\\b)", (RegexOptions.IgnoreCase | (RegexOptions.Multiline | (RegexOptions.ExplicitCapture | RegexOptions.Compiled))));
		}
		
		/// <summary>
		/// A leaf match for the ReadOnly flag, with no child groups.
		/// </summary>
		public class ot_readOnly_Class : MatchClassBase
		{
			public ot_readOnly_Class(int pos, Match m)
				:base(pos, m)
			{
			}

			public override string ClassName
			{
				get
				{
					return "ot_readOnly_Class";
				}
			}

			protected override List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}

			public override MatchClassBase[] Matches
			{
				get
				{
					if(_matches == null) {
						_matches = new MatchClassBase[] {};
					}
					return _matches;
				}
			}
			private MatchClassBase[] _matches;
			private static readonly List<string> _classGroups = new List<string>() {
			};
		}
		
		public class ot_interactive_ClassGroup : ClassGroupBase<ot_interactive_Class>
		{
			protected override Regex rx
			{
				get
				{
					return _rx;
				}
			}
			public ot_interactive_ClassGroup(int pos, Capture[] cc)
				:base(pos, cc)
			{
			}

			protected override ot_interactive_Class CreateClass(int pos, Match m)
			{
				return new ot_interactive_Class(_shift + pos, m);
			}
			/// <summary>
			/// Matches "Interactive" in any letter case, but only as a whole word.
			/// </summary>
			private static readonly Regex _rx = new Regex("(?<ot_interactive>Interactive\\b)", (RegexOptions.IgnoreCase | (RegexOptions.Multiline | (RegexOptions.ExplicitCapture | RegexOptions.Compiled))));
		}
		
		public class ot_interactive_Class : MatchClassBase
		{
			public ot_interactive_Class(int pos, Match m)
				:base(pos, m)
			{
			}

			public override string ClassName
			{
				get
				{
					return "ot_interactive_Class";
				}
			}

			protected override List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}

			public override MatchClassBase[] Matches
			{
				get
				{
					if(_matches == null) {
						_matches = new MatchClassBase[] {};
					}
					return _matches;
				}
			}
			private MatchClassBase[] _matches;
			private static readonly List<string> _classGroups = new List<string>() {
			};
		}
		
		/// <summary>
		/// Unlike the other flags, this group parses a value after its keyword, so its class
		/// exposes child groups.
		/// </summary>
		public class ot_password_ClassGroup : ClassGroupBase<ot_password_Class>
		{
			protected override Regex rx
			{
				get
				{
					return _rx;
				}
			}
			public ot_password_ClassGroup(int pos, Capture[] cc)
				:base(pos, cc)
			{
			}

			protected override ot_password_Class CreateClass(int pos, Match m)
			{
				return new ot_password_Class(_shift + pos, m);
			}
			/// <summary>
			/// After "Password" and at least one whitespace character, the value is either a bare
			/// \w+ token captured as word, or a double-quoted string captured as wordq. Inside the
			/// quotes, a doubled quote stands for one quote, and line breaks are not allowed. For
			/// example, Password "a""b" gives wordq = a""b with the outer quotes excluded, and
			/// Password abc gives word = abc.
			/// </summary>
			private static readonly Regex _rx = new Regex("(?<ot_password>Password\\s+((?<word>\\w+)|\"(?<wordq>([^\\n\\r\"]|\"\")+)\"))", (RegexOptions.IgnoreCase | (RegexOptions.Multiline | (RegexOptions.ExplicitCapture | RegexOptions.Compiled))));

		}
		
		public class ot_password_Class : MatchClassBase
		{
			public override MatchClassBase[] Matches
			{
				get
				{
					if(_matches == null) {
						// Merges the word and wordq children, ordered by Match_Pos. On a tie the
						// longer Match_Value comes first: two matches at position 9 of lengths 5
						// and 2 come out as 5 then 2. Only one alternative can match per password,
						// so this list normally holds a single entry.
						_matches = Enumerable.ToArray(Enumerable.ThenByDescending(Enumerable.OrderBy(Enumerable.Concat(Enumerable.Cast<MatchClassBase>(this.word), Enumerable.Cast<MatchClassBase>(this.wordq)), (mc) => mc.Match_Pos), (mc) => mc.Match_Value.Length));
					}
					return _matches;
				}
			}
			public word_ClassGroup word
			{
				get
				{
					if(_word == null) {
						// Collects the "word" captures, which are present only when the password
						// was written unquoted.
						_word = new word_ClassGroup(_shift, GroupCaptures.Where((cc) => cc.Item1=="word").Select((ss) => ss.Item2).OrderBy((c)=> c.Index).ToArray());
					}
					return _word;
				}
			}
			public wordq_ClassGroup wordq
			{
				get
				{
					if(_wordq == null) {
						// Collects the "wordq" captures, which are present only for the quoted
						// form; the text still holds any doubled quotes.
						_wordq = new wordq_ClassGroup(_shift, GroupCaptures.Where((cc) => cc.Item1=="wordq").Select((ss) => ss.Item2).OrderBy((c)=> c.Index).ToArray());
					}
					return _wordq;
				}
			}
			public ot_password_Class(int pos, Match m)
				:base(pos, m)
			{
			}

			public override string ClassName
			{
				get
				{
					return "ot_password_Class";
				}
			}

			protected override List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}
			private MatchClassBase[] _matches;
			private word_ClassGroup _word;
			private wordq_ClassGroup _wordq;
			/// <summary>
			/// Names the two alternative value groups, matching the word and wordq accessors above.
			/// </summary>
			private static readonly List<string> _classGroups = new List<string>() {"word",
"wordq"};
		}
		
		public class ot_noIndex_ClassGroup : ClassGroupBase<ot_noIndex_Class>
		{
			protected override Regex rx
			{
				get
				{
					return _rx;
				}
			}
			public ot_noIndex_ClassGroup(int pos, Capture[] cc)
				:base(pos, cc)
			{
			}

			protected override ot_noIndex_Class CreateClass(int pos, Match m)
			{
				return new ot_noIndex_Class(_shift + pos, m);
			}
			/// <summary>
			/// Matches the NoIndex flag as a whole word, in any case.
			/// </summary>
			private static readonly Regex _rx = new Regex("(?<ot_noIndex>NoIndex\\b)", (RegexOptions.IgnoreCase | (RegexOptions.Multiline | (RegexOptions.ExplicitCapture | RegexOptions.Compiled))));
		}
		
		public class ot_noIndex_Class : MatchClassBase
		{
			public ot_noIndex_Class(int pos, Match m)
				:base(pos, m)
			{
			}

			public override string ClassName
			{
				get
				{
					return "ot_noIndex_Class";
				}
			}

			protected override List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}

			public override MatchClassBase[] Matches
			{
				get
				{
					if(_matches == null) {
						_matches = new MatchClassBase[] {};
					}
					return _matches;
				}
			}
			private MatchClassBase[] _matches;
			private static readonly List<string> _classGroups = new List<string>() {
			};
		}
		
		public class ot_viewAutomatic_ClassGroup : ClassGroupBase<ot_viewAutomatic_Class>
		{
			protected override Regex rx
			{
				get
				{
					return _rx;
				}
			}
			public ot_viewAutomatic_ClassGroup(int pos, Capture[] cc)
				:base(pos, cc)
			{
			}

			protected override ot_viewAutomatic_Class CreateClass(int pos, Match m)
			{
				return new ot_viewAutomatic_Class(_shift + pos, m);
			}
			/// <summary>
			/// Any run of whitespace may separate View and Automatic, and because \s includes line
			/// breaks the two words may sit on different lines.
			/// </summary>
			private static readonly Regex _rx = new Regex("(?<ot_viewAutomatic>View\\s+Automatic\\b)", (RegexOptions.IgnoreCase | (RegexOptions.Multiline | (RegexOptions.ExplicitCapture | RegexOptions.Compiled))));
		}
		
		public class ot_viewAutomatic_Class : MatchClassBase
		{
			public ot_viewAutomatic_Class(int pos, Match m)
				:base(pos, m)
			{
			}

			public override string ClassName
			{
				get
				{
					return "ot_viewAutomatic_Class";
				}
			}

			protected override List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}

			public override MatchClassBase[] Matches
			{
				get
				{
					if(_matches == null) {
						_matches = new MatchClassBase[] {};
					}
					return _matches;
				}
			}
			private MatchClassBase[] _matches;
			private static readonly List<string> _classGroups = new List<string>() {
			};
		}
		
		public class ot_denyWrite_ClassGroup : ClassGroupBase<ot_denyWrite_Class>
		{
			protected override Regex rx
			{
				get
				{
					return _rx;
				}
			}
			public ot_denyWrite_ClassGroup(int pos, Capture[] cc)
				:base(pos, cc)
			{
			}

			protected override ot_denyWrite_Class CreateClass(int pos, Match m)
			{
				return new ot_denyWrite_Class(_shift + pos, m);
			}
			/// <summary>
			/// Matches the DenyWrite flag; the word boundary rejects longer identifiers that begin
			/// with it.
			/// </summary>
			private static readonly Regex _rx = new Regex("(?<ot_denyWrite>DenyWrite\\b)", (RegexOptions.IgnoreCase | (RegexOptions.Multiline | (RegexOptions.ExplicitCapture | RegexOptions.Compiled))));
		}
		
		public class ot_denyWrite_Class : MatchClassBase
		{
			public ot_denyWrite_Class(int pos, Match m)
				:base(pos, m)
			{
			}

			public override string ClassName
			{
				get
				{
					return "ot_denyWrite_Class";
				}
			}

			protected override List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}

			public override MatchClassBase[] Matches
			{
				get
				{
					if(_matches == null) {
						_matches = new MatchClassBase[] {};
					}
					return _matches;
				}
			}
			private MatchClassBase[] _matches;
			private static readonly List<string> _classGroups = new List<string>() {
			};
		}

		public class ot_VM_ClassGroup : ClassGroupBase<ot_VM_Class>
		{
			protected override Regex rx
			{
				get
				{
					return _rx;
				}
			}
			public ot_VM_ClassGroup(int pos, Capture[] cc)
				:base(pos, cc)
			{
			}

			protected override ot_VM_Class CreateClass(int pos, Match m)
			{
				return new ot_VM_Class(_shift + pos, m);
			}
			/// <summary>
			/// Accepts exactly one of three alternatives, and the trailing \b applies to the whole
			/// alternation. "VMGridX" is rejected, and which alternative matched is seen only
			/// through the match text, since the inner group is unnamed and so not captured.
			/// </summary>
			private static readonly Regex _rx = new Regex("(?<ot_VM>(VMGrid|VMRaster|VMDefault)\\b)", (RegexOptions.IgnoreCase | (RegexOptions.Multiline | (RegexOptions.ExplicitCapture | RegexOptions.Compiled))));
		}

		/// <summary>
		/// A leaf match for the VM option; the chosen alternative is not split into a child group.
		/// </summary>
		public class ot_VM_Class : MatchClassBase
		{
			public ot_VM_Class(int pos, Match m)
				:base(pos, m)
			{
			}

			public override string ClassName
			{
				get
				{
					return "ot_VM_Class";
				}
			}

			protected override List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}

			public override MatchClassBase[] Matches
			{
				get
				{
					if(_matches == null) {
						_matches = new MatchClassBase[] { };
					}
					return _matches;
				}
			}
			private MatchClassBase[] _matches;
			private static readonly List<string> _classGroups = new List<string>() {
			};
		}

		public partial class OpenTable_Class : MatchClassBase
		{
			/// <summary>
			/// Gathers the "ot_path" captures in text order and shifts them by this statement's
			/// _shift; built once, then reused.
			/// </summary>
			public ot_path_ClassGroup ot_path
			{
				get
				{
					if(_ot_path == null) {
						_ot_path = new ot_path_ClassGroup(_shift, GroupCaptures.Where((cc) => cc.Item1=="ot_path").Select((ss) => ss.Item2).OrderBy((c)=> c.Index).ToArray());
					}
					return _ot_path;
				}
			}
			/// <summary>
			/// Built the same way as ot_path, from the "ot_asName" captures; its entries expose the
			/// nameq group of each as-name clause.
			/// </summary>
			public ot_asName_ClassGroup ot_asName
			{
				get
				{
					if(_ot_asName == null) {
						_ot_asName = new ot_asName_ClassGroup(_shift, GroupCaptures.Where((cc) => cc.Item1=="ot_asName").Select((ss) => ss.Item2).OrderBy((c)=> c.Index).ToArray());
					}
					return _ot_asName;
				}
			}
			public OpenTable_Class(int pos, Match m)
				:base(pos, m)
			{
			}

			public override string ClassName
			{
				get
				{
					return "OpenTable_Class";
				}
			}

			protected override List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}

			public override MatchClassBase[] Matches
			{
				get
				{
					if(_matches == null) {
						// Concatenates all ten option groups, from path and alias through VM, into
						// one list ordered by position in the source. Matches starting at the same
						// offset put the longer text first. The list is built once, so it reflects
						// the captures present when it was first read.
						_matches = Enumerable.ToArray(Enumerable.ThenByDescending(Enumerable.OrderBy(Enumerable.Concat(Enumerable.Concat(Enumerable.Concat(Enumerable.Concat(Enumerable.Concat(Enumerable.Concat(Enumerable.Concat(Enumerable.Concat(Enumerable.Concat(Enumerable.Cast<MatchClassBase>(this.ot_path), Enumerable.Cast<MatchClassBase>(this.ot_asName)), Enumerable.Cast<MatchClassBase>(this.ot_hide)), Enumerable.Cast<MatchClassBase>(this.ot_readOnly)), Enumerable.Cast<MatchClassBase>(this.ot_interactive)), Enumerable.Cast<MatchClassBase>(this.ot_password)), Enumerable.Cast<MatchClassBase>(this.ot_noIndex)), Enumerable.Cast<MatchClassBase>(this.ot_viewAutomatic)), Enumerable.Cast<MatchClassBase>(this.ot_denyWrite)), Enumerable.Cast<MatchClassBase>(this.ot_VM)), (mc) => mc.Match_Pos), (mc) => mc.Match_Value.Length));
					}
					return _matches;
				}
			}
			/// <summary>
			/// Caches the merged, position-ordered children; null means not yet built.
			/// </summary>
			private MatchClassBase[] _matches;
			/// <summary>
			/// Each of the following fields caches one option group and stays null until its
			/// accessor is first read.
			/// </summary>
			private ot_path_ClassGroup _ot_path;
			private ot_asName_ClassGroup _ot_asName;
			private ot_hide_ClassGroup _ot_hide;
			private ot_readOnly_ClassGroup _ot_readOnly;
			private ot_interactive_ClassGroup _ot_interactive;
			private ot_password_ClassGroup _ot_password;
			private ot_noIndex_ClassGroup _ot_noIndex;
			private ot_viewAutomatic_ClassGroup _ot_viewAutomatic;
			private ot_denyWrite_ClassGroup _ot_denyWrite;
			private ot_VM_ClassGroup _ot_VM;
		}
	}
}
