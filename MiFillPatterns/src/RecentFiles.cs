/*
 * Keeps a most-recent-first list of opened files, and reads and rewrites the bitmap resources of a
 * Windows module file. RecentFiles is the list stored in the settings. ResUpdater loads each
 * integer-ID bitmap from 1 to 255 into a BindingList of BmpResData, optionally one entry per
 * language. SaveBitmapResources writes such a list back by updating a temporary copy and copying
 * it over the original. CheckWriteAbility probes the target beforehand and can run an external
 * tool to change its permissions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Reflection;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.Serialization;

namespace MiProfiles
{
    [XmlRoot(ElementName = "RecentFiles")]
    public class RecentFiles
    {
        private List<RecentFile> files = null;

        /// <summary>
        /// Created on demand, so Add and TestExists work even when no list was ever assigned.
        /// </summary>
        [XmlArray(ElementName = "Files")]
        [XmlArrayItem(ElementName = "File")]
        public List<RecentFile> Files
        {
            get
            {
                return files ?? (files = new List<RecentFile>());
            }
            set
            {
                files = value;
            }
        }

        /// <summary>
        /// Moves or inserts file at index 0. Entries with the same path, compared ordinally
        /// ignoring case, are removed first, and the list is then cut to ten. Example: with ten
        /// entries, a new path goes first and the oldest, now eleventh, is dropped. Re-adding an
        /// existing path only moves it to the top, carrying the new IsMIFP flag.
        /// </summary>
        public void Add(string file, bool isMIFP)
        {
            // ToArray snapshots the matches so that removing from Files does not disturb the
            // enumeration.
            foreach (RecentFile rf in Files.Where(rf => StringComparer.OrdinalIgnoreCase.Compare(rf.File, file) == 0).ToArray())
            {
                Files.Remove(rf);
            }
            Files.Insert(0, new RecentFile() { File = file, IsMIFP = isMIFP });
            while (Files.Count > 10)
            {
                Files.RemoveAt(10);
            }
        }

        /// <summary>
        /// Drops entries whose file is gone; File.Exists also returns false for a null or empty
        /// path, so such entries are dropped too.
        /// </summary>
        public void TestExists()
        {
            foreach (RecentFile rf in Files.Where(rf => !File.Exists(rf.File)).ToArray())
            {
                Files.Remove(rf);
            }
        }

        [XmlRoot(ElementName = "File")]
        public class RecentFile
        {
            public string File { get; set; }
            public bool IsMIFP { get; set; }
        }
    }

    public class ResUpdater
    {
        /// <summary>
        /// Highest bitmap ID handled: loading keeps IDs 1 to this value, and saving deletes
        /// existing IDs 0 to this value.
        /// </summary>
        public const int MaxRowCount = 255;

        /// <summary>
        /// One bitmap resource, keyed by ID and language. It is held as raw resource bytes, as a
        /// Bitmap, or both, and each form is produced lazily from the other. Only ID, bytes and
        /// language are serialized.
        /// </summary>
        [DataContract(Name = "BmpResData", Namespace = "http://www.vendor.example")]
        public class BmpResData : IDisposable, INotifyPropertyChanged
        {
            private int id;
            private byte[] bitmapData;
            private Bitmap bmp;
            private ushort lang;

            public event PropertyChangedEventHandler PropertyChanged;

            [DataMember(Name = "ID")]
            public int ID { get { return id; } set { id = value; this.OnNotifyPropertyChanged("ID"); } }

            [DataMember(Name = "Data")]
            public byte[] BitmapData
            {
                // Encodes the bitmap through ImageHelper.GetBitmapData on the first read after the
                // image changed, and caches the result. Null when neither form is present.
                get
                {
                    if (bitmapData == null && bmp != null)
                        bitmapData = ImageHelper.GetBitmapData(bmp);
                    return bitmapData;
                }
                set
                {
                    bitmapData = value;
                }
            }

            [XmlIgnore]
            [IgnoreDataMember]
            public Bitmap BMP
            {
                get
                {
                    // Decodes the bytes through ImageHelper.GetBmp once and caches the bitmap.
                    if (bmp == null && BitmapData != null)
                        bmp = ImageHelper.GetBmp(BitmapData);
                    return bmp;
                }
                set
                {
                    // A bitmap whose pixel format is not in this list is copied into a new 24-bit
                    // RGB bitmap, and the caller's object is not kept. Listed formats are stored
                    // by reference.
                    if (value != null)
                    {
                        var sup = new List<PixelFormat>
                        {
                            PixelFormat.Format16bppArgb1555,
                            PixelFormat.Format16bppGrayScale,
                            PixelFormat.Format16bppRgb555,
                            PixelFormat.Format16bppRgb565,
                            PixelFormat.Format1bppIndexed,
                            PixelFormat.Format24bppRgb,
                            PixelFormat.Format32bppArgb,
                            PixelFormat.Format32bppPArgb,
                            PixelFormat.Format32bppRgb,
                            PixelFormat.Format48bppRgb,
                            PixelFormat.Format4bppIndexed,
                            PixelFormat.Format64bppArgb,
                            PixelFormat.Format64bppPArgb,
                            PixelFormat.Format8bppIndexed,
                        };

                        if (!sup.Contains(value.PixelFormat))
                            bmp = value.Clone(new Rectangle(0, 0, value.Width, value.Height), PixelFormat.Format24bppRgb);
                        else
                            bmp = value;
                    }
                    else
                        bmp = null;
                    // Clearing the cached bytes makes the next BitmapData read re-encode from the
                    // new image, so a save writes what is shown. ImageMode is notified too because
                    // it derives from BMP.
                    bitmapData = null;
                    this.OnNotifyPropertyChanged("BMP");
                    this.OnNotifyPropertyChanged("ImageMode");
                }
            }

            [XmlIgnore]
            [IgnoreDataMember]
            public PixelFormat ImageMode
            {
                get
                {
                    // Reading BMP may decode the bytes first.
                    if (BMP != null) return BMP.PixelFormat;
                    return PixelFormat.Undefined;
                }
                set
                {
                    if (BMP == null) return;
                    this.OnNotifyPropertyChanged("ImageMode");
                }
            }

            [DataMember(Name = "Lang")]
            public ushort Lang { get { return lang; } set { lang = value; this.OnNotifyPropertyChanged("Lang"); } }

            public BmpResData()
                : base()
            {
            }

            public BmpResData(int id, ushort lang = 0)
                : base()
            {
                this.id = id; this.lang = lang;
            }

            /// <summary>
            /// Goes through the BMP setter, so the pixel-format conversion applies.
            /// </summary>
            public BmpResData(int id, Bitmap bmp, ushort lang = 0)
                : base()
            {
                this.id = id; this.BMP = bmp; this.lang = lang;
            }

            /// <summary>
            /// Stores the bytes as given; they are decoded only when BMP is first read.
            /// </summary>
            public BmpResData(int id, byte[] bitmapData, ushort lang = 0)
                : base()
            {
                this.id = id; this.bitmapData = bitmapData; this.lang = lang;
            }

            /// <summary>
            /// Reading BMP may first decode the bytes. Setting BMP to null also clears the cached
            /// bytes, so a disposed entry has no data, and SaveBitmapResources skips it, leaving
            /// its ID removed from the file.
            /// </summary>
            public void Dispose()
            {
                if (BMP != null)
                {
                    BMP.Dispose();
                    BMP = null;
                }
            }

            private void OnNotifyPropertyChanged(String propertyName)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Maps the file as a data file, without running its code, enumerates RT_BITMAP names and
        /// turns each bitmap into a BmpResData. Without loadLang one entry per ID is made with
        /// language 0. With loadLang one entry is made for each language the ID exists in. The
        /// module is freed in finally; the results outlive it because LoadBitmap copies the bytes
        /// into managed arrays.
        /// </summary>
        public static BindingList<BmpResData> LoadBitmapResources(string fName, bool loadLang = false)
        {
            IntPtr hMod = WinApi.LoadLibraryEx(fName, IntPtr.Zero, WinApi.LoadLibraryFlags.LOAD_LIBRARY_AS_DATAFILE);
            if (hMod == IntPtr.Zero)
                throw new System.Exception("Cannot open resource file.", new Win32Exception());

            try
            {
                BindingList<BmpResData> lst = new BindingList<BmpResData>();

                if (WinApi.EnumResourceNames(hMod, (IntPtr)WinApi.RT_BITMAP, delegate(IntPtr hModule, IntPtr lpszType, IntPtr lpszName, IntPtr lParam)
                {
                    // String-named resources are ignored, as are IDs outside 1 to MaxRowCount.
                    if (WinApi.IS_INTRESOURCE(lpszName))
                    {
                        uint rid = WinApi.GET_RESOURCE_ID(lpszName);
                        if (rid > 0 && rid <= MaxRowCount)
                        {
                            if (loadLang)
                            {
                                bool b = WinApi.EnumResourceLanguages(hModule, lpszType, lpszName,
                                    delegate(IntPtr hModule1, IntPtr lpszType1, IntPtr lpszName1, ushort wIDLanguage, IntPtr lParam1)
                                    {
                                        // A language reported by the enumeration that then cannot
                                        // be found aborts the whole load with the last Win32
                                        // error.
                                        IntPtr hResource = WinApi.FindResourceEx(hModule1, lpszType1, lpszName1, wIDLanguage);
                                        byte[] buf = LoadBitmap(hResource, hModule1, lpszName1);
                                        if (buf != null)
                                            lst.Add(new BmpResData((int)rid, buf, wIDLanguage));
                                        else
                                            throw new Win32Exception(Marshal.GetLastWin32Error(), "Cannot load resource.\n" + Marshal.GetLastWin32Error());
                                        // Returning true continues the enumeration.
                                        return true;
                                    }, (IntPtr)0);
                                if (!b)
                                    throw new Win32Exception("Cannot load resource.", new Win32Exception());
                            }
                            else
                            {
                                // Looks up language 0 only. An ID with nothing found for it is
                                // skipped without error, unlike the per-language branch.
                                IntPtr hResource = WinApi.FindResourceEx(hMod, lpszType, lpszName, 0);
                                byte[] buf = LoadBitmap(hResource, hModule, lpszName);
                                if (buf != null)
                                    lst.Add(new BmpResData((int)rid, buf, 0));
                            }
                        }
                    }
                    return true;
                }, (IntPtr)0))
                    return lst;
                throw new System.Exception("Cannot load resource.", new Win32Exception());
            }
            finally
            {
                WinApi.FreeLibrary(hMod);
            }
        }

        /// <summary>
        /// LoadResource and LockResource give a pointer into the mapped module, valid only until
        /// FreeLibrary, and SizeofResource gives its length, so the bytes are copied out. A zero
        /// hResInfo, meaning FindResourceEx found nothing, yields null for the caller to handle.
        /// </summary>
        private static byte[] LoadBitmap(IntPtr hResInfo, IntPtr hMod, IntPtr lpszName)
        {
            if (hResInfo != IntPtr.Zero)
            {
                IntPtr hResource = WinApi.LoadResource(hMod, hResInfo);
                if (hResource == IntPtr.Zero)
                    throw new Win32Exception("Cannot load resource.", new Win32Exception());
                IntPtr q = WinApi.LockResource(hResource);
                if (q == IntPtr.Zero)
                    throw new Win32Exception("Cannot load resource.", new Win32Exception());
                int len = (int)WinApi.SizeofResource(hMod, hResInfo);
                byte[] buf = new byte[len];
                Marshal.Copy(q, buf, 0, len);
                return buf;
            }
            return null;
        }

        /// <summary>
        /// Replaces all bitmap resources of fName with data. The original is loaded only to list
        /// its current bitmaps; every edit goes to a temporary copy. That copy is written back over
        /// fName only after EndUpdateResource commits. Any failure before the final copy discards
        /// the pending update, rethrows and leaves fName unchanged. The temporary file is deleted
        /// in every case.
        /// </summary>
        public static void SaveBitmapResources(BindingList<BmpResData> data, string fName)
        {
            var hMod = WinApi.LoadLibraryEx(fName, IntPtr.Zero, WinApi.LoadLibraryFlags.LOAD_LIBRARY_AS_DATAFILE);
            if (hMod == IntPtr.Zero)
                throw new System.Exception("Cannot open resource file.", new Win32Exception());

            string tMP = null;
            IntPtr h = IntPtr.Zero;
            try
            {
                tMP = Path.GetTempFileName();

                File.Copy(fName, tMP, true);

                // false keeps the copy's existing resources. The old bitmaps are therefore deleted
                // explicitly first, or IDs absent from data would survive.
                h = WinApi.BeginUpdateResource(tMP, false);
                if (h == IntPtr.Zero)
                    throw new System.Exception("Cannot open resource file.", new Win32Exception());

                DeleteBmpResources(hMod, h);
                // The module is needed only to enumerate, so it is freed here and the original is
                // no longer held when Copy rewrites it.
                WinApi.FreeLibrary(hMod);
                hMod = IntPtr.Zero;

                foreach (BmpResData v in data)
                {
                    // Entries without bytes are skipped, so their IDs end up removed from the
                    // file.
                    if (v.BitmapData != null)
                    {
                        // UpdateResource takes an unmanaged pointer, so each entry's bytes are
                        // copied into a global block that is freed right after the call.
                        IntPtr pBmp = Marshal.AllocHGlobal(v.BitmapData.Length);
                        try
                        {
                            Marshal.Copy(v.BitmapData, 0, pBmp, v.BitmapData.Length);
                            if (!WinApi.UpdateResource(h, new IntPtr(WinApi.RT_BITMAP), new IntPtr(v.ID),
                                v.Lang, pBmp, (uint)v.BitmapData.Length))
                                throw new Win32Exception("Cannot update resource.", new Win32Exception());
                        }
                        finally
                        {
                            Marshal.FreeHGlobal(pBmp);
                        }
                    }
                }

                // false commits the queued deletions and additions to the temporary file.
                if (!WinApi.EndUpdateResource(h, false))
                    throw new System.Exception("Cannot update resource.", new Win32Exception());

                Copy(tMP, fName);
            }
            catch
            {
                // true discards the queued changes and closes the update handle.
                if (h != IntPtr.Zero)
                    WinApi.EndUpdateResource(h, true);
                throw;
            }
            finally
            {
                if (hMod != IntPtr.Zero)
                    WinApi.FreeLibrary(hMod);
                if (!string.IsNullOrWhiteSpace(tMP))
                    File.Delete(tMP);
            }
        }

        /// <summary>
        /// Collects the integer bitmap IDs from 0 to MaxRowCount in the original module, then
        /// queues deletion of each on the update handle. String-named bitmaps and higher IDs are
        /// kept. A failed enumeration throws.
        /// </summary>
        private static void DeleteBmpResources(IntPtr hMod, IntPtr hUpdate)
        {
            List<uint> lst = new List<uint>();
            if (!WinApi.EnumResourceNames(hMod, (IntPtr)WinApi.RT_BITMAP, delegate(IntPtr hModule, IntPtr lpszType, IntPtr lpszName, IntPtr lParam)
            {
                if (WinApi.IS_INTRESOURCE(lpszName))
                {
                    uint rid = WinApi.GET_RESOURCE_ID(lpszName);
                    if (rid <= MaxRowCount)
                        lst.Add(rid);
                }
                return true;
            }, (IntPtr)0))
                throw new System.Exception("Cannot delete resource.", new Win32Exception());

            foreach (uint rid in lst)
            {
                DeleteResource(hMod, hUpdate, (IntPtr)rid);
            }
        }

        /// <summary>
        /// Queues deletion of every language variant of one bitmap ID. UpdateResource with a null
        /// pointer and zero size removes that name and language. Languages come from hMod, which
        /// reflects the file as it was before the update began.
        /// </summary>
        private static void DeleteResource(IntPtr hMod, IntPtr hUpdate, IntPtr lpName)
        {
            List<ushort> lst = new List<ushort>();
            if (!WinApi.EnumResourceLanguages(hMod, (IntPtr)WinApi.RT_BITMAP, lpName, delegate(IntPtr hModule, IntPtr lpszType, IntPtr lpszName, ushort wIDLanguage, IntPtr lParam1)
            {
                IntPtr hResource = WinApi.FindResourceEx(hModule, lpszType, lpszName, wIDLanguage);
                lst.Add(wIDLanguage);
                return true;
            }, (IntPtr)0))
                throw new Win32Exception("Cannot delete resource.", new Win32Exception());
            foreach (ushort l in lst)
                if (!WinApi.UpdateResource(hUpdate, (IntPtr)WinApi.RT_BITMAP, lpName, l, IntPtr.Zero, 0))
                    throw new Win32Exception("Cannot delete resource.", new Win32Exception());
        }

        /// <summary>
        /// Rewrites the existing outFile in place rather than replacing it. FileMode.Truncate
        /// throws if outFile does not exist.
        /// </summary>
        public static void Copy(string inFile, string outFile)
        {
            using (FileStream inStream = new FileStream(inFile, FileMode.Open, FileAccess.Read))
            {
                using (FileStream outStream = new FileStream(outFile, FileMode.Truncate, FileAccess.Write))
                {
                    inStream.CopyTo(outStream);
                }
            }
        }

        /// <summary>
        /// True when any entry has a non-zero language. Entries loaded without languages all carry
        /// 0.
        /// </summary>
        internal static bool CheckBackupNeed(BindingList<BmpResData> data)
        {
            foreach (BmpResData rd in data)
            {
                if (rd.Lang != 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Probes fName by opening it for writing and closing it at once; File.OpenWrite creates
        /// the file when it is missing. A blank name returns false without a message. IO errors
        /// show a message and return false. Access denied offers to change permissions and, after
        /// SetPermissions succeeds, loops to retry the open, so the question can repeat while
        /// access keeps failing.
        /// </summary>
        internal static bool CheckWriteAbility(string fName, IWin32Window owner, string caption)
        {
            while (true)
            {
                if (string.IsNullOrWhiteSpace(fName))
                    return false;
                try
                {
                    using (File.OpenWrite(fName))
                    {
                    }
                }
                catch (IOException ex)
                {
                    // Other IO errors show the full exception text.
                    if (Marshal.GetHRForException(ex) == -2147024864) //being used by other process
                        XtraMessageBox.Show(owner, Properties.Resources.errCloseMI, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    else
                        XtraMessageBox.Show(owner, Properties.Resources.errString + "\n" + ex.ToString(), caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                catch (UnauthorizedAccessException)
                {
                    if (XtraMessageBox.Show(owner, Properties.Resources.wngPermissionsNeed, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        if (!SetPermissions(fName, owner))
                            return false;
                        continue;
                    }
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(owner, Properties.Resources.errString + "\n" + ex.ToString(), caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                break;
            }
            return true;
        }

        /// <summary>
        /// Runs ChangePermissions.exe with fName as one quoted argument, with embedded quotes
        /// doubled, and waits for it to exit. The tool is looked up first in a MiProfiles subfolder
        /// next to this assembly, then beside it. Returns true only when the Exited handler sees
        /// exit code zero. A non-zero code shows an error, and any exception, such as a missing
        /// executable, is shown and gives false.
        /// </summary>
        internal static bool SetPermissions(string fName, IWin32Window owner)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(fName))
                    return false;

                ProcessStartInfo psi = new ProcessStartInfo();
                string executablePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"MiProfiles\ChangePermissions.exe");
                if (!File.Exists(executablePath))
                    executablePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ChangePermissions.exe");
                psi.FileName = executablePath;
                psi.Arguments = "\"" + fName.Replace("\"", "\"\"") + "\"";
                psi.CreateNoWindow = true;
                psi.WindowStyle = ProcessWindowStyle.Hidden;
                Process proc = new Process();
                proc.StartInfo = psi;
                proc.EnableRaisingEvents = true;
                bool bRes = false;
                proc.Exited += (s, e) => { if (proc.ExitCode != 0) XtraMessageBox.Show(owner, Properties.Resources.errString, Properties.Resources.strPermissions, MessageBoxButtons.OK, MessageBoxIcon.Error); else bRes = true; };
                proc.Start();
                proc.WaitForExit();
                return bRes;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, Properties.Resources.errString + "\n" + ex.ToString(), Properties.Resources.strPermissions, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
