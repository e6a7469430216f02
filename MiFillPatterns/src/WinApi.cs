/*
 * Declares the kernel32 functions for reading and rewriting the resources of a Windows module
 * file. To read, the module is opened with LoadLibraryEx and LOAD_LIBRARY_AS_DATAFILE, and its
 * entries are listed with EnumResourceNames and EnumResourceLanguages. Each entry is then located
 * with FindResourceEx, loaded with LoadResource and pinned with LockResource, and SizeofResource
 * gives its length; FreeLibrary releases the module. To write, changes are opened with
 * BeginUpdateResource, staged with UpdateResource and committed or dropped together by
 * EndUpdateResource. IS_INTRESOURCE and GET_RESOURCE_ID tell numeric resource IDs apart from
 * string-name pointers in the enumeration callbacks.
 */
using System;
using System.Runtime.InteropServices;

namespace MiProfiles
{
    /// <summary>
    /// Функции kernel32 для чтения и записи ресурсов модуля.
    /// </summary>
    internal static class WinApi
    {
        /// <summary>
        /// Win32 bitmap resource type; it is passed as an IntPtr wherever these functions take a
        /// type.
        /// </summary>
        public const int RT_BITMAP = 2;

        [Flags]
        public enum LoadLibraryFlags : uint
        {
            LOAD_LIBRARY_AS_DATAFILE = 0x00000002,
        }

        /// <summary>
        /// Enumeration callbacks; returning true continues the enumeration and returning false
        /// stops it, and lParam carries the caller's value through unchanged.
        /// </summary>
        public delegate bool EnumResNameProc(IntPtr hModule, IntPtr lpszType, IntPtr lpszName, IntPtr lParam);
        public delegate bool EnumResLangProc(IntPtr hModule, IntPtr lpszType, IntPtr lpszName, ushort wIDLanguage, IntPtr lParam);

        /// <summary>
        /// Имя ресурса - число, если старшие разряды указателя нулевые (MAKEINTRESOURCE)
        /// </summary>
        public static bool IS_INTRESOURCE(IntPtr value)
        {
            // Casting to ulong makes the shift logical, so a sign-extended pointer cannot shift
            // down to zero. For example, 0x65 gives 0 (a numeric ID), while any real string
            // pointer above 0xFFFF gives a nonzero value.
            return ((ulong)value.ToInt64() >> 16) == 0;
        }

        public static uint GET_RESOURCE_ID(IntPtr value)
        {
            // Meaningful only when IS_INTRESOURCE is true; for example, 0x65 gives 101.
            return (uint)(value.ToInt64() & 0xFFFF);
        }

        /// <summary>
        /// Returns IntPtr.Zero on failure, and SetLastError lets Marshal.GetLastWin32Error report
        /// the reason.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hReservedNull, LoadLibraryFlags dwFlags);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool FreeLibrary(IntPtr hModule);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool EnumResourceNames(IntPtr hModule, IntPtr lpszType, EnumResNameProc lpEnumFunc, IntPtr lParam);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool EnumResourceLanguages(IntPtr hModule, IntPtr lpszType, IntPtr lpName, EnumResLangProc lpEnumFunc, IntPtr lParam);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr FindResourceEx(IntPtr hModule, IntPtr lpType, IntPtr lpName, ushort wLanguage);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr LoadResource(IntPtr hModule, IntPtr hResInfo);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr LockResource(IntPtr hResData);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint SizeofResource(IntPtr hModule, IntPtr hResInfo);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr BeginUpdateResource(string pFileName, bool bDeleteExistingResources);

        /// <summary>
        /// Staged changes reach the file only through EndUpdateResource.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool UpdateResource(IntPtr hUpdate, IntPtr lpType, IntPtr lpName, ushort wLanguage, IntPtr lpData, uint cbData);

        /// <summary>
        /// With fDiscard set to true, every change staged since BeginUpdateResource is dropped.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool EndUpdateResource(IntPtr hUpdate, bool fDiscard);
    }
}
