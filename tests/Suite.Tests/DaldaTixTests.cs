/*
 * Round-trip tests for the DaldaTix readers and writers. MIF object text is parsed into objects
 * and written back, either as MIF or as MapBasic Create statements. Style clauses are parsed and
 * turned into update parameters, scalar values are written as MapBasic literals and parsed back,
 * and WKT geometry is read and rewritten. Most tests compare exact or whitespace-collapsed output
 * strings, so a change in spacing, casing or clause order in a writer shows up here. Bad input is
 * checked two ways: Try methods must return false, and style Parse must throw FormatException.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DaldaTix.MiDataTypes;
using DaldaTix.Mif;
using DaldaTix.MifGeo;
using DaldaTix.MifStyle;
using DaldaTix.OGC;
using Xunit;
using ST = DaldaTix.MifStyle.MiObjStyleBase.StyleTypes;

namespace Suite.Tests
{
    public class DaldaTixTests
    {
        /// <summary>
        /// Collapses each run of whitespace, including the newlines and indentation of multi-line
        /// MIF output, into one space and trims the ends, so expected strings can be written on one
        /// line; e.g. "Pline 2\n0 0\n  1 1" becomes "Pline 2 0 0 1 1".
        /// </summary>
        static string Flat(string s) { return Regex.Replace(s, @"\s+", " ").Trim(); }

        /// <summary>
        /// A minimal MIF header with one Integer column, ending at the Data line and a blank line;
        /// tests append object sections after it so MifReader sees a complete file.
        /// </summary>
        const string Header = "Version 300\nCharset \"WindowsCyrillic\"\nDelimiter \",\"\nColumns 1\n  ID Integer\nData\n\n";

        [Fact]
        public void MifReader_ReadsEveryKind_AndWritesItBack()
        {
            // One object per expected kind, in the order asserted below, with cases the reader
            // must handle: a doubled quote inside the text string, a Rect whose corners are given
            // high before low, a region with two rings and a Center, a multipoint with a bitmap
            // symbol, and a collection holding a region, a pline and a multipoint.
            string mif = Header + @"Point 1 2
    Symbol (35,0,12)
Line 0 0 10 10
    Pen (1,2,0)
Pline Multiple 2
  2
0 0
1 1
  2
5 5
6 6
    Pen (2,2,255) Smooth
Region 2
  4
0 0
0 10
10 10
0 0
  3
1 1
2 2
3 1
    Pen (1,2,0)
    Brush (2,16777215,0)
    Center 5 5
Arc 0 0 10 10 0 90
Text
    ""Hello """"x""""""
    1 1 5 3
    Font (""Arial"",1,0,255)
    Spacing 2.0
    Label Line Arrow 3 4
Rect 10 10 0 0
    Brush (1,0,16777215)
Roundrect 0 0 10 10 2
    Pen (1,2,0)
Ellipse 0 0 4 2
    Pen (1,2,0) Brush (2,255,65280)
Multipoint 2
1 2
3 4
    Symbol (""PIN1-32.BMP"",255,24,0)
Collection 3
Region 1
  3
0 0
1 1
1 0
    Pen (1,2,0)
Pline 2
0 0
1 1
Multipoint 1
5 5
    Symbol (35,0,12,""MapInfo Symbols"",0,0)
";
            // ToList forces the whole stream to be read, so a parse error in any section fails
            // here.
            var objs = new MifReader(new StringReader(mif)).ToList();

            // ObjName is the reader's own name, not the input keyword: the Roundrect keyword gives
            // "RoundRect".
            Assert.Equal(new[] { "Point", "Line", "Pline", "Region", "Arc", "Text", "Rect", "RoundRect", "Ellipse", "Multipoint", "Collection" },
                objs.Select(o => o.ObjName));
            // The MIF text is "Hello ""x""" inside the C# verbatim string; the reader turns each
            // doubled quote into one, giving Hello "x".
            Assert.Equal("Hello \"x\"", ((MiObjText)objs[5]).Geometry.TextString);
            // The Rect was given as 10 10 0 0, and X1 comes back as 0, so the corners are stored
            // ordered low to high.
            Assert.Equal(0, ((MiObjRect)objs[6]).Geometry.X1);
            Assert.Equal(5, ((MiObjRegion)objs[3]).Style.Center.Value.Y);
            // Each object's MIF output must parse back to an equal object, which relies on value
            // equality of the MiObj types, collections and their members included.
            foreach (var o in objs)
                Assert.Equal(o, MiObjBase.ParseMif(o.GetMifString()));
        }

        /// <summary>
        /// Input MIF and its expected output after Flat: style numbers are written with ", "
        /// separators, Smooth comes out lower case, a doubled quote in a font name stays doubled, a
        /// third font field of 0 comes out as 9, and Rect corners are reordered.
        /// </summary>
        [Theory]
        [InlineData("Pline 2 0 0 1 1 Pen (2,2,255) Smooth", "Pline 2 0 0 1 1 Pen (2, 2, 255) smooth")]
        [InlineData("Text \"a\" 0 0 1 1 Font (\"Ar\"\"ial\",1,0,255) Spacing 1.5 Justify Right Angle 12.5 Label Line Simple 3 4",
            "Text \"a\" 0 0 1 1 Font (\"Ar\"\"ial\", 1, 9, 255) Spacing 1.5 Justify Right Angle 12.5 Label Line Simple 3 4")]
        [InlineData("Region 1 3 0 0 1 1 1 0 Brush (2,255) Center 0.5 0.5", "Region 1 3 0 0 1 1 1 0 Brush (2, 255) Center 0.5 0.5")]
        [InlineData("Rect 10 10 0 0", "Rect 0 0 10 10")]
        [InlineData("Collection 2 Region 1 3 0 0 1 1 1 0 Pline 2 0 0 1 1", "Collection 2 Region 1 3 0 0 1 1 1 0 Pline 2 0 0 1 1")]
        public void Mif_StyleClausesAndCorners_WrittenBack(string mif, string expected)
        {
            Assert.Equal(expected, Flat(MiObjBase.ParseMif(mif).GetMifString()));
        }

        /// <summary>
        /// Each input breaks one rule: a style clause given twice, a second geometry after the
        /// first, an unknown object keyword, or a Spacing value of 3 (1.5 and 2 are accepted
        /// elsewhere).
        /// </summary>
        [Theory]
        [InlineData("Line 0 0 1 1 Pen (1,2,0) Pen (1,2,0)")]
        [InlineData("Region 1 3 0 0 1 1 1 0 Center 1 1 Center 2 2")]
        [InlineData("Point 1 2 Point 3 4")]
        [InlineData("Circle 1 2")]
        [InlineData("Text \"a\" 0 0 1 1 Spacing 3")]
        public void ParseMif_RejectsBadInput(string mif)
        {
            MiObjBase obj;
            // TryParseMif must report false for all of these rather than throw.
            Assert.False(MiObjBase.TryParseMif(mif, out obj));
        }

        /// <summary>
        /// Expected MapBasic statements: coordinates become parenthesised pairs, Multiple is
        /// written upper case, a collection's count goes before "into", and Spacing 2 is written as
        /// 2.0.
        /// </summary>
        [Theory]
        [InlineData("Point 1 2 Symbol (35,0,12)", "Create Point into variable v (1, 2) Symbol (35, 0, 12)")]
        [InlineData("Region 1 3 0 0 1 1 1 0 Pen (1,2,0) Center 5 5", "Create Region into variable v 1 3 (0, 0) (1, 1) (1, 0) Pen (1, 2, 0) Center (5, 5)")]
        [InlineData("Pline Multiple 2 2 0 0 1 1 2 5 5 6 6", "Create Pline into variable v MULTIPLE 2 2 (0, 0) (1, 1) 2 (5, 5) (6, 6)")]
        [InlineData("Text \"a\" 0 0 1 1 Font (\"Arial\",0,9,0) Spacing 2 Label Line Simple 3 4",
            "Create Text into variable v \"a\" (0, 0) (1, 1) Font (\"Arial\", 0, 9, 0) Spacing 2.0 Label Line Simple (3, 4)")]
        [InlineData("Collection 2 Region 1 3 0 0 1 1 1 0 Brush (2,255) Multipoint 1 5 5",
            "Create Collection 2 into variable v Region 1 3 (0, 0) (1, 1) (1, 0) Brush (2, 255) Multipoint 1 (5, 5)")]
        public void GetCreateOperator_WritesMapBasicCreate(string mif, string expected)
        {
            var obj = MiObjBase.ParseMif(mif);
            Assert.Equal(expected, obj.GetCreateOperator("v"));
            // The window form of the call differs only in the target clause, with the number
            // written after "into window".
            Assert.Equal(expected.Replace("into variable v", "into window 3"), obj.GetCreateOperator(3));
            // A variable name starting with a digit is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => obj.GetCreateOperator("1v"));
        }

        /// <summary>
        /// Each row gives the style type, input clauses, the normalized text and the update
        /// parameters joined by "|". Clauses are reordered (BorderPen before Brush). A brush with
        /// no background gives -1 in the parameters, and a collection without Smooth reports smooth
        /// 0.
        /// </summary>
        [Theory]
        [InlineData(ST.Region, "BorderPen (1,2,0) Brush (2,255) Center 1.5 2", "BorderPen (1, 2, 0) Brush (2, 255) Center 1.5 2",
            "bpen|1|2|0|brush|2|255|-1|center|1.5|2")]
        [InlineData(ST.Polygon, "Brush(2,255,65280) BorderPen(1,2,0)", "BorderPen (1, 2, 0) Brush (2, 255, 65280)",
            "bpen|1|2|0|brush|2|255|65280")]
        [InlineData(ST.Pline, "Pen (1,2,0) Smooth", "Pen (1, 2, 0) smooth", "pen|1|2|0|smooth|1")]
        [InlineData(ST.Point, "Symbol (35,0,12,\"MapInfo Symbols\",0,0)", "Symbol (35, 0, 12, \"MapInfo Symbols\", 0, 0)",
            "symfont|35|0|12|MapInfo Symbols|0|0")]
        [InlineData(ST.Text, "Font (\"Arial\",1,9,255,16777215) Spacing 1.5 Justify Center Angle 12.5 Label Line Arrow 3 4",
            "Font (\"Arial\", 1, 9, 255, 16777215) Spacing 1.5 Justify Center Angle 12.5 Label Line Arrow 3 4",
            "font|Arial|1|9|255|16777215|spc|1.5|jstf|1|angt|12.5|ll|2|llpt|3|4")]
        [InlineData(ST.Collection, "Brush(51,16711935) Pen(1,2,16711935) BorderPen(1,2,16711935) Symbol (50,16711935,18)",
            "BorderPen (1, 2, 16711935) Brush (51, 16711935) Pen (1, 2, 16711935) Symbol (50, 16711935, 18)",
            "pen|1|2|16711935|smooth|0|bpen|1|2|16711935|brush|51|16711935|-1|sym30|50|16711935|18")]
        public void StyleMbString_ParsedLikeTheMifStringAndUpdateParams(ST type, string str, string mb, string update)
        {
            var style = MiObjStyleBase.Parse(type, str);
            Assert.Equal(type, style.StyleType);
            // The normalized text must parse to an equal style, so Parse accepts both "Brush(" and
            // "Brush (" forms.
            Assert.Equal(style, MiObjStyleBase.Parse(type, mb));
            Assert.Equal(update, string.Join("|", style.GetMBUpdateParams()));
        }

        /// <summary>
        /// A clause the type does not take (a brush on a line, a plain Pen on a polygon) or a
        /// repeated BorderPen must make Parse throw FormatException.
        /// </summary>
        [Theory]
        [InlineData(ST.Line, "Brush (2,255)")]
        [InlineData(ST.Polygon, "Pen (1,2,0)")]
        [InlineData(ST.Collection, "BorderPen (1,2,0) BorderPen (2,2,0)")]
        public void StyleParse_RejectsWrongClauses(ST type, string str)
        {
            Assert.Throws<FormatException>(() => MiObjStyleBase.Parse(type, str));
        }

        [Fact]
        public void TextStyles_DifferingOnlyInFontSize_AreNotEqual()
        {
            // The two fonts differ only in their third field, so style equality must compare it.
            Assert.NotEqual(MiObjStyleBase.Parse(ST.Text, "Font (\"Arial\",0,9,0)"), MiObjStyleBase.Parse(ST.Text, "Font (\"Arial\",0,10,0)"));
        }

        /// <summary>
        /// A stored style string is split into region (pen and brush), pline (pen) and point
        /// (symbol) styles. With two pens, the first goes to the region and the second to the
        /// pline. With one pen, it serves both. Text with no clauses gives three nulls.
        /// </summary>
        [Theory]
        [InlineData("Pen (1,2,0) Brush (2,16777215,0) Pen (2,2,255) Symbol (35,0,12)", "Pen (1, 2, 0) Brush (2, 16777215, 0)", "Pen (2, 2, 255)", "Symbol (35, 0, 12)")]
        [InlineData("Brush (2,255) Pen (3,2,0)", "Pen (3, 2, 0) Brush (2, 255)", "Pen (3, 2, 0)", null)]
        [InlineData("no style", null, null, null)]
        public void ParseDbString_SplitsRegionPlinePoint(string db, string region, string pline, string point)
        {
            var st = MiObjStyleBase.ParseDbString(db);
            Assert.Equal(region, st.StyleRegion == null ? null : st.StyleRegion.GetMifString());
            Assert.Equal(pline, st.StylePline == null ? null : st.StylePline.GetMifString());
            Assert.Equal(point, st.StylePoint == null ? null : st.StylePoint.GetMifString());
        }

        [Fact]
        public void DataTypes_ToMapBasicLiteralAndBack()
        {
            // An object written as a data value gives its Create statement into the named
            // variable.
            Assert.Equal("Create Point into variable o (1, 2)", ((MiDataTypeBase)MiObjBase.ParseMif("Point 1 2")).GetDataMBString("o"));
            // Logical true is written as 1, and a string is quoted with its inner quotes doubled.
            Assert.Equal("1", new MiLogical(true).GetDataMBString(null));
            Assert.Equal("\"He said \"\"hi\"\"\"", new MiString("He said \"hi\"").GetDataMBString(null));
            // Each case is a value, its literal text and the Parse method that must read that text
            // back. A Date drops the time (20200304), DateTime keeps milliseconds as three digits,
            // and MiTime keeps only the time of day, 13:45:01.250 giving 134501250.
            var cases = new Tuple<MiDataTypeBase, string, Func<string, MiDataTypeBase>>[]
            {
                Tuple.Create<MiDataTypeBase, string, Func<string, MiDataTypeBase>>(new MiInteger(-7), "-7", MiInteger.Parse),
                Tuple.Create<MiDataTypeBase, string, Func<string, MiDataTypeBase>>(new MiFloat(1.5), "1.5", MiFloat.Parse),
                Tuple.Create<MiDataTypeBase, string, Func<string, MiDataTypeBase>>(new MiDate(new DateTime(2020, 3, 4, 5, 6, 7)), "20200304", MiDate.Parse),
                Tuple.Create<MiDataTypeBase, string, Func<string, MiDataTypeBase>>(new MiDateTime(new DateTime(2020, 3, 4, 5, 6, 7, 8)), "20200304050607008", MiDateTime.Parse),
                Tuple.Create<MiDataTypeBase, string, Func<string, MiDataTypeBase>>(new MiTime(new DateTime(2020, 3, 4, 13, 45, 1, 250)), "134501250", MiTime.Parse),
            };
            foreach (var c in cases)
            {
                Assert.Equal(c.Item2, c.Item1.GetDataMBString(null));
                // Parsing the literal and writing it again must give the same text.
                Assert.Equal(c.Item2, c.Item3(c.Item2).GetDataMBString(null));
            }
        }

        /// <summary>
        /// Each row gives WKT input, the expected rewritten WKT and the coordinate dimension.
        /// Keywords are matched regardless of case and written in mixed case, and POINTM reads like
        /// POINT M. A LineString of three-number points gains Z, MULTIPOINT members gain
        /// parentheses, and EMPTY geometries keep dimension 2.
        /// </summary>
        [Theory]
        [InlineData("POINT (1 2)", "Point (1 2)", 2)]
        [InlineData("point z (1 2 3)", "Point Z (1 2 3)", 3)]
        [InlineData("POINT M (1 2 4)", "Point M (1 2 4)", 3)]
        [InlineData("POINTM (1 2 4)", "Point M (1 2 4)", 3)]
        [InlineData("POINT ZM (1 2 3 4)", "Point ZM (1 2 3 4)", 4)]
        [InlineData("POINT EMPTY", "Point EMPTY", 2)]
        [InlineData("LINESTRING (1 2)", "LineString (1 2)", 2)]
        [InlineData("LINESTRING (1 2 3, 4 5 6)", "LineString Z (1 2 3, 4 5 6)", 3)]
        [InlineData("POLYGON ((0 0, 1 0, 1 1, 0 0), (0.2 0.2, 0.3 0.2, 0.3 0.3, 0.2 0.2))", "Polygon ((0 0, 1 0, 1 1, 0 0), (0.2 0.2, 0.3 0.2, 0.3 0.3, 0.2 0.2))", 2)]
        [InlineData("MULTIPOINT (1 2, 3 4)", "MultiPoint ((1 2), (3 4))", 2)]
        [InlineData("MULTILINESTRING ((0 0, 1 1), (2 2, 3 3))", "MultiLineString ((0 0, 1 1), (2 2, 3 3))", 2)]
        [InlineData("MULTIPOLYGON EMPTY", "MultiPolygon EMPTY", 2)]
        [InlineData("MULTIPOLYGON (((0 0, 1 0, 1 1, 0 0)), ((5 5, 6 5, 6 6, 5 5)))", "MultiPolygon (((0 0, 1 0, 1 1, 0 0)), ((5 5, 6 5, 6 6, 5 5)))", 2)]
        [InlineData("GEOMETRYCOLLECTION (POINT (1 2), LINESTRING (0 0, 1 1))", "GeometryCollection (Point (1 2), LineString (0 0, 1 1))", 2)]
        [InlineData("GEOMETRYCOLLECTION EMPTY", "GeometryCollection EMPTY", 2)]
        [InlineData("TRIANGLE ((0 0, 1 0, 0 1, 0 0))", "Triangle ((0 0, 1 0, 0 1, 0 0))", 2)]
        [InlineData("TIN (((0 0, 1 0, 0 1, 0 0)))", "Tin (((0 0, 1 0, 0 1, 0 0)))", 2)]
        [InlineData("POLYHEDRALSURFACE Z (((0 0 0, 0 1 0, 1 1 0, 0 0 0)))", "PolyhedralSurface Z (((0 0 0, 0 1 0, 1 1 0, 0 0 0)))", 3)]
        public void Wkt_ReadAndWrittenBack(string wkt, string expected, int coordDim)
        {
            var geom = GT_Geometry.ParseWKT(wkt);
            Assert.Equal(expected, WKTCreator.GetWkt(geom));
            Assert.Equal(coordDim, geom.CoordinateDimension);
            // The topological dimension stays between point and surface for every kind, empty ones
            // included.
            Assert.InRange(geom.Dimension, DaldaTix.Data.GeomDims.Point, DaldaTix.Data.GeomDims.Surface);
            // Reading the output again must give the same text, so the writer's output is stable.
            Assert.Equal(expected, WKTCreator.GetWkt(GT_Geometry.ParseWKT(expected)));
            // the caller's formatter writes every ordinate, a collection's members' too
            Assert.DoesNotMatch(@"\d", WKTCreator.GetWkt(geom, d => "#"));
        }

        /// <summary>
        /// Rejected: two geometries in one string, a Z point with only two numbers, a collection
        /// mixing 2D and 3D members, and an unknown keyword.
        /// </summary>
        [Theory]
        [InlineData("POINT (1 2) POINT (3 4)")]
        [InlineData("POINT Z (1 2)")]
        [InlineData("GEOMETRYCOLLECTION (POINT (1 2), POINT Z (1 2 3))")]
        [InlineData("CIRCLE (1 2)")]
        public void Wkt_RejectsBadInput(string wkt)
        {
            GT_Geometry geom;
            // TryParseWKT must return false, not throw.
            Assert.False(GT_Geometry.TryParseWKT(wkt, out geom));
        }

        [Fact]
        public void OGCReader_ReadsEachGeometryOfAStream()
        {
            // Several geometries in one stream, separated only by spaces, including an EMPTY
            // point.
            var text = "POINT (1 2) LINESTRING (0 0, 1 1, 2 0) POLYGON ((0 0, 4 0, 4 4, 0 0), (1 1, 2 1, 2 2, 1 1)) " +
                       "MULTIPOINT ((1 2), (3 4)) POINT EMPTY GEOMETRYCOLLECTION (POINT (5 6), TRIANGLE ((0 0, 1 0, 0 1, 0 0)))";
            using (var rdr = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(text))))
            {
                var geoms = new OGCReader(rdr, true).ToList();
                // POINT EMPTY gives a null, and the list keeps it in fifth place instead of
                // skipping it.
                Assert.Equal(new[] { "OGCPoint", "OGCLineString", "OGCPolygon", "OGCMultiPoint", null, "OGCGeometryCollection" },
                    geoms.Select(g => g == null ? null : g.GetType().Name));
                // Spot checks: the point's Y, three points in the line string, one interior ring
                // in the polygon and two members in the collection.
                Assert.Equal(2, ((OGCPoint)geoms[0]).Y);
                Assert.Equal(3, ((OGCLineString)geoms[1]).NumPoints());
                Assert.Equal(1, ((OGCPolygon)geoms[2]).NumInteriorRing());
                Assert.Equal(2, ((OGCGeometryCollection)geoms[5]).NumGeometries());
            }
        }
    }
}
