/*
 * Arc geometry held as two corner points plus start and end angles, with both angles kept in the
 * range 0 up to but not including 360. The constructors pass the coordinates through
 * Utils.SwapIfGreater before storing them, while the Point1 and Point2 setters store the points as
 * given. Every setter raises PropertyChanged through the base class. Equality compares both points
 * and both angles exactly, and the hash combines them with ObjType 1.
 */
using System;
using DaldaTix.Data;

namespace DaldaTix.MifGeo
{
    public class MiGeoArc : MiGeoBase, IEquatable<MiGeoArc>
    {
        KPointXY point1;
        KPointXY point2;
        double startAngle;
        double endAngle;
        
        internal override void Accept(IMiGeoVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override int ObjType
        {
            get { return 1; }
        }

        public override string ObjName
        {
            get { return "Arc"; }
        }

        public KPointXY Point1
        {
            get { return point1; }
            set
            {
                point1 = value;
                OnPropertyChanged("Point1");
            }
        }

        public KPointXY Point2
        {
            get { return point2; }
            set
            {
                point2 = value;
                OnPropertyChanged("Point2");
            }
        }

        public double X1
        {
            get { return point1.X; }
        }

        public double Y1
        {
            get { return point1.Y; }
        }

        public double X2
        {
            get { return point2.X; }
        }

        public double Y2
        {
            get { return point2.Y; }
        }

        public double StartAngle
        {
            get { return startAngle; }
            set
            {
                // The remainder keeps the sign of its input, so negatives are shifted up. For
                // example, -90 gives -90 % 360 = -90, then adding 360 gives 270; 720 gives 0.
                startAngle = value % 360.0;
                startAngle = startAngle + (startAngle < 0 ? 360 : 0);
                OnPropertyChanged("StartAngle");
            }
        }

        public double EndAngle
        {
            get { return endAngle; }
            set
            {
                endAngle = value % 360.0;
                endAngle = endAngle + (endAngle < 0 ? 360 : 0);
                OnPropertyChanged("EndAngle");
            }
        }

        public MiGeoArc(KPointXY point1, KPointXY point2, double startAngle, double endAngle)
            : this(point1.X, point1.Y, point2.X, point2.Y, startAngle, endAngle)
        { }

        public MiGeoArc(double x1, double y1, double x2, double y2, double startAngle, double endAngle)
        {
            // X and Y are passed to SwapIfGreater separately, so each axis is handled on its own
            // before the corners are built.
            Utils.SwapIfGreater(ref x1, ref x2);
            Utils.SwapIfGreater(ref y1, ref y2);

            this.point1 = new KPointXY(x1, y1);
            this.point2 = new KPointXY(x2, y2);

            this.startAngle = startAngle % 360.0;
            this.startAngle = this.startAngle + (this.startAngle < 0 ? 360 : 0);

            this.endAngle = endAngle % 360.0;
            this.endAngle = this.endAngle + (this.endAngle < 0 ? 360 : 0);
        }

        protected override object clone()
        {
            return this.Clone();
        }

        public MiGeoArc Clone()
        {
            // Cloning goes back through the constructor, so the corners pass through SwapIfGreater
            // again and the angles are re-normalised. Values that are already normalised come out
            // unchanged.
            return new MiGeoArc(point1, point2, startAngle, endAngle);
        }

        public override bool Equals(MiGeoBase obj)
        {
            return Equals(obj as MiGeoArc);
        }
        public bool Equals(MiGeoArc obj)
        {
            // The GetType check makes an instance of a subclass unequal to a plain MiGeoArc, even
            // when all fields match.
            if (obj == null || GetType() != obj.GetType())
                return false;
            return point1 == obj.point1 && point2 == obj.point2 && startAngle == obj.startAngle && endAngle == obj.endAngle;
        }
        public override int GetHashCode()
        {
            // ObjType is included so that an arc hashes differently from another geometry kind
            // that has the same numbers.
            int v1 = ObjType;
            return Utils.CombineHashCodes(v1.GetHashCode(), point1.GetHashCode(),
                    point2.GetHashCode(), startAngle.GetHashCode(), endAngle.GetHashCode());
        }
    }
}
