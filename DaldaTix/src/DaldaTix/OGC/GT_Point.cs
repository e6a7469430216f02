using System;
using System.Linq;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// Models a single point ootionaly having a z-ordinate (3D) and/or a measured value (m-ordinate).
    /// </summary>
    /// <remarks>This class is a covariant having a reference type point of type T. The different point
    /// implementations are defined as classes in their own right to alow for rapid calculations and 
    /// the avoidance of additional reference types.
    /// </remarks>
    public class GT_Point<T> : GT_Geometry<T>
        where T : struct, IKPoint
    {
        public double X
        {
            // Reads through the nullable, so on an empty point this and the other ordinate getters
            // throw InvalidOperationException rather than returning a default.
            get { return _pt.Value.X; }
        }
        public double Y
        {
            get { return _pt.Value.Y; }
        }
        public double? Z
        {
            // Null when the point type carries no z-ordinate.
            get { return _pt.Value.Z; }
        }
        public double? M
        {
            get { return _pt.Value.M; }
        }

        /// <summary>
        /// Creates an empty point.
        /// </summary>
        public GT_Point() : this(null) { }

        /// <summary>
        /// Creates a new instance of the GT_Point class of the required point type.
        /// </summary>
        /// <param name="pt">An instance of IKPoint of the required dimensionality to initialise this geometry.</param>
        public GT_Point(T? pt)
        {
                // A null argument is accepted and yields an empty point (IsEmpty is true).
                _pt = pt;
        }

        /// <summary>
        /// A method to create a point from the parameters passed.
        /// </summary>
        /// <param name="X">The desired X-ordinate.</param>
        /// <param name="Y">The desired Y-ordinate.</param>
        /// <returns>A non-null point</returns>
        public static GT_Point<KPointXY> Create(double X, double Y)
        {
            KPointXY pt = new KPointXY(X, Y);
            return (new GT_Point<KPointXY>(pt));
        }

        /// <summary>
        /// Implementation of the dimesnion property.
        /// </summary>
        /// <returns>It is always a Point type so it always returns Point.
        /// </returns>
        /// <remarks>This is a property of the interface.</remarks>
        public override GeomDims Dimension
        {
            get { return GeomDims.Point; }
        }

        /// <summary>
        /// Gets the geometry type as per the OGC Standard.
        /// </summary>
        public override string GeometryType
        {
            get
            {
                // Builds the ordinate suffix, for example Z and M together give "ZM", so a
                // measured 3D point reads "Point ZM" and a plain 2D point reads "Point".
                string posStr = (this.Is3D ? "Z" : "") + (this.IsMeasured ? "M" : "");
                return ("Point" + (posStr == "" ? "" : " ") + posStr);
            }
        }

        /// <summary>
        /// Gets the envelope data for this geometry.
        /// </summary>
        /// <returns>The envelope for this geometry as described by the EnvelopeData structure.</returns>
        /// <remarks>This method overrides the abstract in the base. The base provides a lazy-loaded, cached property.
        /// </remarks>
        protected override EnvelopeData GetEnvelopeData()
        {
            // A point's envelope is degenerate: min and max are the same coordinate, for example
            // (3,4) gives (3,4,3,4). Throws on an empty point.
            return (new EnvelopeData(_pt.Value.X, _pt.Value.Y, _pt.Value.X, _pt.Value.Y));
        }

        /// <summary>
        /// Determines if the geometry is empty.
        /// </summary>
        /// <remarks>A point is empty when it holds no internal point data.
        /// </remarks>
        public override bool IsEmpty { get { return !_pt.HasValue; } }

        /// <summary>
        /// Implements the visitor pattern.
        /// </summary>
        /// <param name="visitor">A class implementing the IGT_Visitor interface.</param>
        /// <remarks>This method is internal because it requires familiarity with all the derived classes. It simple calls back to the visitor to 
        /// allow it double-dispatch to the most derived class of this isnatnce independantly of the declared type of this instance.
        /// </remarks>
        internal override void Accept(IGT_Visitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Gets the point instance as a reference of IKPoint
        /// </summary>
        /// <remarks>This exposes the interface.</remarks>
        public IKPoint Point
        {
            // Boxes the struct into the interface; an empty point yields null here.
            get { return _pt; }
        }
        /// <summary>
        /// The well-known-text to create an instance.
        /// </summary>
        public override string WKTTypeName
        {
            get
            {
                // Same text as GeometryType; the WKT writer uses GeometryType, so the two must
                // stay in step.
                string posStr = (this.Is3D ? "Z" : "") + (this.IsMeasured ? "M" : "");
                return ("Point" + (posStr == "" ? "" : " ") + posStr);
            }
        }

        /// <summary>
        /// The internal point.
        /// </summary>
        private System.Nullable<T> _pt;
    }
}
