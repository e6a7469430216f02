using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// Serves as a base class for theGT_Surface and GT_MultiSurface classes.
    /// </summary>
    /// <typeparam name="T">The source point type.</typeparam>
    /// <remarks>This class is a covariant includes properties for determining if this geometry is a 3D (has a z-ordinate) and/or has a measured value (m-ordinate) or not 
    /// and an accept method for implementing the visitor pattern.
    /// </remarks>
    public abstract class GT_Surface<T> : GT_Geometry<T> where T : struct, IKPoint
    {
        /// <summary>
        /// Every surface subtype, including polygons, triangles and TINs, reports the Surface
        /// dimension.
        /// </summary>
        public override GeomDims Dimension { get { return GeomDims.Surface; } }
    }
}
