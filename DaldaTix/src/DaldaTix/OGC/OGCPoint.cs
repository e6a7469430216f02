namespace DaldaTix.OGC
{
	using DaldaTix.Data;

    /// <summary>
    /// OpenGIS объект представляющий точку.
    /// </summary>
	public class OGCPoint : OGCGeometry
    {
        /// <summary>
        /// Coordinates are read through this data on each call; nothing is cached.
        /// </summary>
        private KPointData pt;
        /// <summary>
        /// Координата X (как правило <see cref="OGCPoint.X"/> является абцисой или долготой)
        /// </summary>
        public double X
        {
            get
            {
                return pt.X;
            }
        }
        /// <summary>
        /// Координата Y (как правило <see cref="OGCPoint.Y"/> является ординатой или широтой)
        /// </summary>
        public double Y
        {
            get
            {
                return pt.Y;
            }
        }
        /// <summary>
        /// Нельзя создавать объекты данного типа вне рамок библиотеки
        /// </summary>
		private OGCPoint()
        {
        }
        /// <summary>
        /// Создание точки по заданным координатам: абсциссе (<see cref="OGCPoint.X"/>) и ординате (<see cref="OGCPoint.Y"/>)
        /// </summary>
		/// <param name="X">абсцисса точки (долгота)</param>
        /// <param name="Y">ордината точки (широта)</param>
        public OGCPoint(double X, double Y)
            : this(new KPointData(X, Y))
        {
        }
		/// <summary>
        /// Созание точки по заранее подготовленным данным точки
        /// </summary>
		/// <param name="pt">Данные точки</param>
        public OGCPoint(KPointData pt)
        {
            // Keeps the given data as it is; it is not copied or checked.
            this.pt = pt;
        }


    }
}
