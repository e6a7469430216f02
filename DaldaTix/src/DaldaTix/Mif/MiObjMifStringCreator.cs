/*
 * Turns geometry objects and styled objects into text records by double dispatch. A caller uses
 * one of the static GetMifString overloads, which creates a fresh visitor, lets the object call
 * back the matching Visit, and returns the builder that Visit stored in MifString. Geometry visits
 * write a header of object name and values, with any point lists on tab-indented lines below it.
 * Styled-object visits reuse the geometry text and add the style text from
 * MiStyleMifStringCreator. Collections recurse through the static helpers for each part that is
 * present.
 */
using System;
using System.Linq;
using DaldaTix.Data;
using DaldaTix.MifGeo;
using DaldaTix.MifStyle;
using System.Text;

namespace DaldaTix.Mif
{
    internal class MiObjMifStringCreator : IMiGeoVisitor, IMiObjVisitor
    {
        /// <summary>
        /// A new visitor per call keeps nested calls, such as those made for collection parts, from
        /// overwriting the MifString of the visitor that is still building the outer record.
        /// </summary>
        public static StringBuilder GetMifString(MiObjBase obj)
        {
            MiObjMifStringCreator mifStringCreator = new MiObjMifStringCreator();
            obj.Accept(mifStringCreator);
            return mifStringCreator.MifString;
        }

        public static StringBuilder GetMifString(MiGeoBase obj)
        {
            MiObjMifStringCreator mifStringCreator = new MiObjMifStringCreator();
            obj.Accept(mifStringCreator);
            return mifStringCreator.MifString;
        }

        /// <summary>
        /// Holds the result of the last Visit; each Visit replaces it with a new builder rather
        /// than appending, so one visit yields one record.
        /// </summary>
        public StringBuilder MifString { get; private set; }

        public void Visit(MiGeoArc obj)
        {
            // Numbers are formatted with Utils.EnFormatInfo rather than the current culture, so
            // the text does not change with the machine's locale settings.
            StringBuilder mifString = new StringBuilder()
                .AppendFormat(Utils.EnFormatInfo, "{0} {1} {2} {3} {4} {5} {6}",
                    obj.ObjName, obj.X1, obj.Y1, obj.X2, obj.Y2, obj.StartAngle, obj.EndAngle);

            MifString = mifString;
        }

        public void Visit(MiGeoEllipse obj)
        {
            StringBuilder mifString = new StringBuilder()
                .AppendFormat(Utils.EnFormatInfo, "{0} {1} {2} {3} {4}",
                    obj.ObjName, obj.X1, obj.Y1, obj.X2, obj.Y2);

            MifString = mifString;
        }

        public void Visit(MiGeoLine obj)
        {
            StringBuilder mifString = new StringBuilder()
                .AppendFormat(Utils.EnFormatInfo, "{0} {1} {2} {3} {4}",
                    obj.ObjName, obj.X1, obj.Y1, obj.X2, obj.Y2);

            MifString = mifString;
        }

        public void Visit(MiGeoMultipoint obj)
        {
            // The header gives the point count, then each point follows on its own tab-indented
            // line; for example, three points yield four lines in all.
            StringBuilder sb = new StringBuilder()
                .AppendFormat(Utils.EnFormatInfo, "{0} {1}",
                obj.ObjName, obj.Points.Count);

            foreach (KPointXY point in obj.Points)
            {
                sb.AppendLine();
                sb.AppendFormat(Utils.EnFormatInfo, "\t{0} {1}", point.X, point.Y);
            }

            MifString = sb;
        }

        public void Visit(MiGeoPline obj)
        {
            StringBuilder mifString = new StringBuilder()
                .Append(obj.ObjName);
            
            // The MULTIPLE keyword and section count appear only for two or more sections, and a
            // single section writes just the name. Example: sections of 2 and 3 points give the
            // name with "MULTIPLE 2", then "\t2" and two point lines, then "\t3" and three point
            // lines.
            if (obj.Sections.Count > 1)
                mifString.AppendFormat(Utils.EnFormatInfo, " MULTIPLE {0}", obj.Sections.Count);

            foreach (KPointList<KPointXY> section in obj.Sections)
            {
                mifString.AppendLine();
                mifString.AppendFormat(Utils.EnFormatInfo, "\t{0}", section.Count);
                foreach (KPointXY point in section)
                {
                    mifString.AppendLine();
                    mifString.AppendFormat(Utils.EnFormatInfo, "\t{0} {1}", point.X, point.Y);
                }
            }

            MifString = mifString;
        }

        public void Visit(MiGeoPoint obj)
        {
            StringBuilder mifString = new StringBuilder()
                .AppendFormat(Utils.EnFormatInfo, "{0} {1} {2}",
                    obj.ObjName, obj.X, obj.Y);

            MifString = mifString;
        }

        public void Visit(MiGeoRect obj)
        {
            StringBuilder mifString = new StringBuilder()
                .AppendFormat(Utils.EnFormatInfo, "{0} {1} {2} {3} {4}",
                    obj.ObjName, obj.X1, obj.Y1, obj.X2, obj.Y2);

            MifString = mifString;
        }

        public void Visit(MiGeoRegion obj)
        {
            // Each polygon is written as its own count line followed by its points, so two
            // polygons of 4 and 5 points produce 1 + 5 + 6 = 12 lines.
            StringBuilder mifString = new StringBuilder()
                .AppendFormat("{0} {1}", obj.ObjName, obj.Polygons.Count);

            foreach (KPointList<KPointXY> polygon in obj.Polygons)
            {
                mifString.AppendLine();
                mifString.AppendFormat("\t{0}", polygon.Count);

                foreach (KPointXY point in polygon)
                {
                    mifString.AppendLine();
                    mifString.AppendFormat(Utils.EnFormatInfo, "\t{0} {1}", point.X, point.Y);
                }
            }

            MifString = mifString;
        }

        public void Visit(MiGeoRoundRect obj)
        {
            StringBuilder mifString = new StringBuilder()
                .AppendFormat(Utils.EnFormatInfo, "{0} {1} {2} {3} {4} {5}",
                    obj.ObjName, obj.X1, obj.Y1, obj.X2, obj.Y2, obj.Rounding);

            MifString = mifString;
        }

        public void Visit(MiGeoText obj)
        {
            // Double quotes inside the text are doubled so the quoted string stays delimited; for
            // example, the text a"b is written as "a""b".
            StringBuilder mifString = new StringBuilder()
                .AppendFormat(Utils.EnFormatInfo, "{0} \"{1}\" {2} {3} {4} {5}",
                    obj.ObjName, obj.TextString.Replace("\"", "\"\""), obj.X1, obj.Y1, obj.X2, obj.Y2);

            MifString = mifString;
        }
        
        public void Visit(MiGeoCollection obj)
        {
            // The header count must match the parts written below. With Region and Multipoint set
            // and Pline null it is 2, and the parts follow in the fixed order region, polyline,
            // multipoint.
            int objCount = (obj.Region != null ? 1 : 0)
                + (obj.Pline != null ? 1 : 0)
                + (obj.Multipoint != null ? 1 : 0);

            StringBuilder mifString = new StringBuilder()
                .AppendFormat(Utils.EnFormatInfo, "{0} {1}",
                    obj.ObjName, objCount);
            
            if (obj.Region != null)
            {
                mifString.AppendLine();
                // Each part is rendered by a separate visitor through the static helper and
                // appended after a line break.
                mifString.Append(GetMifString(obj.Region));
            }
            if (obj.Pline != null)
            {
                mifString.AppendLine();
                mifString.Append(GetMifString(obj.Pline));
            }
            if (obj.Multipoint != null)
            {
                mifString.AppendLine();
                mifString.Append(GetMifString(obj.Multipoint));
            }

            MifString = mifString;
        }

        public void Visit(MiObjArc obj)
        {
            // Plain styled objects share CreateObjectMif, which writes the geometry record and
            // then the style.
            MifString = CreateObjectMif(obj);
        }

        public void Visit(MiObjEllipse obj)
        {
            MifString = CreateObjectMif(obj);
        }

        public void Visit(MiObjLine obj)
        {
            MifString = CreateObjectMif(obj);
        }

        public void Visit(MiObjMultipoint obj)
        {
            MifString = CreateObjectMif(obj);
        }

        public void Visit(MiObjPline obj)
        {
            MifString = CreateObjectMif(obj);
        }

        public void Visit(MiObjPoint obj)
        {
            MifString = CreateObjectMif(obj);
        }

        public void Visit(MiObjRect obj)
        {
            MifString = CreateObjectMif(obj);
        }

        public void Visit(MiObjRegion obj)
        {
            MifString = CreateObjectMif(obj);
        }

        public void Visit(MiObjRoundRect obj)
        {
            MifString = CreateObjectMif(obj);
        }

        public void Visit(MiObjText obj)
        {
            MifString = CreateObjectMif(obj);
        }

        public void Visit(MiObjCollection obj)
        {
            // Same layout as the geometry collection, but each present part is wrapped in a styled
            // object with the matching sub-style of obj.Style (region, polyline or point). When
            // obj.Style is null, null is passed as that style instead.
            int objCount = (obj.Geometry.Region != null ? 1 : 0)
                + (obj.Geometry.Pline != null ? 1 : 0)
                + (obj.Geometry.Multipoint != null ? 1 : 0);

            StringBuilder mifString = new StringBuilder()
                .AppendFormat(Utils.EnFormatInfo, "{0} {1}",
                    obj.Geometry.ObjName, objCount);

            if (obj.Geometry.Region != null)
            {
                mifString.AppendLine();
                mifString.Append(GetMifString(new MiObjRegion(obj.Geometry.Region, obj.Style != null ? obj.Style.StyleRegion : null)));
            }
            if (obj.Geometry.Pline != null)
            {
                mifString.AppendLine();
                mifString.Append(GetMifString(new MiObjPline(obj.Geometry.Pline, obj.Style != null ? obj.Style.StylePline : null)));
            }
            if (obj.Geometry.Multipoint != null)
            {
                mifString.AppendLine();
                mifString.Append(GetMifString(new MiObjMultipoint(obj.Geometry.Multipoint, obj.Style != null ? obj.Style.StylePoint : null)));
            }

            MifString = mifString;
        }

        private StringBuilder CreateObjectMif(MiObjBase obj)
        {
            // GetMifString returns a fresh builder from a separate visitor, so appending the style
            // to it does not affect any other record.
            StringBuilder mifString = GetMifString(obj.Geometry);

            // Without a style only the geometry text is returned; otherwise the style text follows
            // after a line break and a tab.
            if (obj.Style != null)
            {
                mifString.AppendLine();
                mifString.Append('\t');
                mifString.Append(
                    MiStyleMifStringCreator.GetMifString(obj.Style)
                    );
            }

            return mifString;
        }
    }
}
