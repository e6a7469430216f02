using System.Collections.Generic;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /* OGC NOTES:
     Tin is a PolyhedralSurface consiting only of 
     Triangle patches.
     
     Triangles are small 2D planer polygons consiting 
     of a list of 4 or more points starting and ending with the same point.
     The z coordinate can be ignored for 2D networks but must be used for a 3D network. 
     The typical application would be a 3D network where the z component defines a network 
     of surfaces with asingle z value at each coordinate.
     
     */
    public class GT_Tin<T> : GT_PolyhedralSurface<T> where T : struct, IKPoint
    {
        /// <summary>
        /// Initialises a new empty GT_Tin.
        /// </summary>
        /// <remarks>This is effectively a convenience ctor where the omitted parameters are initialised with 
        /// entirely empty versions of themselves -- however not null.
        /// </remarks>
        public GT_Tin() : this(new List<GT_Triangle<T>>()) { }

        /// <summary>
        /// Initialises a new GT_Tin setting the internal geometries to an enumerable collection.
        /// </summary>
        /// <param name="patches">The triangle patches of the network.</param>
        /// <remarks>The argument must be non-null but can be empty.</remarks>
        public GT_Tin(IList<GT_Triangle<T>> patches) : base((IEnumerable<GT_Triangle<T>>)patches){}

        /// <summary>
        /// Same suffix rule as the base class, so a 3D TIN reads "Tin Z".
        /// </summary>
        public override string GeometryType
        {
            get
            {
                string posStr = (this.Is3D ? "Z" : "") + (this.IsMeasured ? "M" : "");
                return ("Tin" + (posStr == "" ? "" : " ") + posStr);
            }
        }

        /// <summary>
        /// Overridden so the visitor sees the Tin type rather than its PolyhedralSurface base.
        /// </summary>
        internal override void Accept(IGT_Visitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Gets the string used to mark this geometry type in a WKT string.
        /// </summary>
        public override string WKTTypeName
        {
            get
            {
                string posStr = (this.Is3D ? "Z" : "") + (this.IsMeasured ? "M" : "");
                // Matches GeometryType; both must agree for output that reads back correctly.
                return ("Tin" + (posStr == "" ? "" : " ") + posStr);
            }
        }
    }
}
