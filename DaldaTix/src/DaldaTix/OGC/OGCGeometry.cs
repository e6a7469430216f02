namespace DaldaTix.OGC
{
	///<summary>Базовый тип для геометрий OGC</summary>
	public abstract class OGCGeometry
	{
        ///<summary>Нельзя создавать объекты данного типа вне рамок библиотеки</summary>
		protected OGCGeometry()
		{
		}

	}
}
