using System.Collections.Generic;
using System.Collections.ObjectModel;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// Models a single 2D Triangle consisting of a clsed ring having exactly 4 points.
    /// </summary>
    /// <typeparam name="T">he type of point.</typeparam>
    /// <remarks>This class is a covariant having a reference type point of type T. The different point
    /// implementations are defined as classes in their own right to alow for rapid calculations and 
    /// the avoidance of additional reference types.
    /// Tangential rings in an NTS are permitted boundaries. Intersecting rings produce undefined behaviour.
    /// </remarks>
    public class GT_Triangle<T> : GT_Polygon<T> where T : struct, IKPoint
    {
        /// <summary>
        /// Initialises a new empty Triangle.
        /// </summary>
        /// <remarks>This is effectively a convenience ctor where the omitted parameters are initialised with 
        /// entirely empty versions of themselves -- however not null.
        /// </remarks>
        public GT_Triangle() : this(new KPointList<T>()) { }

        /// <summary>
        /// Initialises a new 2D Triangle having a 2D exterior ring.
        /// </summary>
        /// <param name="pts">The points of the exterior ring.</param>
        public GT_Triangle(KPointList<T> pts) 
            : base(new GT_LinearRing<T>(pts), 
            new ReadOnlyCollection<GT_LinearRing<T>>(new List<GT_LinearRing<T>>())) { }

        /// <summary>
        /// Overridden so the type name reads "Triangle" rather than the inherited "Polygon".
        /// </summary>
        public override string GeometryType
        {
            get
            {
                string posStr = (this.Is3D ? "Z" : "") + (this.IsMeasured ? "M" : "");
                return ("Triangle" + (posStr == "" ? "" : " ") + posStr);
            }
        }

        /// <summary>
        /// Overridden so double dispatch reaches the Triangle overload, which writes only the
        /// exterior ring.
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
                // For example "Triangle ZM" for a measured 3D triangle.
                return ("Triangle" + (posStr == "" ? "" : " ") + posStr);
            }
        }
    }
}
