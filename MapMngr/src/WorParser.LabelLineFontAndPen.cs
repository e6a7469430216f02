/*
 * Builds a tree of typed nodes from regex matches over text. Each *_ClassGroup pairs a static
 * regex with a CreateClass factory, and each *_Class wraps one match and can expose named
 * sub-captures as child groups. A child group is built lazily from GroupCaptures filtered by one
 * group name and sorted by Index, and it inherits the node's _shift so that all positions share
 * one base. The line, position and auto retry nodes are leaves with empty Matches, while the fnt,
 * pen and with nodes each expose one child group. Child groups and Matches arrays are cached on
 * first read and reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
  //===============================================================================================================================

  public partial class WorParser
  {
    #region layr_ov_Class

    public partial class layr_ov_Class : MatchClassBase
    {
      /// <summary>
      /// Group names this node can expand. The lazy properties below filter captures by the same
      /// literal strings, so renaming a group in a regex means updating both this list and the
      /// matching property.
      /// </summary>
      private static readonly List<string> _classGroups =
        new List<string>() { "nameq", "layr_ov_using", "layr_ov_enable", "layr_zoom", "layr_alpha", "layr_translucency", "layr_arrows", "layr_centroids", "layr_nodes", "line", "pen", "sym", "brush", "fnt" };

      /// <summary>
      /// The child group is created once, on first access, from the captures named layr_nodes.
      /// Sorting by Index keeps the children in text order, and passing _shift keeps their
      /// positions on this node's base. If no capture has the name, the group gets an empty array.
      /// </summary>
      public layr_nodes_ClassGroup layr_nodes { get { if (_layr_nodes == null) _layr_nodes = new layr_nodes_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "layr_nodes").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _layr_nodes; } }
      public line_ClassGroup line { get { if (_line == null) _line = new line_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "line").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _line; } }
      public pen_ClassGroup pen { get { if (_pen == null) _pen = new pen_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "pen").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _pen; } }
      public sym_ClassGroup sym { get { if (_sym == null) _sym = new sym_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sym").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _sym; } }
      public brush_ClassGroup brush { get { if (_brush == null) _brush = new brush_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "brush").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _brush; } }
      public fnt_ClassGroup fnt { get { if (_fnt == null) _fnt = new fnt_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "fnt").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _fnt; } }
    }

    #endregion

    #region lbl_line_ClassGroup

    public class lbl_line_ClassGroup : ClassGroupBase<lbl_line_Class>
    {
      /// <summary>
      /// CreateClass adds the group's _shift to the match position, so each node carries an offset
      /// in the outer text rather than in the capture it was found inside. For example, a match at
      /// 4 in a group whose shift is 120 becomes a node at 124.
      /// </summary>
      protected override lbl_line_Class CreateClass(int pos, Match m) => new lbl_line_Class(_shift + pos, m);
      /// <summary>
      /// This matches "Line", optionally followed by Simple, Arrow or None. The \b forces the match
      /// to end at a word edge: "Line Arrow" matches whole, "Line Arrowhead" falls back to just
      /// "Line", and "Lines" does not match at that spot. ExplicitCapture keeps the unnamed
      /// parentheses from capturing.
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<lbl_line>Line(\s+(Simple|Arrow|None))?\b)",
                                              RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
      protected override Regex rx { get { return _rx; } }

      public lbl_line_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
      {
      }
    }

    #endregion

    #region lbl_line_Class

    /// <summary>
    /// A leaf node: it lists no group names and has no children.
    /// </summary>
    public class lbl_line_Class : MatchClassBase
    {
      private static readonly List<string> _classGroups = new List<string>() { };
      private MatchClassBase[] _matches;
      public override string ClassName => "lbl_line_Class";
      protected override List<string> ClassGroups => _classGroups;

      public override MatchClassBase[] Matches
      {
        get 
        {
          // The empty array is created once and reused, so callers never get null from Matches.
          if (_matches == null)
            _matches = new MatchClassBase[0];
          return _matches;
        }
      }

      public lbl_line_Class(int pos, Match m) : base(pos, m)
      {
      }
    }

    #endregion
        
    #region lbl_position_ClassGroup

    public class lbl_position_ClassGroup : ClassGroupBase<lbl_position_Class>
    {
      protected override lbl_position_Class CreateClass(int pos, Match m) => new lbl_position_Class(_shift + pos, m);
      /// <summary>
      /// The qualifiers are each optional but must come in the fixed order Center, Above/Below,
      /// Left/Right. "Position Center Above Right" matches whole, while "Position Left Above"
      /// matches only "Position Left".
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<lbl_position>Position(\s+Center)?(\s+(Above|Below))?(\s+(Left|Right))?\b)",
                                              RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
      protected override Regex rx { get { return _rx; } }

      public lbl_position_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
      {
      }
    }

    #endregion

    #region lbl_position_Class

    public class lbl_position_Class : MatchClassBase
    {
      private static readonly List<string> _classGroups = new List<string>() { };
      private MatchClassBase[] _matches;
      public override string ClassName => "lbl_position_Class";
      protected override List<string> ClassGroups => _classGroups;

      public override MatchClassBase[] Matches
      {
        get 
        {
          if (_matches == null)
            _matches = new MatchClassBase[0];
          return _matches;
        }
      }

      public lbl_position_Class(int pos, Match m) : base(pos, m)
      {
      }
    }

    #endregion
        
    #region lbl_autoRetry_ClassGroup

    public class lbl_autoRetry_ClassGroup : ClassGroupBase<lbl_autoRetry_Class>
    {
      protected override lbl_autoRetry_Class CreateClass(int pos, Match m) => new lbl_autoRetry_Class(_shift + pos, m);
      /// <summary>
      /// At least one whitespace character must separate Auto and Retry, so "AutoRetry" does not
      /// match. The On/Off suffix is optional, and IgnoreCase also accepts "AUTO RETRY ON".
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<lbl_autoRetry>Auto\s+Retry(\s+(On|Off))?\b)",
                                              RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
      protected override Regex rx { get { return _rx; } }

      public lbl_autoRetry_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
      {
      }
    }

    #endregion

    #region lbl_autoRetry_Class

    public class lbl_autoRetry_Class : MatchClassBase
    {
      private static readonly List<string> _classGroups = new List<string>() { };
      private MatchClassBase[] _matches;
      public override string ClassName => "lbl_autoRetry_Class";
      protected override List<string> ClassGroups => _classGroups;

      public override MatchClassBase[] Matches
      {
        get 
        {
          if (_matches == null)
            _matches = new MatchClassBase[0];
          return _matches;
        }
      }

      public lbl_autoRetry_Class(int pos, Match m) : base(pos, m)
      {
      }
    }

    #endregion
        
    #region lbl_fnt_ClassGroup

    public class lbl_fnt_ClassGroup : ClassGroupBase<lbl_fnt_Class>
    {
      protected override lbl_fnt_Class CreateClass(int pos, Match m) => new lbl_fnt_Class(_shift + pos, m);
      /// <summary>
      /// This matches Font(name, style, size, fore[, back]). The name is a one-line double-quoted
      /// string in which "" stands for a quote, and style and size are unsigned integers. Each
      /// colour is a number in plain, decimal, leading-dot or d.ddde-n form, an RGB(r,g,b) call, or
      /// -1. Both colours capture under clr and the integers under numi, so those groups can hold
      /// several captures. For example, Font("Arial",1,9,0,255) gives numi captures 1 and 9 and clr
      /// captures 0 and 255.
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<lbl_fnt>(?<fnt>Font\s*\(\s*(?<fnt_name>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<fnt_style>(?<numi>\d+))\s*,\s*(?<fnt_size>(?<numi>\d+))\s*,\s*(?<fnt_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))(\s*,\s*(?<fnt_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\)))",
                                              RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
      protected override Regex rx { get { return _rx; } }

      public lbl_fnt_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
      {
      }
    }

    #endregion

    #region lbl_fnt_Class

    /// <summary>
    /// Wraps one Font(...) match and exposes its fnt capture as the only child group.
    /// </summary>
    public class lbl_fnt_Class : MatchClassBase
    {
      private static readonly List<string> _classGroups = new List<string>() { "fnt" };
      private MatchClassBase[] _matches;
      public override string ClassName => "lbl_fnt_Class";
      protected override List<string> ClassGroups => _classGroups;
      public override MatchClassBase[] Matches
      { 
        get 
        {
          // Children are sorted by Match_Pos, and on a tie the longer match comes first, so an
          // enclosing match precedes a nested one that starts at the same place. The sorted array
          // is built once and then reused.
          if (_matches == null)
            _matches = fnt.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
          return _matches;
        }
      }

      private fnt_ClassGroup _fnt;
      /// <summary>
      /// The regex defines fnt once and outside any repetition, so this group receives one capture
      /// per match.
      /// </summary>
      public fnt_ClassGroup fnt { get { if (_fnt == null) _fnt = new fnt_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "fnt").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _fnt; } }

      public lbl_fnt_Class(int pos, Match m) : base(pos, m)
      {
      }
    }

    #endregion
        
    #region lbl_pen_ClassGroup

    public class lbl_pen_ClassGroup : ClassGroupBase<lbl_pen_Class>
    {
      protected override lbl_pen_Class CreateClass(int pos, Match m) => new lbl_pen_Class(_shift + pos, m);
      /// <summary>
      /// This matches Pen(width, pattern, colour). The width accepts any numeric form, including
      /// negative and exponent forms, the pattern is an unsigned integer, and the colour takes the
      /// same forms as in Font. Width and a numeric colour both capture under num, so Pen(1,2,0)
      /// yields num captures 1 and 0, pen_pattern 2 and clr 0.
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<lbl_pen>(?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\)))",
                                              RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
      protected override Regex rx { get { return _rx; } }

      public lbl_pen_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
      {
      }
    }

    #endregion

    #region lbl_pen_Class

    public class lbl_pen_Class : MatchClassBase
    {
      private static readonly List<string> _classGroups = new List<string>() { "pen" };
      private MatchClassBase[] _matches;
      public override string ClassName => "lbl_pen_Class";
      protected override List<string> ClassGroups => _classGroups;
      public override MatchClassBase[] Matches
      { 
        get 
        {
          if (_matches == null)
            _matches = pen.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
          return _matches;
        }
      }

      private pen_ClassGroup _pen;
      /// <summary>
      /// The child group is built lazily from the single pen capture and shares this node's _shift.
      /// </summary>
      public pen_ClassGroup pen { get { if (_pen == null) _pen = new pen_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "pen").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _pen; } }
    
      public lbl_pen_Class(int pos, Match m) : base(pos, m)
      {
      }
    }

    #endregion
        
    #region lbl_with_ClassGroup

    public class lbl_with_ClassGroup : ClassGroupBase<lbl_with_Class>
    {
      protected override lbl_with_Class CreateClass(int pos, Match m) => new lbl_with_Class(_shift + pos, m);
      /// <summary>
      /// An operand is a quoted string or a run of word characters and $%&amp;!@#_~., optionally
      /// followed by a parenthesised argument list, or a bare parenthesised group. Operands may
      /// carry leading -, + or Not and are joined by symbolic operators or by word operators with
      /// whitespace on both sides. Inside parentheses, each ( pushes depth, each ) pops it, and
      /// (?(depth)(?!)) rejects leftovers; quoted strings are consumed whole, so their brackets are
      /// not counted. For example, With Left$(Name, 3) = "A(" matches entirely.
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<lbl_with>With\s+(?<expr>(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))((?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))))*))",
                                              RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
      protected override Regex rx { get { return _rx; } }

      public lbl_with_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
      {
      }
    }

    #endregion

    #region lbl_with_Class

    public class lbl_with_Class : MatchClassBase
    {
      /// <summary>
      /// Only expr is expanded; the str, br, opr and oprd captures stay inside the regex match and
      /// get no child groups here.
      /// </summary>
      private static readonly List<string> _classGroups = new List<string>() { "expr" };
      private MatchClassBase[] _matches;
      public override string ClassName => "lbl_with_Class";
      protected override List<string> ClassGroups => _classGroups;
      public override MatchClassBase[] Matches
      { 
        get 
        {
          // Sorting by position, longest first, puts the whole expression ahead of any shorter
          // expr child starting at the same offset.
          if (_matches == null)
            _matches = expr.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
          return _matches;
        }
      }

      private expr_ClassGroup _expr;
      public expr_ClassGroup expr { get { if (_expr == null) _expr = new expr_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "expr").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _expr; } }

      public lbl_with_Class(int pos, Match m) : base(pos, m)
      {
      }
    }

    #endregion
        
    #region lbl_parallel_ClassGroup

    public class lbl_parallel_ClassGroup : ClassGroupBase<lbl_parallel_Class>
    {
      protected override lbl_parallel_Class CreateClass(int pos, Match m) => new lbl_parallel_Class(_shift + pos, m);
      /// <summary>
      /// "Parallel" takes an optional On/Off, and \b rejects longer words such as "Parallels".
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<lbl_parallel>Parallel(\s+(On|Off))?\b)",
                                              RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
      protected override Regex rx { get { return _rx; } }

      public lbl_parallel_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
      {
      }
    }

    #endregion

    #region lbl_parallel_Class

    public partial class lbl_parallel_Class : MatchClassBase
    {
      private MatchClassBase[] _matches;

      /// <summary>
      /// The position is passed through unchanged, because the group's CreateClass has already
      /// added its shift.
      /// </summary>
      public lbl_parallel_Class(int pos, Match m) : base(pos, m)
      {
      }
    }

    #endregion
  }
}
