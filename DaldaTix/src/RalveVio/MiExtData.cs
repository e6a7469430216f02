/*
 * Sequential-layout structs into which native result data is marshalled. The field order and types
 * must match the native layout exactly. String fields use CharSet.Ansi, so each one is read from
 * an ANSI char* pointer.
 */
using System.Runtime.InteropServices;

namespace RalveVio
{
    // Структуры результатов, которые возвращает evalCommandEx (см. MIExt.ResTypes).
    // Строки передаются как ANSI (char*), как и остальные строки моста.

    [StructLayout(LayoutKind.Sequential)]
    public struct DataIntInt
    {
        /// <summary>
        /// Two 32-bit ints, one after another.
        /// </summary>
        public int a;
        public int b;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DataPoint
    {
        /// <summary>
        /// Two doubles, for example a coordinate pair.
        /// </summary>
        public double x;
        public double y;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DataStringString
    {
        public string s1;
        public string s2;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DataStringInt
    {
        /// <summary>
        /// An ANSI string pointer followed by an int.
        /// </summary>
        public string sVal;
        public int iVal;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DataStringStringString
    {
        public string s1;
        public string s2;
        public string s3;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DataStringStringStringString
    {
        public string s1;
        public string s2;
        public string s3;
        public string s4;
    }
}
