/*
 * Checks that WorParser turns MapInfo workspace text into a flat list of statement matches, each
 * with a class name, its text, its position and nested sub-matches in both a generic list and
 * typed lists. Positions are offsets into the whole input, not into the parent match. The tests
 * also pin where a statement ends, including continuation lines and clauses that must not be
 * swallowed. Theories cover each shade kind and a few clauses that follow keywords in an unusual
 * order.
 */
using System.Linq;
using MapMngr;
using Xunit;

namespace Suite.Tests
{
    public class WorParserTests
    {
        /// <summary>
        /// The header lines beginning with "!" and the legend statement yield no match; "Map From
        /// x" sits inside a quoted string, so it must not start a Map statement.
        /// </summary>
        const string Wor =
            "!Workspace\r\n!Version 950\r\n!Charset WindowsCyrillic\r\n" +
            "Open Table \"C:\\Data\\Регионы.TAB\" As Regions Interactive\r\n" +
            "Select * from Regions where Pop > 1000 And Name <> \"Map From x\" into \"Большие 1\" noselect\r\n" +
            "Map From Cities, GroupLayer (\"Базовые\", Big, GroupLayer (\"Вложенная\", Regions))\r\n" +
            "  Position (0.05,0.05) Units \"in\"\r\n" +
            "Create Cartographic Legend From Window 1 Behind Frame From Layer 1\r\n" +
            "Set Map\r\n  Layer 1\r\n    Display Graphic\r\n" +
            "    Label Line None Position Right Font (\"Arial\",0,9,0) With Name\r\n" +
            "      Parallel On Auto Off Overlap Off Duplicates On Offset 2 Visibility Zoom (0, 50) Units \"km\"\r\n" +
            "shade 2 with Pop ranges apply all use all Brush (2,16711680,16777215)\r\n" +
            "  0: 1000 Brush (2,16777215,16777215) ,\r\n  1000: 5000 Brush (2,16744576,16777215)\r\n" +
            "  default Brush (2,16777215,16777215)\r\n" +
            "' comment\r\n";

        [Fact]
        public void Workspace_YieldsStatementsAndValuesMiWorReads()
        {
            var ms = new WorParser(Wor).Matches;
            Assert.Equal(new[] { "OpenTable_Class", "Select_Class", "Map_Class", "SetMap_Class", "Shade_Class", "Rem_Class" },
                ms.Select(m => m.ClassName));
            // Match_Pos is absolute, so slicing the input at each position gives back exactly that
            // match's value.
            foreach (var m in ms)
                Assert.Equal(m.Match_Value, Wor.Substring(m.Match_Pos, m.Match_Value.Length));

            var opt = (WorParser.OpenTable_Class)ms[0];
            Assert.Equal("\"C:\\Data\\Регионы.TAB\"", opt.ot_path[0].Match_Value);
            Assert.Equal("Regions", opt.ot_asName[0].name[0].Match_Value);
            Assert.Equal(Wor.IndexOf("As Regions"), opt.ot_asName[0].Match_Pos);
            // Whatever follows the As clause inside the statement is " Interactive", which proves
            // the alias clause stops before that keyword.
            Assert.Equal(" Interactive", opt.Match_Value.Substring(opt.ot_asName[0].Match_Pos - opt.Match_Pos + opt.ot_asName[0].Match_Value.Length));

            var sel = (WorParser.Select_Class)ms[1];
            // Only one into clause is found, even though the where clause holds "<>" and a quoted
            // string.
            Assert.Equal(1, sel.sel_into.Count);
            Assert.Equal("Большие 1", sel.sel_into[0].nameq[0].Match_Value);
            Assert.EndsWith("noselect", sel.Match_Value);

            var map = (WorParser.Map_Class)ms[2];
            // The Position clause on the continuation line still belongs to the Map statement,
            // after the name and the group.
            Assert.Equal(new[] { "map_name_Class", "map_groupLayer_Class", "map_position_Class" }, map.Matches.Select(m => m.ClassName));
            var grp = (WorParser.map_groupLayer_Class)map.Matches[1];
            // The nested group stays a single sub-match instead of its layers being lifted out;
            // the quoted group names are filtered out as str_Class.
            Assert.Equal(new[] { "Big", "GroupLayer (\"Вложенная\", Regions)" },
                grp.Matches.Where(m => m.ClassName != "str_Class").Select(m => m.Match_Value));

            var layr = ((WorParser.SetMap_Class)ms[3]).layr[0];
            Assert.Equal("1", layr.numi[0].Match_Value);
            // The layer number is one character wide, so an offset of numi's position minus layr's
            // position plus one lands just past "1", at the line break.
            Assert.StartsWith("\r\n    Display Graphic", layr.Match_Value.Substring(layr.numi[0].Match_Pos - layr.Match_Pos + 1));
            // The layer clause runs through the continued label line and ends at Units "km".
            Assert.EndsWith("Units \"km\"", layr.Match_Value);
            Assert.Equal(new[] { "lbl_line_Class", "lbl_position_Class", "lbl_fnt_Class", "lbl_with_Class", "lbl_parallel_Class", "lbl_auto_Class",
                "lbl_overlap_Class", "lbl_duplicates_Class", "lbl_offset_Class", "lbl_visibility_Class" }, layr.lbl[0].Matches.Select(m => m.ClassName));

            var shd = (WorParser.Shade_Class)ms[4];
            Assert.Equal("2", shd.sh_layr[0].numi[0].Match_Value);
            // Two range starts, 0:1000 and 1000:5000; the default brush is not counted as one.
            Assert.Equal(2, shd.shr[0].shr_rangeSt.Count);
            Assert.EndsWith("default Brush (2,16777215,16777215)", shd.Match_Value);
        }

        [Theory]
        [InlineData("Shade 1 With Pop Ranges Apply All 0:10 Brush (2,255,0), 10:20 Brush (2,65280,0) Default Brush (1,0,0)", "shr_Class")]
        [InlineData("Shade 3 with Pop, Area bar Max Size 0.5 Units \"in\" Border Pen (1,2,0) Width 0.1 Units \"in\" Style Brush (2,255,0), Brush (2,65280,0)", "shb_Class")]
        [InlineData("Shade Window 5 \"Cities\" With Pop, Area Pie Angle 180 Counter Position Center Center Style Brush (2,255,0) Brush (2,65280,0)", "shp_Class")]
        [InlineData("Shade 1 With Pop, Area Half Pie Fixed", "shp_Class")]
        [InlineData("Shade 1 With Type Values \"A\" Brush (2,255,0), \"B\" Brush (2,65280,0)", "shv_Class")]
        [InlineData("Shade 1 With Pop Graduated 0.0:0 900000:24 Symbol (35,16711680,24) Vary Size By \"SQRT\"", "shs_Class")]
        public void Shade_WholeStatementWithItsKind(string text, string kind)
        {
            // The leading "Dim x" line yields no match, so Single finds the shade statement and
            // Match_Value must cover all of it.
            var shd = (WorParser.Shade_Class)new WorParser("Dim x\r\n" + text + "\r\n").Matches.Single();
            Assert.Equal(text, shd.Match_Value);
            Assert.Contains(kind, shd.Matches.Select(m => m.ClassName));
        }

        [Fact]
        public void Select_WhereWithATwoWordOperator_KeepsTheIntoClause()
        {
            const string text = "Select * from Regions where obj Contains Part Cities.obj into Sel noselect";
            // The two-word operator "Contains Part" must not end the where clause before "into".
            var sel = (WorParser.Select_Class)new WorParser(text).Matches.Single();
            Assert.Equal(text, sel.Match_Value);
            Assert.Equal(1, sel.sel_into.Count);
        }

        [Fact]
        public void AddMap_LayersGroupAndPlace()
        {
            const string text = "Add Map Window 5 Auto Layer Cities, GroupLayer (\"G\", Regions) Position 2 DestGroupLayer 1";
            var am = (WorParser.AddMap_Class)new WorParser(text).Matches.Single();
            Assert.Equal(new[] { "am_window_Class", "am_auto_Class", "am_layers_Class", "am_group_Class", "am_pos_Class", "am_destgroup_Class" },
                am.Matches.Select(m => m.ClassName));
            Assert.Equal("Cities", am.am_layers[0].map_name[0].Match_Value);
            // The group clause's position is measured in the whole input text.
            Assert.Equal(text.IndexOf("GroupLayer"), am.am_group[0].Match_Pos);
            Assert.Equal("2", am.am_pos[0].numi[0].Match_Value);
        }

        [Fact]
        public void LabelOverride_DuplicatesThenMax()
        {
            const string text = "Set Map Layer 1 Label Override Add \"O\" Using Layer 1 All Duplicates On Max 10 LabelAlpha 100 AutoPosition On";
            var lbl = ((WorParser.SetMap_Class)new WorParser(text).Matches.Single()).layr[0].lbl[0];
            // Only sub-matches with the lbl_ prefix are compared, and Duplicates must come before
            // Max, in text order.
            Assert.Equal(new[] { "lbl_ov_using_Class", "lbl_duplicates_Class", "lbl_max_Class", "lbl_labelAlpha_Class", "lbl_autoPosition_Class" },
                lbl.lbl_ov[0].Matches.Where(m => m.ClassName.StartsWith("lbl_")).Select(m => m.ClassName));
        }
    }
}
