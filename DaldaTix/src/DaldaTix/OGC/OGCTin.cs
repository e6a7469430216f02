using System.Collections.Generic;

namespace DaldaTix.OGC
{
	///<summary>Поверхность на основе набора треугольников</summary>
	public class OGCTin : OGCPolyhedralSurface
    {
		///<summary>Создает сплошную, непрерывную поверхность по заданному набору треугольников</summary>
		public OGCTin(IList<OGCTriangle> patches)
            : base(patches)
        {
        }
    }
}
