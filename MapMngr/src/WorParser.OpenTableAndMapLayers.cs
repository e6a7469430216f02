/*
 * Turns text matched by compiled regular expressions into typed objects for map and table
 * statements. Each *_ClassGroup holds a pattern and builds *_Class objects through CreateClass,
 * adding its own _shift to each match position. Each *_Class builds its named sub-captures into
 * further groups on first access and caches them, passing its _shift down so nested positions keep
 * the same base. Where a Matches override is shown, it merges those child groups into one list in
 * position order.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Columns;
using System.Data;
using System.Data.Odbc;
using System.Data.SQLite;
using System.Linq;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraBars.Ribbon;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using DevExpress.XtraEditors;
using Oracle.ManagedDataAccess.Client;

namespace MapMngr
{
	public partial class WorParser
	{
		public partial class OpenTable_Class : MatchClassBase
		{
			/// <summary>
			/// Built on first read from the captures named "ot_hide", sorted by index, then cached;
			/// later reads return the same group object. The other option properties below follow
			/// the same pattern, each with its own capture name.
			/// </summary>
			public ot_hide_ClassGroup ot_hide
			{
				get
				{
					if (_ot_hide == null) 
						_ot_hide = new ot_hide_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "ot_hide").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _ot_hide;
				}
			}
			public ot_readOnly_ClassGroup ot_readOnly
			{
				get
				{
					if (_ot_readOnly == null) 
						_ot_readOnly = new ot_readOnly_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "ot_readOnly").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _ot_readOnly;
				}
			}
			public ot_interactive_ClassGroup ot_interactive
			{
				get
				{
					if (_ot_interactive == null) 
						_ot_interactive = new ot_interactive_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "ot_interactive").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _ot_interactive;
				}
			}
			public ot_password_ClassGroup ot_password
			{
				get
				{
					if (_ot_password == null) 
						_ot_password = new ot_password_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "ot_password").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _ot_password;
				}
			}
			public ot_noIndex_ClassGroup ot_noIndex
			{
				get
				{
					if (_ot_noIndex == null) 
						_ot_noIndex = new ot_noIndex_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "ot_noIndex").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _ot_noIndex;
				}
			}
			public ot_viewAutomatic_ClassGroup ot_viewAutomatic
			{
				get
				{
					if (_ot_viewAutomatic == null) 
						_ot_viewAutomatic = new ot_viewAutomatic_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "ot_viewAutomatic").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _ot_viewAutomatic;
				}
			}
			public ot_denyWrite_ClassGroup ot_denyWrite
			{
				get
				{
					if (_ot_denyWrite == null) 
						_ot_denyWrite = new ot_denyWrite_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "ot_denyWrite").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _ot_denyWrite;
				}
			}
			/// <summary>
			/// Like the properties above; if no "ot_VM" capture exists, the group is built from an
			/// empty array.
			/// </summary>
			public ot_VM_ClassGroup ot_VM
			{
				get
				{
					if (_ot_VM == null) 
						_ot_VM = new ot_VM_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "ot_VM").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _ot_VM;
				}
			}

			/// <summary>
			/// Capture names this class recognises, the path and alias included along with the
			/// option flags.
			/// </summary>
			private static readonly List<string> _classGroups = new List<string>() { 
				"ot_path", 
				"ot_asName", 
				"ot_hide", 
				"ot_readOnly", 
				"ot_interactive", 
				"ot_password", 
				"ot_noIndex", 
				"ot_viewAutomatic", 
				"ot_denyWrite", 
				"ot_VM"
			};
		}
		public class map_name_ClassGroup : ClassGroupBase<map_name_Class>
		{
			/// <summary>
			/// Matches either a bare name that has no whitespace and none of the listed
			/// punctuation, or a double-quoted name that has none of that punctuation and no line
			/// break. The bare form goes to the name group and the quoted form to nameq.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<map_name>(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)"")", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx => _rx;
			public map_name_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			/// <summary>
			/// Adds _shift to the match position, so with _shift 100 and a match at 7 the class
			/// records 107.
			/// </summary>
			protected override map_name_Class CreateClass(int pos, Match m) => new map_name_Class(_shift + pos, m);
		}
		public class map_name_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			public override MatchClassBase[] Matches
			{
				get 
				{ 
					if (_matches == null)
						_matches = name.Cast<MatchClassBase>().Concat(nameq.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			private name_ClassGroup _name;
			public name_ClassGroup name
			{
				get
				{
					if (_name == null) 
						_name = new name_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "name").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _name;
				}
			}
			private nameq_ClassGroup _nameq;
			public nameq_ClassGroup nameq
			{
				get
				{
					if (_nameq == null) 
						_nameq = new nameq_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "nameq").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _nameq;
				}
			}
			public map_name_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName => "map_name_Class";
			protected override List<string> ClassGroups => _classGroups;
			private static readonly List<string> _classGroups = new List<string>() { 
				"name", 
				"nameq"
			};
		}
		public class map_groupLayer_ClassGroup : ClassGroupBase<map_groupLayer_Class>
		{
			/// <summary>
			/// Needs GroupLayer, then a quoted caption in which a doubled quote stands for a
			/// literal quote, then optional comma-separated items. Each item is a nested GroupLayer
			/// or a map name. A nested GroupLayer's parentheses are balanced with the depth group:
			/// each "(" pushes, each ")" pops, and the final conditional fails if any remain open.
			/// Quoted strings are consumed whole, so parentheses inside them are not counted. The
			/// whole nested call is taken as one map_groupLayer capture.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<map_groupLayer>GroupLayer\s*\(\s*(?<str>""([^""\r\n]|"""")*"")(\s*,\s*((?<map_groupLayer>GroupLayer\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))|(?<map_name>(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)"")))*\s*\))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx => _rx;
			public map_groupLayer_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			/// <summary>
			/// The position is offset by _shift in the same way as for map names, so nested layers
			/// report positions on the same base.
			/// </summary>
			protected override map_groupLayer_Class CreateClass(int pos, Match m) => new map_groupLayer_Class(_shift + pos, m);
		}
		public class map_groupLayer_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			public override MatchClassBase[] Matches
			{
				get 
				{ 
					if (_matches == null)
						_matches = str.Cast<MatchClassBase>().Concat(map_groupLayer.Cast<MatchClassBase>()).Concat(map_name.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			private str_ClassGroup _str;
			public str_ClassGroup str
			{
				get
				{
					if (_str == null) 
						_str = new str_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "str").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _str;
				}
			}
			private map_groupLayer_ClassGroup _map_groupLayer;
			public map_groupLayer_ClassGroup map_groupLayer
			{
				get
				{
					if (_map_groupLayer == null) 
						_map_groupLayer = new map_groupLayer_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_groupLayer").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _map_groupLayer;
				}
			}
			private map_name_ClassGroup _map_name;
			public map_name_ClassGroup map_name
			{
				get
				{
					if (_map_name == null) 
						_map_name = new map_name_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_name").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _map_name;
				}
			}
			public map_groupLayer_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName => "map_groupLayer_Class";
			protected override List<string> ClassGroups => _classGroups;
			/// <summary>
			/// Lists the three capture names that the properties above read.
			/// </summary>
			private static readonly List<string> _classGroups = new List<string>() { 
				"str", 
				"map_groupLayer", 
				"map_name"
			};
		}
		public class map_position_ClassGroup : ClassGroupBase<map_position_Class>
		{
			/// <summary>
			/// Takes exactly two numbers, and each may be scientific like -1.5e-3, an integer or
			/// decimal like -12.5, or a leading-dot value like .5. The optional Units clause
			/// accepts only the five quoted unit names, matched without regard to case.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<map_position>Position\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\)(\s+Units\s+(?<pu>""cm""|""in""|""mm""|""pt""|""pica""))?)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx => _rx;
			public map_position_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			/// <summary>
			/// Positions shift by _shift like the other groups.
			/// </summary>
			protected override map_position_Class CreateClass(int pos, Match m) => new map_position_Class(_shift + pos, m);
		}
		public partial class map_position_Class : MatchClassBase
		{
			/// <summary>
			/// Caches start as null, which marks them as not yet built.
			/// </summary>
			private MatchClassBase[] _matches;
			private num_ClassGroup _num;
			private pu_ClassGroup _pu;

			/// <summary>
			/// Stores nothing beyond what the base constructor takes.
			/// </summary>
			public map_position_Class(int pos, Match m) : base(pos, m)
			{
			}

			public override string ClassName => "map_position_Class";
			protected override List<string> ClassGroups => _classGroups;
		}
	}
}
