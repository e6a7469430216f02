/*
 * Defines the regex-driven parse nodes for Line(...) and Brush(...) clauses, and for their
 * arguments, inside WorParser. Each ClassGroup type holds a compiled regex and turns each regex
 * match into its paired Class type through CreateClass, adding its own _shift to the match
 * position. Each Class type builds its child groups lazily. It takes the GroupCaptures tuples that
 * carry the wanted group name, orders their captures by Index and passes them, together with
 * _shift, to the child group's constructor. Matches then merges those children into one list
 * sorted by position, longest first at equal positions, and caches it.
 */
namespace MapMngr {
  using System.Linq; // ToArray()
   public partial class WorParser {

    /// <summary>
    /// Node for the pattern argument of a Line clause; its single child group is numi, the digit
    /// run captured for that argument.
    /// </summary>
    public class line_pattern_Class : MatchClassBase {

      public line_pattern_Class(int pos, System.Text.RegularExpressions.Match m) : base(pos, m) { }

      public override string ClassName { get { return "line_pattern_Class"; } }
        /// <summary>
        /// Names of the regex groups this node exposes as children; the list is static, so every
        /// instance shares it.
        /// </summary>
        private static readonly System.Collections.Generic.List<string> _classGroups = new System.Collections.Generic.List<string>()
                { "numi"};

      protected override System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

      private MatchClassBase[] _matches;
      /// <summary>
      /// Built on first read, then reused: child matches are sorted by Match_Pos ascending, and at
      /// equal positions the longer Match_Value comes first, e.g. two matches at position 10 with
      /// lengths 3 and 1 come out as the length-3 one, then the length-1 one.
      /// </summary>
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            _matches = numi.Cast<MatchClassBase>()
              .OrderBy(mc => mc.Match_Pos)
              .ThenByDescending(mc => mc.Match_Value.Length)
              .ToArray();
          }
          return _matches;
        }
      }

      private numi_ClassGroup _numi;
        public numi_ClassGroup numi {
          get {
            // Keeps only the GroupCaptures tuples named numi, takes their Capture, and orders them
            // by Index so source order holds before they go, with this node's _shift, into the
            // group.
            if (_numi == null) {
              _numi = new numi_ClassGroup(_shift,
                GroupCaptures
                  .Where((System.Tuple<string, System.Text.RegularExpressions.Capture>  cc) => { return cc.Item1 == "numi"; })
                    .Select((System.Tuple<string, System.Text.RegularExpressions.Capture> ss) => { return ss.Item2; })
                    .OrderBy((System.Text.RegularExpressions.Capture c) => { return c.Index; }).ToArray());
            }
            return _numi;
          }
        }  

    }

    /// <summary>
    /// Recognises Line(width, pattern, colour) clauses; each regex match becomes a line_Class.
    /// </summary>
    public class line_ClassGroup : ClassGroupBase<line_Class> {

      /// <summary>
      /// Whitespace is allowed around the parentheses and commas, and the keyword matches in any
      /// case. Width is a number in one of three forms tried in order: scientific such as 1.5e-3,
      /// signed integer or decimal such as -2 or 0.75, or a bare fraction such as .5. Scientific
      /// comes first so that 1.5e-3 isn't cut at 1.5. Pattern is unsigned digits; colour is a
      /// number or RGB(r, g, b). ExplicitCapture stops the plain parentheses from capturing, so
      /// only named groups are recorded.
      /// </summary>
      private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex("(?<line>Line\\s*\\(\\s*(?<line_width>(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+)))\\s*,\\s*(?<line_pattern>(?<numi>\\d+))\\s*,\\s*(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b))\\s*\\))", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);

      protected override System.Text.RegularExpressions.Regex rx { get { return _rx; } }

      public line_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc)
                    : base(pos, cc) { }

      /// <summary>
      /// The new line_Class receives pos offset by this group's _shift, not the raw position of the
      /// match.
      /// </summary>
      protected override line_Class CreateClass(int pos, System.Text.RegularExpressions.Match m) { return new line_Class(this._shift + pos, m); }

    }

    /// <summary>
    /// Node for one matched Line clause with three children, width, pattern and colour, each drawn
    /// from the captures of the group with the same name.
    /// </summary>
    public class line_Class : MatchClassBase {

      public line_Class(int pos, System.Text.RegularExpressions.Match m) : base(pos, m) { }

      public override string ClassName { get { return "line_Class"; } }
        /// <summary>
        /// Listed in argument order; the same three names are the filters used by the child
        /// properties below.
        /// </summary>
        private static readonly System.Collections.Generic.List<string> _classGroups = new System.Collections.Generic.List<string>()
                { "line_width", "line_pattern", "clr"};

      protected override System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

      private MatchClassBase[] _matches;
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            // All three children are merged before sorting, so for Line(1, 2, 255) the result is
            // width, pattern, colour, since their positions rise from left to right.
            _matches = line_width.Cast<MatchClassBase>()
              .Concat(line_pattern.Cast<MatchClassBase>())
              .Concat(clr.Cast<MatchClassBase>())
              .OrderBy(mc => mc.Match_Pos)
              .ThenByDescending(mc => mc.Match_Value.Length)
              .ToArray();
          }
          return _matches;
        }
      }

      private line_width_ClassGroup _line_width;
        public line_width_ClassGroup line_width {
          get {
            // For Line(0.5, 2, RGB(0,0,255)) the only line_width capture is 0.5; the num capture
            // inside it is a separate group and isn't picked up here.
            if (_line_width == null) {
              _line_width = new line_width_ClassGroup(_shift,
                GroupCaptures
                  .Where((System.Tuple<string, System.Text.RegularExpressions.Capture>  cc) => { return cc.Item1 == "line_width"; })
                    .Select((System.Tuple<string, System.Text.RegularExpressions.Capture> ss) => { return ss.Item2; })
                    .OrderBy((System.Text.RegularExpressions.Capture c) => { return c.Index; }).ToArray());
            }
            return _line_width;
          }
        } 
      private line_pattern_ClassGroup _line_pattern;
        public line_pattern_ClassGroup line_pattern {
          get {
            // Only the pattern argument is captured under line_pattern; the numi captures inside
            // an RGB colour carry the name numi, so the filter below leaves them out.
            if (_line_pattern == null) {
              _line_pattern = new line_pattern_ClassGroup(_shift,
                GroupCaptures
                  .Where((System.Tuple<string, System.Text.RegularExpressions.Capture>  cc) => { return cc.Item1 == "line_pattern"; })
                    .Select((System.Tuple<string, System.Text.RegularExpressions.Capture> ss) => { return ss.Item2; })
                    .OrderBy((System.Text.RegularExpressions.Capture c) => { return c.Index; }).ToArray());
            }
            return _line_pattern;
          }
        } 
      private clr_ClassGroup _clr;
        public clr_ClassGroup clr {
          get {
            // The clr capture holds the whole colour text, e.g. RGB(0,0,255) as one capture rather
            // than its three components.
            if (_clr == null) {
              _clr = new clr_ClassGroup(_shift,
                GroupCaptures
                  .Where((System.Tuple<string, System.Text.RegularExpressions.Capture>  cc) => { return cc.Item1 == "clr"; })
                    .Select((System.Tuple<string, System.Text.RegularExpressions.Capture> ss) => { return ss.Item2; })
                    .OrderBy((System.Text.RegularExpressions.Capture c) => { return c.Index; }).ToArray());
            }
            return _clr;
          }
        } 

    }

    /// <summary>
    /// Its regex is a bare, unanchored digit run, so on a pattern capture such as 12 it matches the
    /// whole value as one match.
    /// </summary>
    public class brush_pattern_ClassGroup : ClassGroupBase<brush_pattern_Class> {

      private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex("(?<brush_pattern>(?<numi>\\d+))", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);

      protected override System.Text.RegularExpressions.Regex rx { get { return _rx; } }

      public brush_pattern_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc)
                    : base(pos, cc) { }

      /// <summary>
      /// As with the other groups, the position passed to the new node is offset by _shift.
      /// </summary>
      protected override brush_pattern_Class CreateClass(int pos, System.Text.RegularExpressions.Match m) { return new brush_pattern_Class(this._shift + pos, m); }

    }

    /// <summary>
    /// Node for the pattern argument of a Brush clause, built the same way as line_pattern_Class
    /// with numi as its only child.
    /// </summary>
    public class brush_pattern_Class : MatchClassBase {

      public brush_pattern_Class(int pos, System.Text.RegularExpressions.Match m) : base(pos, m) { }

      public override string ClassName { get { return "brush_pattern_Class"; } }
        private static readonly System.Collections.Generic.List<string> _classGroups = new System.Collections.Generic.List<string>()
                { "numi"};

      protected override System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

      private MatchClassBase[] _matches;
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            // With a single child group, the sort only orders the numi captures among themselves.
            _matches = numi.Cast<MatchClassBase>()
              .OrderBy(mc => mc.Match_Pos)
              .ThenByDescending(mc => mc.Match_Value.Length)
              .ToArray();
          }
          return _matches;
        }
      }

      private numi_ClassGroup _numi;
        public numi_ClassGroup numi {
          get {
            if (_numi == null) {
              // Picks the numi-named captures out of GroupCaptures and orders them by Index before
              // wrapping them with _shift.
              _numi = new numi_ClassGroup(_shift,
                GroupCaptures
                  .Where((System.Tuple<string, System.Text.RegularExpressions.Capture>  cc) => { return cc.Item1 == "numi"; })
                    .Select((System.Tuple<string, System.Text.RegularExpressions.Capture> ss) => { return ss.Item2; })
                    .OrderBy((System.Text.RegularExpressions.Capture c) => { return c.Index; }).ToArray());
            }
            return _numi;
          }
        }  

    }

    /// <summary>
    /// Matches a single colour value without the surrounding Brush syntax: a number or RGB(r, g,
    /// b), case-insensitive, so rgb( 1 ,2,3 ) also matches.
    /// </summary>
    public class brush_clr_fore_ClassGroup : ClassGroupBase<brush_clr_fore_Class> {

      /// <summary>
      /// brush_clr_fore wraps clr exactly, so both record the same text; the inner num, or the
      /// three numi captures of an RGB form, record its parts.
      /// </summary>
      private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex("(?<brush_clr_fore>(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b)))", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);

      protected override System.Text.RegularExpressions.Regex rx { get { return _rx; } }

      public brush_clr_fore_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc)
                    : base(pos, cc) { }

      protected override brush_clr_fore_Class CreateClass(int pos, System.Text.RegularExpressions.Match m) { return new brush_clr_fore_Class(this._shift + pos, m); }

    }

    /// <summary>
    /// Node for a Brush foreground colour; its only child is the clr group.
    /// </summary>
    public class brush_clr_fore_Class : MatchClassBase {

      public brush_clr_fore_Class(int pos, System.Text.RegularExpressions.Match m) : base(pos, m) { }

      public override string ClassName { get { return "brush_clr_fore_Class"; } }
        private static readonly System.Collections.Generic.List<string> _classGroups = new System.Collections.Generic.List<string>()
                { "clr"};

      protected override System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

      private MatchClassBase[] _matches;
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            _matches = clr.Cast<MatchClassBase>()
              .OrderBy(mc => mc.Match_Pos)
              .ThenByDescending(mc => mc.Match_Value.Length)
              .ToArray();
          }
          return _matches;
        }
      }

      private clr_ClassGroup _clr;
        public clr_ClassGroup clr {
          get {
            if (_clr == null) {
              // Filters GroupCaptures to the clr name and orders the captures by Index, the same
              // way as the other child properties.
              _clr = new clr_ClassGroup(_shift,
                GroupCaptures
                  .Where((System.Tuple<string, System.Text.RegularExpressions.Capture>  cc) => { return cc.Item1 == "clr"; })
                    .Select((System.Tuple<string, System.Text.RegularExpressions.Capture> ss) => { return ss.Item2; })
                    .OrderBy((System.Text.RegularExpressions.Capture c) => { return c.Index; }).ToArray());
            }
            return _clr;
          }
        }  

    }

    /// <summary>
    /// Same colour pattern as the foreground group; only the outer group name differs, which keeps
    /// background captures apart from foreground ones.
    /// </summary>
    public class brush_clr_bck_ClassGroup : ClassGroupBase<brush_clr_bck_Class> {

      private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex("(?<brush_clr_bck>(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b)))", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);

      protected override System.Text.RegularExpressions.Regex rx { get { return _rx; } }

      public brush_clr_bck_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc)
                    : base(pos, cc) { }

      protected override brush_clr_bck_Class CreateClass(int pos, System.Text.RegularExpressions.Match m) { return new brush_clr_bck_Class(this._shift + pos, m); }

    }

    /// <summary>
    /// Node for a Brush background colour; like the foreground node, clr is its only child.
    /// </summary>
    public class brush_clr_bck_Class : MatchClassBase {

      public brush_clr_bck_Class(int pos, System.Text.RegularExpressions.Match m) : base(pos, m) { }

      public override string ClassName { get { return "brush_clr_bck_Class"; } }
        private static readonly System.Collections.Generic.List<string> _classGroups = new System.Collections.Generic.List<string>()
                { "clr"};

      protected override System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

      private MatchClassBase[] _matches;
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            // Sorted by position, then by longer text first, and cached after the first read.
            _matches = clr.Cast<MatchClassBase>()
              .OrderBy(mc => mc.Match_Pos)
              .ThenByDescending(mc => mc.Match_Value.Length)
              .ToArray();
          }
          return _matches;
        }
      }

      private clr_ClassGroup _clr;
        public clr_ClassGroup clr {
          get {
            if (_clr == null) {
              _clr = new clr_ClassGroup(_shift,
                GroupCaptures
                  .Where((System.Tuple<string, System.Text.RegularExpressions.Capture>  cc) => { return cc.Item1 == "clr"; })
                    .Select((System.Tuple<string, System.Text.RegularExpressions.Capture> ss) => { return ss.Item2; })
                    .OrderBy((System.Text.RegularExpressions.Capture c) => { return c.Index; }).ToArray());
            }
            return _clr;
          }
        }  

    }

    /// <summary>
    /// Recognises Brush(pattern, foreground) clauses with an optional third, background colour;
    /// each match becomes a brush_Class.
    /// </summary>
    public class brush_ClassGroup : ClassGroupBase<brush_Class> {

      /// <summary>
      /// The background comma and colour sit in one optional non-capturing block, so Brush(2, 255)
      /// matches with no brush_clr_bck capture. Brush(2, 255, RGB(0,128,0)) records two clr
      /// captures, one inside each colour group, three numi captures from the RGB and one numi from
      /// the pattern.
      /// </summary>
      private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex("(?<brush>Brush\\s*\\(\\s*(?<brush_pattern>(?<numi>\\d+))\\s*,\\s*(?<brush_clr_fore>(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b)))\\s*(,\\s*(?<brush_clr_bck>(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b)))\\s*)?\\))", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);

      protected override System.Text.RegularExpressions.Regex rx { get { return _rx; } }

      public brush_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc)
                    : base(pos, cc) { }

      /// <summary>
      /// The node's position is the match position shifted by this group's _shift.
      /// </summary>
      protected override brush_Class CreateClass(int pos, System.Text.RegularExpressions.Match m) { return new brush_Class(this._shift + pos, m); }

    }

    public partial class brush_Class : MatchClassBase {

      /// <summary>
      /// Node for one matched Brush clause; its children correspond to the pattern, foreground and
      /// background groups of the Brush regex.
      /// </summary>
      public brush_Class(int pos, System.Text.RegularExpressions.Match m) : base(pos, m) { }

      public override string ClassName { get { return "brush_Class"; } }

      protected override System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

      /// <summary>
      /// Cache for the merged, sorted child matches.
      /// </summary>
      private MatchClassBase[] _matches;
      /// <summary>
      /// One field per named part of the Brush regex; the background one corresponds to the
      /// optional third argument, which may have no captures.
      /// </summary>
      private brush_pattern_ClassGroup _brush_pattern;

      private brush_clr_fore_ClassGroup _brush_clr_fore;

      private brush_clr_bck_ClassGroup _brush_clr_bck;

      }

  }

}
