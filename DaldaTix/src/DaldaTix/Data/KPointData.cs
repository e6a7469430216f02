using System.Collections.Generic;

namespace DaldaTix.Data
{
    /// <summary>
    /// A 2D point of the OGC* classes read by OGCReader.
    /// </summary>
    public struct KPointData
    {
        public KPointData(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
    }

    /// <summary>
    /// The points of an OGC* line string or ring.
    /// </summary>
    public class KPointListData : List<KPointData>
    {
    }
}
