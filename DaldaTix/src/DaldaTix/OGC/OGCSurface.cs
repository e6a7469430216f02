namespace DaldaTix.OGC
{
	///<summary>Общий тип для поверхностей</summary>
    public abstract class OGCSurface : OGCGeometry
    {
        /////<summary>Нельзя создавать объекты данного типа вне рамок библиотеки</summary>
		protected OGCSurface()
		{
		}
    }
}
