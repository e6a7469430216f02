/*
 * Stand-in for the native libraries of the MapInfo Pro 32-bit host, loaded by Mono through <dllmap>:
 * - SmartPanels.dll (the bridge between the MBX and the engine): its exports hand each call to the
 *   stand-in host (MapInfoHost.exe), which registers its callbacks with MiHostRegister at start;
 * - SmartPanelsLib.dll (the licence library): it always refuses (limited mode on, trial off,
 *   database off, every key and serial rejected);
 * - the user32/kernel32 entry points that RalveVio.Win32Api declares: plain answers, the window
 *   ones answered by the host over its own windows;
 * - odbc32.dll's SQLDriverConnect (the rest of odbc32.dll is unixODBC's).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stddef.h>
#include <string.h>
#include <stdio.h>
#include <unistd.h>

typedef void *(*eval_fn)(int id, const char *cmdType, const char **cmd, int cmdSize, int *resType, int *resArraySize);
typedef long (*win_fn)(int op, void *hWnd, long a, long b, void *out);

static eval_fn host_eval;
static win_fn host_win;

/* Window operations answered by the host (op codes shared with Bridge.cs). */
enum { SetRedraw = 1, SetFront, GetFront, GetFrontType, GetType, MdiMaximized, ToolButton, Cursor,
       SelectorButton, Focus, Message, Rect, Visible, ClassName, Parent, Move };

/* Registers the host's callbacks; returns the handle of this module (the bridge), as hModule. */
void *MiHostRegister(eval_fn e, win_fn w) { host_eval = e; host_win = w; return (void *)&MiHostRegister; }

static long win(int op, void *h, long a, long b, void *out) { return host_win ? host_win(op, h, a, b, out) : 0; }

/* ---- SmartPanels.dll ---- */

void *evalCommandEx(int id, const char *cmdType, const char **cmd, int cmdSize, int *resType, int *resArraySize)
{
    if (!host_eval) { *resType = -1; return NULL; }   /* no host: the engine reports the panel closed */
    return host_eval(id, cmdType, cmd, cmdSize, resType, resArraySize);
}

void runCommand(const char *cmdType, const char *prms)
{
    int resType = 0, size = 0;
    evalCommandEx(-1, cmdType, &prms, 1, &resType, &size);
}
void SetRedrawWindow(int bRedraw) { win(SetRedraw, NULL, bRedraw, 0, NULL); }
void setFrontWindow(int winID) { win(SetFront, NULL, winID, 0, NULL); }
int getFrontWindow(void) { return (int)win(GetFront, NULL, 0, 0, NULL); }
int getFrontWindowType(void) { return (int)win(GetFrontType, NULL, 0, 0, NULL); }
int getWinType(int winID) { return (int)win(GetType, NULL, winID, 0, NULL); }
int isMdiMaximized(void) { return (int)win(MdiMaximized, NULL, 0, 0, NULL); }
void PushToolButton(void) { win(ToolButton, NULL, 0, 0, NULL); }
void LockCursor(int bLocked) { win(Cursor, NULL, bLocked, 0, NULL); }
void PushSelectorButton(void) { win(SelectorButton, NULL, 0, 0, NULL); }
int RunningOsVersion(void) { return 10; }   /* Windows 10 */

/* ---- SmartPanelsLib.dll: no licence here, so every question gets the unlicensed answer ---- */

int LimitedMode(void) { return 1; }
int TrialMode(void) { return 0; }
int TrialDaysLeft(void) { return 0; }
int CheckVirtualization(void) { return 0; }
int AllowDatabase(void) { return 0; }
int CheckKey(const char *serial, const char *key) { return 0; }
int SaveKey(const char *serial, const char *key) { return 0; }
int ValidateSerial(const char *serial) { return 0; }

const char *HardwareID(void)
{
    static char id[17];
    snprintf(id, sizeof id, "%08lX", (unsigned long)gethostid() & 0xFFFFFFFFUL);
    return id;
}

/* ---- user32 / kernel32 ---- */

void *GetFocus(void) { return (void *)win(Focus, NULL, 0, 0, NULL); }
void *SetFocus(void *hWnd) { return (void *)win(Focus, hWnd, 1, 0, NULL); }
void *GetForegroundWindow(void) { return NULL; }
int SetForegroundWindow(void *hWnd) { return 0; }
int SendMessage(void *hWnd, int msg, int wParam, int lParam) { return (int)win(Message, hWnd, msg, wParam, NULL); }
long SetWindowLong(void *hWnd, int nIndex, long dwNewLong) { return 0; }
long GetWindowLong(void *hWnd, int nIndex) { return 0; }
int GetWindowRect(void *hWnd, int *rect) { memset(rect, 0, 4 * sizeof(int)); return (int)win(Rect, hWnd, 0, 0, rect); }
int GetWindowPlacement(void *hWnd, void *wndpl) { return 0; }
int SetWindowPlacement(void *hWnd, void *wndpl) { return 0; }
int SetWindowPos(void *hWnd, void *after, int x, int y, int cx, int cy, unsigned flags) { return 0; }
int MoveWindow(void *hWnd, int x, int y, int w, int h, int repaint) { int r[4] = { x, y, w, h }; return (int)win(Move, hWnd, 0, 0, r); }
void *SetParent(void *child, void *parent) { return (void *)win(Parent, child, (long)parent, 0, NULL); }
void *FindWindowEx(void *parent, void *after, void *cls, void *name) { return NULL; }
int GetClassName(void *hWnd, char *name, int max) { if (max < 1) return 0; name[0] = 0; return (int)win(ClassName, hWnd, max, 0, name); }
int IsWindowVisible(void *hWnd) { return (int)win(Visible, hWnd, 0, 0, NULL); }
int LockWindowUpdate(void *hWnd) { return 1; }
void *GetModuleHandle(const char *name) { return NULL; }   /* no native module (oci.dll ...) is loaded */

/* The file of the module that holds the address hModule (NULL: this module). */
int GetModuleFileName(void *hModule, char *name, int size)
{
    Dl_info info;
    if (size < 1 || !dladdr(hModule ? hModule : (void *)&GetModuleFileName, &info) || !info.dli_fname) return 0;
    snprintf(name, size, "%s", info.dli_fname);
    return (int)strlen(name);
}

/* shell32 (MapMngr's FileIconLoader): the shell has no file-type icons here; the info block stays empty. */
void *SHGetFileInfo(const char *path, unsigned attrs, void *psfi, unsigned cb, unsigned flags) { return NULL; }

/* odbc32.dll SQLDriverConnect: on Windows the driver manager shows its connection dialog in the window
   hWnd when the connection string lacks what it needs; unixODBC would take hWnd for its own prompt
   structure. Here unixODBC gets no window: an empty string connects through the [Default] data source
   of odbc.ini, which takes the dialog's place. */
short MiSQLDriverConnect(void *hdbc, void *hWnd, const char *in, short inLen, char *out, short outMax,
                         short *outLen, unsigned short completion)
{
    static short (*connect)(void *, void *, const char *, short, char *, short, short *, unsigned short);
    void *odbc;
    if (!connect && (!(odbc = dlopen("libodbc.so.2", RTLD_LAZY)) || !(connect = dlsym(odbc, "SQLDriverConnect"))))
        return -1;   /* SQL_ERROR */
    return connect(hdbc, NULL, in, inLen, out, outMax, outLen, completion);
}
