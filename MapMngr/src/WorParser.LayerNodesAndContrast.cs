/*
 * Defines regex matchers for layer setting statements: the Arrows, Centroids and Nodes toggles,
 * Default Zoom, Inflect color ramps, and Contrast, Brightness and Alpha values. Each setting has a
 * pair of types. A ClassGroup owns one static compiled pattern and turns each match into a Class,
 * passing its own _shift plus the match position. The Class wraps that single match. Classes whose
 * statement has named numeric or color parts lazily build child groups from the captures with that
 * name, sorted by index. They merge these into a Matches array ordered by position, with longer
 * values first on ties, and cache every lazily built member in a field so later reads return the
 * same object.
 */
namespace MapMngr {
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;



public partial class WorParser {

  public class layr_arrows_ClassGroup : ClassGroupBase<layr_arrows_Class> {

    /// <summary>
    /// Matches the word Arrows, optionally followed by whitespace and On or Off, in any letter
    /// case. The trailing \b forces a word end. For "Arrows Onward" the optional On fails the
    /// boundary, so the match backs off to just "Arrows". "ArrowsX" does not match at all.
    /// </summary>
    private static readonly Regex _rx = new Regex(
@"(?<layr_arrows>Arrows(\s+(On|Off))?\b)",
      RegexOptions.IgnoreCase 
    | RegexOptions.Multiline 
    | RegexOptions.ExplicitCapture 
    | RegexOptions.Compiled 
    );

    /// <summary>
    /// Hands the base class the shared static pattern, so every group of this kind reuses one
    /// compiled Regex.
    /// </summary>
    protected override Regex rx => _rx;

    public layr_arrows_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
    /// <summary>
    /// The new class gets this group's _shift plus pos as its position, so offsets add up at each
    /// level of nesting.
    /// </summary>
    protected override layr_arrows_Class CreateClass(int pos, Match m) => new layr_arrows_Class(_shift + pos, m);

  }

  public class layr_arrows_Class : MatchClassBase {

    private MatchClassBase[] _matches;
    
    /// <summary>
    /// Empty because the pattern has no named sub-parts, so no child groups are ever built for this
    /// statement.
    /// </summary>
    private static readonly List<string> _classGroups = new List<string>  { 

    }; // class group names list


    public layr_arrows_Class(int pos, Match m) : base(pos, m) {}
    
    public override string ClassName => "layr_arrows_Class";
    protected override List<string> ClassGroups => _classGroups;

    public override MatchClassBase[] Matches  {
      get  {
        // Built once on first read; the array stays empty because there are no child groups.
        if (_matches == null) {
          _matches = new MatchClassBase[] { 
           
            };
        }
        return _matches;
      }
    } // Matches



 
  } // end group class "layr_arrows_Class"


  public class layr_centroids_ClassGroup : ClassGroupBase<layr_centroids_Class> {

    /// <summary>
    /// Same shape as the Arrows pattern: Centroids with an optional On or Off, ended by a word
    /// boundary.
    /// </summary>
    private static readonly Regex _rx = new Regex(
@"(?<layr_centroids>Centroids(\s+(On|Off))?\b)",
      RegexOptions.IgnoreCase 
    | RegexOptions.Multiline 
    | RegexOptions.ExplicitCapture 
    | RegexOptions.Compiled 
    );

    protected override Regex rx => _rx;

    public layr_centroids_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
    protected override layr_centroids_Class CreateClass(int pos, Match m) => new layr_centroids_Class(_shift + pos, m);

  }

  public class layr_centroids_Class : MatchClassBase {

    private MatchClassBase[] _matches;
    
    private static readonly List<string> _classGroups = new List<string>  { 

    }; // class group names list


    public layr_centroids_Class(int pos, Match m) : base(pos, m) {}
    
    public override string ClassName => "layr_centroids_Class";
    protected override List<string> ClassGroups => _classGroups;

    public override MatchClassBase[] Matches  {
      get  {
        // Empty on first read and cached, like every toggle statement in this file.
        if (_matches == null) {
          _matches = new MatchClassBase[] { 
           
            };
        }
        return _matches;
      }
    } // Matches



 
  } // end group class "layr_centroids_Class"


  public class layr_defaultZoom_ClassGroup : ClassGroupBase<layr_defaultZoom_Class> {

    /// <summary>
    /// Default and Zoom may be split by any run of whitespace, including a line break, since \s
    /// matches newlines too.
    /// </summary>
    private static readonly Regex _rx = new Regex(
@"(?<layr_defaultZoom>Default\s+Zoom\b)",
      RegexOptions.IgnoreCase 
    | RegexOptions.Multiline 
    | RegexOptions.ExplicitCapture 
    | RegexOptions.Compiled 
    );

    protected override Regex rx => _rx;

    public layr_defaultZoom_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
    protected override layr_defaultZoom_Class CreateClass(int pos, Match m) => new layr_defaultZoom_Class(_shift + pos, m);

  }

  public class layr_defaultZoom_Class : MatchClassBase {

    private MatchClassBase[] _matches;
    
    private static readonly List<string> _classGroups = new List<string>  { 

    }; // class group names list


    public layr_defaultZoom_Class(int pos, Match m) : base(pos, m) {}
    
    public override string ClassName => "layr_defaultZoom_Class";
    protected override List<string> ClassGroups => _classGroups;

    public override MatchClassBase[] Matches  {
      get  {
        if (_matches == null) {
          _matches = new MatchClassBase[] { 
           
            };
        }
        return _matches;
      }
    } // Matches



 
  } // end group class "layr_defaultZoom_Class"


  public class layr_nodes_ClassGroup : ClassGroupBase<layr_nodes_Class> {

    /// <summary>
    /// Nodes with an optional On or Off; with IgnoreCase, "NODES off" matches as well.
    /// </summary>
    private static readonly Regex _rx = new Regex(
@"(?<layr_nodes>Nodes(\s+(On|Off))?\b)",
      RegexOptions.IgnoreCase 
    | RegexOptions.Multiline 
    | RegexOptions.ExplicitCapture 
    | RegexOptions.Compiled 
    );

    protected override Regex rx => _rx;

    public layr_nodes_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
    protected override layr_nodes_Class CreateClass(int pos, Match m) => new layr_nodes_Class(_shift + pos, m);

  }

  public class layr_nodes_Class : MatchClassBase {

    private MatchClassBase[] _matches;
    
    private static readonly List<string> _classGroups = new List<string>  { 

    }; // class group names list


    public layr_nodes_Class(int pos, Match m) : base(pos, m) {}
    
    public override string ClassName => "layr_nodes_Class";
    protected override List<string> ClassGroups => _classGroups;

    public override MatchClassBase[] Matches  {
      get  {
        if (_matches == null) {
          _matches = new MatchClassBase[] { 
           
            };
        }
        return _matches;
      }
    } // Matches



 
  } // end group class "layr_nodes_Class"


  public class layr_inflect_ClassGroup : ClassGroupBase<layr_inflect_Class> {

    /// <summary>
    /// Matches Inflect, a count captured as numi, an optional "by percent", then "at". After that
    /// come any number of color:value pairs separated by a comma or whitespace, an optional Round
    /// value, and an optional #...# trailer captured as dsgn. A color (clr) is a number, RGB(r,g,b)
    /// or -1. RGB components are also captured as numi, and a numeric color is also captured as
    /// num. Example: "Inflect 2 at RGB(255,0,0):10 5:20 Round 1" gives numi 2, 255, 0, 0; clr
    /// "RGB(255,0,0)" and "5"; num 10, 5, 20, 1.
    /// </summary>
    private static readonly Regex _rx = new Regex(
@"(?<layr_inflect>Inflect\s+(?<numi>\d+)(\s+by\s+percent)?\s+at((\s*,\s*|\s+)(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*:\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))*(\s+Round\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))?(\s*(?<dsgn>\#[^\#]*\#))?)",
      RegexOptions.IgnoreCase 
    | RegexOptions.Multiline 
    | RegexOptions.ExplicitCapture 
    | RegexOptions.Compiled 
    );

    protected override Regex rx => _rx;

    public layr_inflect_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
    protected override layr_inflect_Class CreateClass(int pos, Match m) => new layr_inflect_Class(_shift + pos, m);

  }

  public class layr_inflect_Class : MatchClassBase {

    private MatchClassBase[] _matches;
    
    /// <summary>
    /// Child groups, each left null until its property is first read.
    /// </summary>
    private WorParser.numi_ClassGroup _numi = null;
    private WorParser.clr_ClassGroup _clr = null;
    private WorParser.num_ClassGroup _num = null;
    private WorParser.dsgn_ClassGroup _dsgn = null;

    /// <summary>
    /// Named groups this class splits into child groups, matching the four properties below.
    /// </summary>
    private static readonly List<string> _classGroups = new List<string>  { 
      "numi", 
      "clr", 
      "num", 
      "dsgn", 

    }; // class group names list


    public layr_inflect_Class(int pos, Match m) : base(pos, m) {}
    
    public override string ClassName => "layr_inflect_Class";
    protected override List<string> ClassGroups => _classGroups;

    public override MatchClassBase[] Matches  {
      get  {
        if (_matches == null) {
          // Merges all child matches and sorts them by start position, putting the longer value
          // first at the same position. Because LINQ ordering is stable, equal-length ties keep
          // concatenation order. So a numeric clr such as "5" comes before the num capture for the
          // same "5".
          _matches = numi.Cast<MatchClassBase>()
            .Concat(clr.Cast<MatchClassBase>())
            .Concat(num.Cast<MatchClassBase>())
            .Concat(dsgn.Cast<MatchClassBase>())
            .OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
        }
        return _matches;
      }
    } // Matches


    public WorParser.numi_ClassGroup numi {
      get {
        if (_numi == null) {
          // Gathers every numi capture, the leading count and any RGB components, in text order,
          // and wraps them using this class's _shift.
          _numi = new WorParser.numi_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "numi").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
         }
       return _numi;
      }
    }  // "numi" group property

    public WorParser.clr_ClassGroup clr {
      get {
        if (_clr == null) {
          // Holds each color operand in text order, whether it was written as a number, RGB(...)
          // or -1.
          _clr = new WorParser.clr_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "clr").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
         }
       return _clr;
      }
    }  // "clr" group property

    public WorParser.num_ClassGroup num {
      get {
        if (_num == null) {
          // Holds every num capture, including numeric colors, ramp values and the Round value,
          // sorted by index. The list itself does not record which role each value had.
          _num = new WorParser.num_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
         }
       return _num;
      }
    }  // "num" group property

    public WorParser.dsgn_ClassGroup dsgn {
      get {
        if (_dsgn == null) {
          // Holds the #...# trailer. The pattern allows it at most once, so this group has zero or
          // one item.
          _dsgn = new WorParser.dsgn_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "dsgn").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
         }
       return _dsgn;
      }
    }  // "dsgn" group property


 
  } // end group class "layr_inflect_Class"


  public class layr_contrast_ClassGroup : ClassGroupBase<layr_contrast_Class> {

    /// <summary>
    /// Matches Contrast and one number. Exponent form with a one-digit mantissa, such as 1.5e-3, is
    /// tried first, then a signed integer or decimal, then a bare fraction like .5. No word
    /// boundary follows, so "Contrast 12abc" still matches "Contrast 12".
    /// </summary>
    private static readonly Regex _rx = new Regex(
@"(?<layr_contrast>Contrast\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))",
      RegexOptions.IgnoreCase 
    | RegexOptions.Multiline 
    | RegexOptions.ExplicitCapture 
    | RegexOptions.Compiled 
    );

    protected override Regex rx => _rx;

    public layr_contrast_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
    protected override layr_contrast_Class CreateClass(int pos, Match m) => new layr_contrast_Class(_shift + pos, m);

  }

  public class layr_contrast_Class : MatchClassBase {

    private MatchClassBase[] _matches;
    
    private WorParser.num_ClassGroup _num = null;

    private static readonly List<string> _classGroups = new List<string>  { 
      "num", 

    }; // class group names list


    public layr_contrast_Class(int pos, Match m) : base(pos, m) {}
    
    public override string ClassName => "layr_contrast_Class";
    protected override List<string> ClassGroups => _classGroups;

    public override MatchClassBase[] Matches  {
      get  {
        if (_matches == null) {
          // With only num children, the sort just puts the captures in text order.
          _matches = num.Cast<MatchClassBase>()
            .OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
        }
        return _matches;
      }
    } // Matches


    public WorParser.num_ClassGroup num {
      get {
        if (_num == null) {
          // num appears once in the pattern, so a successful match gives this group exactly one
          // item.
          _num = new WorParser.num_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
         }
       return _num;
      }
    }  // "num" group property


 
  } // end group class "layr_contrast_Class"


  public class layr_brightness_ClassGroup : ClassGroupBase<layr_brightness_Class> {

    /// <summary>
    /// Uses the same number forms as Contrast after the word Brightness; "Brightness -20" captures
    /// num "-20".
    /// </summary>
    private static readonly Regex _rx = new Regex(
@"(?<layr_brightness>Brightness\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))",
      RegexOptions.IgnoreCase 
    | RegexOptions.Multiline 
    | RegexOptions.ExplicitCapture 
    | RegexOptions.Compiled 
    );

    protected override Regex rx => _rx;

    public layr_brightness_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
    protected override layr_brightness_Class CreateClass(int pos, Match m) => new layr_brightness_Class(_shift + pos, m);

  }

  public class layr_brightness_Class : MatchClassBase {

    private MatchClassBase[] _matches;
    
    private WorParser.num_ClassGroup _num = null;

    private static readonly List<string> _classGroups = new List<string>  { 
      "num", 

    }; // class group names list


    public layr_brightness_Class(int pos, Match m) : base(pos, m) {}
    
    public override string ClassName => "layr_brightness_Class";
    protected override List<string> ClassGroups => _classGroups;

    public override MatchClassBase[] Matches  {
      get  {
        if (_matches == null) {
          // Cached on first read, then reused by every later caller.
          _matches = num.Cast<MatchClassBase>()
            .OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
        }
        return _matches;
      }
    } // Matches


    public WorParser.num_ClassGroup num {
      get {
        if (_num == null) {
          _num = new WorParser.num_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
         }
       return _num;
      }
    }  // "num" group property


 
  } // end group class "layr_brightness_Class"


  public class layr_alpha_ClassGroup : ClassGroupBase<layr_alpha_Class> {

    /// <summary>
    /// Alpha followed by one number in the same forms Contrast accepts. "Alpha .75" captures ".75"
    /// through the bare-fraction branch, since both earlier branches need a leading digit.
    /// </summary>
    private static readonly Regex _rx = new Regex(
@"(?<layr_alpha>Alpha\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))",
      RegexOptions.IgnoreCase 
    | RegexOptions.Multiline 
    | RegexOptions.ExplicitCapture 
    | RegexOptions.Compiled 
    );

    protected override Regex rx => _rx;

    public layr_alpha_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
    protected override layr_alpha_Class CreateClass(int pos, Match m) => new layr_alpha_Class(_shift + pos, m);

  }

  public partial class layr_alpha_Class : MatchClassBase {

    private MatchClassBase[] _matches;
    
    private WorParser.num_ClassGroup _num = null;


    public layr_alpha_Class(int pos, Match m) : base(pos, m) {}
    
    public override string ClassName => "layr_alpha_Class";
    protected override List<string> ClassGroups => _classGroups;

    public override MatchClassBase[] Matches  {
      get  {
        if (_matches == null) {
          // A single num child, so this array has one element after a successful match.
          _matches = num.Cast<MatchClassBase>()
            .OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
        }
        return _matches;
      }
    } // Matches


    public WorParser.num_ClassGroup num {
      get {
        if (_num == null) {
          // Built from the one num capture and this class's _shift, then cached.
          _num = new WorParser.num_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
         }
       return _num;
      }
    }  // "num" group property


 
  } // end group class "layr_alpha_Class"
} // end partial class WorParser
}
