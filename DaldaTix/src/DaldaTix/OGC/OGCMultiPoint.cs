using System.Collections.Generic;
namespace DaldaTix.OGC
{
	///<summary>Набор точек</summary>
    public class OGCMultiPoint : OGCGeometryCollection
    {
        /////<summary>Создает объкт заполняя его пустым списком</summary>
        public OGCMultiPoint() : base(new List<OGCPoint>())
        {
        }
		///<summary>Создает объект с заданным набором точек</summary>
		public OGCMultiPoint(IList<OGCPoint> pts)
            : base(pts)
        {
        }
    }
}
