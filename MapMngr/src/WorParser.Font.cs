/*
 * Defines nested match classes that parse a font clause: a quoted name, integer style and size, a
 * foreground colour and an optional background colour. It also holds the pattern for an Earth
 * coordinate-system clause. Each *_ClassGroup holds a compiled regex and turns its matches into a
 * *_Class, adding its own _shift to each match position. Each *_Class builds child groups on first
 * use from the named captures in GroupCaptures, sorted by Index, and passes its _shift down to
 * them. Matches merges all child groups into one cached array, ordered by position with the longer
 * value first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr {
  public partial class WorParser {
    public partial class fnt_size_ClassGroup : ClassGroupBase<fnt_size_Class> {
      /// <summary>
      /// Captures a run of digits as both fnt_size and numi, so "12" yields one capture of each.
      /// ExplicitCapture keeps unnamed parentheses from producing groups.
      /// </summary>
      static readonly Regex _rx = new Regex("(?<fnt_size>(?<numi>\\d+))", RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.ExplicitCapture|RegexOptions.Compiled);
    }

    /// <summary>
    /// Wraps one size match; its only child group is the numi capture.
    /// </summary>
    public class fnt_size_Class : MatchClassBase {
      public fnt_size_Class(int pos, Match m) : base(pos, m) {
      }

      public override string ClassName { 
        get { return "fnt_size_Class"; }
      }

      protected override List<string> ClassGroups {
        get { return _classGroups; }
      }

      MatchClassBase[] _matches = null;
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            // Sorting by position and then by descending length puts an enclosing capture ahead of
            // a shorter one that starts at the same index. The array is built once and reused.
            _matches = ((numi).Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length)).ToArray();
          }
          return _matches;
        }
      }

	  numi_ClassGroup _numi = null;
	  public numi_ClassGroup numi { 
	    get {
		  if (_numi == null) {
		    // Keeps only the captures named "numi" and sorts them by Index, so children appear in
		    // text order whatever order GroupCaptures yields them in.
		    _numi = new numi_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "numi").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
		  }
		  return _numi;
		}
      }
      /// <summary>
      /// Must list the same names as the child-group properties, because ClassGroups reports this
      /// list.
      /// </summary>
      private static readonly List<string> _classGroups = new List<string> { "numi" };
    }

    public class fnt_clr_fore_ClassGroup : ClassGroupBase<fnt_clr_fore_Class> {
      protected override Regex rx { get { return _rx; } }

      public fnt_clr_fore_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {
      }

      protected override fnt_clr_fore_Class CreateClass(int pos, Match m) {
        // Adding _shift turns a position relative to the captured substring into one in the outer
        // text. For example, _shift 40 and a match at 3 give the class position 43.
        return new fnt_clr_fore_Class(_shift + pos, m);
      }

      /// <summary>
      /// A colour is a number, an RGB triple or -1. The number may be in exponent form (1.5e-3), a
      /// signed integer or decimal, or a decimal with a leading dot. For example, "RGB(255, 0, 0)"
      /// yields one clr capture and three numi captures.
      /// </summary>
      static readonly Regex _rx = new Regex("(?<fnt_clr_fore>(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b)))", RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.ExplicitCapture|RegexOptions.Compiled);
    }

    /// <summary>
    /// Exposes the colour capture of a foreground match as its single child group.
    /// </summary>
    public class fnt_clr_fore_Class : MatchClassBase {
      public fnt_clr_fore_Class(int pos, Match m) : base(pos, m) {
      }

      public override string ClassName { 
        get { return "fnt_clr_fore_Class"; }
      }

      protected override List<string> ClassGroups {
        get { return _classGroups; }
      }

      MatchClassBase[] _matches = null;
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            _matches = ((clr).Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length)).ToArray();
          }
          return _matches;
        }
      }

	  clr_ClassGroup _clr = null;
	  public clr_ClassGroup clr { 
	    get {
		  if (_clr == null) {
		    // The child group gets this match's _shift so nested positions stay absolute.
		    _clr = new clr_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "clr").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
		  }
		  return _clr;
		}
      }
      private static readonly List<string> _classGroups = new List<string> { "clr" };
    }

    public class fnt_clr_bck_ClassGroup : ClassGroupBase<fnt_clr_bck_Class> {
      protected override Regex rx { get { return _rx; } }

      public fnt_clr_bck_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {
      }

      protected override fnt_clr_bck_Class CreateClass(int pos, Match m) {
        return new fnt_clr_bck_Class(_shift + pos, m);
      }

      /// <summary>
      /// Same pattern as the foreground colour; only the outer group name differs.
      /// </summary>
      static readonly Regex _rx = new Regex("(?<fnt_clr_bck>(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b)))", RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.ExplicitCapture|RegexOptions.Compiled);
    }

    /// <summary>
    /// Mirrors fnt_clr_fore_Class for the background colour.
    /// </summary>
    public class fnt_clr_bck_Class : MatchClassBase {
      public fnt_clr_bck_Class(int pos, Match m) : base(pos, m) {
      }

      public override string ClassName { 
        get { return "fnt_clr_bck_Class"; }
      }

      protected override List<string> ClassGroups {
        get { return _classGroups; }
      }

      MatchClassBase[] _matches = null;
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            _matches = ((clr).Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length)).ToArray();
          }
          return _matches;
        }
      }

	  clr_ClassGroup _clr = null;
	  public clr_ClassGroup clr { 
	    get {
		  if (_clr == null) {
		    _clr = new clr_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "clr").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
		  }
		  return _clr;
		}
      }
      private static readonly List<string> _classGroups = new List<string> { "clr" };
    }

    public class fnt_ClassGroup : ClassGroupBase<fnt_Class> {
      protected override Regex rx { get { return _rx; } }

      public fnt_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {
      }

      protected override fnt_Class CreateClass(int pos, Match m) {
        return new fnt_Class(_shift + pos, m);
      }

      /// <summary>
      /// Requires "Font(" followed by a quoted name that may contain doubled quotes but no line
      /// breaks, then style, size and a foreground colour. A comma and background colour may follow
      /// before ")". For example, Font("Arial",0,9,0) captures fnt_name with its quotes and no
      /// fnt_clr_bck.
      /// </summary>
      static readonly Regex _rx = new Regex("(?<fnt>Font\\s*\\(\\s*(?<fnt_name>(?<str>\"([^\"\\r\\n]|\"\")*\"))\\s*,\\s*(?<fnt_style>(?<numi>\\d+))\\s*,\\s*(?<fnt_size>(?<numi>\\d+))\\s*,\\s*(?<fnt_clr_fore>(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b)))(\\s*,\\s*(?<fnt_clr_bck>(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b)))\\s*)?\\))", RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.ExplicitCapture|RegexOptions.Compiled);
    }

    /// <summary>
    /// Exposes the five font parts as lazily built child groups.
    /// </summary>
    public class fnt_Class : MatchClassBase {
      public fnt_Class(int pos, Match m) : base(pos, m) {
      }

      public override string ClassName { 
        get { return "fnt_Class"; }
      }

      protected override List<string> ClassGroups {
        get { return _classGroups; }
      }

      MatchClassBase[] _matches = null;
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            // Joins all five child groups before sorting, so nested numi, clr and num matches from
            // different parts end up in one position-ordered list.
            _matches = ((((((fnt_name).Cast<MatchClassBase>().Concat((fnt_style).Cast<MatchClassBase>())).Concat((fnt_size).Cast<MatchClassBase>())).Concat((fnt_clr_fore).Cast<MatchClassBase>())).Concat((fnt_clr_bck).Cast<MatchClassBase>())).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length)).ToArray();
          }
          return _matches;
        }
      }

	  fnt_name_ClassGroup _fnt_name = null;
	  public fnt_name_ClassGroup fnt_name { 
	    get {
		  if (_fnt_name == null) {
		    // A font match has at most one fnt_name capture, so this group is built from zero or
		    // one capture.
		    _fnt_name = new fnt_name_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "fnt_name").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
		  }
		  return _fnt_name;
		}
      }

	  fnt_style_ClassGroup _fnt_style = null;
	  public fnt_style_ClassGroup fnt_style { 
	    get {
		  if (_fnt_style == null) {
		    _fnt_style = new fnt_style_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "fnt_style").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
		  }
		  return _fnt_style;
		}
      }

	  fnt_size_ClassGroup _fnt_size = null;
	  public fnt_size_ClassGroup fnt_size { 
	    get {
		  if (_fnt_size == null) {
		    _fnt_size = new fnt_size_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "fnt_size").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
		  }
		  return _fnt_size;
		}
      }

	  fnt_clr_fore_ClassGroup _fnt_clr_fore = null;
	  public fnt_clr_fore_ClassGroup fnt_clr_fore { 
	    get {
		  if (_fnt_clr_fore == null) {
		    _fnt_clr_fore = new fnt_clr_fore_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "fnt_clr_fore").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
		  }
		  return _fnt_clr_fore;
		}
      }

	  fnt_clr_bck_ClassGroup _fnt_clr_bck = null;
	  public fnt_clr_bck_ClassGroup fnt_clr_bck { 
	    get {
		  if (_fnt_clr_bck == null) {
		    // When the optional background is absent, no capture is named fnt_clr_bck, so this
		    // group is built from an empty array.
		    _fnt_clr_bck = new fnt_clr_bck_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "fnt_clr_bck").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
		  }
		  return _fnt_clr_bck;
		}
      }
      /// <summary>
      /// The names follow the order of the parts in the Font pattern.
      /// </summary>
      private static readonly List<string> _classGroups = new List<string> { "fnt_name", "fnt_style", "fnt_size", "fnt_clr_fore", "fnt_clr_bck" };
    }

    public class csys_earth_ClassGroup : ClassGroupBase<csys_earth_Class> {
      protected override Regex rx { get { return _rx; } }

      public csys_earth_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {
      }

      protected override csys_earth_Class CreateClass(int pos, Match m) {
        return new csys_earth_Class(_shift + pos, m);
      }

      /// <summary>
      /// "Earth" must end at a word boundary, so a longer word starting with it is not taken as the
      /// keyword. Three optional parts may follow. The first is Projection with two integers, an
      /// optional quoted unit from a fixed list and up to nine numbers. The second is Affine Units
      /// with a unit and exactly six numbers. The third is Bounds with two bracketed number pairs.
      /// For example, "Earth Projection 1, 0" yields two numi captures.
      /// </summary>
      static readonly Regex _rx = new Regex("(?<csys_earth>Earth\\b(\\s+Projection\\s+(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)(\\s*,\\s*(?<du>\"ch\"|\"cm\"|\"ft\"|\"in\"|\"km\"|\"li\"|\"m\"|\"mi\"|\"mm\"|\"nmi\"|\"rd\"|\"survey\\ ft\"|\"yd\"))?(\\s*,\\s*(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))){0,9})?(\\s+Affine\\s+Units\\s+(?<du>\"ch\"|\"cm\"|\"ft\"|\"in\"|\"km\"|\"li\"|\"m\"|\"mi\"|\"mm\"|\"nmi\"|\"rd\"|\"survey\\ ft\"|\"yd\")(\\s*,\\s*(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))){6})?(\\s+Bounds\\s*\\(\\s*(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))\\s*,\\s*(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))\\s*\\)\\s*\\(\\s*(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))\\s*,\\s*(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))\\s*\\))?)", RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.ExplicitCapture|RegexOptions.Compiled);
    }
  }
}
