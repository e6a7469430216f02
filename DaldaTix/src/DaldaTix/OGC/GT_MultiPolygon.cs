using System.Collections.Generic;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// Implementation of the <see cref="GT_GeometryCollection"/>, <see cref="GT_Surface"/> and  <see cref="GT_MultiSurface"/> classes
    /// where subsections of the surface are defined by polygons.
    /// </summary>
    public class GT_MultiPolygon<T> : GT_MultiSurface<T>
        where T : struct, IKPoint
    {
        /// <summary>
        /// Starts empty; Envelope on an empty collection throws.
        /// </summary>
        public GT_MultiPolygon() : this(new List<GT_Polygon<T>>()) { }
        public GT_MultiPolygon(IList<GT_Polygon<T>> polygons) : base(polygons) { }

        public override string GeometryType
        {
            // The suffix follows the point type T, not the member polygons.
            get { return "MultiPolygon" + (((Is3D?"Z":"")+(IsMeasured?"M":"")) != "" ? " "+((Is3D?"Z":"")+(IsMeasured?"M":"")) : ""); }
        }

        internal override void Accept(IGT_Visitor visitor)
        {
            visitor.Visit(this);
        }

        public override string WKTTypeName
        {
            // Same string as GeometryType; keep the two in step.
            get {return "MultiPolygon"+(((Is3D?"Z":"")+(IsMeasured?"M":"")) != "" ? " "+((Is3D?"Z":"")+(IsMeasured?"M":"")) : ""); }
        }
    }
}
