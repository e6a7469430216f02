/*
 * Reads Well-Known Text geometries from a TextReader and yields each one as a GeomData, built
 * lazily and tagged with its geometry kind and coordinate dimension. A single word reader is the
 * shared cursor. Every GetOGC... parser is entered with the current word on the geometry's opening
 * "(" and returns with it on the matching ")", so composite parsers call the simpler ones in a
 * loop and step over the commas between them. The coordinate dimension travels by ref through the
 * whole descent: when it is not preset, the first coordinate tuple fixes it, and every later tuple
 * in the same top-level geometry is read with that count. Generic builders then turn the untyped
 * intermediate lists into typed geometries, replacing null members with empty geometries or
 * dropping empty members according to the skip-empty flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// All enumerations share the one word reader built in the constructor, so the text is consumed
    /// as it is enumerated rather than re-read.
    /// </summary>
    public class WKTReader : IEnumerable<WKTReader.GeomData>
    {
        /// <summary>
        /// Kind of geometry reported with each item. The numbers follow the OGC well-known-binary
        /// type codes. Unknown is never produced by the parser here, and CreateEmptyGeometry throws
        /// for it.
        /// </summary>
        public enum GeomTypes : short
        {
            Unknown = -1,
            Point = 1,
            LineString = 2,
            Polygon = 3,
            MultiPoint = 4,
            MultiLineString = 5,
            MultiPolygon = 6,
            GeometryCollection = 7,
            PolyhedralSurface = 15,
            TIN = 16,
        }

        /// <summary>
        /// Coordinate layout. Unknown means "not fixed yet", and the first parsed point decides it.
        /// The other values are the offsets that the well-known-binary type codes add for Z, M and
        /// ZM.
        /// </summary>
        public enum DimTypes : short
        {
            Unknown = -1,
            D2 = 0,
            D3 = 1000,
            D2M = 2000,
            D3M = 3000
        }

        /// <summary>
        /// One parsed geometry, with the kind and dimension resolved while reading it. It also
        /// holds the members of a geometry collection before they are typed.
        /// </summary>
        public struct GeomData
        {
            public GeomTypes GeomType { get; private set; }

            public DimTypes DimType { get; private set; }

            /// <summary>
            /// Null when the text held no coordinates and no dimension was preset, for example
            /// "POINT ()", because no point type could be chosen. GeomType still tells what kind it
            /// was.
            /// </summary>
            public GT_Geometry Geometry { get; private set; }

            public GeomData(GeomTypes gType, DimTypes dType, GT_Geometry geom) : this()
            {
                GeomType = gType;
                DimType = dType;
                Geometry = geom;
            }
        }

        /// <summary>
        /// What follows a geometry keyword: a bare "(", or a Z, M or ZM tag that must itself be
        /// followed by "(". error is the default value and also stands for any other word.
        /// </summary>
        enum AdditionalSymbols
        {
            error = 0,
            lparen,
            z,
            m,
            zm
        }

        /// <summary>
        /// Shared cursor whose current word is read by every parsing method, so the order of
        /// ReadWord calls across methods is part of the grammar.
        /// </summary>
        readonly WKTWordReader _owr;
        /// <summary>
        /// Dimension imposed on every top-level geometry; Unknown lets each geometry infer its own.
        /// When set, tuples are read with exactly that many numbers, and a conflicting Z/M/ZM tag
        /// or M-suffixed keyword is rejected.
        /// </summary>
        readonly DimTypes _dType;
        /// <summary>
        /// When true, empty items are left out of the top-level sequence and out of the parts of
        /// polygons, surfaces, TINs, multi-geometries and collections. When false they are kept as
        /// null or empty geometries.
        /// </summary>
        readonly bool _skipEmpty;

        /// <summary>
        /// Private, so instances can only come from the constructors that take a TextReader.
        /// </summary>
        WKTReader() { }

        /// <summary>
        /// Any dimension, empty items kept (an EMPTY item has a null Geometry).
        /// </summary>
        public WKTReader(TextReader rdr, bool onlyEnCul)
            : this(rdr, onlyEnCul, DimTypes.Unknown, false) { }

        /// <summary>
        /// Fixes the dimension for every geometry and keeps empty items. onlyEnCul is passed
        /// through to the word reader unchanged.
        /// </summary>
        public WKTReader(TextReader rdr, bool onlyEnCul, DimTypes dType)
            : this(rdr, onlyEnCul, dType, false) { }

        /// <summary>
        /// The word reader is created here once and reused for the whole life of the instance.
        /// </summary>
        public WKTReader(TextReader rdr, bool onlyEnCul, DimTypes dType, bool skipEmpty)
        {
            _owr = new WKTWordReader(rdr, onlyEnCul);
            _dType = dType;
            _skipEmpty = skipEmpty;
        }

        /// <summary>
        /// Lazy iterator: each MoveNext pulls one keyword and parses one complete geometry. A null
        /// word from ReadWord ends the sequence. A malformed geometry surfaces as a FormatException
        /// thrown from MoveNext.
        /// </summary>
        public IEnumerator<GeomData> GetEnumerator()
        {
            // The word read here is the geometry keyword. The previous geometry left the cursor on
            // its closing ")", so each call advances to the next keyword.
            while (_owr.ReadWord() != null)
            {
                // Reset for each item so a dimension inferred for one geometry does not carry over
                // to the next. For example, "POINT (1 2)" followed by "POINT (1 2 3)" yields D2
                // and then D3.
                var gt = _dType;
                GeomTypes g;
                var geom = GetOGCGeometry(out g, ref gt);
                // Null covers text with no coordinates at all; IsEmpty covers geometries built
                // with no content.
                if (_skipEmpty && (geom == null || geom.IsEmpty))
                    continue;
                yield return new GeomData(g, gt, geom);
            }
        }

        /// <summary>
        /// Non-generic IEnumerable support, delegating to the typed iterator.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Dispatches on the keyword in the current word. It reads the optional dimension tag and
        /// the opening "(", merges the tag with the dimension passed in, then calls the matching
        /// parser, which leaves the cursor on the closing ")". dType is ref so a caller such as the
        /// collection parser sees the dimension the geometry settled on.
        /// </summary>
        GT_Geometry GetOGCGeometry(out GeomTypes gType, ref DimTypes dType)
        {
            // Captured before GetAdditionalSymbol moves the cursor past the keyword.
            var word = _owr.CurrentWordUpper;
            var addS = GetAdditionalSymbol();
            // Any word after the keyword other than "(", or a Z/M/ZM tag followed by "(", stops
            // parsing here.
            if (addS == AdditionalSymbols.error)
                throw new FormatException(String.Format("Invalid term \"{0}\"", _owr.CurrentWord));
            DimTypes addDT;
            // Maps the tag to a dimension: Z gives D3, M gives D2M and ZM gives D3M. A bare "("
            // gives Unknown, meaning the keyword imposes nothing.
            switch (addS)
            {
                case AdditionalSymbols.z:
                    addDT = DimTypes.D3;
                    break;
                case AdditionalSymbols.m:
                    addDT = DimTypes.D2M;
                    break;
                case AdditionalSymbols.zm:
                    addDT = DimTypes.D3M;
                    break;
                default:
                    addDT = DimTypes.Unknown;
                    break;
            }
            // Worked cases: a preset of Unknown with "POINT Z (...)" takes D3. A preset of D3 with
            // "POINT Z" passes, and a preset of D2 with "POINT Z" throws. An untagged keyword
            // leaves the preset, or Unknown, in place.
            if (dType == DimTypes.Unknown)//если общий тип не задан
                dType = addDT;
            else if (addDT != DimTypes.Unknown && addDT != dType)//если общий тип задан и тип в опсании геометрии и заданный общий отличвются
                throw new FormatException(String.Format("Incorrect DimType \"{0}\"", _owr.CurrentWord));

            switch (word)
            {
                case "POINT":
                    gType = GeomTypes.Point;
                    return GetOGCPoint(ref dType);
                case "POINTM":
                    // The M-suffixed keywords force D2M. They refuse any separate tag, so "POINTM
                    // M (...)" throws, and any preset other than Unknown or D2M. The same check
                    // repeats for each ...M case below.
                    if (addDT != DimTypes.Unknown || dType != DimTypes.Unknown && dType != DimTypes.D2M)
                        throw new FormatException(String.Format("Invalid term \"{0}\"", _owr.CurrentWord));
                    dType = DimTypes.D2M;
                    gType = GeomTypes.Point;
                    return GetOGCPoint(ref dType);
                case "LINESTRING":
                    gType = GeomTypes.LineString;
                    return GetOGCLineString(ref dType);
                case "LINESTRINGM":
                    if (addDT != DimTypes.Unknown || dType != DimTypes.Unknown && dType != DimTypes.D2M)
                        throw new FormatException(String.Format("Invalid term \"{0}\"", _owr.CurrentWord));
                    dType = DimTypes.D2M;
                    gType = GeomTypes.LineString;
                    return GetOGCLineString(ref dType);
                case "POLYGON":
                    gType = GeomTypes.Polygon;
                    return GetOGCPolygon(ref dType);
                case "POLYGONM":
                    if (addDT != DimTypes.Unknown || dType != DimTypes.Unknown && dType != DimTypes.D2M)
                        throw new FormatException(String.Format("Invalid term \"{0}\"", _owr.CurrentWord));
                    dType = DimTypes.D2M;
                    gType = GeomTypes.Polygon;
                    return GetOGCPolygon(ref dType);
                case "POLYHEDRALSURFACE":
                // Alternate spelling accepted for the same surface parser.
                case "POLYHEDRON":
                    gType = GeomTypes.PolyhedralSurface;
                    return GetOGCPolyhedralSurface(ref dType);
                case "POLYHEDRALSURFACEM":
                    if (addDT != DimTypes.Unknown || dType != DimTypes.Unknown && dType != DimTypes.D2M)
                        throw new FormatException(String.Format("Invalid term \"{0}\"", _owr.CurrentWord));
                    dType = DimTypes.D2M;
                    gType = GeomTypes.PolyhedralSurface;
                    return GetOGCPolyhedralSurface(ref dType);
                // A triangle is reported with the Polygon kind; only its geometry object is a
                // triangle type. So an empty triangle inside a collection comes back as an empty
                // polygon.
                case "TRIANGLE":
                    gType = GeomTypes.Polygon;
                    return GetOGCTriangle(ref dType);
                case "TRIANGLEM":
                    if (addDT != DimTypes.Unknown || dType != DimTypes.Unknown && dType != DimTypes.D2M)
                        throw new FormatException(String.Format("Invalid term \"{0}\"", _owr.CurrentWord));
                    dType = DimTypes.D2M;
                    gType = GeomTypes.Polygon;
                    return GetOGCTriangle(ref dType);
                case "TIN":
                    gType = GeomTypes.TIN;
                    return GetOGCTin(ref dType);
                case "TINM":
                    if (addDT != DimTypes.Unknown || dType != DimTypes.Unknown && dType != DimTypes.D2M)
                        throw new FormatException(String.Format("Invalid term \"{0}\"", _owr.CurrentWord));
                    dType = DimTypes.D2M;
                    gType = GeomTypes.TIN;
                    return GetOGCTin(ref dType);
                case "MULTIPOINT":
                    gType = GeomTypes.MultiPoint;
                    return GetOGCMultipoint(ref dType);
                case "MULTIPOINTM":
                    if (addDT != DimTypes.Unknown || dType != DimTypes.Unknown && dType != DimTypes.D2M)
                        throw new FormatException(String.Format("Invalid term \"{0}\"", _owr.CurrentWord));
                    dType = DimTypes.D2M;
                    gType = GeomTypes.MultiPoint;
                    return GetOGCMultipoint(ref dType);
                case "MULTILINESTRING":
                    gType = GeomTypes.MultiLineString;
                    return GetOGCMultilinestring(ref dType);
                case "MULTILINESTRINGM":
                    if (addDT != DimTypes.Unknown || dType != DimTypes.Unknown && dType != DimTypes.D2M)
                        throw new FormatException(String.Format("Invalid term \"{0}\"", _owr.CurrentWord));
                    dType = DimTypes.D2M;
                    gType = GeomTypes.MultiLineString;
                    return GetOGCMultilinestring(ref dType);
                case "MULTIPOLYGON":
                    gType = GeomTypes.MultiPolygon;
                    return GetOGCMultipolygon(ref dType);
                case "MULTIPOLYGONM":
                    if (addDT != DimTypes.Unknown || dType != DimTypes.Unknown && dType != DimTypes.D2M)
                        throw new FormatException(String.Format("Invalid term \"{0}\"", _owr.CurrentWord));
                    dType = DimTypes.D2M;
                    gType = GeomTypes.MultiPolygon;
                    return GetOGCMultipolygon(ref dType);
                case "GEOMETRYCOLLECTION":
                    gType = GeomTypes.GeometryCollection;
                    return GetOGCGeometryCollection(ref dType);
                case "GEOMETRYCOLLECTIONM":
                    if (addDT != DimTypes.Unknown || dType != DimTypes.Unknown && dType != DimTypes.D2M)
                        throw new FormatException(String.Format("Invalid term \"{0}\"", _owr.CurrentWord));
                    dType = DimTypes.D2M;
                    gType = GeomTypes.GeometryCollection;
                    return GetOGCGeometryCollection(ref dType);
                default:
                    throw new FormatException(String.Format("Invalid term \"{0}\"", _owr.CurrentWord));
            }
        }

        /// <summary>
        /// Consumes one or two words after the keyword. It returns lparen for a direct "(", z/m/zm
        /// when that tag is followed by "(", and error otherwise. On a non-error result the current
        /// word is the opening "(", which is the entry state every GetOGC... parser expects.
        /// </summary>
        AdditionalSymbols GetAdditionalSymbol()
        {
            AdditionalSymbols dType = AdditionalSymbols.error;
            _owr.ReadWordNoEmpty();
            switch (_owr.CurrentWordUpper)
            {
                case "(":
                    return AdditionalSymbols.lparen;
                case "Z":
                    dType = AdditionalSymbols.z;
                    break;
                case "M":
                    dType = AdditionalSymbols.m;
                    break;
                case "ZM":
                    dType = AdditionalSymbols.zm;
                    break;
                default:
                    return AdditionalSymbols.error;
            }
            // The tag must be followed immediately by "(", so "POINT Z 1 2 3" is rejected here.
            _owr.ReadWordNoEmpty();
            switch (_owr.CurrentWordUpper)
            {
                case "(":
                    return dType;
                default:
                    return AdditionalSymbols.error;
            }
        }

        /// <summary>
        /// Reads one coordinate tuple starting at the current word and leaves the cursor on the
        /// word after it, normally "," or ")". It returns null for an empty tuple; otherwise it
        /// boxes a KPointXY, KPointH, KPointM or KPointHM chosen by dType, inferring dType first
        /// when it is Unknown.
        /// </summary>
        IKPoint GetKPoint(ref DimTypes dType)
        {
            // When the current word is already ")", for example "()", the result is null. The ")"
            // is not consumed and dType is not fixed.
            if (_owr.CurrentWord == ")")
                return null;

            switch (dType)
            {
                // Counts numbers until a delimiter. Trace "1 2 3 ,": x=1, y=2, the next word "3"
                // is not a delimiter so z=3, and the next word "," gives D3. Three untagged
                // numbers are therefore always XYZ, never XYM; a measured 2D point needs an M tag
                // or an M keyword.
                case DimTypes.Unknown:
                    {
                        var x = Double.Parse(_owr.CurrentWord, Utils.EnFormatInfo);
                        var y = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                        string deli = _owr.ReadWord();
                        if (deli == "," || deli == ")")//d2
                        {
                            dType = DimTypes.D2;
                            return new KPointXY(x, y);
                        }
                        // The word just read as a possible delimiter was a number, so it is parsed
                        // from CurrentWord instead of reading again.
                        var z = Double.Parse(_owr.CurrentWord, Utils.EnFormatInfo);
                        deli = _owr.ReadWord();
                        if (deli == "," || deli == ")")//d3
                        {
                            dType = DimTypes.D3;
                            return new KPointH(x, y, z);
                        }
                        var m = Double.Parse(_owr.CurrentWord, Utils.EnFormatInfo);
                        deli = _owr.ReadWord();
                        if (deli == "," || deli == ")")//d3m
                        {
                            dType = DimTypes.D3M;
                            return new KPointHM(x, y, z, m);
                        }
                        // Reached with five or more numbers in one tuple.
                        throw new FormatException("Invalid Format");
                    }
                // With the dimension known, no counting is done. Exactly the expected numbers are
                // parsed, then one more word is read so the delimiter becomes current, matching
                // the inference branch.
                case DimTypes.D2://d2
                    {
                        var x = Double.Parse(_owr.CurrentWord, Utils.EnFormatInfo);
                        var y = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                        _owr.ReadWord();
                        return new KPointXY(x, y);
                    }
                case DimTypes.D3://d3
                    {
                        var x = Double.Parse(_owr.CurrentWord, Utils.EnFormatInfo);
                        var y = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                        var z = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                        _owr.ReadWord();
                        return new KPointH(x, y, z);
                    }
                case DimTypes.D2M://d2m
                    {
                        var x = Double.Parse(_owr.CurrentWord, Utils.EnFormatInfo);
                        var y = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                        var m = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                        _owr.ReadWord();
                        return new KPointM(x, y, m);
                    }
                case DimTypes.D3M://d3m
                    {
                        var x = Double.Parse(_owr.CurrentWord, Utils.EnFormatInfo);
                        var y = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                        var z = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                        var m = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                        _owr.ReadWord();
                        return new KPointHM(x, y, z, m);
                    }
                // Reached only for a value outside the five named DimTypes.
                default://недопустимая комбинация
                    throw new FormatException(String.Format("Invalid DimType \"{0}\"", dType));
            }
        }

        /// <summary>
        /// Reads a comma-separated tuple list up to the list's ")", which is left as the current
        /// word. The KPointList of the matching point type is returned as object because its
        /// element type is only known at run time. It returns null only when dType was Unknown and
        /// the list was empty; with a known dimension, an empty list comes back as an empty
        /// KPointList.
        /// </summary>
        object GetKPointsToCloseParen(ref DimTypes dType)
        {
            IKPoint fPoint = null;
            // With no dimension yet, the first tuple is parsed by GetKPoint to decide it, and is
            // added to the list below.
            if (dType == DimTypes.Unknown)
            {
                fPoint = GetKPoint(ref dType);
                if (fPoint == null)
                    return null;
                // Steps from the separator onto the next tuple's first number. If the first tuple
                // ended with ")", the loops below do not run.
                if (_owr.CurrentWord == ",")
                    _owr.ReadWord();
            }
            switch (dType)
            {
                case DimTypes.D2://d2
                    {
                        KPointList<KPointXY> kp = new KPointList<KPointXY>();
                        if (fPoint != null)
                            kp.Add((KPointXY)fPoint);
                        // Trace "1 2 , 3 4 )" with dType Unknown: GetKPoint reads (1,2) and sets
                        // D2, and the comma is skipped. This loop then reads (3,4), the following
                        // ReadWord returns ")", and the loop ends with two points. The loop stops
                        // only on ")".
                        while (_owr.CurrentWord != ")")
                        {
                            var x = Double.Parse(_owr.CurrentWord, Utils.EnFormatInfo);
                            var y = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                            kp.Add(new KPointXY(x, y));
                            if (_owr.ReadWord() == ",")
                                _owr.ReadWord();
                        }
                        return kp;
                    }
                case DimTypes.D3://d3
                    {
                        KPointList<KPointH> kp = new KPointList<KPointH>();
                        if (fPoint != null)
                            kp.Add((KPointH)fPoint);
                        while (_owr.CurrentWord != ")")
                        {
                            var x = Double.Parse(_owr.CurrentWord, Utils.EnFormatInfo);
                            var y = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                            var z = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                            kp.Add(new KPointH(x, y, z));
                            if (_owr.ReadWord() == ",")
                                _owr.ReadWord();
                        }
                        return kp;
                    }
                case DimTypes.D2M://d2m
                    {
                        KPointList<KPointM> kp = new KPointList<KPointM>();
                        if (fPoint != null)
                            kp.Add((KPointM)fPoint);
                        while (_owr.CurrentWord != ")")
                        {
                            var x = Double.Parse(_owr.CurrentWord, Utils.EnFormatInfo);
                            var y = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                            var m = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                            kp.Add(new KPointM(x, y, m));
                            if (_owr.ReadWord() == ",")
                                _owr.ReadWord();
                        }
                        return kp;
                    }
                case DimTypes.D3M://d3m
                    {
                        KPointList<KPointHM> kp = new KPointList<KPointHM>();
                        if (fPoint != null)
                            kp.Add((KPointHM)fPoint);
                        while (_owr.CurrentWord != ")")
                        {
                            var x = Double.Parse(_owr.CurrentWord, Utils.EnFormatInfo);
                            var y = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                            var z = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                            var m = Double.Parse(_owr.ReadWord(), Utils.EnFormatInfo);
                            kp.Add(new KPointHM(x, y, z, m));
                            if (_owr.ReadWord() == ",")
                                _owr.ReadWord();
                        }
                        return kp;
                    }
                default://недопустимая комбинация
                    throw new FormatException(String.Format("Invalid DimType \"{0}\"", dType));
            }
        }

        /// <summary>
        /// Parses the single tuple inside the point's parentheses. The cursor arrives on "(" and
        /// leaves on ")".
        /// </summary>
        GT_Geometry GetOGCPoint(ref DimTypes dType)
        {
            _owr.ReadWord();

            GT_Geometry geom;
            var p = GetKPoint(ref dType);
            // dType is still Unknown only when the parentheses were empty and nothing was preset,
            // giving a null geometry. With a known dimension, an empty tuple gives a point built
            // from a null coordinate.
            switch (dType)
            {
                case DimTypes.Unknown:
                    geom = null;
                    break;
                case DimTypes.D2:
                    geom = new GT_Point<KPointXY>((KPointXY?)p);
                    break;
                case DimTypes.D3:
                    geom = new GT_Point<KPointH>((KPointH?)p);
                    break;
                case DimTypes.D2M:
                    geom = new GT_Point<KPointM>((KPointM?)p);
                    break;
                case DimTypes.D3M:
                    geom = new GT_Point<KPointHM>((KPointHM?)p);
                    break;
                default://недопустимая комбинация
                    throw new FormatException(String.Format("Invalid DimType \"{0}\"", dType));
            }

            // Rejects extra tuples: "POINT (1 2, 3 4)" stops on ",".
            if (_owr.CurrentWord == ")")
                return geom;
            else
                throw new FormatException(String.Format("Invalid term \"{0}\" in Point defenition", _owr.CurrentWord));
        }

        /// <summary>
        /// A line string is one tuple list. dType stays Unknown only for "()" with no preset, which
        /// yields null.
        /// </summary>
        GT_Geometry GetOGCLineString(ref DimTypes dType)
        {
            _owr.ReadWord();
            GT_Geometry geom = null;
            var coords = GetKPointsToCloseParen(ref dType);
            switch (dType)
            {
                case DimTypes.Unknown://не были заполнены координаты, т.к. мы не прочитали ни одной точки и закрыли скобки
                    geom = null;
                    break;
                case DimTypes.D2:
                    geom = new GT_LineString<KPointXY>((KPointList<KPointXY>)coords);
                    break;
                case DimTypes.D3:
                    geom = new GT_LineString<KPointH>((KPointList<KPointH>)coords);
                    break;
                case DimTypes.D2M:
                    geom = new GT_LineString<KPointM>((KPointList<KPointM>)coords);
                    break;
                case DimTypes.D3M:
                    geom = new GT_LineString<KPointHM>((KPointList<KPointHM>)coords);
                    break;
                default://недопустимая комбинация
                    throw new FormatException(String.Format("Invalid DimType \"{0}\"", dType));
            }
            return geom;
        }

        /// <summary>
        /// Accepts two shapes after the opening "(". One is a list of rings, "((x y, ...), (x y,
        /// ...))", where the first ring is the exterior and the rest are interior. The other is a
        /// single flat tuple list, "(x y, ...)", taken as the exterior ring alone. Either way the
        /// cursor ends on the polygon's closing ")".
        /// </summary>
        GT_Geometry GetOGCPolygon(ref DimTypes dType)
        {
            if (_owr.ReadWordNoEmpty() == "(")
            {
                // Steps from the ring's "(" to its first number.
                _owr.ReadWord();
                GT_Geometry geom = null;
                var coords = GetKPointsToCloseParen(ref dType);
                switch (dType)
                {
                    case DimTypes.Unknown://внешнее кольцо не содержит точек
                        break;
                    case DimTypes.D2:
                        geom = new GT_LinearRing<KPointXY>((KPointList<KPointXY>)coords);
                        break;
                    case DimTypes.D3:
                        geom = new GT_LinearRing<KPointH>((KPointList<KPointH>)coords);
                        break;
                    case DimTypes.D2M:
                        geom = new GT_LinearRing<KPointM>((KPointList<KPointM>)coords);
                        break;
                    case DimTypes.D3M:
                        geom = new GT_LinearRing<KPointHM>((KPointList<KPointHM>)coords);
                        break;
                    default://недопустимая комбинация
                        throw new FormatException(String.Format("Invalid DimType \"{0}\"", dType));
                }
                // Interior rings are kept untyped because the dimension may only become known
                // while reading them, when the exterior ring was empty.
                var interror = new List<object>();
                // After the exterior ring's ")", the next word is either "," followed by the next
                // ring's "(", or the polygon's ")".
                if (_owr.ReadWordNoEmpty() == ",")//есть ещё внутреннее кольцо
                    _owr.ReadWordNoEmpty();
                while (_owr.CurrentWord == "(")
                {
                    _owr.ReadWord();
                    coords = GetKPointsToCloseParen(ref dType);
                    interror.Add(coords);
                    if (_owr.ReadWordNoEmpty() == ",")
                        _owr.ReadWordNoEmpty();
                }

                // Any word after the last ring other than the polygon's ")" is rejected.
                if (_owr.CurrentWord == ")")
                {
                    switch (dType)
                    {
                        case DimTypes.Unknown://полигон не содержит точек
                            return null;
                        case DimTypes.D2:
                            // geom may be null here if the exterior ring was empty but an interior
                            // ring fixed the dimension. The generic overload then substitutes an
                            // empty ring.
                            return GetOGCPolygon((GT_LinearRing<KPointXY>)geom, interror);
                        case DimTypes.D3:
                            return GetOGCPolygon((GT_LinearRing<KPointH>)geom, interror);
                        case DimTypes.D2M:
                            return GetOGCPolygon((GT_LinearRing<KPointM>)geom, interror);
                        case DimTypes.D3M:
                            return GetOGCPolygon((GT_LinearRing<KPointHM>)geom, interror);
                        default://недопустимая комбинация
                            throw new FormatException(String.Format("Invalid DimType \"{0}\"", dType));
                    }
                }
                else
                    throw new FormatException(String.Format("Invalid term \"{0}\" in Polygon defenition", _owr.CurrentWord));
            }//внешнее кольцо не задано
            else
            {
                // Flat form: ReadWordNoEmpty already put the cursor on the first number, or on ")"
                // for "()", which is where the tuple reader starts.
                var coords = GetKPointsToCloseParen(ref dType);
                switch (dType)
                {
                    case DimTypes.Unknown://если координаты не заданы
                        return null;
                    case DimTypes.D2:
                        return new GT_Polygon<KPointXY>(new GT_LinearRing<KPointXY>((KPointList<KPointXY>)coords));
                    case DimTypes.D3:
                        return new GT_Polygon<KPointH>(new GT_LinearRing<KPointH>((KPointList<KPointH>)coords));
                    case DimTypes.D2M:
                        return new GT_Polygon<KPointM>(new GT_LinearRing<KPointM>((KPointList<KPointM>)coords));
                    case DimTypes.D3M:
                        return new GT_Polygon<KPointHM>(new GT_LinearRing<KPointHM>((KPointList<KPointHM>)coords));
                    default://недопустимая комбинация
                        throw new FormatException(String.Format("Invalid DimType \"{0}\"", dType));
                }
            }
            
        }

        /// <summary>
        /// Types the interior rings. A null entry, meaning an empty ring read before the dimension
        /// was known, becomes an empty ring. An empty list becomes a ring over that empty list.
        /// With skip-empty on, both are dropped.
        /// </summary>
        GT_Polygon<T> GetOGCPolygon<T>(GT_LinearRing<T> exteror, List<object> intrro)
            where T : struct, IKPoint
        {
            var intr = new List<GT_LinearRing<T>>(intrro.Count);
            // The foreach cast expects each entry to be a KPointList<T> or null, which holds
            // because every ring in the polygon was read with the same ref dType.
            foreach (KPointList<T> inr in intrro)
                if (inr == null)
                {
                    if (!_skipEmpty)
                        intr.Add(new GT_LinearRing<T>());
                }
                else if (!_skipEmpty || inr.Count > 0)
                    intr.Add(new GT_LinearRing<T>(inr));
            // A null exterior ring is replaced so the polygon always has an exterior object.
            return new GT_Polygon<T>(exteror ?? new GT_LinearRing<T>(), intr);
        }

        /// <summary>
        /// A surface is "(" followed by polygon patches, each parsed by the polygon parser from its
        /// own "(", separated by commas. All patches share dType, so the first non-empty patch
        /// fixes the dimension for the rest.
        /// </summary>
        GT_Geometry GetOGCPolyhedralSurface(ref DimTypes dType)
        {
            var patches = new List<GT_Geometry>();
            _owr.ReadWordNoEmpty();
            while (_owr.CurrentWord == "(")
            {
                var g = GetOGCPolygon(ref dType);
                patches.Add(g);
                if (_owr.ReadWordNoEmpty() == ",")
                    _owr.ReadWordNoEmpty();
            }
            // If the loop stopped on anything but ")", such as a patch not starting with "(", the
            // text is rejected below.
            if (_owr.CurrentWord == ")")
            {
                switch (dType)
                {
                    case DimTypes.Unknown://если координаты не заданы
                        return null;
                    case DimTypes.D2:
                        return GetOGCPolyhedralSurface<KPointXY>(patches);
                    case DimTypes.D3:
                        return GetOGCPolyhedralSurface<KPointH>(patches);
                    case DimTypes.D2M:
                        return GetOGCPolyhedralSurface<KPointM>(patches);
                    case DimTypes.D3M:
                        return GetOGCPolyhedralSurface<KPointHM>(patches);
                    default://недопустимая комбинация
                        throw new FormatException(String.Format("Invalid DimType \"{0}\"", dType));
                }
            }
            throw new FormatException(String.Format("Invalid term \"{0}\" in PolyhedralSurface defenition", _owr.CurrentWord));
        }

        /// <summary>
        /// Types the patches. Null patches, meaning empty ones read before the dimension was known,
        /// become empty polygons, and empty ones are kept. With skip-empty on, both are dropped.
        /// </summary>
        GT_PolyhedralSurface<T> GetOGCPolyhedralSurface<T>(List<GT_Geometry> ptchsg)
            where T : struct, IKPoint
        {
            var pat = new List<GT_Polygon<T>>(ptchsg.Count);
            foreach (GT_Polygon<T> pch in ptchsg)
                if (pch == null)
                {
                    if(!_skipEmpty)
                        pat.Add(new GT_Polygon<T>());
                }
                else if (!_skipEmpty || !pch.IsEmpty)
                    pat.Add(pch);
            return new GT_PolyhedralSurface<T>(pat);
        }

        /// <summary>
        /// Accepts the same two shapes as a polygon, "((x y, ...))" or "(x y, ...)", but with
        /// exactly one ring. After the ring's ")" the very next word must be the triangle's ")", so
        /// interior rings are rejected.
        /// </summary>
        GT_Geometry GetOGCTriangle(ref DimTypes dType)
        {
            if (_owr.ReadWordNoEmpty() == "(")
            {
                _owr.ReadWord();
                var coords = GetKPointsToCloseParen(ref dType);
                if (_owr.ReadWord() == ")")
                {
                    switch (dType)
                    {
                        case DimTypes.Unknown://если координаты не заданы
                            return null;
                        case DimTypes.D2:
                            return new GT_Triangle<KPointXY>((KPointList<KPointXY>)coords);
                        case DimTypes.D3:
                            return new GT_Triangle<KPointH>((KPointList<KPointH>)coords);
                        case DimTypes.D2M:
                            return new GT_Triangle<KPointM>((KPointList<KPointM>)coords);
                        case DimTypes.D3M:
                            return new GT_Triangle<KPointHM>((KPointList<KPointHM>)coords);
                        default://недопустимая комбинация
                            throw new FormatException(String.Format("Invalid DimType \"{0}\"", dType));
                    }
                }
                else
                    throw new FormatException(String.Format("Invalid term \"{0}\" in Triangle defenition", _owr.CurrentWord));
            }
            else
            {
                // Flat form: the cursor is already on the first number.
                var coords = GetKPointsToCloseParen(ref dType);
                switch (dType)
                {
                    case DimTypes.Unknown://если координаты не заданы
                        return null;
                    case DimTypes.D2:
                        return new GT_Triangle<KPointXY>((KPointList<KPointXY>)coords);
                    case DimTypes.D3:
                        return new GT_Triangle<KPointH>((KPointList<KPointH>)coords);
                    case DimTypes.D2M:
                        return new GT_Triangle<KPointM>((KPointList<KPointM>)coords);
                    case DimTypes.D3M:
                        return new GT_Triangle<KPointHM>((KPointList<KPointHM>)coords);
                    default://недопустимая комбинация
                        throw new FormatException(String.Format("Invalid DimType \"{0}\"", dType));
                }
            }
            
        }

        /// <summary>
        /// A TIN is a parenthesised list of triangle patches, parsed like a polyhedral surface but
        /// with the triangle parser. The shared dType lets the first non-empty triangle fix the
        /// dimension.
        /// </summary>
        GT_Geometry GetOGCTin(ref DimTypes dType)
        {
            var patches = new List<GT_Geometry>();
            _owr.ReadWordNoEmpty();
            while (_owr.CurrentWord == "(")
            {
                var g = GetOGCTriangle(ref dType);
                patches.Add(g);
                if (_owr.ReadWordNoEmpty() == ",")
                    _owr.ReadWordNoEmpty();
            }
            if (_owr.CurrentWord == ")")
            {
                switch (dType)
                {
                    case DimTypes.Unknown://если координаты не заданы
                        return null;
                    case DimTypes.D2:
                        return GetOGCTin<KPointXY>(patches);
                    case DimTypes.D3:
                        return GetOGCTin<KPointH>(patches);
                    case DimTypes.D2M:
                        return GetOGCTin<KPointM>(patches);
                    case DimTypes.D3M:
                        return GetOGCTin<KPointHM>(patches);
                    default://недопустимая комбинация
                        throw new FormatException(String.Format("Invalid DimType \"{0}\"", dType));
                }
            }
            throw new FormatException(String.Format("Invalid term \"{0}\" in Tin defenition", _owr.CurrentWord));
        }

        /// <summary>
        /// Null triangles become empty GT_Triangle&lt;T&gt; entries and empty ones are kept. With
        /// skip-empty on, both are dropped.
        /// </summary>
        GT_Tin<T> GetOGCTin<T>(List<GT_Geometry> ptchsg)
            where T : struct, IKPoint
        {
            var pat = new List<GT_Triangle<T>>(ptchsg.Count);
            foreach (GT_Triangle<T> pch in ptchsg)
                if (pch == null)
                {
                    if (!_skipEmpty)
                        pat.Add(new GT_Triangle<T>());
                }
                else if (!_skipEmpty || !pch.IsEmpty)
                    pat.Add(pch);
            return new GT_Tin<T>(pat);
        }

        /// <summary>
        /// Accepts both "((1 2), (3 4))", with each point in its own parentheses, and the flat "(1
        /// 2, 3 4)". Points are gathered untyped as IKPoint, with null for empty ones, and typed
        /// once the dimension is known.
        /// </summary>
        GT_Geometry GetOGCMultipoint(ref DimTypes dType)
        {
            var ps = new List<IKPoint>();
            if (_owr.ReadWordNoEmpty() == "(")
            {
                while (_owr.CurrentWord == "(")
                {
                    // Steps inside the point's parentheses. GetKPoint then leaves the cursor on
                    // the point's ")", or returns null on "()". The next non-empty word is "," or
                    // the multipoint's ")".
                    _owr.ReadWord();
                    var p = GetKPoint(ref dType);
                    ps.Add(p);
                    if (_owr.ReadWordNoEmpty() == ",")
                        _owr.ReadWordNoEmpty();
                }
            }
            else
                while (_owr.CurrentWord != ")")
                {
                    // Flat form: the cursor is already on the first number, and GetKPoint leaves
                    // it on the separator. The loop ends on the closing ")".
                    var p = GetKPoint(ref dType);
                    ps.Add(p);
                    if (_owr.CurrentWord == ",")
                        _owr.ReadWord();
                }
            // In the nested form the loop may have stopped on a word that is neither "(" nor ")",
            // which is rejected below.
            if (_owr.CurrentWord == ")")
            {
                switch (dType)
                {
                    case DimTypes.Unknown://MP не содержит точек
                        return null;
                    case DimTypes.D2:
                        return GetOGCMultipoint<KPointXY>(ps);
                    case DimTypes.D3:
                        return GetOGCMultipoint<KPointH>(ps);
                    case DimTypes.D2M:
                        return GetOGCMultipoint<KPointM>(ps);
                    case DimTypes.D3M:
                        return GetOGCMultipoint<KPointHM>(ps);
                    default://недопустимая комбинация
                        throw new FormatException(String.Format("Invalid DimType \"{0}\"", dType));
                }
            }
            throw new FormatException(String.Format("Invalid term \"{0}\" in Multipoint defenition", _owr.CurrentWord));
        }

        /// <summary>
        /// Unboxes each point to T?; this works because all points were read with the same dType.
        /// Null points become empty GT_Point&lt;T&gt; entries unless skip-empty drops them; points
        /// with coordinates are always kept.
        /// </summary>
        GT_MultiPoint<T> GetOGCMultipoint<T>(List<IKPoint> ptsp)
            where T : struct, IKPoint
        {
            var pts = new List<GT_Point<T>>(ptsp.Count);
            foreach (IKPoint p in ptsp)
                if (p == null)
                {
                    if(!_skipEmpty)
                        pts.Add(new GT_Point<T>());
                }
                else
                    pts.Add(new GT_Point<T>((T?)p));
            return new GT_MultiPoint<T>(pts);
        }

        /// <summary>
        /// Parses "(" followed by comma-separated line strings, each from its own "(", all sharing
        /// dType.
        /// </summary>
        GT_Geometry GetOGCMultilinestring(ref DimTypes dType)
        {
            var clnsts = new List<GT_Geometry>();
            _owr.ReadWordNoEmpty();
            while (_owr.CurrentWord == "(")
            {
                var g = GetOGCLineString(ref dType);
                clnsts.Add(g);
                if (_owr.ReadWordNoEmpty() == ",")
                    _owr.ReadWordNoEmpty();
            }
            if (_owr.CurrentWord == ")")
            {
                switch (dType)
                {
                    case DimTypes.Unknown://MLS не содержит точек
                        return null;
                    case DimTypes.D2:
                        return GetOGCMultilinestring<KPointXY>(clnsts);
                    case DimTypes.D3:
                        return GetOGCMultilinestring<KPointH>(clnsts);
                    case DimTypes.D2M:
                        return GetOGCMultilinestring<KPointM>(clnsts);
                    case DimTypes.D3M:
                        return GetOGCMultilinestring<KPointHM>(clnsts);
                    default://недопустимая комбинация
                        throw new FormatException(String.Format("Invalid DimType \"{0}\"", dType));
                }
            }
            throw new FormatException(String.Format("Invalid term \"{0}\" in Multilinestring defenition", _owr.CurrentWord));
        }

        /// <summary>
        /// Null line strings become empty GT_LineString&lt;T&gt; entries and empty ones are kept.
        /// With skip-empty on, both are dropped.
        /// </summary>
        GT_MultiLineString<T> GetOGCMultilinestring<T>(List<GT_Geometry> scnsg)
            where T : struct, IKPoint
        {
            var cns = new List<GT_LineString<T>>(scnsg.Count);
            foreach (GT_LineString<T> sc in scnsg)
                if (sc == null)
                {
                    if(!_skipEmpty)
                        cns.Add(new GT_LineString<T>());
                }
                else if (!_skipEmpty || !sc.IsEmpty)
                    cns.Add(sc);
            return new GT_MultiLineString<T>(cns);
        }

        /// <summary>
        /// Parses "(" followed by comma-separated polygons, in either polygon shape, all sharing
        /// dType.
        /// </summary>
        GT_Geometry GetOGCMultipolygon(ref DimTypes dType)
        {
            var plgns = new List<GT_Geometry>();
            _owr.ReadWordNoEmpty();
            while (_owr.CurrentWord == "(")
            {
                var g = GetOGCPolygon(ref dType);
                plgns.Add(g);
                if (_owr.ReadWordNoEmpty() == ",")
                    _owr.ReadWordNoEmpty();
            }
            if (_owr.CurrentWord == ")")
            {
                switch (dType)
                {
                    case DimTypes.Unknown://MP не содержит точек
                        return null;
                    case DimTypes.D2:
                        return GetOGCMultipolygon<KPointXY>(plgns);
                    case DimTypes.D3:
                        return GetOGCMultipolygon<KPointH>(plgns);
                    case DimTypes.D2M:
                        return GetOGCMultipolygon<KPointM>(plgns);
                    case DimTypes.D3M:
                        return GetOGCMultipolygon<KPointHM>(plgns);
                    default://недопустимая комбинация
                        throw new FormatException(String.Format("Invalid DimType \"{0}\"", dType));
                }
            }
            throw new FormatException(String.Format("Invalid term \"{0}\" in Multipolygon defenition", _owr.CurrentWord));
        }

        /// <summary>
        /// Null members become empty GT_Polygon&lt;T&gt; entries and empty ones are kept. With
        /// skip-empty on, both are dropped.
        /// </summary>
        GT_MultiPolygon<T> GetOGCMultipolygon<T>(List<GT_Geometry> plgsg)
            where T : struct, IKPoint
        {
            var plgs = new List<GT_Polygon<T>>(plgsg.Count);
            foreach (GT_Polygon<T> plg in plgsg)
                if (plg == null)
                {
                    if(!_skipEmpty)
                        plgs.Add(new GT_Polygon<T>());
                }
                else if (!_skipEmpty || !plg.IsEmpty)
                    plgs.Add(plg);
            return new GT_MultiPolygon<T>(plgs);
        }

        /// <summary>
        /// Members are full tagged geometries parsed through GetOGCGeometry, so a member may carry
        /// its own Z/M/ZM tag. dType is shared across members: once one member fixes it, a later
        /// member with a different tag throws, so a collection never mixes dimensions.
        /// </summary>
        GT_Geometry GetOGCGeometryCollection(ref DimTypes dType)
        {
            var gmsg = new List<GeomData>();
            // Steps from the collection's "(" to the first member keyword, or to ")" for an empty
            // collection.
            _owr.ReadWord();
            while (_owr.CurrentWord != ")")
            {
                GeomTypes gType;
                var g = GetOGCGeometry(out gType, ref dType);
                // Records the dimension as known at this member. A leading empty member, read
                // before any coordinates, keeps Unknown and has a null Geometry.
                gmsg.Add(new GeomData(gType, dType, g));
                // After a member's closing ")", the next word is "," followed by the next keyword,
                // or the collection's ")".
                if (_owr.ReadWord() == ",")
                    _owr.ReadWord();
            }
            if (_owr.CurrentWord == ")")
            {
                switch (dType)
                {
                    case DimTypes.Unknown://GC не содержит геометрий
                        return null;
                    case DimTypes.D2:
                        return GetOGCGeometryCollection<KPointXY>(gmsg);
                    case DimTypes.D3:
                        return GetOGCGeometryCollection<KPointH>(gmsg);
                    case DimTypes.D2M:
                        return GetOGCGeometryCollection<KPointM>(gmsg);
                    case DimTypes.D3M:
                        return GetOGCGeometryCollection<KPointHM>(gmsg);
                    default://недопустимая комбинация
                        throw new FormatException(String.Format("Invalid DimType \"{0}\"", dType));
                }
            }
            return null;
        }

        /// <summary>
        /// Null members are rebuilt through CreateEmptyGeometry as empty geometries of their
        /// recorded kind. Non-null members are cast to GT_Geometry&lt;T&gt;, which holds because
        /// all members share the dimension.
        /// </summary>
        GT_GeometryCollection<T> GetOGCGeometryCollection<T>(List<GeomData> gmsg)
            where T : struct, IKPoint
        {
            var geoms = new List<GT_Geometry<T>>(gmsg.Count);
            foreach (var g in gmsg)
                if (g.Geometry == null)
                {
                    if(!_skipEmpty)
                        geoms.Add(CreateEmptyGeometry<T>(g.GeomType));
                }
                else if (!_skipEmpty || !g.Geometry.IsEmpty)
                    geoms.Add((GT_Geometry<T>)g.Geometry);
            return new GT_GeometryCollection<T>(geoms);
        }

        /// <summary>
        /// Builds an empty geometry of the given kind for point type T. Unknown, or any undeclared
        /// kind, throws FormatException.
        /// </summary>
        public static GT_Geometry<T> CreateEmptyGeometry<T>(GeomTypes gType)
            where T : struct, IKPoint
        {
            switch (gType)
            {
                case GeomTypes.Point:
                    return new GT_Point<T>();
                case GeomTypes.LineString:
                    return new GT_LineString<T>();
                case GeomTypes.Polygon:
                    return new GT_Polygon<T>();
                case GeomTypes.MultiPolygon:
                    return new GT_MultiPolygon<T>();
                case GeomTypes.MultiLineString:
                    return new GT_MultiLineString<T>();
                case GeomTypes.MultiPoint:
                    // The multipoint gets an explicit empty point list, while the other kinds use
                    // their parameterless constructors.
                    return new GT_MultiPoint<T>(new List<GT_Point<T>>());
                case GeomTypes.GeometryCollection:
                    return new GT_GeometryCollection<T>();
                case GeomTypes.PolyhedralSurface:
                    return new GT_PolyhedralSurface<T>();
                case GeomTypes.TIN:
                    return new GT_Tin<T>();
                default:
                    throw new FormatException(String.Format("Invalid GeomType \"{0}\"", gType));
            }
        }
    }
}
