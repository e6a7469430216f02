using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// Implementation of the <see cref="GT_LineString"/> class where
    /// the linestring forms a ring.
    /// </summary>
    public class GT_LinearRing<T> : GT_LineString<T>
        where T : struct, IKPoint
    {
        /// <summary>
        /// Starts with an empty point list through the base constructor.
        /// </summary>
        public GT_LinearRing() { }
        public GT_LinearRing(KPointList<T> pts) : base(pts) { }

        /// <summary>
        /// Closure is not checked; a ring is whatever list it is given.
        /// </summary>
        public override string GeometryType
        {
            get { return "LinearRing" + (((Is3D?"Z":"")+(IsMeasured?"M":"")) != "" ? " "+((Is3D?"Z":"")+(IsMeasured?"M":"")) : ""); }
        }

        internal override void Accept(IGT_Visitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
