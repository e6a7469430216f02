/*
 * Recognizes map-view commands (Redraw, Move Nodes, Center, Zoom, Pan, Scale) with compiled,
 * case-insensitive regular expressions and wraps each regex match in an object. The group classes
 * hold a pattern and a factory that turns a Match into a class object, adding the group's _shift
 * to the match position. A class object sorts its named captures ("num", "du", "numi") into typed
 * child groups on first access. It then merges them into one Matches array ordered by position.
 * Child groups and Matches are built lazily and cached in fields, so later reads return the same
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MapMngr;

namespace MapMngr
{
  public partial class WorParser
  {
    #region class sm_redraw_ClassGroup

    // groups within file
    public partial class sm_redraw_ClassGroup : ClassGroupBase<sm_redraw_Class>
    {
      /// <summary>
      /// Matches "Redraw" alone or followed by On, Off or Suspended; ExplicitCapture keeps only the
      /// named group, so the inner parentheses create no captures.
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<sm_redraw>Redraw(\s+(On|Off|Suspended))?\b)",
        RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Multiline);
    }

    #endregion


    #region class sm_redraw_Class
    /// <summary>
    /// A Redraw match has no named sub-captures, which is why its group-name list is empty.
    /// </summary>
    public class sm_redraw_Class : MatchClassBase
    {
      private MatchClassBase[] _matches = null;

      public sm_redraw_Class(int pos, Match m)
        : base(pos, m)
      { }


      public override string ClassName
      { get { return "sm_redraw_Class"; } }

      private static readonly List<string> _classGroups = new List<string>();
      protected override List<string> ClassGroups
      { get { return _classGroups; } }

      /// <summary>
      /// With no child groups, the first read caches a zero-length array, and later reads return
      /// that same array instead of null.
      /// </summary>
      public override MatchClassBase[] Matches
      {
        get
        {
          if (_matches == null)
          {
            _matches = new MatchClassBase[0];
          }
          return _matches;
        }
      }

    }
    #endregion
    #region class sm_moveNodes_ClassGroup

    // groups within file
    public class sm_moveNodes_ClassGroup : ClassGroupBase<sm_moveNodes_Class>
    {
      /// <summary>
      /// Accepts "Move Nodes" followed by 0, 1 or Default; the trailing \b applies only to the
      /// Default branch, so "Move Nodes 10" still matches on its leading "1".
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<sm_moveNodes>Move\s+Nodes\s+(0|1|Default\b))",
        RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Multiline);

      protected override Regex rx
      { get { return _rx; } }

      public sm_moveNodes_ClassGroup(int pos, Capture[] cc)
        : base(pos, cc)
      { }

      /// <summary>
      /// The position from the base class is shifted by _shift, so the new object's position is
      /// expressed in the outer text's coordinates rather than this group's.
      /// </summary>
      protected override sm_moveNodes_Class CreateClass(int pos, Match m)
      {
        return new sm_moveNodes_Class(this._shift + pos, m);
      }

    }

    #endregion


    #region class sm_moveNodes_Class
    public class sm_moveNodes_Class : MatchClassBase
    {
      private MatchClassBase[] _matches = null;

      public sm_moveNodes_Class(int pos, Match m)
        : base(pos, m)
      { }


      public override string ClassName
      { get { return "sm_moveNodes_Class"; } }

      private static readonly List<string> _classGroups = new List<string>();
      protected override List<string> ClassGroups
      { get { return _classGroups; } }

      public override MatchClassBase[] Matches
      {
        get
        {
          if (_matches == null)
          {
            _matches = new MatchClassBase[0];
          }
          return _matches;
        }
      }

    }
    #endregion
    #region class sm_center_ClassGroup

    // groups within file
    public class sm_center_ClassGroup : ClassGroupBase<sm_center_Class>
    {
      /// <summary>
      /// Two numbers inside parentheses, each captured as "num", with an optional "Smart Redraw"
      /// tail. A number is scientific with one leading digit ("-1.25e-3"), a signed integer or
      /// decimal ("-12", "3.5"), or an unsigned leading-dot decimal (".5").
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<sm_center>Center\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\)(\s+Smart\s+Redraw\b)?)",
        RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Multiline);

      protected override Regex rx
      { get { return _rx; } }

      public sm_center_ClassGroup(int pos, Capture[] cc)
        : base(pos, cc)
      { }

      protected override sm_center_Class CreateClass(int pos, Match m)
      {
        return new sm_center_Class(this._shift + pos, m);
      }

    }

    #endregion


    #region class sm_center_Class
    public class sm_center_Class : MatchClassBase
    {
      private MatchClassBase[] _matches = null;
      private num_ClassGroup _num;

      public sm_center_Class(int pos, Match m)
        : base(pos, m)
      { }


      public override string ClassName
      { get { return "sm_center_Class"; } }

      /// <summary>
      /// Names the sub-captures this class splits out; it must list the same names the pattern
      /// captures.
      /// </summary>
      private static readonly List<string> _classGroups = new List<string> {"num"};
      protected override List<string> ClassGroups
      { get { return _classGroups; } }

      public override MatchClassBase[] Matches
      {
        get
        {
          if (_matches == null)
          {
            // For "Center(3.5, -2)" both numbers share the "num" name, so they are told apart only
            // by order. Sorting by Match_Pos keeps 3.5 first and -2 second. The tie-break puts the
            // longer value first when two start at the same position.
            _matches = num.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
          }
          return _matches;
        }
      }


      public num_ClassGroup num
      {
        get
        {
          if (_num == null)
          {
            // Picks the "num" entries from GroupCaptures and orders them by Index, so the child
            // group sees the numbers in text order. It uses the same _shift as this object.
            _num = new num_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          }
          return _num;
        }
      }

    }
    #endregion
    #region class sm_Zoom_ClassGroup

    // groups within file
    public class sm_Zoom_ClassGroup : ClassGroupBase<sm_Zoom_Class>
    {
      /// <summary>
      /// There are three alternatives: a number with optional Units "unit", "Entire" optionally
      /// followed by "Layer n" or "Selection", or "Tileserver Layer n". The du capture includes the
      /// surrounding double quotes. Only one alternative matches, so at most one numi is captured.
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<sm_Zoom>Zoom\s+((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd""))?|Entire\b(\s+(Layer\s+(?<numi>\d+)|Selection\b))?|Tileserver\s+Layer\s+(?<numi>\d+)))",
        RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Multiline);

      protected override Regex rx
      { get { return _rx; } }

      public sm_Zoom_ClassGroup(int pos, Capture[] cc)
        : base(pos, cc)
      { }

      protected override sm_Zoom_Class CreateClass(int pos, Match m)
      {
        return new sm_Zoom_Class(this._shift + pos, m);
      }

    }

    #endregion


    #region class sm_Zoom_Class
    public class sm_Zoom_Class : MatchClassBase
    {
      private MatchClassBase[] _matches = null;
      private num_ClassGroup _num;
      private du_ClassGroup _du;
      private numi_ClassGroup _numi;

      public sm_Zoom_Class(int pos, Match m)
        : base(pos, m)
      { }


      public override string ClassName
      { get { return "sm_Zoom_Class"; } }

      /// <summary>
      /// A Zoom match fills only some of these names; for "Zoom Entire", num, du and numi are all
      /// empty groups.
      /// </summary>
      private static readonly List<string> _classGroups = new List<string> {"num", "du", "numi"};
      protected override List<string> ClassGroups
      { get { return _classGroups; } }

      public override MatchClassBase[] Matches
      {
        get
        {
          if (_matches == null)
          {
            // Merges all three child groups into one sequence. For "Zoom 5 Units "km"" the result
            // is num "5" followed by du "\"km\"", because the number starts earlier.
            _matches = num.Cast<MatchClassBase>().Concat(du.Cast<MatchClassBase>()).Concat(numi.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
          }
          return _matches;
        }
      }


      public num_ClassGroup num
      {
        get
        {
          if (_num == null)
          {
            _num = new num_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          }
          return _num;
        }
      }

      public du_ClassGroup du
      {
        get
        {
          if (_du == null)
          {
            _du = new du_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "du").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          }
          return _du;
        }
      }

      /// <summary>
      /// Filled only by the Entire Layer or Tileserver Layer branches.
      /// </summary>
      public numi_ClassGroup numi
      {
        get
        {
          if (_numi == null)
          {
            _numi = new numi_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "numi").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          }
          return _numi;
        }
      }

    }
    #endregion
    #region class sm_Pan_ClassGroup

    // groups within file
    public class sm_Pan_ClassGroup : ClassGroupBase<sm_Pan_Class>
    {
      /// <summary>
      /// Distance, optional units, then a compass direction and optional "Smart Redraw". The
      /// direction is matched but not captured, so it appears in none of this class's child groups.
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<sm_Pan>Pan\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd""))?\s+(North|South|East|West)(\s+Smart\s+Redraw)?\b)",
        RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Multiline);

      protected override Regex rx
      { get { return _rx; } }

      public sm_Pan_ClassGroup(int pos, Capture[] cc)
        : base(pos, cc)
      { }

      protected override sm_Pan_Class CreateClass(int pos, Match m)
      {
        return new sm_Pan_Class(this._shift + pos, m);
      }

    }

    #endregion


    #region class sm_Pan_Class
    public class sm_Pan_Class : MatchClassBase
    {
      private MatchClassBase[] _matches = null;
      private num_ClassGroup _num;
      private du_ClassGroup _du;

      public sm_Pan_Class(int pos, Match m)
        : base(pos, m)
      { }


      public override string ClassName
      { get { return "sm_Pan_Class"; } }

      private static readonly List<string> _classGroups = new List<string> {"num", "du"};
      protected override List<string> ClassGroups
      { get { return _classGroups; } }

      public override MatchClassBase[] Matches
      {
        get
        {
          if (_matches == null)
          {
            _matches = num.Cast<MatchClassBase>().Concat(du.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
          }
          return _matches;
        }
      }


      public num_ClassGroup num
      {
        get
        {
          if (_num == null)
          {
            _num = new num_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          }
          return _num;
        }
      }

      public du_ClassGroup du
      {
        get
        {
          if (_du == null)
          {
            _du = new du_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "du").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          }
          return _du;
        }
      }

    }
    #endregion
    #region class sm_Scale_ClassGroup

    // groups within file
    public class sm_Scale_ClassGroup : ClassGroupBase<sm_Scale_Class>
    {
      /// <summary>
      /// "Scale a [Units u] For b [Units v]" captures two nums and zero to two dus. When only one
      /// Units clause appears, which number it belongs to can be told only from the capture
      /// positions.
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<sm_Scale>Scale\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd""))?\s+For\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd""))?)",
        RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Multiline);

      protected override Regex rx
      { get { return _rx; } }

      public sm_Scale_ClassGroup(int pos, Capture[] cc)
        : base(pos, cc)
      { }

      protected override sm_Scale_Class CreateClass(int pos, Match m)
      {
        return new sm_Scale_Class(this._shift + pos, m);
      }

    }

    #endregion


    #region class sm_Scale_Class
    public class sm_Scale_Class : MatchClassBase
    {
      private MatchClassBase[] _matches = null;
      private num_ClassGroup _num;
      private du_ClassGroup _du;

      public sm_Scale_Class(int pos, Match m)
        : base(pos, m)
      { }


      public override string ClassName
      { get { return "sm_Scale_Class"; } }

      private static readonly List<string> _classGroups = new List<string> {"num", "du"};
      protected override List<string> ClassGroups
      { get { return _classGroups; } }

      public override MatchClassBase[] Matches
      {
        get
        {
          if (_matches == null)
          {
            // Interleaves numbers and units by position. For "Scale 1 Units "cm" For 2 Units "km""
            // the order is 1, "cm", 2, "km", which pairs each unit with the number before it.
            _matches = num.Cast<MatchClassBase>().Concat(du.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
          }
          return _matches;
        }
      }


      public num_ClassGroup num
      {
        get
        {
          if (_num == null)
          {
            _num = new num_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          }
          return _num;
        }
      }

      public du_ClassGroup du
      {
        get
        {
          if (_du == null)
          {
            _du = new du_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "du").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          }
          return _du;
        }
      }

    }
    #endregion
    #region class sm_groupLayer_ClassGroup

    // groups within file
    public partial class sm_groupLayer_ClassGroup : ClassGroupBase<sm_groupLayer_Class>
    {
      protected override Regex rx
      { get { return _rx; } }

      public sm_groupLayer_ClassGroup(int pos, Capture[] cc)
        : base(pos, cc)
      { }


      /// <summary>
      /// Wraps a match found by this group's pattern, shifting its position by _shift in the same
      /// way as the other group factories.
      /// </summary>
      protected override sm_groupLayer_Class CreateClass(int pos, Match m)
      {
        return new sm_groupLayer_Class(this._shift + pos, m);
      }

    }

    #endregion

  }
}
