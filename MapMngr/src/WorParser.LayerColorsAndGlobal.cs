/*
 * Recognises layer settings in text: translucency, friendly name, transparency, color, grayscale,
 * relief, display and global style clauses, each handled by a pair of nested types. A ClassGroup
 * type owns one static, compiled, case-insensitive regex and turns each match into a Class
 * instance positioned at the match offset plus its _shift. The Class type lazily splits the
 * match's named captures into child class groups and caches each one. Its Matches property merges
 * those children into one array ordered by position, with longer matches first on ties. Settings
 * whose regex has only unnamed groups expose an empty Matches array.
 */
namespace MapMngr
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Text.RegularExpressions;

  public partial class WorParser
  {
    public partial class layr_alpha_Class
      : MatchClassBase
    {
      /// <summary>
      /// Names the one child group, "num", that the alpha class draws from its captures.
      /// </summary>
      private static readonly List<string> _classGroups
        = new List<string>()
        {
          "num",
        };
    }

    /// <summary>
    /// Finds Translucency clauses; for "Translucency 50" one match is made whose num capture is
    /// "50".
    /// </summary>
    public class layr_translucency_ClassGroup
      : ClassGroupBase<layr_translucency_Class>
    {
      /// <summary>
      /// num tries a one-digit mantissa with exponent, then an integer with optional fraction, then
      /// a bare fraction. So "1.5e-3", "-12.75" and ".5" all match whole, while "12.5e3" yields
      /// only "12.5" because the first alternative needs exactly one digit before the point.
      /// ExplicitCapture keeps the unnamed groups from capturing, so only named groups reach the
      /// classes.
      /// </summary>
      private static readonly Regex _rx
        = new Regex(
              @"(?<layr_translucency>Translucency\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))",
              RegexOptions.IgnoreCase
            | RegexOptions.Multiline
            | RegexOptions.ExplicitCapture
            | RegexOptions.Compiled
          );

      /// <summary>
      /// Hands out the shared static regex; the same compiled instance serves every group of this
      /// type.
      /// </summary>
      protected override Regex rx
      {
        get
        { return _rx; }
      }

      /// <summary>
      /// pos and cc go straight to the base constructor; this type adds no state of its own.
      /// </summary>
      public layr_translucency_ClassGroup(
          int pos
          , Capture[] cc
        )
        : base(pos, cc)
      {
      }

      protected override layr_translucency_Class CreateClass(
          int pos
          , Match m
        )
      {
        // Adds this group's _shift to pos, so the class is built with the summed offset rather
        // than the raw one; with _shift 100 and pos 7 the class gets 107.
        return (new layr_translucency_Class(_shift + pos, m));
      }
    }

    public class layr_translucency_Class
      : MatchClassBase
    {
      /// <summary>
      /// Lists the named captures this class turns into child groups; the list is static and shared
      /// by every instance.
      /// </summary>
      private static readonly List<string> _classGroups
        = new List<string>()
        {
          "num",
        };

      /// <summary>
      /// Cached result of Matches; it stays null until the first read.
      /// </summary>
      private MatchClassBase[] _matches;
      private num_ClassGroup _num;

      public layr_translucency_Class(
          int pos
          , Match m
        )
        : base(pos, m)
      {
      }

      /// <summary>
      /// A literal string, so renaming the type leaves this value unchanged.
      /// </summary>
      public override string ClassName
      {
        get
        { return "layr_translucency_Class"; }
      }

      protected override List<string> ClassGroups
      {
        get
        { return _classGroups; }
      }

      public override MatchClassBase[] Matches
      {
        get
        {
          if (_matches == null)
          {
            // Built once from the num child group, sorted by Match_Pos and, on equal positions, by
            // longer Match_Value first, then kept in _matches; later reads return the same array.
            // Two children both starting at offset 12, with lengths 14 and 3, come out in that
            // order.
            _matches
              = (
                (
                  from mc in (
                    from MatchClassBase mc in num
                    select mc
                  )
                  orderby mc.Match_Pos
                  select mc
                )
                .ThenByDescending(mc => mc.Match_Value.Length)
                .ToArray()
              );
          }

          return _matches;
        }
      }

      public num_ClassGroup num
      {
        get
        {
          // Created on first read from the "num" entries of GroupCaptures.
          if (_num == null)
          {
            // Captures are sorted by Index so they follow source order whatever order
            // GroupCaptures yields them. This class's own _shift is passed on, so child positions
            // are offset the same way as the class's. The instance is cached, so Matches and
            // callers share the same child objects.
            _num
              = new num_ClassGroup(
                  _shift
                  , (
                    from c in (
                      from cc in GroupCaptures
                      where cc.Item1 == "num"
                      select cc.Item2
                    )
                    orderby c.Index
                    select c
                  )
                  .ToArray()
                );
          }

          return _num;
        }
      }
    }

    /// <summary>
    /// Finds FriendlyName clauses followed by a quoted string.
    /// </summary>
    public class layr_friendlyName_ClassGroup
      : ClassGroupBase<layr_friendlyName_Class>
    {
      /// <summary>
      /// str takes a quoted string on one line in which a doubled quote stands for a literal quote.
      /// In FriendlyName "A ""B""" the str capture is the whole quoted text, outer quotes included.
      /// A line break inside the quotes stops the match.
      /// </summary>
      private static readonly Regex _rx
        = new Regex(
              @"(?<layr_friendlyName>FriendlyName\s+(?<str>""([^""\r\n]|"""")*""))",
              RegexOptions.IgnoreCase
            | RegexOptions.Multiline
            | RegexOptions.ExplicitCapture
            | RegexOptions.Compiled
          );

      protected override Regex rx
      {
        get
        { return _rx; }
      }

      public layr_friendlyName_ClassGroup(
          int pos
          , Capture[] cc
        )
        : base(pos, cc)
      {
      }

      protected override layr_friendlyName_Class CreateClass(
          int pos
          , Match m
        )
      {
        return (new layr_friendlyName_Class(_shift + pos, m));
      }
    }

    public class layr_friendlyName_Class
      : MatchClassBase
    {
      private static readonly List<string> _classGroups
        = new List<string>()
        {
          "str",
        };

      private MatchClassBase[] _matches;
      /// <summary>
      /// Cached child group for the str captures, built on first read of str.
      /// </summary>
      private str_ClassGroup _str;

      public layr_friendlyName_Class(
          int pos
          , Match m
        )
        : base(pos, m)
      {
      }

      public override string ClassName
      {
        get
        { return "layr_friendlyName_Class"; }
      }

      protected override List<string> ClassGroups
      {
        get
        { return _classGroups; }
      }

      public override MatchClassBase[] Matches
      {
        get
        {
          if (_matches == null)
          {
            // Ordered the same way as the translucency class, but drawn from the str child group
            // only.
            _matches
              = (
                (
                  from mc in (
                    from MatchClassBase mc in str
                    select mc
                  )
                  orderby mc.Match_Pos
                  select mc
                )
                .ThenByDescending(mc => mc.Match_Value.Length)
                .ToArray()
              );
          }

          return _matches;
        }
      }

      public str_ClassGroup str
      {
        get
        {
          if (_str == null)
          {
            // Same construction as the num group: the "str" captures in Index order, carrying this
            // class's _shift.
            _str
              = new str_ClassGroup(
                  _shift
                  , (
                    from c in (
                      from cc in GroupCaptures
                      where cc.Item1 == "str"
                      select cc.Item2
                    )
                    orderby c.Index
                    select c
                  )
                  .ToArray()
                );
          }

          return _str;
        }
      }
    }

    /// <summary>
    /// Finds Transparency clauses with or without a trailing Off or On.
    /// </summary>
    public class layr_transparency_ClassGroup
      : ClassGroupBase<layr_transparency_Class>
    {
      /// <summary>
      /// The Off/On word is optional and sits in unnamed groups, so nothing beyond the whole match
      /// is captured. "Transparency Of" still matches, as just "Transparency", because the optional
      /// part fails and the word boundary after the keyword holds.
      /// </summary>
      private static readonly Regex _rx
        = new Regex(
              @"(?<layr_transparency>Transparency(\s+(Off|On))?\b)",
              RegexOptions.IgnoreCase
            | RegexOptions.Multiline
            | RegexOptions.ExplicitCapture
            | RegexOptions.Compiled
          );

      protected override Regex rx
      {
        get
        { return _rx; }
      }

      public layr_transparency_ClassGroup(
          int pos
          , Capture[] cc
        )
        : base(pos, cc)
      {
      }

      protected override layr_transparency_Class CreateClass(
          int pos
          , Match m
        )
      {
        return (new layr_transparency_Class(_shift + pos, m));
      }
    }

    public class layr_transparency_Class
      : MatchClassBase
    {
      /// <summary>
      /// Empty, because the regex yields no named groups for children.
      /// </summary>
      private static readonly List<string> _classGroups
        = new List<string>();

      private MatchClassBase[] _matches;

      public layr_transparency_Class(
          int pos
          , Match m
        )
        : base(pos, m)
      {
      }

      public override string ClassName
      {
        get
        { return "layr_transparency_Class"; }
      }

      protected override List<string> ClassGroups
      {
        get
        { return _classGroups; }
      }

      public override MatchClassBase[] Matches
      {
        get
        {
          // Always an empty array, allocated on first read and reused afterwards.
          if (_matches == null)
          {
            _matches = new MatchClassBase[0];
          }

          return _matches;
        }
      }
    }

    public class layr_color_ClassGroup
      : ClassGroupBase<layr_color_Class>
    {
      /// <summary>
      /// clr accepts a number, RGB with three integers, or -1. For "Color RGB(255, 0, 0)" clr
      /// captures "RGB(255, 0, 0)" and numi captures 255, 0 and 0 in that order.
      /// </summary>
      private static readonly Regex _rx
        = new Regex(
              @"(?<layr_color>Color\s+(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))",
              RegexOptions.IgnoreCase
            | RegexOptions.Multiline
            | RegexOptions.ExplicitCapture
            | RegexOptions.Compiled
          );

      protected override Regex rx
      {
        get
        { return _rx; }
      }

      public layr_color_ClassGroup(
          int pos
          , Capture[] cc
        )
        : base(pos, cc)
      {
      }

      protected override layr_color_Class CreateClass(
          int pos
          , Match m
        )
      {
        return (new layr_color_Class(_shift + pos, m));
      }
    }

    public class layr_color_Class
      : MatchClassBase
    {
      /// <summary>
      /// Only clr is split out as a child group; the num and numi captures nested inside it are not
      /// listed here.
      /// </summary>
      private static readonly List<string> _classGroups
        = new List<string>()
        {
          "clr",
        };

      private MatchClassBase[] _matches;
      private clr_ClassGroup _clr;

      public layr_color_Class(
          int pos
          , Match m
        )
        : base(pos, m)
      {
      }

      public override string ClassName
      {
        get
        { return "layr_color_Class"; }
      }

      protected override List<string> ClassGroups
      {
        get
        { return _classGroups; }
      }

      public override MatchClassBase[] Matches
      {
        get
        {
          if (_matches == null)
          {
            // Merged and ordered from the clr child group alone, by position and then by longer
            // value first.
            _matches
              = (
                (
                  from mc in (
                    from MatchClassBase mc in clr
                    select mc
                  )
                  orderby mc.Match_Pos
                  select mc
                )
                .ThenByDescending(mc => mc.Match_Value.Length)
                .ToArray()
              );
          }

          return _matches;
        }
      }

      public clr_ClassGroup clr
      {
        get
        {
          if (_clr == null)
          {
            // Built from the "clr" captures in Index order and cached like the other child groups.
            _clr
              = new clr_ClassGroup(
                  _shift
                  , (
                    from c in (
                      from cc in GroupCaptures
                      where cc.Item1 == "clr"
                      select cc.Item2
                    )
                    orderby c.Index
                    select c
                  )
                  .ToArray()
                );
          }

          return _clr;
        }
      }
    }

    public class layr_grayScale_ClassGroup
      : ClassGroupBase<layr_grayScale_Class>
    {
      /// <summary>
      /// Same shape as the transparency regex: the keyword with an optional, uncaptured Off or On.
      /// </summary>
      private static readonly Regex _rx
        = new Regex(
              @"(?<layr_grayScale>GrayScale(\s+(Off|On))?\b)",
              RegexOptions.IgnoreCase
            | RegexOptions.Multiline
            | RegexOptions.ExplicitCapture
            | RegexOptions.Compiled
          );

      protected override Regex rx
      {
        get
        { return _rx; }
      }

      public layr_grayScale_ClassGroup(
          int pos
          , Capture[] cc
        )
        : base(pos, cc)
      {
      }

      protected override layr_grayScale_Class CreateClass(
          int pos
          , Match m
        )
      {
        return (new layr_grayScale_Class(_shift + pos, m));
      }
    }

    public class layr_grayScale_Class
      : MatchClassBase
    {
      private static readonly List<string> _classGroups
        = new List<string>();

      private MatchClassBase[] _matches;

      public layr_grayScale_Class(
          int pos
          , Match m
        )
        : base(pos, m)
      {
      }

      public override string ClassName
      {
        get
        { return "layr_grayScale_Class"; }
      }

      protected override List<string> ClassGroups
      {
        get
        { return _classGroups; }
      }

      public override MatchClassBase[] Matches
      {
        get
        {
          if (_matches == null)
          {
            // Empty array on first read and reused; grayscale has no child groups.
            _matches = new MatchClassBase[0];
          }

          return _matches;
        }
      }
    }

    public class layr_relief_ClassGroup
      : ClassGroupBase<layr_relief_Class>
    {
      /// <summary>
      /// Same shape again: the keyword with an optional, uncaptured Off or On, ended at a word
      /// boundary.
      /// </summary>
      private static readonly Regex _rx
        = new Regex(
              @"(?<layr_relief>Relief(\s+(Off|On))?\b)",
              RegexOptions.IgnoreCase
            | RegexOptions.Multiline
            | RegexOptions.ExplicitCapture
            | RegexOptions.Compiled
          );

      protected override Regex rx
      {
        get
        { return _rx; }
      }

      public layr_relief_ClassGroup(
          int pos
          , Capture[] cc
        )
        : base(pos, cc)
      {
      }

      protected override layr_relief_Class CreateClass(
          int pos
          , Match m
        )
      {
        return (new layr_relief_Class(_shift + pos, m));
      }
    }

    public class layr_relief_Class
      : MatchClassBase
    {
      private static readonly List<string> _classGroups
        = new List<string>();

      private MatchClassBase[] _matches;

      public layr_relief_Class(
          int pos
          , Match m
        )
        : base(pos, m)
      {
      }

      public override string ClassName
      {
        get
        { return "layr_relief_Class"; }
      }

      protected override List<string> ClassGroups
      {
        get
        { return _classGroups; }
      }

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

    public class layr_display_ClassGroup
      : ClassGroupBase<layr_display_Class>
    {
      /// <summary>
      /// Accepts Off, Graphic, Global or Value after the keyword, none of them captured, so
      /// "Display Global" is one match with no children.
      /// </summary>
      private static readonly Regex _rx
        = new Regex(
              @"(?<layr_display>Display(\s+(Off|Graphic|Global|Value))?\b)",
              RegexOptions.IgnoreCase
            | RegexOptions.Multiline
            | RegexOptions.ExplicitCapture
            | RegexOptions.Compiled
          );

      protected override Regex rx
      {
        get
        { return _rx; }
      }

      public layr_display_ClassGroup(
          int pos
          , Capture[] cc
        )
        : base(pos, cc)
      {
      }

      protected override layr_display_Class CreateClass(
          int pos
          , Match m
        )
      {
        return (new layr_display_Class(_shift + pos, m));
      }
    }

    public class layr_display_Class
      : MatchClassBase
    {
      private static readonly List<string> _classGroups
        = new List<string>();

      private MatchClassBase[] _matches;

      public layr_display_Class(
          int pos
          , Match m
        )
        : base(pos, m)
      {
      }

      public override string ClassName
      {
        get
        { return "layr_display_Class"; }
      }

      protected override List<string> ClassGroups
      {
        get
        { return _classGroups; }
      }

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

    /// <summary>
    /// Finds a Global clause and takes its whole run of style entries as a single match.
    /// </summary>
    public class layr_global_ClassGroup
      : ClassGroupBase<layr_global_Class>
    {
      /// <summary>
      /// After Global come one or more style clauses, each preceded by a comma or whitespace. Pen
      /// and Line take width, pattern and clr; Brush takes a pattern, a foreground clr and an
      /// optional background clr; Font takes name, style, size, a foreground clr and an optional
      /// background clr; Symbol has three forms tried in order. For Symbol (35, 0, 12, "Name", 0,
      /// 0), sym1 reads shape, clr and size, fails at the next comma, and the engine backtracks
      /// into sym2. Because the clauses repeat, a group such as clr collects one capture per
      /// occurrence across all clauses.
      /// </summary>
      private static readonly Regex _rx
        = new Regex(
              @"(?<layr_global>Global((\s*,\s*|\s+)((?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<line>Line\s*\(\s*(?<line_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<line_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\))|(?<sym>(?<sym1>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*\))|(?<sym2>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_fntname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<sym_fntstl>(?<numi>\d+))\s*,\s*(?<sym_rotation>(?<numi>\d+))\s*\))|(?<sym3>Symbol\s*\(\s*(?<sym_fname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_style>(?<numi>\d+))\s*\)))|(?<fnt>Font\s*\(\s*(?<fnt_name>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<fnt_style>(?<numi>\d+))\s*,\s*(?<fnt_size>(?<numi>\d+))\s*,\s*(?<fnt_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))(\s*,\s*(?<fnt_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\))))+)",
              RegexOptions.IgnoreCase
            | RegexOptions.Multiline
            | RegexOptions.ExplicitCapture
            | RegexOptions.Compiled
          );

      protected override Regex rx
      {
        get
        { return _rx; }
      }

      public layr_global_ClassGroup(
          int pos
          , Capture[] cc
        )
        : base(pos, cc)
      {
      }

      protected override layr_global_Class CreateClass(
          int pos
          , Match m
        )
      {
        // Same offset rule as the other groups: the class receives _shift plus pos.
        return (new layr_global_Class(_shift + pos, m));
      }
    }

    public partial class layr_global_Class
      : MatchClassBase
    {
      /// <summary>
      /// Cached merged child list, plus one lazily built group for each style clause kind.
      /// </summary>
      private MatchClassBase[] _matches;
      private pen_ClassGroup _pen;
      private line_ClassGroup _line;
      private brush_ClassGroup _brush;
      private sym_ClassGroup _sym;
      private fnt_ClassGroup _fnt;

      public layr_global_Class(
          int pos
          , Match m
        )
        : base(pos, m)
      {
      }

      public override string ClassName
      {
        get
        { return "layr_global_Class"; }
      }

      protected override List<string> ClassGroups
      {
        get
        { return _classGroups; }
      }

      public override MatchClassBase[] Matches
      {
        get
        {
          if (_matches == null)
          {
            // Concatenates the pen, line, brush, sym and fnt groups in that fixed order; the
            // nested selects only chain this concatenation. Sorting by Match_Pos then restores
            // source order. For "Global Brush (2, 0) Pen (1, 2, 0)" the brush child comes first,
            // even though pen is concatenated first. Ties on position go to the longer
            // Match_Value.
            _matches
              = (
                (
                  from mc in (
                    from MatchClassBase mc in (
                      from MatchClassBase mc1 in (
                        from MatchClassBase mc2 in (
                          from MatchClassBase mc3 in (
                            from MatchClassBase mc4 in (
                              from MatchClassBase mc5 in pen
                              select mc5
                            ).Concat(
                              from MatchClassBase mc6 in line
                              select mc6
                            )
                            select mc4
                          ).Concat(
                            from MatchClassBase mc7 in brush
                            select mc7
                          )
                          select mc3
                        ).Concat(
                          from MatchClassBase mc8 in sym
                          select mc8
                        )
                        select mc2
                      ).Concat(
                        from MatchClassBase mc9 in fnt
                        select mc9
                      )
                      select mc1
                    )
                    select mc
                  )
                  orderby mc.Match_Pos
                  select mc
                )
                .ThenByDescending(mc => mc.Match_Value.Length)
                .ToArray()
              );
          }

          return _matches;
        }
      }
    }
  }
}
