using System.Collections.Generic;
using System.Linq;

namespace DaldaTix.OGC
{
	///<summary>Класс храняший набор геомертических объектов</summary>
    public class OGCGeometryCollection : OGCGeometry
    {
        /// <summary>
        /// The constructor may store any sequence; a non-list sequence is copied again on every
        /// access.
        /// </summary>
        private IEnumerable<OGCGeometry> geometries;
        private IList<OGCGeometry> Geometries
        {
            get { return geometries as IList<OGCGeometry> ?? (geometries != null ? geometries.ToList() : null); }
        }
        /////<summary>Количество запихнутых в данную геометрическую коллекцию объектов</summary>
        public int NumGeometries()
        {
            // Throws if the collection was built with null.
            return Geometries.Count;
        }
        /////<summary>Объект с заданным номером</summary>
        public OGCGeometry GeometryN(int n)
        {
            // Index is zero-based; out of range throws.
            return Geometries[n];
        }
        public OGCGeometryCollection() : this(new List<OGCGeometry>())
        {
        }
        /////<summary>Создает геометрическую коллекцию заполняя её заданным набховом типа <see cref="OGCGeometry"/></summary>
		public OGCGeometryCollection(IList<OGCGeometry> geometries)
        {
            this.geometries = geometries;
        }
        ///<summary>Нельзя создавать объекты данного типа вне рамок библиотеки</summary>
		protected OGCGeometryCollection(IEnumerable<OGCGeometry> geometries)
        {
            this.geometries = geometries;
        }
    }
}
