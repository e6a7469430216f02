using System;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// Base class for the various types of geometry.
    /// </summary>
    public abstract class GT_Geometry
    {
        /// <summary>
        /// Gets the inherent dimension of this geometry object, which must be less than or equal to the coordinate dimension.
        /// For a Point geometry, this is 0; for a Curve geometry, this is 1; for a Surface geometry, this is 2. 
        /// </summary>
        public abstract GeomDims Dimension { get; }

        /// <summary>
        /// Gets the dimension of the coordinates in the geometry data: either 2, or 3, or 4.
        /// </summary>
        public abstract int CoordinateDimension { get; }

        /// <summary>
        /// The spatial dimension of the geometry data.  This is either 2 or 3.
        /// </summary>
        public abstract int SpatialDimension { get; }

        /// <summary>
        /// Gets a string that denotes the geometry type (e.g. "Point", "MultiLineString").
        /// </summary>
        public abstract string GeometryType { get; }

        /// <summary>
        /// The Spatial Reference System ID of the geometry.  This specifies the kind of coordinates
        /// contained in the geometry.
        /// </summary>
        public abstract int? SRID { get; }

        /// <summary>
        /// Gets an envelope (bounding box) for the geometry, as a geometric object.
        /// This envelope is the minimum and maximum X- and Y-coordinates.
        /// </summary>
        public abstract GT_Polygon<KPointXY> Envelope { get; }

        /// <summary>
        /// Gets the well-known text representation of the geometric object.
        /// </summary>
        public abstract string AsText { get; }

        /// <summary>
        /// Gets the binary well-known binary representation of the geometric object.
        /// </summary>
        public abstract byte[] AsBinary { get; }

        /// <summary>
        /// Gets a value determining whether the geometric object is empty.
        /// </summary>
        public abstract bool IsEmpty { get; }

        /// <summary>
        /// Gets a value determining whether the geometric object is simple.
        /// A geometry is simple if it has no anomalous geometric points, such as self intersection or self tangency.
        /// </summary>
        public abstract bool IsSimple { get; }

        /// <summary>
        /// Gets a value determining whether all the positions in the geometric object have 3D coordinates.
        /// </summary>
        public abstract bool Is3D { get; }

        /// <summary>
        /// Gets a value determining whether all the positions in the geometric object have m coordinates.
        /// The m denotes a parameter value, which can be used in route calibration applications.
        /// </summary>
        public abstract bool IsMeasured { get; }

        /// <summary>
        /// Gets the boundary of a geometric object.
        /// </summary>
        /// <remarks>
        /// The boundary, defined in [Egenhofer (1990)], is the set of points that are in the closure of a geometry
        /// but not in its interior.
        /// </remarks>
        public abstract GT_Geometry Boundary { get; }

        /// <summary>
        /// Double dispatch: each concrete class overrides this so the visitor's overload for its
        /// exact type is chosen.
        /// </summary>
        internal abstract void Accept(IGT_Visitor visitor);

        /// <summary>
        /// Indicates that the geometry's cache is dirty.
        /// </summary>
        /// <remarks>
        /// This method should be called after the geometry's coordinates have been changed.
        /// </remarks>
        public abstract void SetDirty();

        /// <summary>
        /// Gets the type name used in the well-known text representation of the geometric object.
        /// </summary>
        public abstract string WKTTypeName { get; }

        /// <summary>
        /// Parses the input string as an OGC well-known text representation. 
        /// </summary>
        /// <param name="str">
        /// The input string to parse.
        /// </param>
        public static GT_Geometry ParseWKT(string str)
        {
            // Any parse failure surfaces as an exception from the parser; TryParseWKT relies on
            // that to report false.
            return WKTParser.Parse(str);
        }

        /// <summary>
        /// Attempts to parse the input string as an OGC well-known text representation. 
        /// </summary>
        /// <param name="str">
        /// The input string to parse.
        /// </param>
        /// <param name="ogcObj">
        /// The OGC Geometry Object encapsulated by the string. If the input string is not a valid _WKT representation,
        /// this value is <c>null</c>.
        /// </param>
        public static bool TryParseWKT(string str, out GT_Geometry ogcObj)
        {
            // Every exception type is swallowed, including a null input, so callers only ever see
            // true or false.
            try
            {
                ogcObj = ParseWKT(str);
                return true;
            }
            catch
            {
                ogcObj = null;
                return false;
            }
        }
    }

    /// <summary>
    /// Implementation of the abstract <see cref="GT_Geometry"/> class.
    /// </summary>
    public abstract class GT_Geometry<T> : GT_Geometry
        where T : struct, IKPoint
    {
        /// <summary>
        /// Immutable min/max box in X and Y only; Z and M are never part of the envelope.
        /// </summary>
        protected internal struct EnvelopeData
        {
            public EnvelopeData(double minX, double minY, double maxX, double maxY)
            {
                _minX = minX;
                _minY = minY;
                _maxX = maxX;
                _maxY = maxY;
            }

            double _minX, _minY;
            double _maxX, _maxY;

            public double minX { get { return _minX; } }
            public double minY { get { return _minY; } }
            public double maxX { get { return _maxX; } }
            public double maxY { get { return _maxY; } }
        }

        /// <summary>
        /// These are per closed generic type, so every geometry with the same point type T shares
        /// one set of values.
        /// </summary>
        static readonly bool _is3D;
        static readonly bool _isMeasured;
        static readonly byte _cDim;
        static readonly byte _sDim;

        /// <summary>
        /// Runs once per T. If T lacks KPointAttribute the fields keep their defaults: not 3D, not
        /// measured, and both dimensions 0.
        /// </summary>
        static GT_Geometry()
        {
            Type t = typeof(T);
            Type attrType = typeof(KPointAttribute);
            if(Attribute.IsDefined(t, attrType))
            {
                KPointAttribute att = (KPointAttribute)Attribute.GetCustomAttribute(t, attrType);
                _is3D = att.Is3D;
                _isMeasured = att.IsMeasured;
                _cDim = att.CoordinateDimension;
                _sDim = att.SpatialDimension;
            }
        }

        /// <summary>
        /// Never assigned here, so SRID stays null unless set elsewhere.
        /// </summary>
        int? _srid;

        /// <summary>
        /// Cached box; null means not yet computed or invalidated by SetDirty.
        /// </summary>
        EnvelopeData? _envelope;
        internal EnvelopeData envelope
        {
            get
            {
                // Computed lazily on first use. An empty geometry makes GetEnvelopeData throw,
                // since First() finds no group.
                if(!_envelope.HasValue)
                    _envelope = GetEnvelopeData();
                return _envelope.Value;
            }
        }

        protected abstract EnvelopeData GetEnvelopeData();

        public override int CoordinateDimension { get { return _cDim; } }
        public override int SpatialDimension { get { return _sDim; } }
        public override int? SRID { get { return _srid; } }
        public override GT_Polygon<KPointXY> Envelope
        {
            get
            {
                // Five points, with the last repeating the first, close the ring counter-clockwise
                // from the lower-left corner. PointN(1) is therefore (minX,minY) and PointN(3) is
                // (maxX,maxY), which collection envelopes depend on.
                KPointList<KPointXY> r = new KPointList<KPointXY>(5);
                r.Add(new KPointXY(envelope.minX, envelope.minY));
                r.Add(new KPointXY(envelope.maxX, envelope.minY));
                r.Add(new KPointXY(envelope.maxX, envelope.maxY));
                r.Add(new KPointXY(envelope.minX, envelope.maxY));
                r.Add(new KPointXY(envelope.minX, envelope.minY));
                return new GT_Polygon<KPointXY>(new GT_LinearRing<KPointXY>(r));
            }
        }
        public override string AsText { get { throw new NotImplementedException(); } }
        public override byte[] AsBinary { get { throw new NotImplementedException(); } }
        public override bool IsSimple { get { throw new NotImplementedException(); } }
        public override bool Is3D { get { return _is3D; } }
        public override bool IsMeasured { get { return _isMeasured; } }
        public override GT_Geometry Boundary { get { throw new NotImplementedException(); } }

        /// <summary>
        /// Only the envelope is cached, so clearing it is enough after coordinates change.
        /// </summary>
        public override void SetDirty()
        {
            _envelope = null;
        }
    }
}
