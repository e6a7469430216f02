/*
 * Links native host code with the managed RalveVio.NetClass in two directions. Methods that
 * receive raw pointers copy byte strings into .NET strings and forward them to NetClass, turning
 * IntPtr results back into raw handles. The other methods wrap extern entry points and pass the
 * static pointer mi or mi86 as the first argument. When that pointer is null they return a
 * sentinel (null, 0 or -1) or do nothing. The doCommand family shares the static doCmdRes buffer,
 * so only the string from the latest call of any of the three stays valid.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Security.Permissions;
using h;
internal partial class Module1 {
    /// <summary>
    /// ThisCall passes the first argument, the CMiExt pointer, as the native this pointer.
    /// SetLastError makes the runtime capture the thread's last error for
    /// Marshal.GetLastWin32Error. SuppressUnmanagedCodeSecurity skips the unmanaged-code permission
    /// stack walk on each call. evalCommand passes its resType and resArraySize pointers as the
    /// last two arguments.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* MiEvalCommand(CMiExt* p0, SByte* p1, SByte** p2, Int32 p3, ResTypes* p4, Int32* p5);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiRunCommand(CMiExt* p0, SByte* p1, SByte** p2, Int32 p3);

    /// <summary>
    /// StdCall matches the Win32 API. The W form takes UTF-16 Char pointers for the text and
    /// caption.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Int32 MessageBoxW(HWND__* p0, Char* p1, Char* p2, UInt32 p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiEndReadCommandParamsEx(CMiExt* p0, Int32 p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiEndReadCommandParams(CMiExt* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe SByte* MiGetCommandParam(CMiExt* p0, Int32 p1, Int32 p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Int32 MiGetCommandEx(CMiExt* p0, Int32 p1, SByte* p2, Int32 p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Int32 MiGetCommand(CMiExt* p0, SByte* p1, Int32 p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* MiEvalCommandEx(CMiExt* p0, Int32 p1, SByte* p2, SByte** p3, Int32 p4, ResTypes* p5, Int32* p6);

    /// <summary>
    /// Each result-setter extern takes the CMiExt pointer and a pointer to the data. The array
    /// forms add an Int32 element count, which the setResult wrappers below pass through unchecked.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultError(CMiExt* p0, CMiExt.DataStringInt* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Int32 MiSetResultDynStringArray(CMiExt* p0, Int32 p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiDynStringArrayErase(CMiExt* p0, Int32 p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Int32 MiDynStringArrayAdd(CMiExt* p0, Int32 p1, SByte* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Int32 MiDynStringArrayBegin(CMiExt* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResult4StringArr(CMiExt* p0, CMiExt.DataStringStringStringString* p1, Int32 p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultStringStringStringArr(CMiExt* p0, CMiExt.DataStringStringString* p1, Int32 p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultStringIntArray(CMiExt* p0, CMiExt.DataStringInt* p1, Int32 p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultStringStringArray(CMiExt* p0, CMiExt.DataStringString* p1, Int32 p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultPointArray(CMiExt* p0, CMiExt.DataPoint* p1, Int32 p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultIntIntArray(CMiExt* p0, CMiExt.DataIntInt* p1, Int32 p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultStringArray(CMiExt* p0, SByte** p1, Int32 p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultFloatArray(CMiExt* p0, Double* p1, Int32 p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultIntArray(CMiExt* p0, Int32* p1, Int32 p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultStringInt(CMiExt* p0, CMiExt.DataStringInt* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultStringString(CMiExt* p0, CMiExt.DataStringString* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultPoint(CMiExt* p0, CMiExt.DataPoint* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultIntInt(CMiExt* p0, CMiExt.DataIntInt* p1);

    /// <summary>
    /// The logical result crosses as a two-byte Int16, not as a Boolean.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultLogical(CMiExt* p0, Int16 p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultString(CMiExt* p0, SByte* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultFloat(CMiExt* p0, Double p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiSetResultInt(CMiExt* p0, Int32 p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiRunCommandEx(CMiExt* p0, Int32 p1, SByte* p2, SByte** p3, Int32 p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MiPushSelectorButton(CMiExt* p0);

    /// <summary>
    /// Returns panelsInstance as stored, with no null check, so callers must handle null
    /// themselves.
    /// </summary>
    internal static unsafe CSmartPanelsX86* GetInstance()
    {
        return panelsInstance;
    }
    /// <summary>
    /// The pointer a is never read here, and the same holds for the other CSmartPanelsX86 handlers
    /// below, so all their state lives in NetClass. PtrToStringAnsi copies the null-terminated
    /// table name before forwarding, so the native buffer need not outlive the call.
    /// </summary>
    internal static unsafe void OnSelChanged(CSmartPanelsX86* a, Int32 selType, Int32 selCnt, Int32 rID, SByte* new_SelectionTableName)
    {
        IntPtr obj0 = (IntPtr)new_SelectionTableName;
        RalveVio.NetClass.OnSelChangedEvent(selType, selCnt, rID, Marshal.PtrToStringAnsi(obj0));
    }
    /// <summary>
    /// U1 marshals the flag as one byte, matching a native one-byte bool rather than the four-byte
    /// default.
    /// </summary>
    internal static unsafe void SetVisibility(CSmartPanelsX86* a, [MarshalAs(UnmanagedType.U1)] Boolean bVisible)
    {
        RalveVio.NetClass.SetVisibility(bVisible);
    }
    /// <summary>
    /// Converts the IntPtr from NetClass to a raw window handle pointer. The value is unchanged and
    /// no handle ownership moves.
    /// </summary>
    internal static unsafe HWND__* GetHWND(CSmartPanelsX86* a)
    {
        IntPtr obj1 = RalveVio.NetClass.GetHWND();
        return (HWND__*)obj1.ToPointer();
    }
    internal static unsafe HWND__* GetContainerHWND(CSmartPanelsX86* a)
    {
        IntPtr obj2 = RalveVio.NetClass.GetContainerHWND();
        return (HWND__*)obj2.ToPointer();
    }
    internal static unsafe void OnToolButtonEvent(CSmartPanelsX86* a, Int32 winID, Double x, Double y)
    {
        RalveVio.NetClass.OnToolButtonEvent(winID, x, y);
    }
    /// <summary>
    /// Forwards all four arguments to MessageBoxW unchanged and returns its Int32 result.
    /// </summary>
    internal static unsafe Int32 MessageBox(HWND__* hWnd, Char* lpText, Char* lpCaption, UInt32 uType)
    {
        return MessageBoxW(hWnd, lpText, lpCaption, uType);
    }
    /// <summary>
    /// new String copies each null-terminated byte string at once, so the native evt and data
    /// buffers may be reused after the call returns.
    /// </summary>
    internal static unsafe void raiseEvent(SByte* evt, SByte* data)
    {
        String val0 = new String(evt);
        String val1 = new String(data);
        RalveVio.NetClass.RaiseEvent(val0, val1);
    }
    internal static void showProperties()
    {
        RalveVio.NetClass.ShowProperties();
    }
    internal static unsafe void showAlert(SByte* title, SByte* text)
    {
        String val0 = new String(title);
        String val1 = new String(text);
        RalveVio.NetClass.ShowAlert(val0, val1);
    }
    /// <summary>
    /// Title and text are copied like in showAlert. delay and the HTML flag are forwarded
    /// unchanged, the flag marshalled as one byte.
    /// </summary>
    internal static unsafe void showAlertEx(SByte* title, SByte* text, Int32 delay, [MarshalAs(UnmanagedType.U1)] Boolean allouHtmlText)
    {
        String val0 = new String(title);
        String val1 = new String(text);
        RalveVio.NetClass.ShowAlertEx(val0, val1, delay, allouHtmlText);
    }
    /// <summary>
    /// Returns NetClass's answer as a one-byte bool. No load state is kept here, so pairing with
    /// endSafeLoad is up to the callers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static Boolean beginSafeLoad()
    {
        return RalveVio.NetClass.BeginSafeLoad();
    }
    internal static void endSafeLoad()
    {
        RalveVio.NetClass.EndSafeLoad();
    }
    /// <summary>
    /// Unlike most NetClass forwards in this class, this one notifies only while mi is non-null.
    /// </summary>
    internal static unsafe void changeMap()
    {
        if (mi != null)
        {
            RalveVio.NetClass.OnChangeMap();
        }
        return;
    }
    /// <summary>
    /// Returns a pointer to an ANSI copy of NetClass.DoCommand's result, held in doCmdRes. The
    /// pointer stays valid only until the next call to doCommand, doCommand2 or doCommand3. Callers
    /// must copy it before then and must not free it themselves.
    /// </summary>
    internal static unsafe SByte* doCommand(SByte* cmd, SByte* param)
    {
        // Frees the previous result before allocating a new one. Skipping this would leak one
        // HGlobal block per call, and freeing it elsewhere would leave doCmdRes dangling.
        if (doCmdRes != null)
        {
            IntPtr obj3 = (IntPtr)(void*)doCmdRes;
            Marshal.FreeHGlobal(obj3);
            doCmdRes = null;
        }
        String val0 = new String(cmd);
        String val1 = new String(param);
        // StringToHGlobalAnsi allocates unmanaged memory that only Marshal.FreeHGlobal releases.
        // That happens at the top of the next call.
        IntPtr obj4 = Marshal.StringToHGlobalAnsi(RalveVio.NetClass.DoCommand(val0, val1));
        SByte* val2 = (SByte*)obj4.ToPointer();
        doCmdRes = val2;
        return doCmdRes;
    }
    /// <summary>
    /// Shares doCmdRes with doCommand. Calling this frees the string an earlier doCommand returned,
    /// so a native caller still holding that pointer would read freed memory.
    /// </summary>
    internal static unsafe SByte* doCommand2(SByte* cmd, SByte* p1, SByte* p2)
    {
        if (doCmdRes != null)
        {
            IntPtr obj5 = (IntPtr)(void*)doCmdRes;
            Marshal.FreeHGlobal(obj5);
            doCmdRes = null;
        }
        String val0 = new String(cmd);
        String val1 = new String(p1);
        String val2 = new String(p2);
        IntPtr obj6 = Marshal.StringToHGlobalAnsi(RalveVio.NetClass.DoCommand(val0, val1, val2));
        SByte* val3 = (SByte*)obj6.ToPointer();
        doCmdRes = val3;
        return doCmdRes;
    }
    /// <summary>
    /// Same buffer discipline as doCommand and doCommand2, using NetClass's four-string DoCommand
    /// overload.
    /// </summary>
    internal static unsafe SByte* doCommand3(SByte* cmd, SByte* p1, SByte* p2, SByte* p3)
    {
        if (doCmdRes != null)
        {
            IntPtr obj7 = (IntPtr)(void*)doCmdRes;
            Marshal.FreeHGlobal(obj7);
            doCmdRes = null;
        }
        String val0 = new String(cmd);
        String val1 = new String(p1);
        String val2 = new String(p2);
        String val3 = new String(p3);
        IntPtr obj8 = Marshal.StringToHGlobalAnsi(RalveVio.NetClass.DoCommand(val0, val1, val2, val3));
        SByte* val4 = (SByte*)obj8.ToPointer();
        doCmdRes = val4;
        return doCmdRes;
    }
    /// <summary>
    /// The setResult wrappers all forward mi and the value unchanged. When mi is null they silently
    /// do nothing, so the caller gets no sign that no result was set.
    /// </summary>
    internal static unsafe void setResultInt(Int32 res)
    {
        if (mi != null)
        {
            MiSetResultInt(mi, res);
        }
        return;
    }
    internal static unsafe void setResultFloat(Double res)
    {
        if (mi != null)
        {
            MiSetResultFloat(mi, res);
        }
        return;
    }
    internal static unsafe void setResultString(SByte* res)
    {
        if (mi != null)
        {
            MiSetResultString(mi, res);
        }
        return;
    }
    internal static unsafe void setResultLogical(Int16 res)
    {
        if (mi != null)
        {
            MiSetResultLogical(mi, res);
        }
        return;
    }
    internal static unsafe void setResultIntInt(CMiExt.DataIntInt* res)
    {
        if (mi != null)
        {
            MiSetResultIntInt(mi, res);
        }
        return;
    }
    internal static unsafe void setResultPoint(CMiExt.DataPoint* res)
    {
        if (mi != null)
        {
            MiSetResultPoint(mi, res);
        }
        return;
    }
    internal static unsafe void setResultStringString(CMiExt.DataStringString* res)
    {
        if (mi != null)
        {
            MiSetResultStringString(mi, res);
        }
        return;
    }
    internal static unsafe void setResultStringInt(CMiExt.DataStringInt* res)
    {
        if (mi != null)
        {
            MiSetResultStringInt(mi, res);
        }
        return;
    }
    /// <summary>
    /// size is forwarded as the element count of res. Nothing here checks it against the real
    /// length of the buffer.
    /// </summary>
    internal static unsafe void setResultIntArray(Int32* res, Int32 size)
    {
        if (mi != null)
        {
            MiSetResultIntArray(mi, res, size);
        }
        return;
    }
    internal static unsafe void setResultFloatArray(Double* res, Int32 size)
    {
        if (mi != null)
        {
            MiSetResultFloatArray(mi, res, size);
        }
        return;
    }
    internal static unsafe void setResultStringArray(SByte** res, Int32 size)
    {
        if (mi != null)
        {
            MiSetResultStringArray(mi, res, size);
        }
        return;
    }
    internal static unsafe void setResultIntIntArray(CMiExt.DataIntInt* res, Int32 size)
    {
        if (mi != null)
        {
            MiSetResultIntIntArray(mi, res, size);
        }
        return;
    }
    internal static unsafe void setResultPointArray(CMiExt.DataPoint* res, Int32 size)
    {
        if (mi != null)
        {
            MiSetResultPointArray(mi, res, size);
        }
        return;
    }
    internal static unsafe void setResultStringStringArray(CMiExt.DataStringString* res, Int32 size)
    {
        if (mi != null)
        {
            MiSetResultStringStringArray(mi, res, size);
        }
        return;
    }
    internal static unsafe void setResultStringIntArray(CMiExt.DataStringInt* res, Int32 size)
    {
        if (mi != null)
        {
            MiSetResultStringIntArray(mi, res, size);
        }
        return;
    }
    internal static unsafe void setResultStringStringStringArr(CMiExt.DataStringStringString* res, Int32 size)
    {
        if (mi != null)
        {
            MiSetResultStringStringStringArr(mi, res, size);
        }
        return;
    }
    internal static unsafe void setResult4StringArr(CMiExt.DataStringStringStringString* res, Int32 size)
    {
        if (mi != null)
        {
            MiSetResult4StringArr(mi, res, size);
        }
        return;
    }
    /// <summary>
    /// Returns -1 when mi is null, while dynStringArrayAdd and setResultDynStringArray return 0 in
    /// that case. Callers must test each method against its own sentinel.
    /// </summary>
    internal static unsafe Int32 dynStringArrayBegin()
    {
        if (mi == null)
        {
            return -1;
        }
        return MiDynStringArrayBegin(mi);
    }
    /// <summary>
    /// The arr value and the string pointer go to the extern unchanged. With mi null the result is
    /// 0 and nothing is added.
    /// </summary>
    internal static unsafe Int32 dynStringArrayAdd(Int32 arr, SByte* str)
    {
        if (mi == null)
        {
            return 0;
        }
        return MiDynStringArrayAdd(mi, arr, str);
    }
    /// <summary>
    /// With mi null nothing is erased and no error is reported.
    /// </summary>
    internal static unsafe void dynStringArrayErase(Int32 arr)
    {
        if (mi != null)
        {
            MiDynStringArrayErase(mi, arr);
        }
        return;
    }
    /// <summary>
    /// Returns 0 when mi is null. Otherwise it returns the extern's Int32 unchanged.
    /// </summary>
    internal static unsafe Int32 setResultDynStringArray(Int32 arr)
    {
        if (mi == null)
        {
            return 0;
        }
        return MiSetResultDynStringArray(mi, arr);
    }
    /// <summary>
    /// Takes the same string-and-int pair type as setResultStringInt but routes it to the error
    /// setter. It is a no-op when mi is null.
    /// </summary>
    internal static unsafe void setResultError(CMiExt.DataStringInt* res)
    {
        if (mi != null)
        {
            MiSetResultError(mi, res);
        }
        return;
    }
    /// <summary>
    /// Forwards to NetClass only while mi is non-null, although NetClass itself is not called
    /// through mi.
    /// </summary>
    internal static unsafe void progressSetMax(Int32 pgs, Int32 max)
    {
        if (mi != null)
        {
            RalveVio.NetClass.ProgressSetMax(pgs, max);
        }
        return;
    }
    /// <summary>
    /// Converts NetClass's bool to 1 or 0 for native callers. A null mi also yields 0, so the
    /// caller cannot tell it apart from a false result.
    /// </summary>
    internal static unsafe Int32 progressSetVal(Int32 pgs, Int32 val)
    {
        if (mi == null)
        {
            return 0;
        }
        return RalveVio.NetClass.ProgressSetVal(pgs, val) ? 1 : 0;
    }
    
    /// <summary>
    /// Copies UID into a managed string and returns regMbx's Int32 result unchanged. Unlike the
    /// mi-guarded methods, this runs even when mi is null.
    /// </summary>
    internal static unsafe Int32 registerMbx(SByte* UID)
    {
        String val0 = new String(UID);
        return RalveVio.NetClass.regMbx(val0);
    }
    /// <summary>
    /// unregMbx's result crosses back as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe Boolean unregisterMbx(SByte* UID)
    {
        String val0 = new String(UID);
        return RalveVio.NetClass.unregMbx(val0);
    }
    /// <summary>
    /// beforeMbxStart and afterMbxStart forward ID_mbx with no null check on mi or mi86.
    /// </summary>
    internal static void beforeMbxStart(Int32 ID_mbx)
    {
        RalveVio.NetClass.beforeMbxStart(ID_mbx);
    }
    internal static void afterMbxStart(Int32 ID_mbx)
    {
        RalveVio.NetClass.afterMbxStart(ID_mbx);
    }
    /// <summary>
    /// Reads the NetClass property on each call. No value is cached here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static Boolean IsDBConnected()
    {
        return RalveVio.NetClass.IsDBConnected;
    }
    /// <summary>
    /// Reads NetClass's MiConnection property, whereas GetMiConnection below calls NetClass's
    /// GetMiConnection method. The two are separate NetClass members.
    /// </summary>
    internal static Int32 MiConnection()
    {
        return RalveVio.NetClass.MiConnection;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static Boolean ConnectDBConnection([MarshalAs(UnmanagedType.U1)] Boolean useDefault)
    {
        return RalveVio.NetClass.ConnectDBConnection(useDefault);
    }
    internal static Int32 GetMiConnection()
    {
        return RalveVio.NetClass.GetMiConnection();
    }
    /// <summary>
    /// The bitwise helpers work on two's-complement Int32. For example, MathAnd(12, 10) gives 8
    /// (1100 &amp; 1010 = 1000).
    /// </summary>
    internal static Int32 MathAnd(Int32 a, Int32 b)
    {
        return a & b;
    }
    /// <summary>
    /// For example, MathOr(12, 10) gives 14.
    /// </summary>
    internal static Int32 MathOr(Int32 a, Int32 b)
    {
        return a | b;
    }
    /// <summary>
    /// For example, MathNot(0) gives -1 and MathNot(-1) gives 0.
    /// </summary>
    internal static Int32 MathNot(Int32 a)
    {
        return ~a;
    }
    /// <summary>
    /// For example, MathXor(12, 10) gives 6 (1100 ^ 1010 = 0110).
    /// </summary>
    internal static Int32 MathXor(Int32 a, Int32 b)
    {
        return a ^ b;
    }
    /// <summary>
    /// C# masks an Int32 shift count to its low five bits. So MathSL(1, 33) gives 2, and MathSL(1,
    /// 31) gives -2147483648 because the bit lands in the sign position.
    /// </summary>
    internal static Int32 MathSL(Int32 a, Int32 n)
    {
        return a << n;
    }
    /// <summary>
    /// This is an arithmetic shift that keeps the sign. MathSR(-8, 1) gives -4, and the count is
    /// masked to five bits as in MathSL.
    /// </summary>
    internal static Int32 MathSR(Int32 a, Int32 n)
    {
        return a >> n;
    }
    /// <summary>
    /// In an unchecked context, the C# default, overflow wraps: SumWO(2147483647, 1) gives
    /// -2147483648. If the build enables checked arithmetic, it throws OverflowException instead.
    /// </summary>
    internal static Int32 SumWO(Int32 a, Int32 b)
    {
        return a + b;
    }
    /// <summary>
    /// Wraps like SumWO, so SubWO(-2147483648, 1) gives 2147483647 when unchecked.
    /// </summary>
    internal static Int32 SubWO(Int32 a, Int32 b)
    {
        return a - b;
    }
    /// <summary>
    /// Wraps when unchecked. For example, MulWO(65536, 65536) gives 0 because the product's low 32
    /// bits are zero.
    /// </summary>
    internal static Int32 MulWO(Int32 a, Int32 b)
    {
        return a * b;
    }
    /// <summary>
    /// Integer division truncates toward zero, so DivWO(-7, 2) gives -3. A b of 0 throws
    /// DivideByZeroException, and -2147483648 / -1 throws OverflowException even when unchecked.
    /// </summary>
    internal static Int32 DivWO(Int32 a, Int32 b)
    {
        return a / b;
    }
    /// <summary>
    /// cmd is forwarded as an array of cmdSize byte-string pointers, with no copying or validation.
    /// The call does nothing when mi is null.
    /// </summary>
    internal static unsafe void runCommand(SByte* cmdType, SByte** cmd, Int32 cmdSize)
    {
        if (mi != null)
        {
            MiRunCommand(mi, cmdType, cmd, cmdSize);
        }
        return;
    }
    /// <summary>
    /// Same as runCommand, but with ID_mbx passed through to the Ex entry point.
    /// </summary>
    internal static unsafe void runCommandEx(Int32 ID_mbx, SByte* cmdType, SByte** cmd, Int32 cmdSize)
    {
        if (mi != null)
        {
            MiRunCommandEx(mi, ID_mbx, cmdType, cmd, cmdSize);
        }
        return;
    }
    /// <summary>
    /// Returns null when mi is null without writing through resType or resArraySize, so those slots
    /// keep their old values. Callers must test the return value before reading them. The cast
    /// reinterprets the caller's Int32 slot as ResTypes for the extern.
    /// </summary>
    internal static unsafe void* evalCommand(SByte* cmdType, SByte** cmd, Int32 cmdSize, Int32* resType, Int32* resArraySize)
    {
        if (mi == null)
        {
            return null;
        }
        return MiEvalCommand(mi, cmdType, cmd, cmdSize, (ResTypes*)resType, resArraySize);
    }
    internal static unsafe void* evalCommandEx(Int32 ID_mbx, SByte* cmdType, SByte** cmd, Int32 cmdSize, Int32* resType, Int32* resArraySize)
    {
        if (mi == null)
        {
            return null;
        }
        return MiEvalCommandEx(mi, ID_mbx, cmdType, cmd, cmdSize, (ResTypes*)resType, resArraySize);
    }
    /// <summary>
    /// Returns 0 when mi is null. Otherwise the caller's buffer and its cmdTypeSize capacity go to
    /// MiGetCommand unchanged.
    /// </summary>
    internal static unsafe Int32 getCommand(SByte* cmdType, Int32 cmdTypeSize)
    {
        if (mi == null)
        {
            return 0;
        }
        return MiGetCommand(mi, cmdType, cmdTypeSize);
    }
    internal static unsafe Int32 getCommandEx(Int32 ID_mbx, SByte* cmdType, Int32 cmdTypeSize)
    {
        if (mi == null)
        {
            return 0;
        }
        return MiGetCommandEx(mi, ID_mbx, cmdType, cmdTypeSize);
    }
    /// <summary>
    /// Passes -1 in the argument position where getCommandParamEx passes ID_mbx, so both methods
    /// share one extern. Returns null when mi is null.
    /// </summary>
    internal static unsafe SByte* getCommandParam(Int32 num)
    {
        if (mi == null)
        {
            return null;
        }
        return MiGetCommandParam(mi, -1, num);
    }
    internal static unsafe SByte* getCommandParamEx(Int32 ID_mbx, Int32 num)
    {
        if (mi == null)
        {
            return null;
        }
        return MiGetCommandParam(mi, ID_mbx, num);
    }
    /// <summary>
    /// No-op when mi is null.
    /// </summary>
    internal static unsafe void endReadCommandParams()
    {
        if (mi != null)
        {
            MiEndReadCommandParams(mi);
        }
        return;
    }
    internal static unsafe void endReadCommandParamsEx(Int32 num)
    {
        if (mi != null)
        {
            MiEndReadCommandParamsEx(mi, num);
        }
        return;
    }
    /// <summary>
    /// Runs with no null check on mi or mi86.
    /// </summary>
    internal static void raiseMenuEvent(Int32 item_id)
    {
        RalveVio.NetClass.RaiseMenuEvent(item_id);
    }
    /// <summary>
    /// Guards on mi86, not mi. It then calls OnToolButtonEvent above, which ignores its pointer, so
    /// the event reaches NetClass.OnToolButtonEvent only while mi86 is non-null.
    /// </summary>
    internal static unsafe void toolButtonEvent(Int32 winID, Double x, Double y)
    {
        if (mi86 != null)
        {
            OnToolButtonEvent(mi86, winID, x, y);
        }
        return;
    }
    /// <summary>
    /// Does nothing when mi86 is null. Otherwise it hands mi86 to ToolButtonPushed.
    /// </summary>
    internal static unsafe void PushToolButton()
    {
        if (mi86 != null)
        {
            ToolButtonPushed(mi86);
        }
        return;
    }
    /// <summary>
    /// Passes mi86 reinterpreted as the CMiExt pointer type that MiPushSelectorButton declares.
    /// </summary>
    internal static unsafe void PushSelectorButton()
    {
        if (mi86 != null)
        {
            MiPushSelectorButton((CMiExt*)mi86);
        }
        return;
    }
    /// <summary>
    /// No-op when mi86 is null. winID is forwarded unchanged.
    /// </summary>
    internal static unsafe void setFrontWindow(Int32 winID)
    {
        if (mi86 != null)
        {
            ActivateWindow(mi86, winID);
        }
        return;
    }
    /// <summary>
    /// Returns -1 when mi86 is null, as do getFrontWindowType and getWinType below.
    /// </summary>
    internal static unsafe Int32 getFrontWindow()
    {
        if (mi86 == null)
        {
            return -1;
        }
        return GetFrontWindowId(mi86);
    }
    internal static unsafe Int32 getFrontWindowType()
    {
        if (mi86 == null)
        {
            return -1;
        }
        return GetFrontWindowTypeId(mi86);
    }
    internal static unsafe Int32 getWinType(Int32 winID)
    {
        if (mi86 == null)
        {
            return -1;
        }
        return GetWindowTypeById(mi86, winID);
    }
}
