/*
 * Declares entry points exported by SmartPanels.dll, plus EvalCommandEx, which sends a command and
 * its string parameters to the native evaluator and turns the typed result pointer it gets back
 * into managed values. The native call reports the kind of result through a ResTypes reference
 * parameter and, for arrays, an element count in a second reference parameter. The switch then
 * reads scalars, marshaled structs, tables of ANSI string pointers or nested point lists from the
 * returned memory. Error results become MBException instances that are thrown to the caller. The
 * remaining classes are EventArgs carriers whose values are set once in their constructors, and a
 * record that pairs a plugin file with its IMiPlugin instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using SmartPanelsRes.Properties;

namespace RalveVio
{
    /// <summary>
    /// Static holder for the native imports and the result decoder; its two private static fields
    /// are shared by every call to EvalCommandEx.
    /// </summary>
    [SecuritySafeCritical] internal static class MIExt
    {
        #region External callbacks

        /// <summary>
        /// None of these imports sets a CharSet, so string arguments are marshaled as ANSI, and
        /// each bool crosses as a 4-byte Win32 BOOL under default marshaling.
        /// </summary>
        [DllImport("SmartPanels.dll")]
        public static extern void runCommand(string cmdType, string prms);
        [DllImport("SmartPanels.dll")]
        public static extern void SetRedrawWindow(bool bRedraw);
        [DllImport("SmartPanels.dll")]
        public static extern void setFrontWindow(int winID);
        [DllImport("SmartPanels.dll")]
        public static extern int getFrontWindow();
        [DllImport("SmartPanels.dll")]
        public static extern int getFrontWindowType();
        [DllImport("SmartPanels.dll")]
        public static extern int getWinType(int winID);
        [DllImport("SmartPanels.dll")]
        public static extern bool isMdiMaximized();
        [DllImport("SmartPanels.dll")]
        public static extern void PushToolButton();
        [DllImport("SmartPanels.dll")]
        public static extern void LockCursor(bool bLocked);
        [DllImport("SmartPanels.dll")]
        public static extern int RunningOsVersion();
        [DllImport("SmartPanels.dll")]
        public static extern void PushSelectorButton();
#endregion

        #region Eval

        /// <summary>
        /// The native side gets the parameter array together with its length in cmdSize, and writes
        /// the result kind and, for array results, the element count into the two reference
        /// arguments.
        /// </summary>
        [DllImport("SmartPanels.dll")]
        static extern IntPtr evalCommandEx(int ID_mbx, string cmdType, string[] cmd, int cmdSize, ref ResTypes resType, ref int resArraySize);

        /// <summary>
        /// Validates the mbx id, makes the native call and decodes the result by kind; returns null
        /// for None, for unknown kinds and for array kinds with no elements. prms must not be null,
        /// because its Length is read.
        /// </summary>
        public static object EvalCommandEx(int ID_mbx, string cmdType, string[] prms)
        {
            #region Internal Error
            // An id of 0 is always rejected with code -1, while -1 skips the loaded-mbx check
            // below entirely.
            if (ID_mbx == 0)
            {
                // The exception is stored in the static field before it is thrown, so the most
                // recent error stays reachable through mbex after the throw.
                mbex = new MBException(-1, Resources.ErrorID_mbx, cmdType, prms);
                throw mbex;
            }
            // Any id other than 0 and -1 must be known to NetClass.Engn; otherwise the call fails
            // with code -2 before anything reaches the native side.
            if (ID_mbx != -1 && !NetClass.Engn.containsMbx(ID_mbx))
            {
                mbex = new MBException(-2, Resources.ErrorsMBXNotLoaded, cmdType, prms);
                throw mbex;
            }
#endregion

            // These starting values matter: if the native call throws, resType stays None and
            // value stays IntPtr.Zero, so the switch reaches default and the method returns null.
            var resType = ResTypes.None;
            int resArraySize = 0;
            var value = IntPtr.Zero;
            object result;
            // pendingCalls is raised only for the duration of the native call and lowered right
            // after it, so it counts evaluations still inside native code.
            ++pendingCalls;
            try
            {
                value = evalCommandEx(ID_mbx, cmdType, prms, prms.Length, ref resType, ref resArraySize);
            }
            catch (Exception)
            {
            }
            --pendingCalls;
            try
            {
                // Every case except Error_Type and the empty-array paths reads from value, so the
                // decoding relies on the native side returning a valid pointer for the kind it
                // reports.
                switch (resType)
                {
                    case ResTypes.Error_Type:
                        // A null pointer with an error kind yields code -2 with the ErrorSPClosed
                        // message; otherwise the pointer holds a DataStringInt whose integer
                        // becomes the error code and whose string becomes the message.
                        if (value == IntPtr.Zero)
                            mbex = new MBException(-2,Resources.ErrorSPClosed,cmdType,prms);
                        else
                        {
                          DataStringInt d0 = (DataStringInt)Marshal.PtrToStructure(value, typeof(DataStringInt));
                          mbex = new MBException(d0.iVal, d0.sVal, cmdType, prms);
                        }
                        throw mbex;
                    case ResTypes.Int_Type:
                        // Int results are 4 bytes read directly from the pointer; Short results
                        // are 2 bytes.
                        result = Marshal.ReadInt32(value); break;
                    case ResTypes.Double_Type:
                        result = (double)Marshal.PtrToStructure(value, typeof(double)); break;
                    case ResTypes.String_Type:
                        string str = Marshal.PtrToStringAnsi(value);
                        result = str; break;
                    case ResTypes.Short_Type:
                        result = Marshal.ReadInt16(value); break;
                    case ResTypes.Logical_Type:
                        // Logical results are 16-bit, and only a value of exactly 1 becomes true,
                        // so 0, -1 or 2 all decode as false.
                        result = Marshal.ReadInt16(value) == 1; break;
                    case ResTypes.IntInt_Type:
                        result = (DataIntInt)Marshal.PtrToStructure(value,typeof(DataIntInt)); break;
                    case ResTypes.Point_Type:
                        result = (DataPoint)Marshal.PtrToStructure(value,typeof(DataPoint)); break;
                    case ResTypes.StringString_Type:
                        result = (DataStringString)Marshal.PtrToStructure(value,typeof(DataStringString));break;
                    case ResTypes.StringInt_Type:
                        result = (DataStringInt)Marshal.PtrToStructure(value,typeof(DataStringInt));break;
                    case ResTypes.IntArray_Type:
                        // An array kind with a count below 1 returns null through default rather
                        // than an empty array.
                        if (resArraySize < 1)
                          goto default;
                        int[] Iarr = new int[resArraySize];
                        for (int i = 0; i < resArraySize; ++i)
                            Iarr[i] = Marshal.ReadInt32(value, i * Marshal.SizeOf(typeof(int)));
                        result = Iarr; break;
                    case ResTypes.DoubleArray_Type:
                        if (resArraySize < 1)
                          goto default;
                        double[] Darr = new double[resArraySize];
                        for (int i = 0; i < resArraySize; ++i)
                            Darr[i] = (double)Marshal.PtrToStructure(new IntPtr((long)value + i * Marshal.SizeOf(typeof(double))), typeof(double));
                        result = Darr; break;
                    case ResTypes.StringArray_Type:
                        if (resArraySize < 1)
                          goto default;
                        string[] Sarr = new string[resArraySize];
                        for (int i = 0; i < resArraySize; ++i)
                        {
                            // Here value points to a table of pointers, each IntPtr.Size bytes
                            // wide, and each entry points to a null-terminated ANSI string; on a
                            // 64-bit process, entry 2 is read at offset 16.
                            Sarr[i] = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(value, i * IntPtr.Size));
                        }
                        result = Sarr; break;	
                    case ResTypes.IntIntArray_Type:
                        if (resArraySize < 1)
                          goto default;
                        DataIntInt[] Felements = new DataIntInt[resArraySize];
                        for (int i = 0; i < resArraySize; ++i)
                            Felements[i] = (DataIntInt)Marshal.PtrToStructure(new IntPtr((long)value + i * Marshal.SizeOf(typeof(DataIntInt))), typeof(DataIntInt));
                        result = Felements; break;
                    case ResTypes.PointArray_Type:
                        if (resArraySize < 1)
                          goto default;
                        DataPoint[] Pelements = new DataPoint[resArraySize];
                        for (int i = 0; i < resArraySize; ++i)
                            Pelements[i] = (DataPoint)Marshal.PtrToStructure(new IntPtr((long)value + i * Marshal.SizeOf(typeof(DataPoint))), typeof(DataPoint));
                        result = Pelements; break;
                    case ResTypes.RegionCollection_Type:
                        // The memory holds resArraySize records laid out as an int point count
                        // followed by a pointer to that many contiguous DataPoint structs. The
                        // offset advances by 4 and then by IntPtr.Size with no extra alignment, so
                        // on 64-bit record 0 reads its count at 0 and pointer at 4, and record 1
                        // at 12 and 16.
                        if (resArraySize >= 1)
                        {
                            List<List<DataPoint>> RegsAr= new List<List<DataPoint>>();									
                            int offset=0;
                            for (int i = 0; i < resArraySize; ++i) {
                              int par_szie=Marshal.ReadInt32(value, offset);
                              offset+=Marshal.SizeOf(typeof(int));
                              IntPtr ptr=Marshal.ReadIntPtr(value,offset);
                              offset+=Marshal.SizeOf(typeof(IntPtr));										
                              List<DataPoint> RegAr=new List<DataPoint>();
                              for (int j = 0; j < par_szie; ++j)
                                  RegAr.Add((DataPoint)Marshal.PtrToStructure(new IntPtr((long)ptr + j * Marshal.SizeOf(typeof(DataPoint))), typeof(DataPoint)));
                              RegsAr.Add(RegAr);
                            }
                            result = RegsAr;
                        // The break sits inside the if, so only the non-empty case leaves with a
                        // result; a count below 1 drops to the goto default below.
                        break;
                        }
                        goto default;
                    // Decoded the same way as StringArray_Type: a table of pointers to ANSI
                    // strings.
                    case ResTypes.DynStringArray_Type:
                        if (resArraySize < 1)
                          goto default;
                        string[] Dargs = new string[resArraySize];
                        for (int i = 0; i < resArraySize; ++i)
                        {
                            Dargs[i] = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(value, i * IntPtr.Size));
                        }
                        result = Dargs; break;
                    case ResTypes.StringStringArray_Type:
                        if (resArraySize < 1)
                          goto default;
                        DataStringString[] Ssr = new DataStringString[resArraySize];
                        for (int i = 0; i < resArraySize; ++i)
                            Ssr[i] = (DataStringString)Marshal.PtrToStructure(new IntPtr((long)value + i * Marshal.SizeOf(typeof(DataStringString))), typeof(DataStringString));
                        result = Ssr; break;
                    case ResTypes.StringIntArray_Type:
                        if (resArraySize < 1)
                          goto default;
                        DataStringInt[] Six = new DataStringInt[resArraySize];
                        for (int i = 0; i < resArraySize; ++i)
                            Six[i] = (DataStringInt)Marshal.PtrToStructure(new IntPtr((long)value + i * Marshal.SizeOf(typeof(DataStringInt))), typeof(DataStringInt));
                        result = Six; break;
                    case ResTypes.StringStringStringArray_Type:
                        if (resArraySize < 1)
                          goto default;
                        DataStringStringString[] Sssr = new DataStringStringString[resArraySize];
                        for (int i = 0; i < resArraySize; ++i)
                            Sssr[i] = (DataStringStringString)Marshal.PtrToStructure(new IntPtr((long)value + i * Marshal.SizeOf(typeof(DataStringStringString))), typeof(DataStringStringString));
                        result = Sssr; break;
                    case ResTypes.StringStringStringStringArray_Type:
                        if (resArraySize < 1)
                          goto default;
                        DataStringStringStringString[] Ssssr = new DataStringStringStringString[resArraySize];
                        for (int i = 0; i < resArraySize; ++i)
                            Ssssr[i] = (DataStringStringStringString)Marshal.PtrToStructure(new IntPtr((long)value + i * Marshal.SizeOf(typeof(DataStringStringStringString))), typeof(DataStringStringStringString));
                        result = Ssssr; break;
                    // Reached for None, for codes this switch does not list, and through goto from
                    // every empty array case.
                    default: return null;
              }
            }
            catch (MBException) {throw;} catch(Exception){throw;}
            return result;
        }

        /// <summary>
        /// Holds the most recently built MBException; it is static, so all callers share and
        /// overwrite it.
        /// </summary>
        private static MBException mbex;

        /// <summary>
        /// Changed only by EvalCommandEx, around the native call.
        /// </summary>
        private static int pendingCalls;
        /// <summary>
        /// Result kinds the native evaluator writes into resType; the numbers must match what the
        /// native side writes. -1 is an error, 0 is no result, 1–5 are scalars, 10–13 are single
        /// structs, 20–28 are arrays, 40 is a collection of point lists and 50 is a string array of
        /// command information.
        /// </summary>
        public enum ResTypes
        {
            Error_Type = -1,
            None = 0,
            // standards type
            Int_Type = 1,
            Double_Type = 2,
            String_Type = 3,
            Short_Type = 4,
            Logical_Type = 5,

            // composite types
            IntInt_Type = 10,
            Point_Type = 11,
            StringString_Type = 12,
            StringInt_Type = 13,
            IntArray_Type = 20,
            DoubleArray_Type = 21,
            StringArray_Type = 22,
            IntIntArray_Type = 23,
            PointArray_Type = 24,
            StringStringArray_Type = 25,
            StringIntArray_Type = 26,
            StringStringStringArray_Type = 27,
            StringStringStringStringArray_Type = 28,

            RegionCollection_Type = 40,
            // commands information
            DynStringArray_Type = 50
        }
        #endregion
    }

    #region MIEventArgs Redefinition
    /// <summary>
    /// Carries a message's WParam and LParam as 32-bit ints; like the other args classes below, its
    /// values are set only in the constructor.
    /// </summary>
    public class MessageWin32EventArgs: EventArgs
    {
        public MessageWin32EventArgs(int WParam,int LParam)
        {
            this.WParam=WParam;
            this.LParam=LParam;
        }

        public int LParam { get; private set; }
        public int WParam { get; private set; }
    }
    
    /// <summary>
    /// Carries a single flag value for handlers.
    /// </summary>
    public class BoolEventArgs: EventArgs
    {
        public BoolEventArgs(bool Flag)
        {
            this.Flag=Flag;
        }
        
        public bool Flag {get; private set; }
    }
    
    /// <summary>
    /// Carries a raw handle as an IntPtr.
    /// </summary>
    public class HandleEventArgs: EventArgs
    {
        public HandleEventArgs(IntPtr Handle)
        {
            this.Handle=Handle;
        }
        
        public IntPtr Handle {get; private set; }
    }
    
    /// <summary>
    /// Carries a window id as an int.
    /// </summary>
    public class WinIDEventArgs : EventArgs
    {
        public WinIDEventArgs(int winID) {
            WinID = winID;
        }

        public int WinID { get; private set; }
    }
    /// <summary>
    /// Carries an XmlDocument reference; the same instance passed in is exposed to handlers.
    /// </summary>
    public class XmlDocumentEventArgs: EventArgs
    {
        public XmlDocumentEventArgs(System.Xml.XmlDocument Document)
        {
            this.Document=Document;
        }
        
        public System.Xml.XmlDocument Document {get; private set; }
    }

    public class FrontWindowChangeEventArgs: EventArgs
    {
        /// <summary>
        /// Pairs a window id with a window type code, both passed in as given.
        /// </summary>
        public FrontWindowChangeEventArgs(int Win_ID, int Win_Type)
        {
            this.Win_ID=Win_ID;
            this.Win_Type=Win_Type;
        }
        
        public int Win_ID {get; private set; }
        public int Win_Type {get; private set; }
    }
    
    /// <summary>
    /// Carries whether a window is maximized.
    /// </summary>
    public class MaximizedEventArgs: EventArgs
    {
        public MaximizedEventArgs(bool Maximized)
        {
            this.Maximized=Maximized;
        }
        
        public bool Maximized {get; private set; }
    }
    
    /// <summary>
    /// Pairs a window id with a text value.
    /// </summary>
    public class WindowTextEventArgs : EventArgs
    {
        public WindowTextEventArgs(int winID, string Text) {
            WinID = winID;
            this.Text=Text;
        }

        public int WinID { get; private set; }
        public string Text {get; private set; }
    }

    /// <summary>
    /// Carries an event name and its data, both as strings.
    /// </summary>
    public class MBEventArgs : EventArgs
    {
        public MBEventArgs(string Evt, string Data) {
            this.Evt = Evt;
            this.Data = Data;
        }

        public string Evt { get; private set; }
        public string Data { get; private set; }
    }
    
    /// <summary>
    /// Carries a menu id.
    /// </summary>
    public class MBMenuEventArgs: EventArgs
    {
        public MBMenuEventArgs(int Menu_ID)
        {
            this.Menu_ID=Menu_ID;
        }
        
        public int Menu_ID {get; private set; }
    }

    /// <summary>
    /// Identifies one row by table name and row id.
    /// </summary>
    public class MBOneRowSelectedArgs : EventArgs
    {
        public MBOneRowSelectedArgs(string TableName, int RowID)
        {
            this.TableName = TableName;
            this.RowID = RowID;
        }

        public int RowID { get; private set; }
        public string TableName { get; private set; }
    }
    
    /// <summary>
    /// Pairs an mbx id with a string identifier.
    /// </summary>
    public class MbxEventArgs: EventArgs
    {
        public MbxEventArgs(int ID, string UID)
        {
            this.ID=ID;
            this.UID=UID;
        }
        
        public int ID {get; private set; }
        public string UID {get; private set; }
    }

    /// <summary>
    /// Carries only the mbx id.
    /// </summary>
    public class MbxStartEventArgs : EventArgs
    {
        public MbxStartEventArgs(int ID)
        {
            this.ID = ID;
        }

        public int ID { get; private set; }
    }
    #endregion

    /// <summary>
    /// Pairs a plugin's file location with its plugin instance; both are set only in the
    /// constructor.
    /// </summary>
    public class PluginData
    {
        public PluginData(System.IO.FileInfo FilePath, IMiPlugin Plugin)
        {
            this.FilePath=FilePath;
            this.Plugin=Plugin;
        }
        
        public System.IO.FileInfo FilePath {get; private set;}
        public IMiPlugin Plugin {get; private set;}
    }
}
