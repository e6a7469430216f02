using System;
using System.Collections.Generic;
using System.Linq;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /*  OGC NOTES
     *  A PolyhedralSurface is a contiguous collection of polygons, which share common boundary segments.
     * 
     *  For each polygon that touches another polygon in a PolyhedralSurface,
     *  the shared boundary segments lie in the same line, but have opposite orientation.
     *  
     *  In other words, a storage optimization should be possible, but will not be mandated by the standard.
     * 
     */

    /// <summary>
    /// A close surrogate for the MultiPolygon class. 
    /// </summary>
    /// <typeparam name="T">The type of shape contained in the collection.</typeparam>
    /// <remarks>This class is a covariant having a reference type point of type T.
    /// This class and the MultiPolygon ar as close as they can be to the OGC standard.
    /// You should only use this class to do in-memory work with geometries you have stored in a database
    /// independantly of this class.
    /// </remarks>
    public class GT_PolyhedralSurface<T> : GT_Surface<T> where T : struct, IKPoint
    {
        /// <summary>
        /// Initialises a new empty GT_PolyhedralSurface.
        /// </summary>
        /// <remarks>This is effectively a convenience ctor where the omitted parameters are initialised with 
        /// entirely empty versions of themselves -- however not null.
        /// </remarks>
        public GT_PolyhedralSurface() : this(new List<GT_Polygon<T>>()) { }

        /// <summary>
        /// Initialises a new GT_PolyhedralSurface setting the internal geometries to an enumerable collection.
        /// </summary>
        /// <param name="patches">The polygon patches of the surface.</param>
        /// <remarks>The argument must be non-null but can be empty.</remarks>
        public GT_PolyhedralSurface(IList<GT_Polygon<T>> patches) : this((IEnumerable<GT_Polygon<T>>)patches)
        {
            // Repeats the assignment made by the chained private constructor; the stored object is
            // the same list either way.
            _patches = patches;
        }

        /// <summary>
        /// Lets a Tin store its triangles as polygon patches; this relies on IEnumerable covariance
        /// over reference types.
        /// </summary>
        protected GT_PolyhedralSurface(IEnumerable<GT_Triangle<T>> patches) : this((IEnumerable<GT_Polygon<T>>)patches)
        {}

        private GT_PolyhedralSurface(IEnumerable<GT_Polygon<T>> patches)
        {
            // The sequence is kept by reference, not copied, so later changes to the caller's list
            // show through.
            _patches = patches;
        }

        public override string GeometryType
        {
            get
            {
                string posStr = (this.Is3D ? "Z" : "") + (this.IsMeasured ? "M" : "");
                return ("PolyhedralSurface" + (posStr == "" ? "" : " ") + posStr);
            }
        }

        public override bool IsEmpty
        {
            get
            {
                // Count() walks the sequence when it is not a collection; an empty patch list
                // means an empty surface.
                return (_patches.Count() == 0);
            }
        }

        public virtual int NumPatches
        {
            get
            {
                return (_patches.Count());
            }
        }

        public virtual GT_Polygon<T> PatchN(int n)
        {
            // 1-based like the OGC accessor, so n = 1 returns the first patch; ElementAt may
            // enumerate the sequence up to n.
            return (_patches.ElementAt(n - 1));
        }

        internal override void Accept(IGT_Visitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Gets the collection of geometries in the the form IEnumerable.
        /// </summary>
        /// <remarks>This restricted view exposes no mechanism for updating the underlying collection.
        /// </remarks>
        public IEnumerable<GT_Polygon<T>> Patches { get { return (_patches); } }


        protected override EnvelopeData GetEnvelopeData()
        {
            // Folds all patch envelopes into one by grouping everything under a single key. For
            // example patches spanning (0,0,2,2) and (1,-1,3,1) give (0,-1,3,2). With no patches
            // there is no group, so First() throws InvalidOperationException.
            return _patches.Select(p => p.envelope).GroupBy(i => 1).Select(g => new EnvelopeData(
                g.Min(i => i.minX),
                g.Min(i => i.minY),
                g.Max(i => i.maxX),
                g.Max(i => i.maxY))).First();
        }

        /// <summary>
        /// Gets the string used to mark this geometry type in a WKT string.
        /// </summary>
        public override string WKTTypeName
        {
            get
            {
                string posStr = (this.Is3D ? "Z" : "") + (this.IsMeasured ? "M" : "");
                return ("PolyhedralSurface" + (posStr == "" ? "" : " ") + posStr);
            }
        }

        private IEnumerable<GT_Polygon<T>> _patches;
    }
}
