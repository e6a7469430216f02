using System.Collections.Generic;
using System.Linq;
namespace DaldaTix.OGC
{
	///<summary>Замкнутая кусочная поверхность, полученная в результате склеивания выборочных поверхностей. Наборы соединяют вместе, чтобы получить замкнутую или открытую поверхность</summary>
	///<remarks>Полигоны должны быть плоскими (все вершины лежат в одной плоскости) в каждом объекте. Однако отдельные полигоны не обязательно должны лежать в одной плоскости, так полиэдральная поверхность может иметь сплошную замкнутую поверхность, составленную из полигонов, лежащих в разных плоскостях</remarks>
    public class OGCPolyhedralSurface : OGCSurface
    {
        /// <summary>
        /// Polygon lists and triangle sequences share this field; a non-list sequence is copied
        /// again on every access.
        /// </summary>
        private IEnumerable<OGCPolygon> patches;
        private IList<OGCPolygon> Patches
        {
            get { return patches as IList<OGCPolygon> ?? (patches != null ? patches.ToList() : null); }
        }
        /////<summary>Количество геометрических учатков</summary>
        public int NumPatches()
        {
            // Throws if built with null.
            return Patches.Count;
        }

        /////<summary>Заданный по порядку геометрический учаток</summary>
		public OGCPolygon PatchN(int n)
        {
            return Patches[n];
        }
        /////<summary>Создает объект на основе заданной последовательности полигонов</summary>
        public OGCPolyhedralSurface(IList<OGCPolygon> patches)
        {
            // Stored, not copied.
            this.patches = patches;
        }
		/////<summary>Создать объект на основе заданной последовательности объектов типа <see cref="OGCTriangle"/></summary>
		protected OGCPolyhedralSurface(IEnumerable<OGCTriangle> patches)
        {
            this.patches = patches;
        }
    }
}
