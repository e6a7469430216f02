/*
 * Turns a data value into its MB literal text by visiting it. GetDataMBString builds a visitor
 * holding the object variable name and lets the value dispatch to its Visit overload. It then
 * returns the stored MBString. Dates and times become packed digit strings, numbers use
 * Utils.EnFormatInfo, logicals become 1 or 0, and strings are quoted. Object values delegate to
 * their own create operator.
 */
using System;

namespace DaldaTix.MiDataTypes
{
    internal class MiDataMBStringCreator : IMiDataVisitor
    {
        string obj_var_name;
        string MBString;
        public static string GetDataMBString(MiDataTypeBase val, string obj_var_name)
        {
            var creator = new MiDataMBStringCreator(obj_var_name);
            val.Accept(creator);
            return creator.MBString;
        }
        private MiDataMBStringCreator()
        { }
        public MiDataMBStringCreator(string obj_var_name)
        {
            this.obj_var_name = obj_var_name;
        }


        public void Visit(MiDate val)
        {
            MBString = val.val.ToString("yyyyMMdd");
        }

        public void Visit(MiDateTime val)
        {
            MBString = val.val.ToString("yyyyMMddHHmmssfff");
        }

        public void Visit(MiFloat val)
        {
            MBString = val.val.ToString("g", Utils.EnFormatInfo.NumberFormat);
        }

        public void Visit(MiInteger val)
        {
            MBString = val.val.ToString("g", Utils.EnFormatInfo.NumberFormat);
        }

        public void Visit(MiLogical val)
        {
            MBString = val.val ? "1" : "0";
        }

        public void Visit(MiObject val)
        {
            // The variable name is used only here, where it is handed to the object's create
            // operator.
            MBString = val.val.GetCreateOperator(obj_var_name);
        }

        public void Visit(MiSmallInt val)
        {
            MBString = val.val.ToString("g", Utils.EnFormatInfo.NumberFormat);
        }

        public void Visit(MiString val)
        {
            // Inner quotes are doubled inside the outer quotes, so the text a"b is written as
            // "a""b".
            MBString = "\"" + val.val.Replace("\"", "\"\"") + "\"";
        }

        public void Visit(MiTime val)
        {
            // This is a TimeSpan custom format, so hh is the hours component from 0 to 23. A time
            // of 13 h 5 min 9.25 s gives 130509250, which MiTime.TryParse reads back with
            // HHmmssfff.
            MBString = val.val.ToString("hhmmssfff");
        }
    }
}
