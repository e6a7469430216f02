/*
 * Collects Point geometries of type T, reusing the collection base for counts, access and envelope
 * and only changing the type names and visitor dispatch.
 */
using System.Collections.Generic;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// A <see cref="GT_GeometryCollection"/> containing only Point geometries.
    /// </summary>
    public class GT_MultiPoint<T> : GT_GeometryCollection<T>
        where T : struct, IKPoint
    {
        public GT_MultiPoint() : this(new List<GT_Point<T>>()) { }
        /// <summary>
        /// An IList of points is not an IList of geometries, so this resolves through covariance to
        /// the protected IEnumerable constructor.
        /// </summary>
        public GT_MultiPoint(IList<GT_Point<T>> points) : base(points) { }

        public override string GeometryType
        {
            get { return "MultiPoint" + (((Is3D?"Z":"")+(IsMeasured?"M":"")) != "" ? " "+((Is3D?"Z":"")+(IsMeasured?"M":"")) : ""); }
        }

        internal override void Accept(IGT_Visitor visitor)
        {
            visitor.Visit(this);
        }

        public override string WKTTypeName
        {
            get { return "MultiPoint" + (((Is3D?"Z":"")+(IsMeasured?"M":"")) != "" ? " "+((Is3D?"Z":"")+(IsMeasured?"M":"")) : ""); }
        }
    }
}
