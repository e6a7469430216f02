namespace DaldaTix.Data
{
    /// <summary>
    /// 
    /// Dimensionality of geometry.
    /// 
    /// </summary>
    public enum GeomDims : byte { Point, Line, Surface }
}
