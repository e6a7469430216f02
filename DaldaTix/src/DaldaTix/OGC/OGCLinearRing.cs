namespace DaldaTix.OGC
{
	using Data;
	///<summary>Линия, за начальной вершиной идет конечная, которая совпадает с начальной</summary>
    public class OGCLinearRing : OGCLineString
    {
		///<summary>Создает объект по заданному набору точек</summary>
		public OGCLinearRing(KPointListData pts)
            : base(pts)
        {
        }
    }
}
