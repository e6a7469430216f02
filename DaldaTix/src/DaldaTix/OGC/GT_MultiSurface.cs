/*
 * Base for collections of polygons, fixing the reported dimension to Surface.
 */
using System.Collections.Generic;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// Base class for all types of MultiSurface.
    /// </summary>
    public abstract class GT_MultiSurface<T> : GT_GeometryCollection<T>
        where T : struct, IKPoint
    {
        /// <summary>
        /// Being private, this forces subclasses onto the protected polygon constructor.
        /// </summary>
        private GT_MultiSurface() { }
        protected GT_MultiSurface(IEnumerable<GT_Polygon<T>> surface)
            : base((IEnumerable<GT_Geometry<T>>)surface)
        { }

        public override GeomDims Dimension { get { return GeomDims.Surface; } }
    }
}
