/*
 * Defines parse-tree nodes for symbol and brush fields, built from regex matches. Each
 * *_ClassGroup pairs one static compiled pattern with a CreateClass factory that turns a Match
 * into a *_Class node at a position shifted by the group's _shift. Each *_Class node builds its
 * named subgroups (numi or str) on first access from the captures in GroupCaptures. It then merges
 * them into one Matches array ordered by position. The brush node does the same over three
 * subgroups instead of one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
namespace MapMngr {	// WorParser
	public partial class WorParser {
		public partial class brush_Class:MatchClassBase// brush
			{
			/// <summary>
			/// Built once and cached in _matches. The three child groups are flattened, then sorted
			/// by Match_Pos ascending; at equal positions the longer Match_Value comes first. For
			/// example, children at position 4 with values "1" and "123" come out as "123" then
			/// "1", so an enclosing match precedes the match nested inside it.
			/// </summary>
			public override MatchClassBase[] Matches { get { return _matches??(_matches=brush_pattern.Cast<MatchClassBase>().Concat(brush_clr_fore.Cast<MatchClassBase>()).Concat(brush_clr_bck.Cast<MatchClassBase>()).OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length).ToArray()); } }
			/// <summary>
			/// These names must match the literals the three getters below filter GroupCaptures on.
			/// Renaming one without the other leaves that getter's group empty.
			/// </summary>
			private static readonly List<string> _classGroups=new List<string>{"brush_pattern","brush_clr_fore","brush_clr_bck"};
			// brush_pattern
			public brush_pattern_ClassGroup brush_pattern { get { return _brush_pattern??(_brush_pattern=new brush_pattern_ClassGroup(_shift,GroupCaptures.Where(cc=>cc.Item1=="brush_pattern").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray())); } }
			// brush_clr_fore
			public brush_clr_fore_ClassGroup brush_clr_fore { get { return _brush_clr_fore??(_brush_clr_fore=new brush_clr_fore_ClassGroup(_shift,GroupCaptures.Where(cc=>cc.Item1=="brush_clr_fore").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray())); } }
			// brush_clr_bck
			public brush_clr_bck_ClassGroup brush_clr_bck { get { return _brush_clr_bck??(_brush_clr_bck=new brush_clr_bck_ClassGroup(_shift,GroupCaptures.Where(cc=>cc.Item1=="brush_clr_bck").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray())); } }
			}// brush
	/// <summary>
	/// Node group for a shape field written as a bare run of decimal digits.
	/// </summary>
	public class sym_shape_ClassGroup:ClassGroupBase<sym_shape_Class>// sym_shape
		{
		/// <summary>
		/// Every instance returns the same static compiled pattern, so no regex is built per group.
		/// </summary>
		protected override Regex rx { get { return _rx; } }
		public sym_shape_ClassGroup(int pos,Capture[] cc):base(pos,cc) {}
		/// <summary>
		/// The match position is made absolute by adding this group's _shift. For example, _shift
		/// 10 and pos 3 give a node at 13.
		/// </summary>
		protected override sym_shape_Class CreateClass(Int32 pos,Match m) { return new sym_shape_Class(_shift+pos,m); }
		/// <summary>
		/// Matches one or more digits with no sign or decimal point; "-7" yields only "7".
		/// ExplicitCapture keeps just the named groups sym_shape and numi. IgnoreCase and Multiline
		/// change nothing here, since the pattern has no letters or anchors.
		/// </summary>
		private static readonly Regex _rx=new Regex("(?<sym_shape>(?<numi>\\d+))", RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.ExplicitCapture|RegexOptions.Compiled);// sym_shape
		}// sym_shape
	public class sym_shape_Class:MatchClassBase// sym_shape
		{
		private MatchClassBase[] _matches;
		/// <summary>
		/// Only numi children exist, so the sort just orders them by position, longest first on
		/// ties. The result is cached after the first call.
		/// </summary>
		public override MatchClassBase[] Matches { get { return _matches??(_matches=numi.Cast<MatchClassBase>().OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length).ToArray()); } }
		/// <summary>
		/// Single entry, matching the "numi" literal used by the numi getter to pick its captures
		/// out of GroupCaptures.
		/// </summary>
		private static readonly List<string> _classGroups=new List<string>{"numi"};
		// sym_shape
		private numi_ClassGroup _numi;
		// numi
		public numi_ClassGroup numi { get { return _numi??(_numi=new numi_ClassGroup(_shift,GroupCaptures.Where(cc=>cc.Item1=="numi").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray())); } }
		/// <summary>
		/// All match state is held by the base class; this node adds only lazily built children.
		/// </summary>
		public sym_shape_Class(Int32 pos,Match m):base(pos,m)	{}
		/// <summary>
		/// Returns a fixed literal that mirrors the type name; it must be edited by hand if the
		/// class is renamed.
		/// </summary>
		public override string ClassName { get { return "sym_shape_Class"; } }
		protected override List<string> ClassGroups { get { return _classGroups; } }
		}// sym_shape
	/// <summary>
	/// Size field, parsed exactly like the shape field: digits only, with a numi child.
	/// </summary>
	public class sym_size_ClassGroup:ClassGroupBase<sym_size_Class>// sym_size
		{
		protected override Regex rx { get { return _rx; } }
		public sym_size_ClassGroup(int pos,Capture[] cc):base(pos,cc) {}
		protected override sym_size_Class CreateClass(Int32 pos,Match m) { return new sym_size_Class(_shift+pos,m); }
		/// <summary>
		/// Same digit pattern as sym_shape; only the outer group name differs, which is what
		/// separates the two in captures.
		/// </summary>
		private static readonly Regex _rx=new Regex("(?<sym_size>(?<numi>\\d+))", RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.ExplicitCapture|RegexOptions.Compiled);// sym_size
		}// sym_size
	public class sym_size_Class:MatchClassBase// sym_size
		{
		private MatchClassBase[] _matches;
		/// <summary>
		/// Sorted and cached the same way as the other single-child nodes.
		/// </summary>
		public override MatchClassBase[] Matches { get { return _matches??(_matches=numi.Cast<MatchClassBase>().OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length).ToArray()); } }
		private static readonly List<string> _classGroups=new List<string>{"numi"};
		// sym_size
		private numi_ClassGroup _numi;
		// numi
		public numi_ClassGroup numi { get { return _numi??(_numi=new numi_ClassGroup(_shift,GroupCaptures.Where(cc=>cc.Item1=="numi").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray())); } }
		public sym_size_Class(Int32 pos,Match m):base(pos,m)	{}
		public override string ClassName { get { return "sym_size_Class"; } }
		protected override List<string> ClassGroups { get { return _classGroups; } }
		}// sym_size
	/// <summary>
	/// Font-name field, taken as a double-quoted string.
	/// </summary>
	public class sym_fntname_ClassGroup:ClassGroupBase<sym_fntname_Class>// sym_fntname
		{
		protected override Regex rx { get { return _rx; } }
		public sym_fntname_ClassGroup(int pos,Capture[] cc):base(pos,cc) {}
		protected override sym_fntname_Class CreateClass(Int32 pos,Match m) { return new sym_fntname_Class(_shift+pos,m); }
		/// <summary>
		/// Matches a quoted string that stays on one line. An embedded quote is written doubled, so
		/// the input "A""B" is taken whole as one six-character match. An unclosed quote, or a CR
		/// or LF before the closing quote, gives no match from that opening quote.
		/// </summary>
		private static readonly Regex _rx=new Regex("(?<sym_fntname>(?<str>\"([^\"\\r\\n]|\"\")*\"))", RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.ExplicitCapture|RegexOptions.Compiled);// sym_fntname
		}// sym_fntname
	public class sym_fntname_Class:MatchClassBase// sym_fntname
		{
		private MatchClassBase[] _matches;
		/// <summary>
		/// Children come from str rather than numi, so Matches holds the quoted-string nodes in
		/// position order.
		/// </summary>
		public override MatchClassBase[] Matches { get { return _matches??(_matches=str.Cast<MatchClassBase>().OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length).ToArray()); } }
		private static readonly List<string> _classGroups=new List<string>{"str"};
		// sym_fntname
		private str_ClassGroup _str;
		// str
		public str_ClassGroup str { get { return _str??(_str=new str_ClassGroup(_shift,GroupCaptures.Where(cc=>cc.Item1=="str").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray())); } }
		/// <summary>
		/// The match passes straight to the base; the str children are built only when str is first
		/// read.
		/// </summary>
		public sym_fntname_Class(Int32 pos,Match m):base(pos,m)	{}
		public override string ClassName { get { return "sym_fntname_Class"; } }
		protected override List<string> ClassGroups { get { return _classGroups; } }
		}// sym_fntname
	/// <summary>
	/// Font-style field, written as a plain digit run.
	/// </summary>
	public class sym_fntstl_ClassGroup:ClassGroupBase<sym_fntstl_Class>// sym_fntstl
		{
		protected override Regex rx { get { return _rx; } }
		public sym_fntstl_ClassGroup(int pos,Capture[] cc):base(pos,cc) {}
		protected override sym_fntstl_Class CreateClass(Int32 pos,Match m) { return new sym_fntstl_Class(_shift+pos,m); }
		/// <summary>
		/// Digits only; any meaning of the style number is left to code that reads numi.
		/// </summary>
		private static readonly Regex _rx=new Regex("(?<sym_fntstl>(?<numi>\\d+))", RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.ExplicitCapture|RegexOptions.Compiled);// sym_fntstl
		}// sym_fntstl
	public class sym_fntstl_Class:MatchClassBase// sym_fntstl
		{
		private MatchClassBase[] _matches;
		public override MatchClassBase[] Matches { get { return _matches??(_matches=numi.Cast<MatchClassBase>().OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length).ToArray()); } }
		private static readonly List<string> _classGroups=new List<string>{"numi"};
		// sym_fntstl
		private numi_ClassGroup _numi;
		// numi
		public numi_ClassGroup numi { get { return _numi??(_numi=new numi_ClassGroup(_shift,GroupCaptures.Where(cc=>cc.Item1=="numi").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray())); } }
		public sym_fntstl_Class(Int32 pos,Match m):base(pos,m)	{}
		public override string ClassName { get { return "sym_fntstl_Class"; } }
		protected override List<string> ClassGroups { get { return _classGroups; } }
		}// sym_fntstl
	/// <summary>
	/// Rotation field, parsed as unsigned digits.
	/// </summary>
	public class sym_rotation_ClassGroup:ClassGroupBase<sym_rotation_Class>// sym_rotation
		{
		protected override Regex rx { get { return _rx; } }
		public sym_rotation_ClassGroup(int pos,Capture[] cc):base(pos,cc) {}
		protected override sym_rotation_Class CreateClass(Int32 pos,Match m) { return new sym_rotation_Class(_shift+pos,m); }
		/// <summary>
		/// There is no sign or fraction, so "-45" or "12.5" only yield the digit runs "45", "12"
		/// and "5".
		/// </summary>
		private static readonly Regex _rx=new Regex("(?<sym_rotation>(?<numi>\\d+))", RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.ExplicitCapture|RegexOptions.Compiled);// sym_rotation
		}// sym_rotation
	public class sym_rotation_Class:MatchClassBase// sym_rotation
		{
		private MatchClassBase[] _matches;
		/// <summary>
		/// Same cached, position-ordered list of numi children as the other numeric nodes.
		/// </summary>
		public override MatchClassBase[] Matches { get { return _matches??(_matches=numi.Cast<MatchClassBase>().OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length).ToArray()); } }
		private static readonly List<string> _classGroups=new List<string>{"numi"};
		// sym_rotation
		private numi_ClassGroup _numi;
		// numi
		public numi_ClassGroup numi { get { return _numi??(_numi=new numi_ClassGroup(_shift,GroupCaptures.Where(cc=>cc.Item1=="numi").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray())); } }
		public sym_rotation_Class(Int32 pos,Match m):base(pos,m)	{}
		public override string ClassName { get { return "sym_rotation_Class"; } }
		protected override List<string> ClassGroups { get { return _classGroups; } }
		}// sym_rotation
	/// <summary>
	/// File-name field, using the same quoted-string pattern as the font name.
	/// </summary>
	public class sym_fname_ClassGroup:ClassGroupBase<sym_fname_Class>// sym_fname
		{
		protected override Regex rx { get { return _rx; } }
		public sym_fname_ClassGroup(int pos,Capture[] cc):base(pos,cc) {}
		protected override sym_fname_Class CreateClass(Int32 pos,Match m) { return new sym_fname_Class(_shift+pos,m); }
		/// <summary>
		/// The pattern is identical to sym_fntname's apart from the outer group name, so quoting
		/// rules such as doubled quotes and no line breaks apply here too.
		/// </summary>
		private static readonly Regex _rx=new Regex("(?<sym_fname>(?<str>\"([^\"\\r\\n]|\"\")*\"))", RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.ExplicitCapture|RegexOptions.Compiled);// sym_fname
		}// sym_fname
	public partial class sym_fname_Class:MatchClassBase// sym_fname
		{
		private MatchClassBase[] _matches;
		/// <summary>
		/// Ordered and cached like the other nodes. It reads the str getter, which fills _str from
		/// captures named "str".
		/// </summary>
		public override MatchClassBase[] Matches { get { return _matches??(_matches=str.Cast<MatchClassBase>().OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length).ToArray()); } }
		// sym_fname
		private str_ClassGroup _str;
		/// <summary>
		/// Construction only hands the match to the base; children are created lazily on access.
		/// </summary>
		public sym_fname_Class(Int32 pos,Match m):base(pos,m)	{}
		public override string ClassName { get { return "sym_fname_Class"; } }
		protected override List<string> ClassGroups { get { return _classGroups; } }
		}// sym_fname
	}// WorParser
}// MapMngr
