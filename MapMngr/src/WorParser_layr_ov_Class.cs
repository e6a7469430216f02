/*
 * Recognizes "Override Add" statements (optionally prefixed by "Style") and exposes the parts of
 * each match as typed groups. The group class holds one pattern whose named groups mark an
 * optional quoted name and any number of trailing clauses. The match class is built from a start
 * position and a Match. Its clause properties filter GroupCaptures by group name, sort the
 * captures by index and pass them, with _shift, to the matching group constructor. Each result is
 * cached in a field on first access, and Matches merges all clause groups into one
 * position-ordered array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
  public partial class WorParser
  {
    #region ClassGroup layr_ov
    public partial class layr_ov_ClassGroup : ClassGroupBase<layr_ov_Class>
    {
      /// <summary>
      /// ExplicitCapture keeps only named groups, so unnamed parentheses add no captures, while
      /// repeated names such as num, numi and clr collect one capture per occurrence. Clauses
      /// repeat through the outer star, each after whitespace; Line, Pen, Symbol, Brush and Font
      /// may also follow a comma. A number may be scientific (-1.5e-3), an integer or decimal (12,
      /// 12.5), or a bare fraction (.5). A colour may be a number, RGB(r,g,b) or -1. For example,
      /// Override Add "Roads" Using Layer 2 All Zoom (0, 50) Units "mi" yields nameq Roads, a
      /// layr_ov_using capture "Using Layer 2 All" and a layr_zoom capture with num 0 and 50.
      /// </summary>
      private static readonly Regex _rx = new Regex(
        @"(?<layr_ov>(Style\s+)?Override\s+Add\b(\s+""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)"")?(\s+((?<layr_ov_using>Using(\s+Window\s+(?<winid>(?<numi>\d+)|WindowID\s*\(\s*(?<numi>\d+)\s*\)|FrontWindow\s*\(\s*\)))?\s+Layer\s+(?<numi>\d+)\s+(All\b|Override\s+((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)"")))|(?<layr_ov_enable>Enable(\s+(On|Off))?\b)|(?<layr_zoom>Zoom\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\)(\s+Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd""))?(\s+(On|Off)\b)?)|(?<layr_alpha>Alpha\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))|(?<layr_translucency>Translucency\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))|(?<layr_arrows>Arrows(\s+(On|Off))?\b)|(?<layr_centroids>Centroids(\s+(On|Off))?\b)|(?<layr_nodes>Nodes(\s+(On|Off))?\b)|(\s*,\s*)?(?<line>Line\s*\(\s*(?<line_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<line_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(\s*,\s*)?(?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(\s*,\s*)?(?<sym>(?<sym1>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*\))|(?<sym2>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_fntname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<sym_fntstl>(?<numi>\d+))\s*,\s*(?<sym_rotation>(?<numi>\d+))\s*\))|(?<sym3>Symbol\s*\(\s*(?<sym_fname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_style>(?<numi>\d+))\s*\)))|(\s*,\s*)?(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\))|(\s*,\s*)?(?<fnt>Font\s*\(\s*(?<fnt_name>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<fnt_style>(?<numi>\d+))\s*,\s*(?<fnt_size>(?<numi>\d+))\s*,\s*(?<fnt_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))(\s*,\s*(?<fnt_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\))))*)"
        , RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline
        | RegexOptions.ExplicitCapture);

    }

    public partial class layr_ov_Class : MatchClassBase
    {
      /// <summary>
      /// Stays null until Matches is first read; it is never reset afterwards, so later changes to
      /// the clause groups do not show in it.
      /// </summary>
      private MatchClassBase[] _matches = null;
      /// <summary>
      /// One cache per clause kind. Each starts null and is filled by its property on first access.
      /// </summary>
      private WorParser.nameq_ClassGroup _nameq = null;
      private WorParser.layr_ov_using_ClassGroup _layr_ov_using = null;
      private WorParser.layr_ov_enable_ClassGroup _layr_ov_enable = null;
      private WorParser.layr_zoom_ClassGroup _layr_zoom = null;
      private WorParser.layr_alpha_ClassGroup _layr_alpha = null;
      private WorParser.layr_translucency_ClassGroup _layr_translucency = null;
      private WorParser.layr_arrows_ClassGroup _layr_arrows = null;
      private WorParser.layr_centroids_ClassGroup _layr_centroids = null;
      private WorParser.layr_nodes_ClassGroup _layr_nodes = null;
      private WorParser.line_ClassGroup _line = null;
      private WorParser.pen_ClassGroup _pen = null;
      private WorParser.sym_ClassGroup _sym = null;
      private WorParser.brush_ClassGroup _brush = null;
      private WorParser.fnt_ClassGroup _fnt = null;

      /// <summary>
      /// Only passes the position and the regex match to the base class; no groups are built until
      /// a property is read.
      /// </summary>
      public layr_ov_Class(int pos, Match m)
        : base(pos, m)
      { }

      #region Class Properties

      public override string ClassName { get { return "layr_ov_Class"; } }
      protected override List<string> ClassGroups { get { return _classGroups; } }
      /// <summary>
      /// Reading this builds every clause group through its property, so it costs the first access
      /// of all of them at once.
      /// </summary>
      public override MatchClassBase[] Matches
      {
        get
        {
          if (_matches == null)
          {
            // Sorting by Match_Pos and then by descending value length means that when two
            // captures start at the same position, the longer one comes first.
            _matches = nameq.Cast<MatchClassBase>()
            .Concat(layr_ov_using.Cast<MatchClassBase>())
            .Concat(layr_ov_enable.Cast<MatchClassBase>())
            .Concat(layr_zoom.Cast<MatchClassBase>())
            .Concat(layr_alpha.Cast<MatchClassBase>())
            .Concat(layr_translucency.Cast<MatchClassBase>())
            .Concat(layr_arrows.Cast<MatchClassBase>())
            .Concat(layr_centroids.Cast<MatchClassBase>())
            .Concat(layr_nodes.Cast<MatchClassBase>())
            .Concat(line.Cast<MatchClassBase>())
            .Concat(pen.Cast<MatchClassBase>())
            .Concat(sym.Cast<MatchClassBase>())
            .Concat(brush.Cast<MatchClassBase>())
            .Concat(fnt.Cast<MatchClassBase>())
            .OrderBy(mc => mc.Match_Pos)
            .ThenByDescending(mc => mc.Match_Value.Length)
            .ToArray();
          }
          return _matches;
        }
      }
      #endregion

      #region Asset Properties
      /// <summary>
      /// Collects both the statement-level name and any quoted name after Override inside a Using
      /// clause, because both use the nameq group. The captures are listed in text order.
      /// </summary>
      public WorParser.nameq_ClassGroup nameq
      {
        get
        {
          // The ordering by Index gives the group its captures in text order.
          if (_nameq == null)
            _nameq = new nameq_ClassGroup(_shift,
              GroupCaptures.Where(cc => cc.Item1 == "nameq").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          return _nameq;
        }
      }

      #endregion

      #region Layer Properties

      /// <summary>
      /// Each capture spans from "Using" through All or the Override value. The Window and Layer
      /// numbers inside it belong to that clause, not to this class.
      /// </summary>
      public WorParser.layr_ov_using_ClassGroup layr_ov_using
      {
        get
        {
          if (_layr_ov_using == null)
            _layr_ov_using = new layr_ov_using_ClassGroup(_shift,
              GroupCaptures.Where(cc => cc.Item1 == "layr_ov_using").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          return _layr_ov_using;
        }
      }

      /// <summary>
      /// Covers Enable, with or without On or Off. The trailing word boundary stops it from
      /// matching inside a longer word.
      /// </summary>
      public WorParser.layr_ov_enable_ClassGroup layr_ov_enable
      {
        get
        {
          if (_layr_ov_enable == null)
            _layr_ov_enable = new layr_ov_enable_ClassGroup(_shift,
              GroupCaptures.Where(cc => cc.Item1 == "layr_ov_enable").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          return _layr_ov_enable;
        }
      }

      /// <summary>
      /// Each capture holds two numbers, an optional quoted unit from a fixed list and an optional
      /// On or Off.
      /// </summary>
      public WorParser.layr_zoom_ClassGroup layr_zoom
      {
        get
        {
          if (_layr_zoom == null)
            _layr_zoom = new layr_zoom_ClassGroup(_shift,
              GroupCaptures.Where(cc => cc.Item1 == "layr_zoom").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          return _layr_zoom;
        }
      }

      /// <summary>
      /// Each capture is the keyword Alpha followed by one number in any of the accepted numeric
      /// forms.
      /// </summary>
      public WorParser.layr_alpha_ClassGroup layr_alpha
      {
        get
        {
          if (_layr_alpha == null)
            _layr_alpha = new layr_alpha_ClassGroup(_shift,
              GroupCaptures.Where(cc => cc.Item1 == "layr_alpha").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          return _layr_alpha;
        }
      }

      /// <summary>
      /// Built the same way as layr_alpha, but for the Translucency keyword.
      /// </summary>
      public WorParser.layr_translucency_ClassGroup layr_translucency
      {
        get
        {
          if (_layr_translucency == null)
            _layr_translucency = new layr_translucency_ClassGroup(_shift,
              GroupCaptures.Where(cc => cc.Item1 == "layr_translucency").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          return _layr_translucency;
        }
      }

      /// <summary>
      /// Built the same way as the other On or Off flags; a bare Arrows with no value also matches.
      /// </summary>
      public WorParser.layr_arrows_ClassGroup layr_arrows
      {
        get
        {
          if (_layr_arrows == null)
            _layr_arrows = new layr_arrows_ClassGroup(_shift,
              GroupCaptures.Where(cc => cc.Item1 == "layr_arrows").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          return _layr_arrows;
        }
      }

      /// <summary>
      /// Built from captures of the Centroids flag clause. As with the other properties, the first
      /// read fills _layr_centroids and later reads return that same instance.
      /// </summary>
      public WorParser.layr_centroids_ClassGroup layr_centroids
      {
        get
        {
          if (_layr_centroids == null)
            _layr_centroids = new layr_centroids_ClassGroup(_shift,
              GroupCaptures.Where(cc => cc.Item1 == "layr_centroids").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
          return _layr_centroids;
        }
      }
      #endregion
    }
    #endregion
  }
}
