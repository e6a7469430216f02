/*
 * Defines regex classifiers for coordinate-system clauses inside WorParser, each built from a
 * group type and a class type. A group holds a compiled pattern and turns each match into a class
 * whose position is offset by the group's _shift. A class splits its own named captures into child
 * groups: units, numbers, names or window ids. It picks them out of GroupCaptures by capture name
 * and orders them by capture index. Its Matches property merges the children into one array sorted
 * by position, and builds and caches that array on the first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
public partial class WorParser
{
  //=====================



public class csys_earth_Class : MatchClassBase {
  #region Private matches storage and the list of all classifier classes
  /// <summary>
  /// Cache for Matches; it stays null until the first read and is never rebuilt afterwards, so it
  /// reflects the child groups as they were at that moment.
  /// </summary>
  private MatchClassBase[] _matches = null;
  /// <summary>
  /// Capture names this class splits into child groups; static, so every instance shares one list.
  /// </summary>
  private static readonly List<string> _classGroups = 
    new List<string>() { "numi", "du", "num" };
  #endregion
  public csys_earth_Class(int pos, Match m) : base(pos, m) {}

  public override string ClassName { get { return "csys_earth_Class"; } }

  protected override List<string> ClassGroups { get { return _classGroups; } }

  public override MatchClassBase[] Matches {
    get {
      if (_matches == null) {
        // Sorts ascending by position and, at equal positions, puts longer text first. For
        // example, captures "12.5" and "12" both at 40 come out as "12.5", then "12".
        _matches = numi.Cast<MatchClassBase>().Concat(du.Cast<MatchClassBase>()).Concat(num.Cast<MatchClassBase>())
          .OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
      }
      return _matches;
    }
  }

 #region Classifier match groups
  private numi_ClassGroup _numi = null;
  public numi_ClassGroup numi {
    get {
      if (_numi == null) {
        // Keeps only captures named "numi", sorts them by Index so they follow text order, and
        // passes this class's _shift so the child offsets positions the same way.
        _numi = new numi_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "numi").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
      }
      return _numi;
    }
  }
  private du_ClassGroup _du = null;
  public du_ClassGroup du {
    get {
      if (_du == null) {
        _du = new du_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "du").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
      }
      return _du;
    }
  }
  private num_ClassGroup _num = null;
  public num_ClassGroup num {
    get {
      if (_num == null) {
        _num = new num_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
      }
      return _num;
    }
  }
 #endregion
}

public class csys_nonearth_ClassGroup : ClassGroupBase<csys_nonearth_Class> {
  /// <summary>
  /// Nonearth clause: an optional Affine Units part with a quoted unit and six comma-separated
  /// numbers, optional Bounds (x, y) (x, y), a required Units part, then optional trailing Bounds.
  /// Repeated num and du names stack their captures, and ExplicitCapture keeps unnamed parentheses
  /// from capturing. Each number tries the exponent form first: "-12.5" fails it at the second
  /// digit and matches the plain decimal form; ".5" matches only the last form.
  /// </summary>
  protected static readonly Regex _rx =
    new Regex(@"(?<csys_nonearth>Nonearth\b(\s+Affine\s+Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd"")(\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))){6})?(\s+Bounds\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\)\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\))?\s+Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd"")(\s+Bounds\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\)\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\))?)", 
      RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

  protected override Regex rx { get { return _rx; } }
  public csys_nonearth_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
  /// <summary>
  /// Adds this group's _shift to the match position, so the class carries the offset position
  /// rather than the one local to this group's text.
  /// </summary>
  protected override csys_nonearth_Class CreateClass(int pos, Match m) {
    return new csys_nonearth_Class(_shift + pos, m);
  }
}



public class csys_nonearth_Class : MatchClassBase {
  #region Private matches storage and the list of all classifier classes
  private MatchClassBase[] _matches = null;
  private static readonly List<string> _classGroups = 
    new List<string>() { "du", "num" };
  #endregion
  public csys_nonearth_Class(int pos, Match m) : base(pos, m) {}

  public override string ClassName { get { return "csys_nonearth_Class"; } }

  protected override List<string> ClassGroups { get { return _classGroups; } }

  public override MatchClassBase[] Matches {
    get {
      if (_matches == null) {
        // Merges units and numbers into one position-ordered list, so an Affine unit and the six
        // numbers after it appear in text order.
        _matches = du.Cast<MatchClassBase>().Concat(num.Cast<MatchClassBase>())
          .OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
      }
      return _matches;
    }
  }

 #region Classifier match groups
  private du_ClassGroup _du = null;
  public du_ClassGroup du {
    get {
      if (_du == null) {
        // Both Units parts, affine and plain, capture under "du", so this group can hold one or
        // two units.
        _du = new du_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "du").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
      }
      return _du;
    }
  }
  private num_ClassGroup _num = null;
  public num_ClassGroup num {
    get {
      if (_num == null) {
        _num = new num_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
      }
      return _num;
    }
  }
 #endregion
}

public class csys_layout_ClassGroup : ClassGroupBase<csys_layout_Class> {
  /// <summary>
  /// Layout units are limited to five quoted page units; IgnoreCase also accepts forms such as
  /// Layout Units "MM".
  /// </summary>
  protected static readonly Regex _rx =
    new Regex(@"(?<csys_layout>Layout\s+Units\s+(?<pu>""cm""|""in""|""mm""|""pt""|""pica""))", 
      RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

  protected override Regex rx { get { return _rx; } }
  public csys_layout_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
  protected override csys_layout_Class CreateClass(int pos, Match m) {
    return new csys_layout_Class(_shift + pos, m);
  }
}



public class csys_layout_Class : MatchClassBase {
  #region Private matches storage and the list of all classifier classes
  private MatchClassBase[] _matches = null;
  private static readonly List<string> _classGroups = 
    new List<string>() { "pu" };
  #endregion
  public csys_layout_Class(int pos, Match m) : base(pos, m) {}

  public override string ClassName { get { return "csys_layout_Class"; } }

  protected override List<string> ClassGroups { get { return _classGroups; } }

  public override MatchClassBase[] Matches {
    get {
      if (_matches == null) {
        // Only one capture kind exists here, so the merge reduces to ordering the pu captures.
        _matches = pu.Cast<MatchClassBase>()
          .OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
      }
      return _matches;
    }
  }

 #region Classifier match groups
  private pu_ClassGroup _pu = null;
  public pu_ClassGroup pu {
    get {
      if (_pu == null) {
        _pu = new pu_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "pu").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
      }
      return _pu;
    }
  }
 #endregion
}

public class csys_table_ClassGroup : ClassGroupBase<csys_table_Class> {
  /// <summary>
  /// A table name is either bare, stopping at whitespace, dots, commas, parentheses and path-like
  /// symbols, or quoted, where spaces are allowed but line breaks are not. Table Roads.TAB yields
  /// name "Roads"; Table "My Map" yields nameq "My Map".
  /// </summary>
  protected static readonly Regex _rx =
    new Regex(@"(?<csys_table>Table\s+((?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)""))", 
      RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

  protected override Regex rx { get { return _rx; } }
  public csys_table_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
  protected override csys_table_Class CreateClass(int pos, Match m) {
    return new csys_table_Class(_shift + pos, m);
  }
}



public class csys_table_Class : MatchClassBase {
  #region Private matches storage and the list of all classifier classes
  private MatchClassBase[] _matches = null;
  private static readonly List<string> _classGroups = 
    new List<string>() { "name", "nameq" };
  #endregion
  public csys_table_Class(int pos, Match m) : base(pos, m) {}

  public override string ClassName { get { return "csys_table_Class"; } }

  protected override List<string> ClassGroups { get { return _classGroups; } }

  public override MatchClassBase[] Matches {
    get {
      if (_matches == null) {
        // Only one of name or nameq matches for a given Table clause, so the merged list normally
        // holds a single entry.
        _matches = name.Cast<MatchClassBase>().Concat(nameq.Cast<MatchClassBase>())
          .OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
      }
      return _matches;
    }
  }

 #region Classifier match groups
  private name_ClassGroup _name = null;
  public name_ClassGroup name {
    get {
      if (_name == null) {
        // Captures named "name" only; quoted names go to nameq instead.
        _name = new name_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "name").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
      }
      return _name;
    }
  }
  private nameq_ClassGroup _nameq = null;
  public nameq_ClassGroup nameq {
    get {
      if (_nameq == null) {
        _nameq = new nameq_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "nameq").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
      }
      return _nameq;
    }
  }
 #endregion
}

public class csys_window_ClassGroup : ClassGroupBase<csys_window_Class> {
  protected static readonly Regex _rx =
    new Regex(@"(?<csys_window>Window\s+(?<winid>(?<numi>\d+)|WindowID\s*\(\s*(?<numi>\d+)\s*\)|FrontWindow\s*\(\s*\)))", 
      RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

  protected override Regex rx { get { return _rx; } }
  public csys_window_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
  /// <summary>
  /// Same shift rule as the other groups: the local match position plus _shift.
  /// </summary>
  protected override csys_window_Class CreateClass(int pos, Match m) {
    return new csys_window_Class(_shift + pos, m);
  }
}



public partial class csys_window_Class : MatchClassBase {
  #region Private matches storage
  private MatchClassBase[] _matches = null;
  #endregion
  public csys_window_Class(int pos, Match m) : base(pos, m) {}

  public override string ClassName { get { return "csys_window_Class"; } }

  protected override List<string> ClassGroups { get { return _classGroups; } }

  public override MatchClassBase[] Matches {
    get {
      if (_matches == null) {
        // Only winid captures feed Matches here, so a numi nested inside a window id is not listed
        // at this level.
        _matches = winid.Cast<MatchClassBase>()
          .OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
      }
      return _matches;
    }
  }

 #region Classifier match groups
  /// <summary>
  /// Backing field for the winid child group; it stays null until that group is built.
  /// </summary>
  private winid_ClassGroup _winid = null;
 #endregion
}


  //=====================
}
}
