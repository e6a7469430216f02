/*
 * Gets the shell's icon for a file extension without needing a real file, by asking the shell
 * about a made-up name with normal-file attributes. The native handle is wrapped, cloned into a
 * managed Icon and then destroyed, so the caller owns only the clone; null comes back when
 * wrapping fails.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace MapMngr
{
    public static class FileIconLoader
    {
#pragma warning disable 0169
        [StructLayout(LayoutKind.Sequential)]
        struct SHFILEINFO
        {
            public IntPtr hIcon;
            public IntPtr iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        const uint SHGFI_ICON = 0x000000100;     // get icon
        /// <summary>
        /// Large is zero, so it is selected whenever the small flag is absent.
        /// </summary>
        const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
        const uint SHGFI_SMALLICON = 0x000000001;     // get small icon
        const uint SHGFI_USEFILEATTRIBUTES = 0x000000010; 
        const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;

        [DllImport("shell32.dll")] 
        static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        static extern bool DestroyIcon(IntPtr hIcon);

        /// eg extension ".cs" - null when no icon found
        public static Icon GetFileIcon(string extension, bool largeIcon)
        {
            // ".cs" becomes "*.cs"; with SHGFI_USEFILEATTRIBUTES the shell does not need the file
            // to exist.
            string extension_fake_filename = "*" + extension;
            SHFILEINFO shinfo = new SHFILEINFO();
            if(largeIcon)
                SHGetFileInfo(extension_fake_filename, FILE_ATTRIBUTE_NORMAL, ref shinfo, (uint)Marshal.SizeOf(shinfo), SHGFI_LARGEICON | SHGFI_ICON | SHGFI_USEFILEATTRIBUTES);
            else
                SHGetFileInfo(extension_fake_filename, FILE_ATTRIBUTE_NORMAL, ref shinfo, (uint)Marshal.SizeOf(shinfo), SHGFI_SMALLICON | SHGFI_ICON | SHGFI_USEFILEATTRIBUTES);

            // The clone is returned because the handle is destroyed in finally, leaving the
            // wrapped icon unusable.
            try
            {
                /// will throw exception when no icon found
                using (Icon icon = Icon.FromHandle(shinfo.hIcon))
                    return (Icon)icon.Clone();
            }
            catch { return null; }
            finally
            {
                // Runs on success and failure; skipped when no handle came back.
                if (shinfo.hIcon != IntPtr.Zero)
                    DestroyIcon(shinfo.hIcon);
            }
        }
#pragma warning restore 0169
    }
}
