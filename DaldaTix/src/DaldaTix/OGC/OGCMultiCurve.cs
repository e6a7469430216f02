using System.Collections.Generic;

namespace DaldaTix.OGC
{
	///<summary>Общий тип для кривых</summary>
    public abstract class OGCMultiCurve : OGCGeometryCollection
    {
        ///<summary>Нельзя создавать объекты данного типа вне рамок библиотеки</summary>
		private OGCMultiCurve()
        {
        }
        ///<summary>Нельзя создавать объекты данного типа вне рамок библиотеки</summary>
		protected OGCMultiCurve(IEnumerable<OGCCurve> curves)
            : base(curves)
        {
        }
    }

    /// <summary>
    /// The list constructor accepts any sequence, so lists of subtypes are passed without copying.
    /// </summary>
    internal class OGCMultiLineString : OGCMultiCurve
    {

   
        public OGCMultiLineString()
            : base(new List<OGCLineString>())
        {
        }
        /// <summary>
        /// The given list is kept as it is, not copied.
        /// </summary>
        public OGCMultiLineString(IList<OGCLineString> sections)
            : base(sections)
        {
        }

    }
}
