using System.Collections.Generic;

namespace DaldaTix.OGC
{
	///<summary>Общий тип для поверхностей</summary>
    public abstract class OGCMultiSurface : OGCGeometryCollection
    {
        ///<summary>Нельзя создавать объекты данного типа вне рамок библиотеки</summary>
		private OGCMultiSurface()
        {
        }
        ///<summary>Нельзя создавать объекты данного типа вне рамок библиотеки</summary>
		protected OGCMultiSurface(IEnumerable<OGCPolygon> surface)
            : base(surface)
        {
        }
    }
}
