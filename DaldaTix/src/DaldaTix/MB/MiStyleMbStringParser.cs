/*
 * Parses MB style strings back into object styles, mostly by passing them to the MIF style parser.
 * Polygon and region styles are read as a whole style collection and rebuilt from that
 * collection's region pen, brush and, for region, center. The StyleTypes overload picks the typed
 * TryParse from the requested type and turns any exception into a false result. Parse and
 * ParseDbString throw FormatException wherever the matching TryParse reports false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DaldaTix.MifGeo;
using DaldaTix.MifStyle;
using DaldaTix.Mif;
using DaldaTix.Data;
using DaldaTix.MiDataTypes;
using DaldaTix.MB;
using DaldaTix.MifEditors;

namespace DaldaTix.MB
{
    internal static class MiStyleMbStringParser
    {
        public static bool TryParse(string str, out MiObjStyleLine st) { return MiStyleMifStringParser.TryParse(str, out st); }
        public static bool TryParse(string str, out MiObjStylePline st) { return MiStyleMifStringParser.TryParse(str, out st); }
        public static bool TryParse(string str, out MiObjStylePoint st) { return MiStyleMifStringParser.TryParse(str, out st); }
        /// <summary>
        /// The text is parsed as a collection and only its region part is kept. If the collection
        /// has no region part, reading StylePen throws here instead of returning false. Only the
        /// StyleTypes overload turns that into false.
        /// </summary>
        public static bool TryParse(string str, out MiObjStylePolygon st)
        {
            MiObjStyleCollection stCol;
            if (MiStyleMifStringParser.TryParse(str, out stCol))
            {
                st = new MiObjStylePolygon(stCol.StyleRegion.StylePen, stCol.StyleRegion.StyleBrush);
                return true;
            }
            st = null;
            return false;
        }
        /// <summary>
        /// Follows the same route as the polygon overload and additionally copies the region's
        /// center from the parsed collection.
        /// </summary>
        public static bool TryParse(string str, out MiObjStyleRegion st)
        {
            MiObjStyleCollection stCol;
            if (MiStyleMifStringParser.TryParse(str, out stCol))
            {
                st = new MiObjStyleRegion(stCol.StyleRegion.StylePen, stCol.StyleRegion.StyleBrush, stCol.StyleRegion.Center);
                return true;
            }
            st = null;
            return false;
        }
        public static bool TryParse(string str, out MiObjStyleText st) { return MiStyleMifStringParser.TryParse(str, out st); }
        public static bool TryParse(string str, out MiObjStyleCollection st) { return MiStyleMifStringParser.TryParse(str, out st); }

        /// <summary>
        /// An enum value not matched by the switch falls through, just as a failed parse does. Both
        /// reach the shared tail, which sets objstyle to null and returns false.
        /// </summary>
        public static bool TryParse(MiObjStyleBase.StyleTypes styletype, string str, out MiObjStyleBase objstyle)
        {
            // The catch takes every exception from the typed parsers, so malformed text of any
            // kind yields false rather than propagating.
            try
            {
                MiObjStyleCollection collectionstyle;
                MiObjStyleText textstyle;
                MiObjStyleRegion regionstyle;
                MiObjStylePolygon polygonstyle;
                MiObjStylePoint pointstyle;
                MiObjStylePline plinestyle;
                MiObjStyleLine linestyle;
                switch (styletype)
                {
                    case MiObjStyleBase.StyleTypes.Line:
                        if (TryParse(str, out linestyle))
                        {
                            objstyle = linestyle;
                            return true;
                        }
                        break;
                    case MiObjStyleBase.StyleTypes.Pline:
                        if (TryParse(str, out plinestyle))
                        {
                            objstyle = plinestyle;
                            return true;
                        }
                        break;
                    case MiObjStyleBase.StyleTypes.Polygon:
                        if (TryParse(str, out polygonstyle))
                        {
                            objstyle = polygonstyle;
                            return true;
                        }
                        break;
                    case MiObjStyleBase.StyleTypes.Region:
                        if (TryParse(str, out regionstyle))
                        {
                            objstyle = regionstyle;
                            return true;
                        }
                        break;
                    case MiObjStyleBase.StyleTypes.Point:
                        if (TryParse(str, out pointstyle))
                        {
                            objstyle = pointstyle;
                            return true;
                        }
                        break;
                    case MiObjStyleBase.StyleTypes.Text:
                        if (TryParse(str, out textstyle))
                        {
                            objstyle = textstyle;
                            return true;
                        }
                        break;
                    case MiObjStyleBase.StyleTypes.Collection:
                        if (TryParse(str, out collectionstyle))
                        {
                            objstyle = collectionstyle;
                            return true;
                        }
                        break;
                }
            }
            catch
            {
            }
            objstyle = null;
            return false;
        }

        /// <summary>
        /// Any text rejected by TryParse becomes a FormatException with the same message. Callers
        /// therefore cannot tell a wrong style type from malformed text.
        /// </summary>
        public static MiObjStyleBase Parse(MiObjStyleBase.StyleTypes styletype, string str)
        {
            MiObjStyleBase st;
            if (!TryParse(styletype, str, out st))
                throw new FormatException("Incorrect Style string");
            return st;
        }

        /// <summary>
        /// A null result from ParseDbString and an exception from it both map to false, with
        /// objstyle set to null.
        /// </summary>
        public static bool TryParseDbString(string str, out MiObjStyleCollection objstyle)
        {
            try
            {
                objstyle = MiStyleMifStringParser.ParseDbString(str);
                if (objstyle != null)
                    return true;
            }
            catch { }
            objstyle = null;
            return false;
        }

        /// <summary>
        /// This is the throwing counterpart of TryParseDbString and has the same acceptance rules.
        /// </summary>
        public static MiObjStyleCollection ParseDbString(string str)
        {
            MiObjStyleCollection objstyle;
            if (!TryParseDbString(str, out objstyle))
                throw new FormatException("Incorrect Style string");
            return objstyle;
        }
    }
}
