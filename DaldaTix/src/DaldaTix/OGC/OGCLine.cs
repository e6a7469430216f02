/*
 * A line segment: a line string whose constructor rejects any point list that does not hold
 * exactly two points.
 */
using System;

namespace DaldaTix.OGC
{
	using Data;
	///<summary>Отрезок</summary>
    public class OGCLine : OGCLineString
    {
        ///<summary>Создать объект с заданным набором точек</summary>
        public OGCLine(KPointListData	pts)
            : base(pts)
        {
            if (pts.Count != 2)
                throw new ArgumentException("Line must have exactly 2 points");
        }
    }
}
