namespace DaldaTix.OGC
{
	///<summary>Общий тип для линий</summary>
    public abstract class OGCCurve : OGCGeometry
    {
        ///<summary>Нельзя создавать объекты данного типа вне рамок библиотеки</summary>
		protected OGCCurve()
		{
		}
    }
}
