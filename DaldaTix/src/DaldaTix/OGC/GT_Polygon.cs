using System.Collections.Generic;
using System.Linq;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /* OGC NOTES:
     * A Polygon is a planar Surface defined by 1 exterior boundary 
     * and 0 or more interior boundaries. Each interior boundary 
     * defines a hole in the Polygon.
     * 
     * The exterior boundary ring shall not self intersect. 
     * Rings are topologically closed only. 
     * 
     * Non-tangential intersections of interior rings are not permitted, 
     * a polygon with a finite boundary ring will have a finite number
     * of interior rings.
     * 
     * Polygon interiors are simply connected.
     * This means that they have an in interior in the topological sense.
     * This interior is connected.
     * 
     * The set of interior rings plus their interiors is the finite set
     * 
     * the set of exterior rings and interior rings is a set of non-overlapping boundaries.
     * 
     * one ring must "touch" --- B meet E --- another and
     * rings may touch at tangent points, but may not cross.
     * 
     */

    /// <summary>
    /// Models a single Polygon which is a Surface defined by an exterior ring and an, possibly empty, set of interior rings or holes.
    /// </summary>
    /// <typeparam name="T">The type of point.</typeparam>
    /// <remarks>This class is a covariant having a reference type point of type T. The different point
    /// implementations are defined as classes in their own right to alow for rapid calculations and 
    /// the avoidance of additional reference types.
    /// Tangential rings in an NTS are permitted boundaries. Intersecting rings produce undefined behaviour.
    /// </remarks>
    public class GT_Polygon<T> : GT_Surface<T> where T : struct, IKPoint
    {
        //most polys have only 1 exterior ring and 0 interior rings
        //try to keep these lightweight for performance
        private GT_LinearRing<T> _exterorRing;
        /// <summary>
        /// May be a read-only collection (a Triangle passes one), so callers cannot rely on being
        /// able to add to it.
        /// </summary>
        private IList<GT_LinearRing<T>> _interiorRings;

        /// <summary>
        /// Initialises a new empty Polygon.
        /// </summary>
        /// <remarks>This is effectively a convenience ctor where the omitted parameters are initialised with 
        /// entirely empty versions of themselves -- however not null.
        /// </remarks>
        public GT_Polygon() : this(new GT_LinearRing<T>()){}

        /// <summary>
        /// Initialises a new Polygon having an exterior ring and without any interior rings.
        /// </summary>
        /// <param name="exterorRing">An instance of GT_LinearRing.</param>
        public GT_Polygon(GT_LinearRing<T> exterorRing) : this(exterorRing, new List<GT_LinearRing<T>>()) { }

        /// <summary>
        /// Initialises a new instance having an exterior ring and an array collection of interior rings.
        /// </summary>
        /// <param name="exterorRing">An instance of GT_LinearRing.</param>
        /// <param name="interiorRings">A list of GT_LinearRing instances.</param>
        /// <remarks>The exterior ring must be non-null. Empty exterior rings are permitted.</remarks>
        public GT_Polygon(GT_LinearRing<T> exterorRing, IList<GT_LinearRing<T>> interiorRings)
        {
            // No null check is made here; a null exterior ring makes IsEmpty and the envelope
            // throw later.
            _exterorRing = exterorRing;
            _interiorRings = interiorRings;
        }

        public override string GeometryType
        {
            get
            {
                string posStr = (this.Is3D ? "Z" : "") + (this.IsMeasured ? "M" : "");
                // For example a 3D unmeasured polygon reads "Polygon Z".
                return ("Polygon" + (posStr == "" ? "" : " ") + posStr);
            }
        }

        protected override EnvelopeData GetEnvelopeData()
        {
            // Only the exterior ring is used, since interior rings lie inside it and cannot widen
            // the bounds.
            return (this._exterorRing.envelope);
        }

        //if only the extrior ring is empty then the whole polygon is empty
        public override bool IsEmpty
        {
            get
            {
                // Interior rings are ignored here, so a polygon with an empty exterior ring is
                // empty whatever holes it lists.
                return (this._exterorRing.IsEmpty);
            }
        }

        /// <summary>
        /// Gets the exterior ring for this instance.
        /// </summary>
        /// <returns>An instance of GT_LinearRing.</returns>
        public GT_LinearRing<T> ExterorRing
        {
            get { return (_exterorRing); }
        }

        /// <summary>
        /// Gets the number of interior rings.
        /// </summary>
        public int NumInteriorRing
        {
            get
            {
                // Throws if the polygon was built with a null ring list.
                return (_interiorRings.Count);
            }
        }

        /// <summary>
        /// Gets the interior ring of this geometry by 1-based index.
        /// </summary>
        /// <param name="n">The one-based index of this geometry in the range 1 to NumInteriorRing.</param>
        /// <returns>A non-null linestring representing a closed ring having at least 3 points or if the ring is empty an instance of an empty GT_LinearRing.</returns>
        public GT_LineString<T> InteriorRingN(int n)
        {
            // Converts the 1-based OGC index to the 0-based list index; n = 1 gives the first
            // hole, and 0 or more than NumInteriorRing throws ArgumentOutOfRangeException.
            return (_interiorRings[n - 1]);
        }

        internal override void Accept(IGT_Visitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Gets the collection of interior rings.
        /// </summary>
        /// <remarks>A Polygon cannot have a null ring.
        /// </remarks>
        public IList<GT_LinearRing<T>> InteriorRings 
        { get { return (_interiorRings); } }

        public override string WKTTypeName
        {
            get
            {
                string posStr = (this.Is3D ? "Z" : "") + (this.IsMeasured ? "M" : "");
                return ("Polygon" + (posStr == "" ? "" : " ") + posStr);
            }
        }
    }
}
