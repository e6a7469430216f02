/*
 * Defines the value kinds a data field can hold: date, date-time, float, integer, logical, object,
 * small integer, string and time. Each sealed class wraps one internal val and dispatches itself
 * to an IMiDataVisitor through Accept. GetDataMBString on the base runs such a visitor to produce
 * MB literal text. Most kinds also offer TryParse, which returns false with a null result on bad
 * input, and Parse, which throws FormatException instead. GetHashCode forwards to the wrapped
 * value in every class.
 */
using System;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using DaldaTix.MifGeo;

namespace DaldaTix.MiDataTypes
{
    public abstract class MiDataTypeBase
    {
        internal abstract void Accept(IMiDataVisitor visitor);

        /// <summary>
        /// Lets a geometry object be used wherever a data value is expected by wrapping it in a new
        /// MiObject on each conversion.
        /// </summary>
        public static implicit operator MiDataTypeBase(MiObjBase obj)
        {
            return new MiObject(obj);
        }

        /// <summary>
        /// The variable name is only used when the value is an object, where it goes into that
        /// object's create operator.
        /// </summary>
        public string GetDataMBString(string obj_var_name)
        {
            return MiDataMBStringCreator.GetDataMBString(this, obj_var_name);
        }
    }

    public sealed class MiDate : MiDataTypeBase
    {
        internal DateTime val;
        internal override void Accept(IMiDataVisitor visitor)
        {
            visitor.Visit(this);
        }
        public MiDate(DateTime val)
        {
            // The time of day is dropped, so the value matches what the yyyyMMdd text form can
            // hold.
            this.val = val.Date;
        }
        public override string ToString()
        {
            return val.ToString();
        }

        public override int GetHashCode()
        {
            return val.GetHashCode();
        }

        public static bool TryParse(string str, out MiDate val)
        {
            DateTime datetimesrt;
            // The text must be exactly eight digits in yyyyMMdd order; separators or extra
            // characters make parsing fail.
            if (DateTime.TryParseExact(str, "yyyyMMdd", Utils.EnFormatInfo, DateTimeStyles.None, out datetimesrt))
            {
                val = new MiDate(datetimesrt);
                return true;
            }
            val = null;
            return false;
        }

        public static MiDate Parse(string str)
        {
            MiDate val;
            if (!TryParse(str, out val))
                throw new FormatException("Incorrect string");
            return val;
        }
    }

    public sealed class MiDateTime : MiDataTypeBase
    {
        internal DateTime val;
        internal override void Accept(IMiDataVisitor visitor)
        {
            visitor.Visit(this);
        }

        public MiDateTime(DateTime val)
        {
            this.val = val;
        }

        public override string ToString()
        {
            return val.ToString();
        }

        public override int GetHashCode()
        {
            return val.GetHashCode();
        }

        public static bool TryParse(string str, out MiDateTime val)
        {
            DateTime datetimesrt;
            // Requires 17 digits, from the year through the milliseconds. This is the same layout
            // the MB creator writes for a date-time.
            if (DateTime.TryParseExact(str, "yyyyMMddHHmmssfff", Utils.EnFormatInfo, DateTimeStyles.None, out datetimesrt))
            {
                val = new MiDateTime(datetimesrt);
                return true;
            }
            val = null;
            return false;
        }

        public static MiDateTime Parse(string str)
        {
            MiDateTime val;
            if (!TryParse(str, out val))
                throw new FormatException("Incorrect string");
            return val;
        }
    }

    public sealed class MiFloat : MiDataTypeBase
    {
        internal double val;
        internal override void Accept(IMiDataVisitor visitor)
        {
            visitor.Visit(this);
        }

        public MiFloat(double val)
        {
            this.val = val;
        }

        public override string ToString()
        {
            return val.ToString();
        }

        public override int GetHashCode()
        {
            return val.GetHashCode();
        }

        public static bool TryParse(string str, out MiFloat val)
        {
            double valdbl;
            // Signs, a decimal point, thousands separators and exponents are allowed, all taken
            // from Utils.EnFormatInfo rather than the current culture.
            if (double.TryParse(str, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, Utils.EnFormatInfo, out valdbl))
            {
                val = new MiFloat(valdbl);
                return true;
            }
            val = null;
            return false;
        }

        public static MiFloat Parse(string str)
        {
            MiFloat val;
            if (!TryParse(str, out val))
                throw new FormatException("Incorrect string");
            return val;
        }
    }

    public sealed class MiInteger : MiDataTypeBase
    {
        internal int val;
        internal override void Accept(IMiDataVisitor visitor)
        {
            visitor.Visit(this);
        }
        public MiInteger(int val)
        {
            this.val = val;
        }

        public override string ToString()
        {
            return val.ToString();
        }

        public override int GetHashCode()
        {
            return val.GetHashCode();
        }
        public static bool TryParse(string str, out MiInteger val)
        {
            int valdbl;
            // This parser uses the current culture's default integer rules, unlike the other
            // parsers here, which pass Utils.EnFormatInfo.
            if (int.TryParse(str, out valdbl))
            {
                val = new MiInteger(valdbl);
                return true;
            }
            val = null;
            return false;
        }
        public static MiInteger Parse(string str)
        {
            MiInteger val;
            if (!TryParse(str, out val))
                throw new FormatException("Incorrect string");
            return val;
        }
    }

    public sealed class MiLogical : MiDataTypeBase
    {
        internal bool val;
        internal override void Accept(IMiDataVisitor visitor)
        {
            visitor.Visit(this);
        }

        public MiLogical(bool val)
        {
            this.val = val;
        }

        public override string ToString()
        {
            return val.ToString();
        }

        public override int GetHashCode()
        {
            return val.GetHashCode();
        }

        public static bool TryParse(string str, out MiLogical val)
        {
            // T or t is accepted as true before falling back to bool.TryParse, which takes True or
            // False in any letter case. F or f is rejected.
            if (str == "T" || str == "t")
            {
                val = new MiLogical(true);
                return true;
            }
            bool logicalbool;
            if (bool.TryParse(str, out logicalbool))
            {
                val = new MiLogical(logicalbool);
                return true;
            }
            val = null;
            return false;
        }

        public static MiLogical Parse(string str)
        {
            MiLogical val;
            if (!TryParse(str, out val))
                throw new FormatException("Incorrect string");
            return val;
        }
    }

    public sealed class MiObject : MiDataTypeBase
    {
        internal MiObjBase val;
        internal override void Accept(IMiDataVisitor visitor)
        {
            visitor.Visit(this);
        }
        /// <summary>
        /// Null is stored as given. ToString and GetHashCode then throw on a null val, because both
        /// dereference it.
        /// </summary>
        public MiObject(MiObjBase val)
        {
            this.val = val;
        }

        public override string ToString()
        {
            return val.ToString();
        }

        public override int GetHashCode()
        {
            return val.GetHashCode();
        }

        /// <summary>
        /// The conversions in both directions let MiObject and MiObjBase be used interchangeably.
        /// Converting a null MiObject to MiObjBase throws, because obj.val is read.
        /// </summary>
        public static implicit operator MiObject(MiObjBase obj)
        {
            return new MiObject(obj);
        }

        public static implicit operator MiObjBase(MiObject obj)
        {
            return obj.val;
        }
    }

    /// <summary>
    /// This kind has no TryParse or Parse, so it can only be created from a short value directly.
    /// </summary>
    public sealed class MiSmallInt : MiDataTypeBase
    {
        internal short val;
        internal override void Accept(IMiDataVisitor visitor)
        {
            visitor.Visit(this);
        }
        public MiSmallInt(short val)
        {
            this.val = val;
        }

        public override string ToString()
        {
            return val.ToString();
        }

        public override int GetHashCode()
        {
            return val.GetHashCode();
        }
    }

    public sealed class MiString : MiDataTypeBase
    {
        internal string val;
        internal override void Accept(IMiDataVisitor visitor)
        {
            visitor.Visit(this);
        }
        /// <summary>
        /// Null is kept as an empty string.
        /// </summary>
        public MiString(string val)
        {
            this.val = val ?? "";
        }

        public override string ToString()
        {
            return val;
        }

        public override int GetHashCode()
        {
            return val.GetHashCode();
        }
    }

    public sealed class MiTime : MiDataTypeBase
    {
        internal TimeSpan val;
        internal override void Accept(IMiDataVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Only the time of day of the given DateTime is kept, as a TimeSpan.
        /// </summary>
        public MiTime(DateTime val)
        {
            this.val = val.TimeOfDay;
        }

        public override string ToString()
        {
            return val.ToString();
        }

        public override int GetHashCode()
        {
            return val.GetHashCode();
        }

        public static bool TryParse(string str, out MiTime val)
        {
            DateTime datetimesrt;
            // TryParseExact fills in a date for the time-only text. The constructor then discards
            // that date, keeping only the 24-hour time down to milliseconds.
            if (DateTime.TryParseExact(str, "HHmmssfff", Utils.EnFormatInfo, DateTimeStyles.None, out datetimesrt))
            {
                val = new MiTime(datetimesrt);
                return true;
            }
            val = null;
            return false;
        }

        public static MiTime Parse(string str)
        {
            MiTime val;
            if (!TryParse(str, out val))
                throw new FormatException("Incorrect string");
            return val;
        }
    }
}
