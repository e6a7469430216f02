using System;

namespace DaldaTix.Data
{
    /// <summary>
    /// Describes the ordinates a point struct carries; GT_Geometry&lt;T&gt; reads it once per T.
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct, Inherited = false)]
    public sealed class KPointAttribute : Attribute
    {
        public KPointAttribute(bool is3D, bool isMeasured, byte coordinateDimension, byte spatialDimension)
        {
            Is3D = is3D;
            IsMeasured = isMeasured;
            CoordinateDimension = coordinateDimension;
            SpatialDimension = spatialDimension;
        }

        public bool Is3D { get; private set; }
        public bool IsMeasured { get; private set; }
        public byte CoordinateDimension { get; private set; }
        public byte SpatialDimension { get; private set; }
    }
}
