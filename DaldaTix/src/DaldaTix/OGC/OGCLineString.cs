namespace DaldaTix.OGC
{
	using Data;
    ///<summary>OpenGIS кривая с линейной интерполяцией между промежуточными точками</summary>
    public class OGCLineString : OGCCurve
    {
        /// <summary>
        /// Points are read straight from this list; it is not copied.
        /// </summary>
        private KPointListData pts;
        /////<summary>Количество точек</summary>
        public int NumPoints()
        {
            return pts.Count;
        }
        /////<summary>Заданная по номеру точка</summary>
        public OGCPoint PointN(int n)
        {
            // Wraps a new point around the stored data each time.
            return new OGCPoint(pts[n]);
        }
        ///<summary>Нельзя создавать объекты данного типа вне рамок библиотеки</summary>
		private OGCLineString()
        {
        }
        /////<summary>Создает линию с заданным набором точек</summary>
        public OGCLineString(KPointListData pts)
        {
            this.pts = pts;
        }

    }
}
