/*
 * Builds the style text used in MB output by visiting an object style. GetMbString makes a fresh
 * visitor and lets the style dispatch to its Visit overload. It then returns whatever that
 * overload stored in MbString. Line, polyline, point and text styles reuse their MIF style text
 * unchanged. Polygon and region styles prefix the pen text with "Border" and join it with the
 * brush text, and region also appends its center. A collection joins the MB strings of its region,
 * polyline and point parts.
 */
using DaldaTix.MifGeo;
using DaldaTix.Data;
using DaldaTix.Mif;

namespace DaldaTix.MB
{
    internal class MiStyleMbStringCreator : MifStyle.IMiObjStyleVisitor
    {
        static string GetMifString(MifStyle.MiStyleBase stl) { return MiStyleMifStringCreator.GetMifString(stl); }
        static string GetMifString(MifStyle.MiObjStyleBase stl) { return MiStyleMifStringCreator.GetMifString(stl); }
        public static string GetMbString(MifStyle.MiObjStyleBase stl)
        {
            var a = new MiStyleMbStringCreator();
            stl.Accept(a);
            return a.MbString;
        }

        public string MbString { get; private set; }

        public void Visit(MifStyle.MiObjStyleLine stl)
        {
            MbString = GetMifString(stl);
        }

        public void Visit(MifStyle.MiObjStylePline stl)
        {
            MbString = GetMifString(stl);
        }

        public void Visit(MifStyle.MiObjStylePoint stl)
        {
            MbString = GetMifString(stl);
        }

        public void Visit(MifStyle.MiObjStylePolygon stl)
        {
            // Parts that are absent are passed as null, so only the pen and brush that are present
            // contribute to the joined text.
            MbString = Utils.Join(" ",
                   stl.StylePen != null ? "Border" + GetMifString(stl.StylePen) : null,
                   stl.StyleBrush != null ? GetMifString(stl.StyleBrush) : null);
        }

        public void Visit(MifStyle.MiObjStyleRegion stl)
        {
            // The center coordinates are formatted with Utils.EnFormatInfo, so the number text
            // does not depend on the current thread culture.
            MbString = Utils.Join(" ",
                    stl.StylePen != null ? "Border" + GetMifString(stl.StylePen) : null,
                    stl.StyleBrush != null ? GetMifString(stl.StyleBrush) : null,
                    stl.Center != null ? string.Format(Utils.EnFormatInfo, "Center {0} {1}", stl.Center.Value.X, stl.Center.Value.Y) : null);
        }

        public void Visit(MifStyle.MiObjStyleText stl)
        {
            MbString = GetMifString(stl);
        }

        public void Visit(MifStyle.MiObjStyleCollection stl)
        {
            // Each part goes back through GetMbString with its own visitor, so the region part
            // also gets its Border prefix and center.
            MbString = Utils.Join(" ",
                stl.StyleRegion != null ? GetMbString(stl.StyleRegion) : null,
                stl.StylePline != null ? GetMbString(stl.StylePline) : null,
                stl.StylePoint != null ? GetMbString(stl.StylePoint) : null);
        }
    }
}
