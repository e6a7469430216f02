using System.Collections.Generic;

namespace DaldaTix.OGC
{
	///<summary>Множественный полигон, который есть набор изолированных областей</summary>
	public class OGCMultipolygon : OGCMultiSurface
    {
        /////<summary>Создает пустой обект без полигонов</summary>
        public OGCMultipolygon()
            : this(new List<OGCPolygon>())
        {
        }
        /////<summary>Создает мультиполигон с заданным набором полигонов</summary>
		public OGCMultipolygon(IList<OGCPolygon> polygons)
            : base(polygons)
        {
        }
    }
}
