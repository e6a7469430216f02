using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// A helper class for writing points to a binary writer.
    /// </summary>
    internal class KPointWriter : IKPointVisitor
    {
        /// <summary>
        /// Each visited ordinate is written in visit order: X, Y, then Z, then M when the point
        /// type has them.
        /// </summary>
        BinaryWriter wrt;
        private KPointWriter() { }
        public KPointWriter(BinaryWriter wrt)
        {
            this.wrt = wrt;
        }

        #region IKPointVisitor Members

        public void Visit(KPointXY pt)
        {
            wrt.Write(pt.X);
            wrt.Write(pt.Y);
        }

        public void Visit(KPointH pt)
        {
            wrt.Write(pt.X);
            wrt.Write(pt.Y);
            // The 3D point type writes three values and the measured type also writes three, so a
            // reader must know the point type to tell Z from M.
            wrt.Write(pt.Z);
        }

        public void Visit(KPointM pt)
        {
            wrt.Write(pt.X);
            wrt.Write(pt.Y);
            wrt.Write(pt.M);
        }

        public void Visit(KPointHM pt)
        {
            wrt.Write(pt.X);
            wrt.Write(pt.Y);
            wrt.Write(pt.Z);
            wrt.Write(pt.M);
        }

        #endregion
    }


    /// <summary>
    /// A visitor for creating WKT string from a GT_Geometry.
    /// </summary>
    /// <remarks>Invariant culture is enforced and a locale-independant decimal seperator. Be aware that WKT is not 
    /// lossless you will only be able to describe OGC conformant geometries, always having 2, 3, or 4 ordinates
    /// with no concrete data or metadata, with this class or the <see cref="WKTParser"/> class.
    /// See also <seealso cref="GT_WKTReader"/> and <seealso cref="GT_WKTWriter"/>.
    /// </remarks>
    public class WKTCreator : IGT_Visitor
    {
        /// <summary>
        /// Applied to every ordinate, so a custom formatter decides the decimal separator and
        /// precision of the whole output.
        /// </summary>
        private Func<double, string> _formatter;

        /// <summary>
        /// A helper method to create a WKT for a geometry.
        /// </summary>
        /// <param name="geom">An instance of GT_Geometry.</param>
        /// <returns>A cromulent WKT.</returns>
        /// <remarks>The double formatter defaults to using the invariant culture and a decimal seperator.
        /// Be aware that WKT is not lossless you will only be able to describe OGC conformant geometries,
        /// always having 2, 3, or 4 ordinates with no concrete data or metadata, with this class or the <see cref="WKTParser"/> class.
        /// </remarks>
        static public string GetWkt(GT_Geometry geom)
        {
            return (GetWkt(geom, null));
        }

        /// <summary>
        /// A helper method to create a WKT for a geometry and double formatter.
        /// </summary>
        /// <param name="geom">An instance of GT_Geometry.</param>
        /// <param name="double_formatter">An implementation of a Func(double, string) to use when formatting doubles.</param>
        /// <returns>A cromulent WKT.</returns>
        /// <remarks>Be aware that WKT is not lossless you will only be able to describe OGC conformant geometries,
        /// always having 2, 3, or 4 ordinates with no concrete data or metadata, with this class or the <see cref="WKTParser"/> class.
        /// </remarks>
        static public string GetWkt(GT_Geometry geom, Func<double, string> double_formatter)
        {
            WKTCreator creator = new WKTCreator(double_formatter);
            // The geometry calls back into the Visit overload for its most derived type, and that
            // overload sets WktString.
            geom.Accept(creator);
            return (creator.WktString);
        }

        /// <summary>
        /// The WKT for this WKTCreator instance.
        /// </summary>
        public string WktString { get; private set; }

        /// <summary>
        /// Initialise a new Creator using the invariant culture and a decimal seperator.
        /// </summary>
        public WKTCreator() : this(null) { }

        /// <summary>
        /// Initialise a new Creator using the specified formatter function.
        /// </summary>
        /// <param name="double_formatter">An implementaion wrapping a ToString() method which takes sired form of the double to string, converting it to a string.</param>
        public WKTCreator(Func<double, string> double_formatter)
        {
            // With no formatter given, output falls back to the fixed en-style number format so
            // the decimal separator does not follow the current culture.
            if (double_formatter == null)
                _formatter = GetDoubleString; 
            else
                _formatter = double_formatter;
        }

        /// <summary>
        /// The default method to convert a double into a string representation.
        /// </summary>
        /// <param name="val">The double to convert</param>
        /// <returns>The double as a string.</returns>
        private static string GetDoubleString(double val)
        {
            // The format provider is fixed, so the same number always prints the same way, for
            // example 1.5 as "1.5" and never "1,5".
            return (val.ToString(Utils.EnFormatInfo));
        }

        private StringBuilder GetPoint(IKPoint pt, bool is3D, bool isMeasured)
        {
           StringBuilder builder = new StringBuilder();
            builder.Append(_formatter(pt.X));
            builder.Append(" ");
            builder.Append(_formatter(pt.Y));
            if(is3D)
            {
                builder.Append(" ");
                // The cast throws when Z is null, so is3D must only be true for point types that
                // carry a z-ordinate.
                builder.Append(_formatter((double)pt.Z));
            }
            if (isMeasured)
            {
                builder.Append(" ");
                builder.Append(_formatter((double)pt.M));
            }
            return (builder);
        }

        private StringBuilder GetPointList<T>(KPointList<T> points, bool is3D, bool isMeasured) where T : struct, IKPoint
        {
            StringBuilder builder = new StringBuilder();
            foreach (T pt in points)
            {
                builder.Append(GetPoint(pt, is3D, isMeasured));
                builder.Append(", ");
            }
            // With no points the builder is empty and the trim is skipped, giving "()"; otherwise
            // the trailing ", " is cut, for example "1 2, 3 4".
            if (builder.Length > 1)
            {
                builder.Remove(builder.Length - 2, 2); //remove the last 2 chars which will always be a , followed by a space -- ie ", " -- its much easier to
                //just remove it than try to guess if its the last one at the time of construction with an if statement
            }
            builder.Insert(0, "(");
            builder.Append(")");
            return (builder);
        }

        /// <summary>
        /// The internal private method used repeatedly by each of the Visit methods.
        /// </summary>
        /// <param name="pgn">An instance of a Polygon of any supported point type.</param>
        /// <param name="is3D">Checks if this geometry is 3D (has a z-ordinate).</param>
        /// <param name="isMeasured">Checks if this geometry has a measure value (m-ordinate).</param>
        /// <returns>0 or more characters describing the Polygon geometry in well-known-format.</returns>
        private StringBuilder GetPolygon<T>(GT_Polygon<T> pgn, bool is3D, bool isMeasured) where T : struct, IKPoint
        {
            // The outer parentheses wrap the ring lists, for example ((0 0, 1 0, 1 1, 0 0),
            // (hole...)).
            StringBuilder builder = new StringBuilder("(");
            builder.Append(GetPointList(pgn.ExterorRing.Points, is3D, isMeasured));
            foreach (GT_LinearRing<T> ring in pgn.InteriorRings)
            {
                // Empty holes are dropped rather than written as "()".
                if (!ring.IsEmpty)
                {
                    builder.Append(", ");
                    builder.Append(GetPointList(ring.Points, is3D, isMeasured));
                }
            }

            builder.Append(")");
            return (builder);
        }

        #region IGT_Visitor Members

        public void Visit<T>(GT_Point<T> obj) where T : struct, IKPoint
        {
            // Writes, for example, "Point EMPTY" using the same dimension suffix as a non-empty
            // point.
            if(obj.IsEmpty){WktString = obj.GeometryType + " EMPTY"; return;}
            StringBuilder sb = new StringBuilder(obj.GeometryType + " (");
            sb.Append(GetPoint(obj.Point, obj.Is3D, obj.IsMeasured));
            sb.Append(")");
            WktString = sb.ToString();
        }

        public void Visit<T>(GT_LineString<T> obj) where T : struct, IKPoint
        {
            if (obj.IsEmpty) { WktString = obj.GeometryType + " EMPTY"; return; }
            StringBuilder sb = new StringBuilder(obj.GeometryType + " ");
            sb.Append(GetPointList(obj.Points, obj.Is3D, obj.IsMeasured));
            WktString = sb.ToString();
        }

        public void Visit<T>(GT_Line<T> obj) where T : struct, IKPoint
        {
            // Written as a line string, so the type name comes from GeometryType on the object.
            Visit((GT_LineString<T>)obj); //we cannot wrte a Line we can really only create a Linestring
        }

        public void Visit<T>(GT_LinearRing<T> obj) where T : struct, IKPoint
        {
            Visit((GT_LineString<T>)obj); //we cannot wrte a LinearRing we can really only create a Linestring
        }

        /// <summary>
        /// Visitor accept method implementation for implementing the visitor pattern.
        /// </summary>
        /// <param name="obj">An instance of GT_Polygon.</param>
        /// <remarks>Polygon is final, if you need a Triangle use one.
        /// </remarks>
        public void Visit<T>(GT_Polygon<T> obj) where T : struct, IKPoint
        {
            if (obj.IsEmpty) { WktString = obj.GeometryType + " EMPTY"; return; }
            //remember to call a private method that doesnt call back to the visitor anymore! use this functionality as before
            StringBuilder sb = new StringBuilder(obj.GeometryType + " ");
            sb.Append(GetPolygon(obj, obj.Is3D, obj.IsMeasured));

            WktString = sb.ToString();
        }
        /// <summary>
        /// Visitor accept method implementation for implementing the visitor pattern.
        /// </summary>
        /// <param name="obj">An instance of GT_Triangle.</param>
        /// <remarks>Triangle is final. Only the exterior ring of a Triangle is written.
        /// </remarks>
        public void Visit<T>(GT_Triangle<T> obj) where T : struct, IKPoint
        {
            if (obj.IsEmpty) { WktString = obj.GeometryType + " EMPTY"; return; }
            StringBuilder sb = new StringBuilder(obj.GeometryType + " ");
            // Only the exterior ring is written, nested in parentheses like a polygon's rings.
            sb.Append("(").Append(GetPointList(obj.ExterorRing.Points, obj.Is3D, obj.IsMeasured)).Append(")");
            WktString = sb.ToString();
        }

        public void Visit<T>(GT_PolyhedralSurface<T> obj) where T : struct, IKPoint
        {
            if (!obj.IsEmpty)
            {
                StringBuilder sb = new StringBuilder();
                foreach (GT_Polygon<T> poly in obj.Patches)
                {
                    // Each patch is written with the surface's own Is3D and IsMeasured flags, so
                    // all patches share one ordinate layout.
                    if (!poly.IsEmpty)
                    {
                        sb.Append(GetPolygon(poly, obj.Is3D, obj.IsMeasured));
                        sb.Append(", ");
                    }
                }
                // This is reached only when at least one patch was non-empty; if every patch was
                // empty, the whole surface is written as EMPTY.
                if (sb.Length > 1)
                {
                    sb.Remove(sb.Length - 2, 2); //remove the last 2 chars which will always be a , followed by a space -- ie ", " -- its much easier to
                    //just remove it than try to guess if its the last one at the time of construction with an if statement
                    sb.Insert(0, obj.GeometryType + " (");
                    sb.Append(")");
                    WktString = sb.ToString();
                    return;
                }
            }
            WktString = obj.GeometryType + " EMPTY";
        }

        public void Visit<T>(GT_Tin<T> obj) where T : struct, IKPoint
        {
            Visit((GT_PolyhedralSurface<T>)obj); //a Tin is a PolyhedralSurface
        }


        public void Visit<T>(GT_MultiPoint<T> obj) where T : struct, IKPoint
        {
            if (!obj.IsEmpty)
            {
                StringBuilder sb = new StringBuilder();
                foreach (GT_Point<T> pt in obj.Geometries)
                {
                    if (!pt.IsEmpty)
                    {
                        sb.Append("(");
                        // Each point gets its own parentheses, for example "MultiPoint ((1 2), (3
                        // 4))".
                        sb.Append(GetPoint(pt.Point, obj.Is3D, obj.IsMeasured));
                        sb.Append("), ");
                    }
                }
                if (sb.Length > 1)
                {
                    sb.Remove(sb.Length - 2, 2); //remove the last 2 chars which will always be a , followed by a space -- ie ", " -- its much easier to
                    //just remove it than try to guess if its the last one at the time of construction with an if statement
                    sb.Insert(0, obj.GeometryType + " (");
                    sb.Append(")");
                    WktString = sb.ToString();
                    return;
                }
            }
            WktString = obj.GeometryType + " EMPTY";
        }

        public void Visit<T>(GT_MultiLineString<T> obj) where T : struct, IKPoint
        {
            if (!obj.IsEmpty)
            {
                StringBuilder sb = new StringBuilder();
                foreach (GT_LineString<T> ls in obj.Geometries)
                {
                    if (!ls.IsEmpty)
                    {
                        sb.Append(GetPointList(ls.Points, obj.Is3D, obj.IsMeasured));
                        sb.Append(", ");
                    }
                }
                if (sb.Length > 1)
                {
                    sb.Remove(sb.Length - 2, 2); //remove the last 2 chars which will always be a , followed by a space -- ie ", " -- its much easier to
                    //just remove it than try to guess if its the last one at the time of construction with an if statement
                    sb.Insert(0, obj.GeometryType + " (");
                    sb.Append(")");
                    WktString = sb.ToString();
                    return;
                }
            }
            WktString = obj.GeometryType + " EMPTY";
        }

        public void Visit<T>(GT_MultiPolygon<T> obj) where T : struct, IKPoint
        {
            if (!obj.IsEmpty)
            {
                StringBuilder sb = new StringBuilder();
                foreach (GT_Polygon<T> poly in obj.Geometries)
                {
                    if (!poly.IsEmpty)
                    {
                        sb.Append(GetPolygon(poly, obj.Is3D, obj.IsMeasured));
                        sb.Append(", ");
                    }
                }
                if (sb.Length > 1)
                {
                    sb.Remove(sb.Length - 2, 2); //remove the last 2 chars which will always be a , followed by a space -- ie ", " -- its much easier to
                    //just remove it than try to guess if its the last one at the time of construction with an if statement
                    sb.Insert(0, obj.GeometryType + " (");
                    sb.Append(")");
                    WktString = sb.ToString();
                    return;
                }
            }
            WktString = obj.GeometryType + " EMPTY";
        }

        public void Visit<T>(GT_GeometryCollection<T> obj) where T : struct, IKPoint
        {
            if (!obj.IsEmpty)
            {
                StringBuilder sb = new StringBuilder();
                foreach (GT_Geometry<T> geom in obj.Geometries)
                {
                    if (!geom.IsEmpty)
                    {
                        // Each member gets its own full WKT with its type name, as a collection
                        // requires. A fresh creator with this one's formatter is used because this
                        // instance's WktString holds the result being built.
                        sb.Append(WKTCreator.GetWkt(geom, _formatter)); //we cant just call geom.Accept because we would need a new re-entrant non-static instance (since this method uses a member for its product)
                        sb.Append(", ");
                    }
                }
                if (sb.Length > 1)
                {
                    sb.Remove(sb.Length - 2, 2); //remove the last 2 chars which will always be a , followed by a space -- ie ", " -- its much easier to
                    //just remove it than try to guess if its the last one at the time of construction with an if statement
                    sb.Insert(0, obj.GeometryType + " (");
                    sb.Append(")");
                    WktString = sb.ToString();
                    return;
                }
            }
            WktString = obj.GeometryType + " EMPTY";
        }

        #endregion
    }

    /// <summary>
    /// A helper class to construct geometries from well-known-text.
    /// </summary>
    /// <remarks>Invariant culture is enforced and a locale-independant decimal seperator. Be aware that WKT is not 
    /// lossless you will only be able to describe OGC conformant geometries, always having 2, 3, or 4 ordinates
    /// with no concrete data or metadata, with this class or the <see cref="WKTCreator"/> class.
    /// See also <seealso cref="GT_WKTReader"/> and <seealso cref="GT_WKTWriter"/>..
    /// </remarks>
    internal class WKTParser 
    {
        /// <summary>
        /// Creates a geometry from a well-known-text string.
        /// </summary>
        /// <param name="str">A well known text string.</param>
        /// <returns>An instance of GT_Geometry.</returns>
        static public GT_Geometry Parse(string str)
        {
            using (StringReader reader = new StringReader(str))
            {
                WKTReader.GeomData? dat = null;
                WKTReader r = new WKTReader(reader, true);
                // Any second geometry in the text is rejected, so "POINT (1 2) POINT (3 4)" throws
                // rather than returning either one.
                foreach (WKTReader.GeomData d in r)
                {
                    if (dat == null)
                        dat = d;
                    else
                        throw new System.FormatException("Invalid Format");
                }
                if (dat == null)
                    throw new System.FormatException("Invalid Format");
                // An EMPTY geometry comes back with no instance, so an empty geometry of the named
                // type is built with 2D points.
                return dat.Value.Geometry == null ? WKTReader.CreateEmptyGeometry<KPointXY>(dat.Value.GeomType) : dat.Value.Geometry;
            }
        }

        /// <summary>
        /// Creates a geometry from a string content.
        /// </summary>
        /// <param name="str">A WKT representing the geometry.</param>
        /// <returns>An instance of GT_Geometry.</returns>
        /// <remarks>If the string represents more than 1 geometry or none a FormatException is thrown.</remarks>
        static public GT_Geometry Parse(string str, WKTReader.DimTypes dType)
        {
            using (StringReader reader = new StringReader(str))
            {
                WKTReader.GeomData? dat = null;
                WKTReader r = new WKTReader(reader, true, dType);
                foreach (WKTReader.GeomData d in r)
                {
                    if (dat == null)
                        dat = d;
                    else //dont just assume they want the last entry in the case someone passes multiple geometries like "POINT (1 2) POINT(3 4)"
                        throw new System.FormatException("Invalid Format");
                }
                if (dat == null)
                    throw new System.FormatException("Invalid Format");
                // Unlike the one-argument overload, an EMPTY geometry is returned as null here.
                return dat.Value.Geometry;
            }
        }
    }
}
