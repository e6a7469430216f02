using System;

namespace DaldaTix.OGC
{
    using DaldaTix.Data;

    /// <summary>
	/// OpenGIS треугольник
	/// </summary>
	public class OGCTriangle : OGCPolygon
	{
		///<summary>Создает объект с заданным набором точек</summary>
		public OGCTriangle(KPointListData pts)
            : base(new OGCLinearRing(pts))
        {
            // The ring must be closed, so three vertices plus a repeated first point: 4 points in
            // all.
            if (pts.Count != 4)
                throw new ArgumentException("Triangle must have exactly 4 points (3 vertices)");
        }
    }
}
