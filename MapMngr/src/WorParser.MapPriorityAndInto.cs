#pragma warning disable 1591
#pragma warning disable 1587

// Generated Wed Oct 31 16:55:15 2018 by regex2cs

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
    public partial class WorParser
    {
        #region ClassGroups

        #region Class map_priority_Class
        public partial class map_priority_Class : MatchClassBase
        {
            public override MatchClassBase[] Matches { get { return _matches ?? (_matches = numi.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray()); } }

            public numi_ClassGroup numi { get { return _numi ?? (_numi = new numi_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "numi").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } }


            #region ClassGroup schema
            private static readonly List<string> _classGroups = new List<string>
            {
                "numi",
            };
            #endregion
        }


        #endregion

        #region Class Group map_frname
        [System.CodeDom.Compiler.GeneratedCodeAttribute("regex2cs", "2.8.0.0")]
        public class map_frname_ClassGroup : ClassGroupBase<map_frname_Class>
        {
            private static readonly Regex _rx = new Regex(@"(?<map_frname>Name\s+(?<str>""([^""\r\n]|"""")*""))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
            protected override Regex rx { get { return _rx; } }
            public map_frname_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
            protected override map_frname_Class CreateClass(int pos, Match m) { return new map_frname_Class(_shift + pos, m); }
        }


        #endregion

        #region Class map_frname_Class

        [System.CodeDom.Compiler.GeneratedCodeAttribute("regex2cs", "2.8.0.0")]
        public class map_frname_Class : MatchClassBase
        {
            public map_frname_Class(int pos, Match m) : base(pos, m) {}

            private MatchClassBase[] _matches = null;
            public override MatchClassBase[] Matches { get { return _matches ?? (_matches = str.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray()); } }

            private str_ClassGroup _str = null;
            public str_ClassGroup str { get { return _str ?? (_str = new str_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "str").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } }


            #region ClassGroup schema
            private static readonly List<string> _classGroups = new List<string>
            {
                "str",
            };
            #endregion

            public override string ClassName { get {return "map_frname_Class";} }
            protected override List<string> ClassGroups { get { return _classGroups; } }
        }


        #endregion


        #region Class Group map_into
        [System.CodeDom.Compiler.GeneratedCodeAttribute("regex2cs", "2.8.0.0")]
        public class map_into_ClassGroup : ClassGroupBase<map_into_Class>
        {
            private static readonly Regex _rx = new Regex(@"(?<map_into>Into\s+Window\s+(?<winid>(?<numi>\d+)|WindowID\s*\(\s*(?<numi>\d+)\s*\)|FrontWindow\s*\(\s*\))\s+ID\s+(?<numi>\d+))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
            protected override Regex rx { get { return _rx; } }
            public map_into_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
            protected override map_into_Class CreateClass(int pos, Match m) { return new map_into_Class(_shift + pos, m); }
        }


        #endregion

        #region Class map_into_Class

        [System.CodeDom.Compiler.GeneratedCodeAttribute("regex2cs", "2.8.0.0")]
        public class map_into_Class : MatchClassBase
        {
            public map_into_Class(int pos, Match m) : base(pos, m) {}

            private MatchClassBase[] _matches = null;
            public override MatchClassBase[] Matches { get { return _matches ?? (_matches = winid.Cast<MatchClassBase>().Concat(numi.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray()); } }

            private winid_ClassGroup _winid = null;
            public winid_ClassGroup winid { get { return _winid ?? (_winid = new winid_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "winid").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } }

            private numi_ClassGroup _numi = null;
            public numi_ClassGroup numi { get { return _numi ?? (_numi = new numi_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "numi").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } }


            #region ClassGroup schema
            private static readonly List<string> _classGroups = new List<string>
            {
                "winid",
                "numi"
            };
            #endregion

            public override string ClassName { get {return "map_into_Class";} }
            protected override List<string> ClassGroups { get { return _classGroups; } }
        }


        #endregion


        #region Class Map_Class
        [System.CodeDom.Compiler.GeneratedCodeAttribute("regex2cs", "2.8.0.0")]
        public partial class Map_Class : MatchClassBase
        {
            public Map_Class(int pos, Match m) : base(pos, m) {}

            private MatchClassBase[] _matches = null;
            public override MatchClassBase[] Matches { get { return _matches ?? (_matches = map_groupLayer.Cast<MatchClassBase>().Concat(map_name.Cast<MatchClassBase>()).Concat(map_position.Cast<MatchClassBase>()).Concat(map_width.Cast<MatchClassBase>()).Concat(map_height.Cast<MatchClassBase>()).Concat(map_dock.Cast<MatchClassBase>()).Concat(map_pen.Cast<MatchClassBase>()).Concat(map_brush.Cast<MatchClassBase>()).Concat(map_priority.Cast<MatchClassBase>()).Concat(map_frname.Cast<MatchClassBase>()).Concat(map_into.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray()); } }

            private map_groupLayer_ClassGroup _map_groupLayer = null;
            public map_groupLayer_ClassGroup map_groupLayer { get { return _map_groupLayer ?? (_map_groupLayer = new map_groupLayer_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_groupLayer").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } }

            private map_name_ClassGroup _map_name = null;
            public map_name_ClassGroup map_name { get { return _map_name ?? (_map_name = new map_name_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_name").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } }

            private map_position_ClassGroup _map_position = null;
            public map_position_ClassGroup map_position { get { return _map_position ?? (_map_position = new map_position_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_position").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } }

            private map_width_ClassGroup _map_width = null;
            public map_width_ClassGroup map_width { get { return _map_width ?? (_map_width = new map_width_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_width").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } }

            private map_height_ClassGroup _map_height = null;
            public map_height_ClassGroup map_height { get { return _map_height ?? (_map_height = new map_height_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_height").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } }

            private map_dock_ClassGroup _map_dock = null;
            public map_dock_ClassGroup map_dock { get { return _map_dock ?? (_map_dock = new map_dock_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_dock").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray())); } }

            private map_pen_ClassGroup _map_pen = null;

            private map_brush_ClassGroup _map_brush = null;

            private map_priority_ClassGroup _map_priority = null;

            private map_frname_ClassGroup _map_frname = null;

            private map_into_ClassGroup _map_into = null;


            public override string ClassName { get {return "Map_Class";} }
            protected override List<string> ClassGroups { get { return _classGroups; } }
        }


        #endregion

        #endregion

    }
}
