/*
 * Produces one operator string per object style using the same visitor pattern: GetOperator
 * creates a fresh instance, lets the style call back the matching Visit, and returns the string
 * that Visit stored in Operator. Line, polyline, point and polygon styles reuse the
 * MiStyleMifStringCreator output directly. Region and text styles assemble space-joined parts,
 * with null standing for each omitted part. Collection styles are rejected with
 * NotSupportedException.
 */
using DaldaTix.MifStyle;
using System;
using System.Linq;

namespace DaldaTix.Mif
{
    internal class MiStyleMBOperatorCreator : IMiObjStyleVisitor
    {
        public static string GetOperator(MiObjStyleBase stl)
        {
            MiStyleMBOperatorCreator creator = new MiStyleMBOperatorCreator();
            stl.Accept(creator);
            return creator.Operator;
        }
        
        public string Operator { get; private set; }

        public void Visit(MiObjStyleLine stl)
        {
            Operator = MiStyleMifStringCreator.GetMifString(stl);
        }

        public void Visit(MiObjStylePline stl)
        {
            Operator = MiStyleMifStringCreator.GetMifString(stl);
        }

        public void Visit(MiObjStylePoint stl)
        {
            Operator = MiStyleMifStringCreator.GetMifString(stl);
        }
        
        public void Visit(MiObjStylePolygon stl)
        {
            Operator = MiStyleMifStringCreator.GetMifString(stl);
        }

        public void Visit(MiObjStyleRegion stl)
        {
            // Pen, brush and center each contribute only when present. For example, a pen with
            // center (1.5, 2) and no brush passes the pen string, a null, and "Center (1.5, 2)" to
            // the join.
            Operator = Utils.Join(" ", new string[] {
                stl.StylePen != null ? MiStyleMifStringCreator.GetMifString(stl.StylePen) : null,
                stl.StyleBrush != null ? MiStyleMifStringCreator.GetMifString(stl.StyleBrush) : null,
                stl.Center != null ? string.Format(Utils.EnFormatInfo, "Center ({0}, {1})", stl.Center.Value.X, stl.Center.Value.Y) : null,
            });
        }

        public void Visit(MiObjStyleText stl)
        {
            // Only 1.5 and double spacing are written; any other Spacings value leaves spacingStr
            // null.
            string spacingStr = null;
            switch (stl.Spacing)
            {
                case MiObjStyleText.Spacings.OneAndHalf:
                    spacingStr = "Spacing 1.5";
                    break;
                case MiObjStyleText.Spacings.Double:
                    spacingStr = "Spacing 2.0";
                    break;
            }

            // Likewise, only Center and Right alignment produce a Justify part, and other values
            // leave it null.
            string aligmentStr = null;
            switch (stl.Alignment)
            {
                case MiObjStyleText.Alignments.Center:
                    aligmentStr = "Justify Center";
                    break;
                case MiObjStyleText.Alignments.Right:
                    aligmentStr = "Justify Right";
                    break;
            }

            string labelLineStr = null;
            // A label line is written only when both the line and its point exist, and only for
            // the Line (written "Simple") or Arrow styles.
            if (stl.LabelLine != null && stl.LabelLine.LabelPoint != null)
            {
                switch (stl.LabelLine.LineStyle)
                {
                    case MiStyleLabelLine.LineStyles.Line:
                        labelLineStr = string.Format(Utils.EnFormatInfo, "Label Line Simple ({0}, {1})", 
                            stl.LabelLine.LabelPoint.Value.X, stl.LabelLine.LabelPoint.Value.Y);
                        break;
                    case MiStyleLabelLine.LineStyles.Arrow:
                        labelLineStr = string.Format(Utils.EnFormatInfo, "Label Line Arrow ({0}, {1})", 
                            stl.LabelLine.LabelPoint.Value.X, stl.LabelLine.LabelPoint.Value.Y);
                        break;
                }
            }
            
            Operator = Utils.Join(" ", new string[] {
                stl.StyleFont != null ? MiStyleMifStringCreator.GetMifString(stl.StyleFont) : null,
                spacingStr,
                aligmentStr,
                stl.Angle != null && stl.Angle != 0.0 ? string.Format(Utils.EnFormatInfo, "Angle {0}", stl.Angle) : null,
                labelLineStr
            });
        }

        public void Visit(MiObjStyleCollection stl)
        {
            // A collection style has no operator form here, so any caller passing one gets this
            // exception.
            throw new NotSupportedException("Cannot create MiObjStyleCollection MB create string.");
        }
    }
}
