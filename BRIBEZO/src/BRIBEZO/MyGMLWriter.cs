/*
 * Turns an NTS geometry into a GML fragment and returns it as an XmlReader over in-memory text.
 * The public Write collects output in a StringBuilder through an XmlWriter with no XML
 * declaration. The private Write then picks an element by geometry type and calls itself for each
 * member of a collection. Polygons go through WriteRing, and every coordinate list goes through
 * WriteCoords, which applies the axis swap fixed at construction.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using NetTopologySuite.Geometries;

namespace BRIBEZO
{
    /// <summary>
    /// Пишет геометрию NTS в GML: версии 2 (gml:coordinates, outerBoundaryIs/innerBoundaryIs,
    /// MultiLineString/MultiPolygon) или 3 (gml:pos/gml:posList, exterior/interior,
    /// MultiCurve/MultiSurface); invertAxis меняет местами X и Y в каждой координате.
    /// </summary>
    internal class MyGMLWriter
    {
        /// <summary>
        /// Namespace URI paired with the "gml" prefix on every element written.
        /// </summary>
        const string gml = "http://www.opengis.net/gml";
        /// <summary>
        /// Invariant culture keeps a point as the decimal separator whatever the system locale, and
        /// the "R" format writes doubles so they read back to the same value.
        /// </summary>
        static readonly CultureInfo cul = CultureInfo.InvariantCulture;
        readonly bool invertAxis;

        public MyGMLWriter(bool invertAxis)
        {
            this.invertAxis = invertAxis;
        }

        public XmlReader Write(Geometry geom, bool v3)
        {
            StringBuilder sb = new StringBuilder();
            // Disposing the writer at the end of the using block flushes pending end tags into sb;
            // only after that is the text complete enough to be read back.
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                Write(geom, v3, w);
            }
            return XmlReader.Create(new StringReader(sb.ToString()));
        }

        void Write(Geometry geom, bool v3, XmlWriter w)
        {
            // Point, LineString and Polygon are tested before GeometryCollection, because NTS
            // multi-geometries derive from GeometryCollection and need the names chosen further
            // down. An NTS LinearRing derives from LineString, so on its own it is written as
            // gml:LineString.
            if (geom is Point p)
            {
                w.WriteStartElement("gml", "Point", gml);
                // list is false for a single point, so version 3 writes gml:pos rather than
                // gml:posList.
                WriteCoords(new[] { p.Coordinate }, v3, false, w);
                w.WriteEndElement();
            }
            else if (geom is LineString l)
            {
                w.WriteStartElement("gml", "LineString", gml);
                WriteCoords(l.Coordinates, v3, true, w);
                w.WriteEndElement();
            }
            else if (geom is Polygon pg)
            {
                w.WriteStartElement("gml", "Polygon", gml);
                WriteRing(pg.ExteriorRing, v3 ? "exterior" : "outerBoundaryIs", v3, w);
                // Each hole gets its own boundary element after the exterior; a polygon with no
                // holes writes only the exterior.
                foreach (var r in pg.InteriorRings)
                    WriteRing(r, v3 ? "interior" : "innerBoundaryIs", v3, w);
                w.WriteEndElement();
            }
            else if (geom is GeometryCollection gc)
            {
                // Example: a MultiPolygon with v3 gives gml:MultiSurface with one
                // gml:surfaceMember per polygon, and with version 2 gives gml:MultiPolygon with
                // gml:polygonMember. Any other collection, nested ones included, becomes
                // MultiGeometry/geometryMember in both versions.
                string name, member;
                if (geom is MultiPoint) { name = "MultiPoint"; member = "pointMember"; }
                else if (geom is MultiLineString) { name = v3 ? "MultiCurve" : "MultiLineString"; member = v3 ? "curveMember" : "lineStringMember"; }
                else if (geom is MultiPolygon) { name = v3 ? "MultiSurface" : "MultiPolygon"; member = v3 ? "surfaceMember" : "polygonMember"; }
                else { name = "MultiGeometry"; member = "geometryMember"; }
                w.WriteStartElement("gml", name, gml);
                foreach (var g in gc.Geometries)
                {
                    w.WriteStartElement("gml", member, gml);
                    // The recursion nests a member collection's elements inside its member
                    // element.
                    Write(g, v3, w);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            else
                throw new ArgumentException("Неподдерживаемый тип геометрии: " + geom.GeometryType);
        }

        void WriteRing(LineString ring, string boundary, bool v3, XmlWriter w)
        {
            w.WriteStartElement("gml", boundary, gml);
            w.WriteStartElement("gml", "LinearRing", gml);
            WriteCoords(ring.Coordinates, v3, true, w);
            w.WriteEndElement();
            w.WriteEndElement();
        }

        void WriteCoords(Coordinate[] coords, bool v3, bool list, XmlWriter w)
        {
            // Only X and Y are written; Z and M are dropped. Example: with invertAxis, coordinate
            // (55.7, 37.6) is written as "37.6 55.7" in version 3 and "37.6,55.7" in version 2.
            // Tuples in the list are separated by spaces.
            var xy = coords.Select(c => invertAxis ? Tuple.Create(c.Y, c.X) : Tuple.Create(c.X, c.Y));
            if (v3)
                w.WriteElementString("gml", list ? "posList" : "pos", gml,
                    string.Join(" ", xy.Select(c => string.Format(cul, "{0:R} {1:R}", c.Item1, c.Item2))));
            else
                w.WriteElementString("gml", "coordinates", gml,
                    string.Join(" ", xy.Select(c => string.Format(cul, "{0:R},{1:R}", c.Item1, c.Item2))));
        }
    }
}
