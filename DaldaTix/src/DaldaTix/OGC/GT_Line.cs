using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// Implementation of the <see cref="GT_Curve"/> class for a two-point linestring.
    /// </summary>
    public class GT_Line<T> : GT_LineString<T>
        where T : struct, IKPoint
    {
        /// <summary>
        /// Two points are not enforced here; any list is accepted.
        /// </summary>
        public GT_Line(KPointList<T> pts) : base(pts) { }

        /// <summary>
        /// WKTTypeName is inherited, so the text output still says "LineString".
        /// </summary>
        public override string GeometryType
        {
            get { return "Line" + (((Is3D?"Z":"")+(IsMeasured?"M":"")) != "" ? " "+((Is3D?"Z":"")+(IsMeasured?"M":"")) : ""); }
        }

        internal override void Accept(IGT_Visitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
