/*
 * Lets a parsed label clause hand out its sub-clauses by name and lets a layer clause group build
 * layer objects from regex matches. Each label property filters the clause's GroupCaptures to the
 * tuples whose name equals the property's own name, sorts those captures by Index, and wraps them
 * in the matching group object together with the clause's _shift. The result is built on first
 * read and cached, so later reads return the same object. layr_ClassGroup plugs its regex and a
 * factory into ClassGroupBase, which creates layr_Class items offset by _shift plus each item's
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
 
namespace MapMngr
{
  public partial class WorParser
  {
    public partial class lbl_Class : MatchClassBase
    {
      /// <summary>
      /// Names of the capture groups this label clause is split into; each entry is a name that
      /// GroupCaptures tuples carry in Item1.
      /// </summary>
      static readonly List<string> _classGroups = new List<string>{"lbl_line","lbl_position","lbl_autoRetry","lbl_fnt","lbl_pen","lbl_with","lbl_parallel","lbl_follow","lbl_visibility","lbl_auto","lbl_overlap","lbl_partialSegments","lbl_duplicates","lbl_max","lbl_offset","lbl_default","lbl_labelAlpha","lbl_autoPosition","lbl_autoSizes","lbl_autoSizeStep","lbl_suppressIfNoFit","lbl_autoCallout","lbl_abbreviation","lbl_ov","lbl_ob"};
      /// <summary>
      /// Built lazily on first read and then served from the backing field. Captures arrive as
      /// (name, capture) tuples; only those named "lbl_follow" are kept and ordered by Index, so
      /// captures at Index 40 and 12 are handed over as 12, 40. If none match, an empty array is
      /// passed and a group object is still returned, never null.
      /// </summary>
      public WorParser.lbl_follow_ClassGroup lbl_follow{get{if(_lbl_follow==null){_lbl_follow=new WorParser.lbl_follow_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_follow").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_follow;}}
      /// <summary>
      /// Same lazy pattern as lbl_follow, keyed on "lbl_visibility"; the filter compares names
      /// exactly and case-sensitively, so only tuples whose Item1 equals the literal are included.
      /// </summary>
      public WorParser.lbl_visibility_ClassGroup lbl_visibility{get{if(_lbl_visibility==null){_lbl_visibility=new WorParser.lbl_visibility_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_visibility").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_visibility;}}
      public WorParser.lbl_auto_ClassGroup lbl_auto{get{if(_lbl_auto==null){_lbl_auto=new WorParser.lbl_auto_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_auto").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_auto;}}
      public WorParser.lbl_overlap_ClassGroup lbl_overlap{get{if(_lbl_overlap==null){_lbl_overlap=new WorParser.lbl_overlap_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_overlap").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_overlap;}}
      public WorParser.lbl_partialSegments_ClassGroup lbl_partialSegments{get{if(_lbl_partialSegments==null){_lbl_partialSegments=new WorParser.lbl_partialSegments_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_partialSegments").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_partialSegments;}}
      public WorParser.lbl_duplicates_ClassGroup lbl_duplicates{get{if(_lbl_duplicates==null){_lbl_duplicates=new WorParser.lbl_duplicates_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_duplicates").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_duplicates;}}
      /// <summary>
      /// The group receives this clause's _shift, so positions inside it stay relative to the same
      /// base as the clause itself.
      /// </summary>
      public WorParser.lbl_max_ClassGroup lbl_max{get{if(_lbl_max==null){_lbl_max=new WorParser.lbl_max_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_max").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_max;}}
      public WorParser.lbl_offset_ClassGroup lbl_offset{get{if(_lbl_offset==null){_lbl_offset=new WorParser.lbl_offset_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_offset").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_offset;}}
      public WorParser.lbl_default_ClassGroup lbl_default{get{if(_lbl_default==null){_lbl_default=new WorParser.lbl_default_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_default").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_default;}}
      public WorParser.lbl_labelAlpha_ClassGroup lbl_labelAlpha{get{if(_lbl_labelAlpha==null){_lbl_labelAlpha=new WorParser.lbl_labelAlpha_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_labelAlpha").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_labelAlpha;}}
      public WorParser.lbl_autoPosition_ClassGroup lbl_autoPosition{get{if(_lbl_autoPosition==null){_lbl_autoPosition=new WorParser.lbl_autoPosition_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_autoPosition").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_autoPosition;}}
      public WorParser.lbl_autoSizes_ClassGroup lbl_autoSizes{get{if(_lbl_autoSizes==null){_lbl_autoSizes=new WorParser.lbl_autoSizes_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_autoSizes").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_autoSizes;}}
      public WorParser.lbl_autoSizeStep_ClassGroup lbl_autoSizeStep{get{if(_lbl_autoSizeStep==null){_lbl_autoSizeStep=new WorParser.lbl_autoSizeStep_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_autoSizeStep").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_autoSizeStep;}}
      public WorParser.lbl_suppressIfNoFit_ClassGroup lbl_suppressIfNoFit{get{if(_lbl_suppressIfNoFit==null){_lbl_suppressIfNoFit=new WorParser.lbl_suppressIfNoFit_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_suppressIfNoFit").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_suppressIfNoFit;}}
      public WorParser.lbl_autoCallout_ClassGroup lbl_autoCallout{get{if(_lbl_autoCallout==null){_lbl_autoCallout=new WorParser.lbl_autoCallout_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_autoCallout").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_autoCallout;}}
      public WorParser.lbl_abbreviation_ClassGroup lbl_abbreviation{get{if(_lbl_abbreviation==null){_lbl_abbreviation=new WorParser.lbl_abbreviation_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_abbreviation").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_abbreviation;}}
      /// <summary>
      /// Same lazy, Index-ordered build as the other properties, keyed on "lbl_ov".
      /// </summary>
      public WorParser.lbl_ov_ClassGroup lbl_ov{get{if(_lbl_ov==null){_lbl_ov=new WorParser.lbl_ov_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_ov").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_ov;}}
      /// <summary>
      /// Last of the lazily built groups, keyed on "lbl_ob"; like the others it is created once per
      /// lbl_Class instance.
      /// </summary>
      public WorParser.lbl_ob_ClassGroup lbl_ob{get{if(_lbl_ob==null){_lbl_ob=new WorParser.lbl_ob_ClassGroup(_shift, GroupCaptures.Where(cc=>cc.Item1=="lbl_ob").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());}return _lbl_ob;}}
    }
    public partial class layr_ClassGroup : ClassGroupBase<WorParser.layr_Class>
    {
      /// <summary>
      /// Supplies the base class with the pattern used to split captured text into layr_Class
      /// items.
      /// </summary>
      protected override Regex rx{get{return _rx;}}
      /// <summary>
      /// Passes the starting position and the captures straight to ClassGroupBase, which holds them
      /// and the resulting _shift.
      /// </summary>
      public layr_ClassGroup(int pos,Capture[] cc):base(pos,cc){}
      protected override WorParser.layr_Class CreateClass(int pos,Match m)
      {
        // Adds the group's own _shift to the position the base supplies, so with _shift 100 and
        // pos 7 the new layr_Class is given 107 along with its match.
        return new WorParser.layr_Class(_shift+pos,m);
      }
    }
  }
}
