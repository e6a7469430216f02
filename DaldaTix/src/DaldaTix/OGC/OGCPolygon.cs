using System.Collections.Generic;

namespace DaldaTix.OGC
{
	///<summary>Полигон</summary>
	public class OGCPolygon : OGCSurface
    {
       
		/// <summary>
		/// Held only; no public member reads the outer ring.
		/// </summary>
		private OGCLinearRing ExterorRing
		{
			get;
			set;
		}

		private IList<OGCLinearRing> InteriorRing
		{
			get;
			set;
		}
		///<summary>Количество запомненных внутренних изолированных областей</summary>
		public int NumInteriorRing()
		{
			// Throws if built with a null ring list.
			return InteriorRing.Count;
		}
		///<summary>Внутреннее кольцо полигона с заданным номером</summary>
		public OGCLineString InteriorRingN(int n)
		{
			return InteriorRing[n];
		}
		/////<summary>Создает полигон без внутренних колец с заданным 'exterorRing'</summary>
		/////<param name='exterorRing'>Внешнее кольцо полигона</param>
		public OGCPolygon(OGCLinearRing exterorRing)
			: this(exterorRing, new List<OGCLinearRing>())
		{
		}
		/////<summary>Создает полигон по заданному внешнему кольцу (границе полигона), а также по набору внутренних колец</summary>
		/////<param name='exterorRing'>Внешнее кольцо полигона</param>
		/////<param name='interiorRing'>Набор внутренних колец</param>
		public OGCPolygon(OGCLinearRing exterorRing, IList<OGCLinearRing> interiorRing)
		{
			ExterorRing = exterorRing;
			// The list is stored, not copied, so later changes by the caller appear here.
			InteriorRing = interiorRing;
		}
    }
}
