/*
 * Turns style objects into MIF clause text through a visitor. Each static GetMifString call
 * creates a fresh creator and calls Accept on the style, which dispatches to the matching Visit
 * overload. GetMifString then returns the MifString that overload set. Composite object styles
 * (pline, polygon, region, text, collection) build their text by calling GetMifString again on
 * their child styles and joining the parts with spaces, passing null for absent ones. Colors go
 * through Utils.ToRGB. The static SaveLabelLinePen flag is shared by every call and decides
 * whether label lines carry their pen.
 */
using System;
using System.Drawing;

using DaldaTix.MifStyle;


namespace DaldaTix.Mif
{
    internal class MiStyleMifStringCreator : IMiStyleVisitor, IMiObjStyleVisitor
    {
        /// <summary>
        /// Process-wide switch: when true, a Label Line clause appends the pen clause of a non-null
        /// LinePen; when false, the pen is never written.
        /// </summary>
        public static bool SaveLabelLinePen { get; set; }

        /// <summary>Returns a MIF string representing the passed MiStyle.</summary>
        public static string GetMifString(MiStyleBase stl)
        {
            // A new creator per call means nested calls, such as a text style asking for its
            // font's string, cannot overwrite the outer visit's MifString.
            MiStyleMifStringCreator creator = new MiStyleMifStringCreator();
            stl.Accept(creator);
            return creator.MifString;
        }

        /// <summary>Returns a MIF string representing the passed MiObjStyle.</summary>
        public static string GetMifString(MiObjStyleBase stl)
        {
            MiStyleMifStringCreator creator = new MiStyleMifStringCreator();
            stl.Accept(creator);
            return creator.MifString;
        }

        /// <summary>A MIF string representing the passed MiStyle.</summary>
        public string MifString { get; private set; }

        public void Visit(MiStylePen stl)
        {
            MifString = string.Format("Pen ({0}, {1}, {2})", stl.Width, stl.Pattern,Utils.ToRGB(stl.Color));
        }

        public void Visit(MiStyleBrush stl)
        {
            // A transparent background drops the third argument, giving the two-value form "Brush
            // (pattern, fore)" instead of "Brush (pattern, fore, back)".
            if (stl.BackColor == Color.Transparent)
                MifString = string.Format("Brush ({0}, {1})", stl.Pattern, Utils.ToRGB(stl.ForeColor));
            else
                MifString = string.Format("Brush ({0}, {1}, {2})", stl.Pattern, Utils.ToRGB(stl.ForeColor),
                    Utils.ToRGB(stl.BackColor));
        }

        public void Visit(MiStyleFont stl)
        {
            // Quotes inside the font name are doubled so the quoted argument stays intact, e.g. a
            // name Ab"c is written as "Ab""c".
            if (stl.BackColor == Color.Transparent)
                MifString = string.Format("Font (\"{0}\", {1}, {2}, {3})", stl.FontName.Replace("\"", "\"\""), (short)stl.FontStyle, stl.FontSize,
                    Utils.ToRGB(stl.ForeColor));
            else
                MifString = string.Format("Font (\"{0}\", {1}, {2}, {3}, {4})", stl.FontName.Replace("\"", "\"\""), (short)stl.FontStyle, stl.FontSize,
                    Utils.ToRGB(stl.ForeColor), Utils.ToRGB(stl.BackColor));
        }

        public void Visit(MiStyleSymbolCustom stl)
        {
            MifString = string.Format("Symbol (\"{0}\", {1}, {2}, {3})", stl.FileName.Replace("\"", "\"\""), Utils.ToRGB(stl.Color), stl.Size,
                (byte)stl.SymbolStyle);
        }

        public void Visit(MiStyleSymbolFont stl)
        {
            // Rotation is formatted with EnFormatInfo, so a value like 45.5 keeps its decimal
            // point whatever the current culture.
            MifString = string.Format("Symbol ({0}, {1}, {2}, \"{3}\", {4}, {5})", stl.Shape, Utils.ToRGB(stl.Color), stl.Size,
                stl.FontName.Replace("\"", "\"\""), (short)stl.FontStyle, stl.Rotation.ToString(Utils.EnFormatInfo));
        }

        public void Visit(MiStyleSymbolMi30 stl)
        {
            MifString = string.Format("Symbol ({0}, {1}, {2})", stl.Shape, Utils.ToRGB(stl.Color), stl.Size);
        }

        public void Visit(DaldaTix.MifStyle.MiStyleLabelLine stl)
        {
            // Without a label point nothing is written, whatever line style is set.
            if (!stl.LabelPoint.HasValue)
                MifString = "";
            else

                switch (stl.LineStyle ?? MiStyleLabelLine.LineStyles.None)
                {
                    case MiStyleLabelLine.LineStyles.Line:
                        // For example, point (10.5, 3) with the flag set and a pen gives "Label
                        // Line Simple 10.5 3 Pen (...)"; without the pen the text ends after the Y
                        // value.
                        MifString = string.Format(Utils.EnFormatInfo, "Label Line Simple {0} {1}{2}",
                            stl.LabelPoint.Value.X, stl.LabelPoint.Value.Y,
                            (SaveLabelLinePen && stl.LinePen != null) ? " " + GetMifString(stl.LinePen) : ""
                        );
                        break;
                    case MiStyleLabelLine.LineStyles.Arrow:
                        MifString = string.Format(Utils.EnFormatInfo, "Label Line Arrow {0} {1}{2}",
                            stl.LabelPoint.Value.X, stl.LabelPoint.Value.Y,
                            (SaveLabelLinePen && stl.LinePen != null) ? " " + GetMifString(stl.LinePen) : ""
                        );
                        break;
                    // A null LineStyle is mapped to None above and lands here, so it also produces
                    // an empty string.
                    default:
                        MifString = "";
                        break;
                }
        }

        public void Visit(MiObjStyleLine stl)
        {
            // A missing pen yields an empty string rather than null.
            MifString = (stl.StylePen != null) ? GetMifString(stl.StylePen) : "";
        }

        public void Visit(MiObjStylePline stl)
        {
            // Smooth is nullable, so only an explicit true adds the "smooth" keyword; null and
            // false add nothing.
            MifString = Utils.Join(" ",
            (stl.StylePen != null) ? GetMifString(stl.StylePen) : null,
            (stl.Smooth == true) ? "smooth" : null
            );
        }

        public void Visit(MiObjStylePoint stl)
        {
            MifString = (stl.StyleSymbol != null) ? GetMifString(stl.StyleSymbol) : "";
        }

        public void Visit(MiObjStylePolygon stl)
        {
            MifString = Utils.Join(" ",
            (stl.StylePen != null) ? GetMifString(stl.StylePen) : null,
            (stl.StyleBrush != null) ? GetMifString(stl.StyleBrush) : null
            );
        }

        public void Visit(MiObjStyleRegion stl)
        {
            // Center is formatted with EnFormatInfo and appended after the pen and brush clauses.
            MifString = Utils.Join(" ",
            (stl.StylePen != null) ? GetMifString(stl.StylePen) : null,
            (stl.StyleBrush != null) ? GetMifString(stl.StyleBrush) : null,
            (stl.Center != null) ? string.Format(Utils.EnFormatInfo, "Center {0} {1}", stl.Center.Value.X, stl.Center.Value.Y) :
                null
            );
        }

        public void Visit(MiObjStyleText stl)
        {
            string sp = null;
            // A null spacing counts as Single, which emits no clause; only 1.5 and 2.0 are
            // written.
            switch (stl.Spacing ?? MiObjStyleText.Spacings.Single)
            {
                case MiObjStyleText.Spacings.OneAndHalf: sp = "Spacing 1.5"; break;
                case MiObjStyleText.Spacings.Double: sp = "Spacing 2.0"; break;
                default: break;
            }

            string aln = null;
            // A null alignment counts as Left, which, like Single spacing, emits no clause.
            switch (stl.Alignment ?? MiObjStyleText.Alignments.Left)
            {
                case MiObjStyleText.Alignments.Center: aln = "Justify Center"; break;
                case MiObjStyleText.Alignments.Right: aln = "Justify Right"; break;
                default: break;
            }

            // The angle is added only when it has a value other than zero. The label line's text,
            // which may be empty, comes last.
            MifString = Utils.Join(" ",
                (stl.StyleFont != null) ? GetMifString(stl.StyleFont) : null,
                sp,
                aln,
                (stl.Angle.HasValue && stl.Angle != 0) ?
                    string.Format(Utils.EnFormatInfo, "Angle {0}", stl.Angle) : null,
                (stl.LabelLine != null) ? GetMifString(stl.LabelLine) : null
            );
        }

        public void Visit(MiObjStyleCollection stl)
        {
            // When the region has a pen, "Border" is prepended directly to the region's own
            // string. The region, pline and point styles are then joined in that order.
            MifString = Utils.Join(" ",
            (stl.StyleRegion != null) ? ((stl.StyleRegion.StylePen != null) ? "Border" : "") + GetMifString(stl.StyleRegion) : null,
            (stl.StylePline != null) ? GetMifString(stl.StylePline) : null,
            (stl.StylePoint != null) ? GetMifString(stl.StylePoint) : null);
        }

    }
}
