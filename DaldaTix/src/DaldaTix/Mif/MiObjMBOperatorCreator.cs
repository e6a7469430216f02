/*
 * Builds the text of a Create statement for one geometry object by visiting it. Each Visit
 * overload writes the object's name to ObjName, and its coordinates, counts and optional style
 * clause to Params. The static entry points then prepend "Create", the name and an optional "into
 * variable" or "into window" target. Every call uses a fresh visitor, so no state is shared
 * between calls. Collections recurse through GetOperator, which builds each part without the
 * Create keyword and splices it into the parent's Params.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DaldaTix.Data;

namespace DaldaTix.Mif
{
    using MifGeo = DaldaTix.MifGeo;
    using Style = DaldaTix.MifStyle;

    internal class MiObjMBOperatorCreator : MifGeo.IMiObjVisitor
    {
        /// <summary>
        /// Accepts a letter or underscore followed by up to 30 letters, digits, underscores or any
        /// of $ % &amp; ! # @, so names are 1 to 31 characters long. IgnoreCase lets upper-case
        /// letters through as well. For example "_tmp1" matches, while "1tmp" and "my var" do not.
        /// </summary>
        private static Regex rx = new Regex(@"^[a-z_][a-z\d_$%&!#@]{0,30}$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// The name is checked before anything is built, so an invalid name throws
        /// ArgumentException and the object is never visited. A null name makes Regex.IsMatch throw
        /// ArgumentNullException instead. The result has the form "Create &lt;name&gt; into
        /// variable v &lt;params&gt;".
        /// </summary>
        public static StringBuilder GetCreateOperator(MifGeo.MiObjBase obj, string var_name)
        {
            if (!TestVariableName(var_name))
                throw new ArgumentException(String.Format("\"{0}\" is not allowed as variable name.", var_name));

            MiObjMBOperatorCreator v = new MiObjMBOperatorCreator();
            obj.Accept(v);

            // Insert changes the visitor's own Params builder in place and returns it, so the
            // caller receives that same builder with the prefix at index 0.
            return v.Params.Insert(0, "Create " + v.ObjName + " into variable " + var_name + " ");
        }

        public static StringBuilder GetCreateOperator(MifGeo.MiObjBase obj, int win_id)
        {
            MiObjMBOperatorCreator v = new MiObjMBOperatorCreator();
            obj.Accept(v);

            // The window id is joined as a plain integer, giving for example "Create <name> into
            // window 3 <params>".
            return v.Params.Insert(0, "Create " + v.ObjName + " into window " + win_id + " ");
        }

        public static StringBuilder GetCreateOperator(MifGeo.MiObjBase obj)
        {
            MiObjMBOperatorCreator v = new MiObjMBOperatorCreator();
            obj.Accept(v);

            return v.Params.Insert(0, "Create " + v.ObjName + " ");
        }

        /// <summary>
        /// Used only for collection parts: the result is "&lt;name&gt; &lt;params&gt;" without
        /// Create, so it can be nested after the collection's name and count.
        /// </summary>
        private static StringBuilder GetOperator(MifGeo.MiObjBase obj)
        {
            MiObjMBOperatorCreator v = new MiObjMBOperatorCreator();
            obj.Accept(v);

            return v.Params.Insert(0, v.ObjName + " ");
        }

        /// <summary>
        /// Both are filled by the Visit overload that Accept calls, and the static methods read
        /// them right after Accept returns.
        /// </summary>
        public string ObjName { get; private set; }
        public StringBuilder Params { get; private set; }

        private static bool TestVariableName(string str)
        {
            return rx.IsMatch(str);
        }

        public void Visit(MifGeo.MiObjArc obj)
        {
            // Arc params are the two corner points followed by the start and end angles. All
            // values are formatted through Utils.EnFormatInfo rather than the current culture. A
            // style, when present, is appended after one space.
            StringBuilder sb = new StringBuilder().AppendFormat(Utils.EnFormatInfo, "({0}, {1}) ({2}, {3}) {4} {5}",
                                    obj.Geometry.X1, obj.Geometry.Y1, obj.Geometry.X2, obj.Geometry.Y2,
                                    obj.Geometry.StartAngle, obj.Geometry.EndAngle);
            if (obj.Style != null)
                sb.Append(" " + MiStyleMBOperatorCreator.GetOperator(obj.Style));

            this.ObjName = obj.ObjName;
            this.Params = sb;
        }

        public void Visit(MifGeo.MiObjEllipse obj)
        {
            StringBuilder sb = new StringBuilder().AppendFormat(Utils.EnFormatInfo, "({0}, {1}) ({2}, {3})",
                                    obj.Geometry.X1, obj.Geometry.Y1, obj.Geometry.X2, obj.Geometry.Y2);
            if (obj.Style != null)
                sb.Append(" " + MiStyleMBOperatorCreator.GetOperator(obj.Style));

            this.ObjName = obj.ObjName;
            this.Params = sb;
        }

        public void Visit(MifGeo.MiObjLine obj)
        {
            StringBuilder sb = new StringBuilder().AppendFormat(Utils.EnFormatInfo, "({0}, {1}) ({2}, {3})",
                                    obj.Geometry.X1, obj.Geometry.Y1, obj.Geometry.X2, obj.Geometry.Y2);
            if (obj.Style != null)
                sb.Append(" " + MiStyleMBOperatorCreator.GetOperator(obj.Style));

            this.ObjName = obj.ObjName;
            this.Params = sb;
        }

        public void Visit(MifGeo.MiObjMultipoint obj)
        {
            StringBuilder sb;

            // Multipoint params start with the point count and then list each point, so two points
            // give "2 (0, 0) (5, 5)".
            sb = new StringBuilder().AppendFormat(Utils.EnFormatInfo, "{0}", obj.Geometry.Points.Count);

            foreach (KPointXY pt in obj.Geometry.Points)
                sb.AppendFormat(Utils.EnFormatInfo, " ({0}, {1})", pt.X, pt.Y);

            if (obj.Style != null)
                sb.Append(" " + MiStyleMBOperatorCreator.GetOperator(obj.Style));

            this.ObjName = obj.ObjName;
            this.Params = sb;
        }

        public void Visit(MifGeo.MiObjPline obj)
        {
            StringBuilder sb = new StringBuilder();

            // The MULTIPLE prefix appears only with two or more sections, and each section then
            // adds its own point count and points. Two sections of 2 and 3 points give "MULTIPLE 2
            // 2 (..) (..) 3 (..) (..) (..)", while a single section of 3 points gives just "3 (..)
            // (..) (..)".
            if (obj.Geometry.Sections.Count > 1)
                sb.AppendFormat(Utils.EnFormatInfo, "MULTIPLE {0}", obj.Geometry.Sections.Count);

            foreach (KPointList<KPointXY> pl in obj.Geometry.Sections)
            {
                // A separator is needed only when something already precedes this section, either
                // the MULTIPLE prefix or an earlier section, so a single-section polyline starts
                // without a leading space.
                if (sb.Length > 0)
                    sb.Append(" ");

                sb.AppendFormat(Utils.EnFormatInfo, "{0}", pl.Count);

                foreach (KPointXY pt in pl)
                    sb.AppendFormat(Utils.EnFormatInfo, " ({0}, {1})", pt.X, pt.Y);
            }

            if (obj.Style != null)
                sb.Append(" " + MiStyleMBOperatorCreator.GetOperator(obj.Style));

            this.ObjName = obj.ObjName;
            this.Params = sb;
        }

        public void Visit(MifGeo.MiObjPoint obj)
        {
            StringBuilder sb = new StringBuilder().AppendFormat(Utils.EnFormatInfo, "({0}, {1})", obj.Geometry.X, obj.Geometry.Y);
            if (obj.Style != null)
                sb.Append(" " + MiStyleMBOperatorCreator.GetOperator(obj.Style));

            this.ObjName = obj.ObjName;
            this.Params = sb;
        }

        public void Visit(MifGeo.MiObjRect obj)
        {
            StringBuilder sb = new StringBuilder().AppendFormat(Utils.EnFormatInfo, "({0}, {1}) ({2}, {3})",
                                    obj.Geometry.X1, obj.Geometry.Y1,
                                    obj.Geometry.X2, obj.Geometry.Y2);
            if (obj.Style != null)
                sb.Append(" " + MiStyleMBOperatorCreator.GetOperator(obj.Style));

            this.ObjName = obj.ObjName;
            this.Params = sb;
        }

        public void Visit(MifGeo.MiObjRegion obj)
        {
            // Region params are the polygon count followed by each polygon's own point count and
            // points, so a single polygon of 4 points gives "1 4 (..) (..) (..) (..)".
            StringBuilder sb = new StringBuilder().Append(obj.Geometry.Polygons.Count);

            foreach (KPointList<KPointXY> pl in obj.Geometry.Polygons)
            {
                sb.AppendFormat(" {0}", pl.Count);

                foreach (KPointXY pt in pl)
                    sb.AppendFormat(Utils.EnFormatInfo, " ({0}, {1})", pt.X, pt.Y);
            }

            if (obj.Style != null)
                sb.Append(" " + MiStyleMBOperatorCreator.GetOperator(obj.Style));

            this.ObjName = obj.ObjName;
            this.Params = sb;
        }

        public void Visit(MifGeo.MiObjRoundRect obj)
        {
            // Rounding is appended as a fifth value after the two corners.
            StringBuilder sb = new StringBuilder().AppendFormat(Utils.EnFormatInfo, "({0}, {1}) ({2}, {3}) {4}",
                                    obj.Geometry.X1, obj.Geometry.Y1,
                                    obj.Geometry.X2, obj.Geometry.Y2,
                                    obj.Geometry.Rounding);
            if (obj.Style != null)
                sb.Append(" " + MiStyleMBOperatorCreator.GetOperator(obj.Style));

            this.ObjName = obj.ObjName;
            this.Params = sb;
        }

        public void Visit(MifGeo.MiObjText obj)
        {
            // Embedded double quotes are doubled so the string stays one quoted literal: the text
            // He said "hi" is written as "He said ""hi""".
            string s = obj.Geometry.TextString.Replace("\"", "\"\"");

            StringBuilder sb = new StringBuilder().AppendFormat(Utils.EnFormatInfo, "\"{0}\" ({1}, {2}) ({3}, {4})",
                                    s,
                                    obj.Geometry.X1, obj.Geometry.Y1,
                                    obj.Geometry.X2, obj.Geometry.Y2);
            if (obj.Style != null)
                sb.Append(" " + MiStyleMBOperatorCreator.GetOperator(obj.Style));

            this.ObjName = obj.ObjName;
            this.Params = sb;
        }

        public void Visit(MifGeo.MiObjCollection obj)
        {
            // The count covers only the parts that are present, from 0 to 3. It goes with the name,
            // before any Into clause ("Create Collection 2 Into Variable v ..."), and the parts
            // follow in this fixed order: region, polyline, multipoint.
            Int32 cnt = ((obj.Geometry.Region != null) ? 1 : 0) +
                        ((obj.Geometry.Pline != null) ? 1 : 0) +
                        ((obj.Geometry.Multipoint != null) ? 1 : 0);

            StringBuilder sb = new StringBuilder();

            // Each part is rebuilt as a standalone object that carries the matching sub-style from
            // the collection style, or no style when the collection has none. It is then turned
            // into a nested "<name> <params>" fragment prefixed by a space.
            if (obj.Geometry.Region != null)
            {
                sb.Append(" ");
                sb.Append(GetOperator(new MifGeo.MiObjRegion(obj.Geometry.Region, (obj.Style != null) ? obj.Style.StyleRegion : null)));
            }

            if (obj.Geometry.Pline != null)
            {
                sb.Append(" ");
                sb.Append(GetOperator(new MifGeo.MiObjPline(obj.Geometry.Pline, (obj.Style != null) ? obj.Style.StylePline : null)));
            }

            if (obj.Geometry.Multipoint != null)
            {
                sb.Append(" ");
                sb.Append(GetOperator(new MifGeo.MiObjMultipoint(obj.Geometry.Multipoint, (obj.Style != null) ? obj.Style.StylePoint : null)));
            }


            this.ObjName = obj.ObjName + " " + cnt;
            // Drops the space in front of the first part. Math.Min keeps Remove in range when no
            // part is present and sb is empty; in that case Params stays empty and ObjName ends in
            // 0.
            this.Params = sb.Remove(0, Math.Min(1, sb.Length));
        }

    }
}
