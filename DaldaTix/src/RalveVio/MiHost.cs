using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using System.ComponentModel;
using System.Data.Common;

using RalveVio.Mb;
using SmartPanelsRes.Properties;
using DevExpress.XtraEditors;

namespace RalveVio
{
	#region Public Class MiHost
	/// <summary>
	/// <HTML>
	/// Предоставляет методы для взаимодействия с MapInfo.
	/// </HTML>
	/// </summary>
	public static class MiHost
	{
		#region Property MB
		private static MbCommands _mb;
		/// <summary>
		/// <HTML>
		/// Предоставляет акцесс к методам Map Basic.
		/// </HTML>
		/// </summary>
		public static MbCommands MB
		{
			// Created lazily on first access. Close resets it, so the next access after a restart
			// builds a new instance.
			get
			{
				if (_mb == null)
				{
#if X64
					_mb = new MBCommandsX64();
#else
					_mb = new MbCommandsX86();
#endif
				}
				return _mb;
			}
		}
		#endregion
		#region State
		/// <summary>
		/// <HTML>
		/// Состояние работы системы.
		/// </HTML>
		/// </summary>
		public enum SPStates
		{
			/// <summary>
			/// Закрыто
			/// </summary>
			Closed,
			Normal,
			Initing,
			Closing,
			// Names used by plug-ins for the same states.
			Uninitialized = Closed,
			spstIdle = Normal,
			Init = Initing
		}
		internal static SPStates state = SPStates.Closed;
		#endregion
		internal static ToolButtonDelegate currentTool = null;
		/// <summary>
		/// Returns the host to its pre-start state. Clearing every handler field drops all plugin
		/// subscriptions, so after a restart no plugin receives events from an earlier session
		/// unless it subscribes again.
		/// </summary>
		internal static void Close()
		{
			// Set first, so State reads Closed and safeTemp refuses access while the rest of the
			// teardown runs.
			state = SPStates.Closed;

			_Initing   = null;
			_Inited    = null;
			_Closing   = null;
			_AfterLoadPanels = null;
			_AddDocumentWindow = null;
			_RemoveDocumentWindow = null;
			_SetDocumentMaximized = null;
			_SetDocumentWindowText = null;
			_SetDocumentWindowPos = null;
			_CommandHandler = null;
			_SysCommandHandler = null;
			_AppActivation = null;
			_FrontWindowChange = null;
			_ChangeMap = null;
			_MBMenuEvent = null;
			_MBSelChanged    = null;
			_MBOneRowSelected = null;
			_MBEvent = null;
			_MbxLoad = null;
			_MbxUnload = null;
			_MbxBeforeStart = null;
			_MbxAfterStart = null;
			_PropertyFormCancel = null;
			_PropertyFormValidating = null;
			_PropertyFormApplySettings = null;
			_DBConnectedChange = null;

			currentTool = null;

			// The next MB access creates a fresh MbCommandsX86 instead of reusing the previous
			// session's object.
			_mb = null;

			// The named mutex handle is disposed so the next session opens it again through
			// settingsMutex. Disposing a handle does not release a lock this thread still owns.
			if (_settingsMutex != null)
			{
				_settingsMutex.Dispose();
				_settingsMutex = null;
			}

			// Temp-file state belongs to one session. It is disposed here, and safeTemp creates a
			// new one only once the state is no longer Closed.
			if (_safeTemp != null)
			{
				_safeTemp.Dispose();
				_safeTemp = null;
			}

			// Cached host version and the long-parameter flag return to their defaults, so the
			// next session recomputes the version and enforces parameter lengths again.
			_miVersion = null;
			_allowLongCmd = false;
		}

		#region Initing, Inited, Closing
		private static EventHandler _Initing;
		/// <summary>
		/// <HTML>
		/// Происходит после загрузки расшения и во время инициализации системы (происходит до инициализации меню и панелей).
		/// </HTML>
		/// </summary>
		public static event EventHandler Initing
		{
			// Lock-free subscribe. The delegate list is rebuilt with Delegate.Combine and
			// published with CompareExchange. If another thread changed the field between the read
			// and the exchange, the returned value differs from oldValue and the loop retries with
			// that newer list, so no subscription is lost. Combine with a null list yields value
			// alone. The same pattern is used by every custom event accessor in this class.
			add
			{
				EventHandler oldValue;
				EventHandler newValue = _Initing;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _Initing, (EventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
                while ((Object)newValue != (Object)oldValue);
			}
			// Lock-free unsubscribe with the same retry rule. Delegate.Remove removes the last
			// matching occurrence. Removing a handler that was never added leaves the list
			// unchanged and still ends the loop.
			remove
			{
				EventHandler oldValue;
				EventHandler newValue = _Initing;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _Initing, (EventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// Engine hooks run before plugin handlers. If Engn.OnIniting throws, Initing is not
		/// raised. The error is shown in a message box and not rethrown, so initialisation
		/// continues.
		/// </summary>
		internal static void OnIniting(EventArgs ev)
		{
			try
			{
				// With no engine, the engine step and the event are both skipped.
				if(NetClass.Engn != null)
                {
                    NetClass.Engn.OnIniting();
                    if (_Initing != null) _Initing(null, ev); 
                }
			}
			catch (Exception expn)
			{
                // MainHandle is null when there is no engine. The box then shows without an owner
                // window.
                XtraMessageBox.Show(MainHandle, Resources.ErrorLoad + Environment.NewLine + Utils.GetExceptionString(expn), Resources.SmartPanelsMenuName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private static EventHandler _Inited;
		/// <summary>
		/// <HTML>
		/// Происходит после загрузки расшения и во время инициализации системы (происходит после инициализации меню и панелей).
		/// </HTML>
		/// </summary>
		public static event EventHandler Inited
		{
			add
			{
				EventHandler oldValue;
				EventHandler newValue = _Inited;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _Inited, (EventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
                while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				EventHandler oldValue;
				EventHandler newValue = _Inited;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _Inited, (EventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// State becomes Normal only after Engn.OnInited returns without throwing, and before
		/// plugin Inited handlers run. Those handlers therefore already see State as Normal.
		/// </summary>
		internal static void OnInited(EventArgs ev)
		{
			try
			{
				if(NetClass.Engn != null)
                {
                    NetClass.Engn.OnInited();
                    // A throwing Engn.OnInited skips this line, so State keeps its previous value
                    // and Inited is not raised.
                    state = SPStates.Normal;
                    if (_Inited != null) _Inited(null, ev);
				}
			}
			catch (Exception expn)
			{
                XtraMessageBox.Show(MainHandle, Resources.ErrorLoad + Environment.NewLine + Utils.GetExceptionString(expn), Resources.SmartPanelsMenuName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private static XmlDocumentEventHandler _Closing;
		/// <summary>
		/// <HTML>
		/// Происходит перед закрытием системы (До вычисления величины размера выводимого в InterChange файла).
		/// </HTML>
		/// </summary>
		public static event XmlDocumentEventHandler Closing
		{
			add
			{
				XmlDocumentEventHandler oldValue;
				XmlDocumentEventHandler newValue = _Closing;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _Closing, (XmlDocumentEventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				XmlDocumentEventHandler oldValue;
				XmlDocumentEventHandler newValue = _Closing;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _Closing, (XmlDocumentEventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// Handlers receive the XmlDocument carried in the event arguments. Exceptions from any
		/// handler stop the remaining handlers in the invocation list and are shown in a message
		/// box, not rethrown.
		/// </summary>
		internal static void OnClosing(XmlDocumentEventArgs ev)
		{
			try
			{
				if(NetClass.Engn != null)
				    if (_Closing != null) _Closing(null, ev);
			}
			catch (Exception expn)
			{
                XtraMessageBox.Show(MainHandle, Resources.ErrorClose + Environment.NewLine + Utils.GetExceptionString(expn), Resources.SmartPanelsMenuName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}


		private static EventHandler _AfterLoadPanels; 
		/// <summary>
		/// <HTML>
		/// Происходит непосредственно после загрузки всех плагинов и меню (происходит перед Inited).
		/// </HTML>
		/// </summary>
		public static event EventHandler AfterLoadPanels
		{
			add
			{
				EventHandler oldValue;
				EventHandler newValue = _AfterLoadPanels;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _AfterLoadPanels, (EventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				EventHandler oldValue;
				EventHandler newValue = _AfterLoadPanels;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _AfterLoadPanels, (EventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// The catch wraps the whole invocation list. One failing handler prevents the handlers
		/// after it from running.
		/// </summary>
		internal static void OnAfterLoadPanels(EventArgs ev)
		{
			try
			{
				if(NetClass.Engn != null)
					if (_AfterLoadPanels != null) _AfterLoadPanels(null, ev);
			}
			catch (Exception expn)
			{
                XtraMessageBox.Show(MainHandle, Resources.ErrorLoad + Environment.NewLine + Utils.GetExceptionString(expn), Resources.SmartPanelsMenuName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region AddDocumentWindow, RemoveDocumentWindow, ActivateMdiChild
		/// <summary>
		/// <HTML>
		/// Устарело.
		/// </HTML>
		/// </summary>
		[Obsolete("Use AddDocumentWindow", true /* error */)]
		public static event WindowTextEventHandler AddMdiChild;
		private static WindowTextEventHandler _AddDocumentWindow; 
		/// <summary>
		/// <HTML>
		/// Происходит перед добавлением дочернего окна.
		/// </HTML>
		/// </summary>
		public static event WindowTextEventHandler AddDocumentWindow
		{
			add
			{
				WindowTextEventHandler oldValue;
				WindowTextEventHandler newValue = _AddDocumentWindow;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _AddDocumentWindow, (WindowTextEventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				WindowTextEventHandler oldValue;
				WindowTextEventHandler newValue = _AddDocumentWindow;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _AddDocumentWindow, (WindowTextEventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		internal static void OnAddDocumentWindow(WindowTextEventArgs ev)
		{
			try
			{
				if(NetClass.Engn != null)
					if (_AddDocumentWindow != null) _AddDocumentWindow(null, ev);
			}
			catch (Exception expn)
			{
				XtraMessageBox.Show(MainHandle, Resources.ErrorText + Environment.NewLine + Utils.GetExceptionString(expn), Resources.SmartPanelsMenuName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// <HTML>
		/// Устарело.
		/// </HTML>
		/// </summary>
		[Obsolete("Use RemoveDocumentWindow", true /* error */)]
		public static event HandleEventHandler RemoveMdiChild;
		private static WinIDEventHandler _RemoveDocumentWindow; 
		/// <summary>
		/// <HTML>
		/// Происходит перед удалением дочернего окна.
		/// </HTML>
		/// </summary>
		public static event WinIDEventHandler RemoveDocumentWindow
		{
			add
			{
				WinIDEventHandler oldValue;
				WinIDEventHandler newValue = _RemoveDocumentWindow;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _RemoveDocumentWindow, (WinIDEventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				WinIDEventHandler oldValue;
				WinIDEventHandler newValue = _RemoveDocumentWindow;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _RemoveDocumentWindow, (WinIDEventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		internal static void OnRemoveDocumentWindow(WinIDEventArgs ev)
		{
			try
			{
				if(NetClass.Engn != null)
					if (_RemoveDocumentWindow != null) _RemoveDocumentWindow(null, ev);
			}
			catch (Exception expn)
			{
				XtraMessageBox.Show(MainHandle, Resources.ErrorText + Environment.NewLine + Utils.GetExceptionString(expn), Resources.SmartPanelsMenuName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// <HTML>
		/// Устарело.
		/// </HTML>
		/// </summary>
		[Obsolete("Use FrontWindowChanged", true /* error */)]
		public static event HandleEventHandler ActivateMdiChild;
		#endregion

		#region SetDocumentMaximized, SetDocumentWindowText, SetDocumentWindowPos
		/// <summary>
		/// <HTML>
		/// Устарело.
		/// </HTML>
		/// </summary>
		[Obsolete("Use SetDocumentMaximized", true /* error */)]
		public static event MaximizedEventHandler SetMdiMaximized;
		private static MaximizedEventHandler _SetDocumentMaximized; 
		/// <summary>
		/// <HTML>
		/// Происходит при смене режима главного окна.
		/// </HTML>
		/// </summary>
		public static event MaximizedEventHandler SetDocumentMaximized
		{
			add
			{
				MaximizedEventHandler oldValue;
				MaximizedEventHandler newValue = _SetDocumentMaximized;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _SetDocumentMaximized, (MaximizedEventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				MaximizedEventHandler oldValue;
				MaximizedEventHandler newValue = _SetDocumentMaximized;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _SetDocumentMaximized, (MaximizedEventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		internal static void OnSetDocumentMaximized(MaximizedEventArgs ev)
		{
			try
			{
				if(NetClass.Engn != null)
					if (_SetDocumentMaximized != null) _SetDocumentMaximized(null, ev);
			}
			catch (Exception expn)
			{
				XtraMessageBox.Show(MainHandle, Resources.ErrorText + Environment.NewLine + Utils.GetExceptionString(expn), Resources.SmartPanelsMenuName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// <HTML>
		/// Устарело.
		/// </HTML>
		/// </summary>
		[Obsolete("Use SetDocumentWindowText", true /* error */)]
		public static event WindowTextEventHandler SetMdiWindowText;
		private static WindowTextEventHandler _SetDocumentWindowText;
		/// <summary>
		/// <HTML>
		/// Происходит при изменении названия окна.
		/// </HTML>
		/// </summary>
		public static event WindowTextEventHandler SetDocumentWindowText 
		{
			add
			{
				WindowTextEventHandler oldValue;
				WindowTextEventHandler newValue = _SetDocumentWindowText;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _SetDocumentWindowText, (WindowTextEventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				WindowTextEventHandler oldValue;
				WindowTextEventHandler newValue = _SetDocumentWindowText;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _SetDocumentWindowText, (WindowTextEventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		internal static void OnSetDocumentWindowText(WindowTextEventArgs ev)
		{
			try
			{
				if(NetClass.Engn != null)
					if (_SetDocumentWindowText != null) _SetDocumentWindowText(null, ev);
			}
			catch (Exception expn)
			{
				XtraMessageBox.Show(MainHandle, Resources.ErrorText + Environment.NewLine + Utils.GetExceptionString(expn), Resources.SmartPanelsMenuName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// <HTML>
		/// Устарело.
		/// </HTML>
		/// </summary>
		[Obsolete("Use SetDocumentWindowPos", true /* error */)]
		public static event HandleEventHandler SetMdiWindowPos;
		private static WinIDEventHandler _SetDocumentWindowPos;
		/// <summary>
		/// <HTML>
		/// Происходит при изменении размера и/или положения дочернего окна.
		/// </HTML>
		/// </summary>
		public static event WinIDEventHandler SetDocumentWindowPos
		{
			add
			{
				WinIDEventHandler oldValue;
				WinIDEventHandler newValue = _SetDocumentWindowPos;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _SetDocumentWindowPos, (WinIDEventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				WinIDEventHandler oldValue;
				WinIDEventHandler newValue = _SetDocumentWindowPos;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _SetDocumentWindowPos, (WinIDEventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// Unlike most raisers, there is no try/catch here. An exception from a handler propagates
		/// to the caller of this method.
		/// </summary>
		internal static void OnSetDocumentWindowPos(WinIDEventArgs ev)
		{
			if(NetClass.Engn != null)
				if (_SetDocumentWindowPos != null) _SetDocumentWindowPos(null, ev);
		}
		#endregion

		#region Command & SysCommand
		private static MessageWin32EventHandler _CommandHandler; 
		/// <summary>
		/// <HTML>
		/// Происходит когда главное окно системы присылает нам сообщерняя WM_COMMAND.
		/// </HTML>
		/// </summary>
		public static event MessageWin32EventHandler Command
		{
			add
			{
				MessageWin32EventHandler oldValue;
				MessageWin32EventHandler newValue = _CommandHandler;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _CommandHandler, (MessageWin32EventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				MessageWin32EventHandler oldValue;
				MessageWin32EventHandler newValue = _CommandHandler;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _CommandHandler, (MessageWin32EventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// WM_COMMAND handlers run without exception handling. A throwing handler propagates to the
		/// caller, and handlers after it in the list do not run.
		/// </summary>
		internal static void OnCommand(MessageWin32EventArgs ev)
		{
			if(NetClass.Engn == null)return;
			if (_CommandHandler != null) _CommandHandler(null, ev);
		}

		private static MessageWin32EventHandler _SysCommandHandler;
		/// <summary>
		/// <HTML>
		/// Происходит когда главное окно системы присылает нам сообщений WM_SYSCOMMAND.
		/// </HTML>
		/// </summary>
		public static event MessageWin32EventHandler SysCommand
		{
			add
			{
				MessageWin32EventHandler oldValue;
				MessageWin32EventHandler newValue = _SysCommandHandler;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _SysCommandHandler, (MessageWin32EventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				MessageWin32EventHandler oldValue;
				MessageWin32EventHandler newValue = _SysCommandHandler;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _SysCommandHandler, (MessageWin32EventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// Same rule as Command: no engine means no dispatch, and handler exceptions propagate.
		/// </summary>
		internal static void OnSysCommand(MessageWin32EventArgs ev)
		{
			if(NetClass.Engn == null)return;
			if (_SysCommandHandler != null) _SysCommandHandler(null, ev);
		}
		#endregion

		#region сменаПриложения
		private static BoolEventHandler _AppActivation;
		/// <summary>
		/// <HTML>
		/// Происходит при смене активации приложения.
		/// </HTML>
		/// </summary>
		public static event BoolEventHandler AppActivated
		{
			add
			{
				BoolEventHandler oldValue;
				BoolEventHandler newValue = _AppActivation;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _AppActivation, (BoolEventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				BoolEventHandler oldValue;
				BoolEventHandler newValue = _AppActivation;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _AppActivation, (BoolEventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// Errors from activation handlers are shown in a message box instead of propagating.
		/// </summary>
		internal static void OnAppActivated(BoolEventArgs ev)
		{
			try
			{
				if(NetClass.Engn != null)
                    if (_AppActivation != null) _AppActivation(null, ev);
			}
			catch (Exception expn)
			{
				XtraMessageBox.Show(MainHandle, Resources.ErrorText + Environment.NewLine + Utils.GetExceptionString(expn), Resources.SmartPanelsMenuName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region Смена Актива
		/// <summary>
		/// <HTML>
		/// Устарело.
		/// </HTML>
		/// </summary>
		[Obsolete("Use FrontWindowChanged", true /* error */)]
		public static event FrontWindowChangeEventHandler ChangeFrontWindow;

		private static FrontWindowChangeEventHandler _FrontWindowChange; 
		/// <summary>
		/// <HTML>
		/// Происходит при переключении актива (активное дочернее окно).
		/// </HTML>
		/// </summary>
		public static event FrontWindowChangeEventHandler FrontWindowChanged
		{
			add
			{
				FrontWindowChangeEventHandler oldValue;
				FrontWindowChangeEventHandler newValue = _FrontWindowChange;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _FrontWindowChange, (FrontWindowChangeEventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				FrontWindowChangeEventHandler oldValue;
				FrontWindowChangeEventHandler newValue = _FrontWindowChange;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _FrontWindowChange, (FrontWindowChangeEventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// Errors from handlers are shown in a message box. The remaining handlers in the list are
		/// skipped.
		/// </summary>
		internal static void OnFrontWindowChanged(FrontWindowChangeEventArgs ev)
		{
			try
			{
				if(NetClass.Engn != null)
					if (_FrontWindowChange != null) _FrontWindowChange(null, ev);
			}
			catch (Exception expn)
			{
				XtraMessageBox.Show(MainHandle, Resources.ErrorText + Environment.NewLine + Utils.GetExceptionString(expn), Resources.SmartPanelsMenuName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private static EventHandler _ChangeMap;
		/// <summary>
		/// <HTML>
		/// Происходит при переключении между оригиналле и картограммой.
		/// </HTML>
		/// </summary>
		public static event EventHandler ChangeMap
		{
			add
			{
				EventHandler oldValue;
				EventHandler newValue = _ChangeMap;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _ChangeMap, (EventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				EventHandler oldValue;
				EventHandler newValue = _ChangeMap;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _ChangeMap, (EventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// No exception handling. Handler errors propagate to the caller.
		/// </summary>
		internal static void OnChangeMap(EventArgs ev)
		{
			if(NetClass.Engn == null)return;
			if(_ChangeMap != null)_ChangeMap(null, ev);
		}
		#endregion

		#region ЦТС
		private static MBMenuEventHandler _MBMenuEvent;
		/// <summary>
		/// <HTML>
		/// Происходит при выборе команд оригинала ЦТС.
		/// </HTML>
		/// </summary>
		public static event MBMenuEventHandler MBMenuEvent
		{
			add
			{
				MBMenuEventHandler oldValue;
				MBMenuEventHandler newValue = _MBMenuEvent;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MBMenuEvent, (MBMenuEventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				MBMenuEventHandler oldValue;
				MBMenuEventHandler newValue = _MBMenuEvent;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MBMenuEvent, (MBMenuEventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// Dispatched only while an engine exists. Handler exceptions propagate.
		/// </summary>
		internal static void OnMBMenuEvent(MBMenuEventArgs ev)
		{
			if(NetClass.Engn == null)return;
			if (_MBMenuEvent != null) _MBMenuEvent(null, ev);
		}

		/// <summary>
		/// <HTML>
		/// Устарело.
		/// </HTML>
		/// </summary>
		[Obsolete("Use MBSelChanged", true /* error */)]
		public static event FrontWindowChangeEventHandler MBSelChangedEvent;

		private static EventHandler _MBSelChanged;
		/// <summary>
		/// <HTML>
		/// Происходит при смене выборки в карте в зоне ЦТС.
		/// </HTML>
		/// </summary>
		public static event EventHandler MBSelChanged
		{
			add
			{
				EventHandler oldValue;
				EventHandler newValue = _MBSelChanged;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MBSelChanged, (EventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				EventHandler oldValue;
				EventHandler newValue = _MBSelChanged;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MBSelChanged, (EventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// Unlike the other raisers, this does not check NetClass.Engn, so handlers also run when
		/// no engine is present.
		/// </summary>
		internal static void OnMBSelChanged(EventArgs ev)
		{
			if(_MBSelChanged != null)_MBSelChanged(null, ev);
		}

		/// <summary>
		/// <HTML>
		/// Устарело.
		/// </HTML>
		/// </summary>
		[Obsolete("Use MBOneRowSelected", true /* error */)]
		public static event MBOneRowSelectedHandler MBOneRowSelectedEvent;

		private static MBOneRowSelectedHandler _MBOneRowSelected;
		/// <summary>
		/// <HTML>
		/// Происходит при выборе одной строки ЦТС.
		/// </HTML>
		/// </summary>
		public static event MBOneRowSelectedHandler MBOneRowSelected
		{
			add
			{
				MBOneRowSelectedHandler oldValue;
				MBOneRowSelectedHandler newValue = _MBOneRowSelected;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MBOneRowSelected, (MBOneRowSelectedHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				MBOneRowSelectedHandler oldValue;
				MBOneRowSelectedHandler newValue = _MBOneRowSelected;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MBOneRowSelected, (MBOneRowSelectedHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// Also skips the engine check, so it dispatches whenever there are subscribers.
		/// </summary>
		internal static void OnMBOneRowSelected(MBOneRowSelectedArgs ev)
		{
			if(_MBOneRowSelected != null)_MBOneRowSelected(null, ev);
		}
		#endregion

		#region MBX
		private static MBEventHandler _MBEvent;
		/// <summary>
		/// <HTML>
		/// Происходит при вызове функции MBEvent из MBX.
		/// </HTML>
		/// </summary>
		public static event MBEventHandler MBEvent
		{
			add
			{
				MBEventHandler oldValue;
				MBEventHandler newValue = _MBEvent;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MBEvent, (MBEventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				MBEventHandler oldValue;
				MBEventHandler newValue = _MBEvent;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MBEvent, (MBEventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// Dispatched only while an engine exists. Handler exceptions propagate to the caller.
		/// </summary>
		internal static void OnMBEvent(MBEventArgs ev)
		{
			if(NetClass.Engn == null)return;
			if (_MBEvent != null) _MBEvent(null, ev);
		}

		private static MbxEventHandler _MbxLoad;
		/// <summary>
		/// <HTML>
		/// Происходит при загрузке MBX
		/// </HTML>
		/// </summary>
		public static event MbxEventHandler MbxLoad
		{
			add
			{
				MbxEventHandler oldValue;
				MbxEventHandler newValue = _MbxLoad;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MbxLoad, (MbxEventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				MbxEventHandler oldValue;
				MbxEventHandler newValue = _MbxLoad;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MbxLoad, (MbxEventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		internal static void OnMbxLoad(MbxEventArgs ev)
		{
			if(NetClass.Engn == null)return;
			if (_MbxLoad != null) _MbxLoad(null, ev);
		}

		private static MbxEventHandler _MbxUnload;
		/// <summary>
		/// <HTML>
		/// Происходит при выгрузке MBX.
		/// </HTML>
		/// </summary>
		public static event MbxEventHandler MbxUnload
		{
			add
			{
				MbxEventHandler oldValue;
				MbxEventHandler newValue = _MbxUnload;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MbxUnload, (MbxEventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				MbxEventHandler oldValue;
				MbxEventHandler newValue = _MbxUnload;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MbxUnload, (MbxEventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		internal static void OnMbxUnload(MbxEventArgs ev)
		{
			if(NetClass.Engn == null)return;
			if (_MbxUnload != null) _MbxUnload(null, ev);
		}

		private static MbxStartEventHandler _MbxBeforeStart;
		/// <summary>
		/// <HTML>
		/// Происходит перед вызовом Start() в MBX
		/// </HTML>
		/// </summary>
		public static event MbxStartEventHandler BeforeMbxStart
		{
			add
			{
				MbxStartEventHandler oldValue;
				MbxStartEventHandler newValue = _MbxBeforeStart;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MbxBeforeStart, (MbxStartEventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				MbxStartEventHandler oldValue;
				MbxStartEventHandler newValue = _MbxBeforeStart;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MbxBeforeStart, (MbxStartEventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// Raised before the MBX Start call. Handler exceptions propagate to the caller of this
		/// method.
		/// </summary>
		internal static void OnBeforeMbxStart(MbxStartEventArgs ev)
		{
			if(NetClass.Engn == null)return;
			if (_MbxBeforeStart != null) _MbxBeforeStart(null, ev);
		}

		private static MbxStartEventHandler _MbxAfterStart;
		/// <summary>
		/// <HTML>
		/// Происходит после вызова Start() в MBX
		/// </HTML>
		/// </summary>
		public static event MbxStartEventHandler AfterMbxStart
		{
			add
			{
				MbxStartEventHandler oldValue;
				MbxStartEventHandler newValue = _MbxAfterStart;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MbxAfterStart, (MbxStartEventHandler)Delegate.Combine(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
			remove
			{
				MbxStartEventHandler oldValue;
				MbxStartEventHandler newValue = _MbxAfterStart;
				do
				{
					oldValue = newValue;
					newValue = Interlocked.CompareExchange(ref _MbxAfterStart, (MbxStartEventHandler)Delegate.Remove(oldValue, value), oldValue);
				}
				while ((Object)newValue != (Object)oldValue);
			}
		}
		/// <summary>
		/// Raised after the MBX Start call. Handler exceptions propagate.
		/// </summary>
		internal static void OnAfterMbxStart(MbxStartEventArgs ev)
		{
			if(NetClass.Engn == null)return;
			if (_MbxAfterStart != null) _MbxAfterStart(null, ev);
		}
		#endregion

		/// <summary>
		/// Forwards map clicks to whatever PushToolButton registered. Once PushSelectorButton or
		/// Close has set currentTool to null, clicks are ignored.
		/// </summary>
		internal static void OnToolButtonEvent(int winID, double x, double y)
		{
			if(NetClass.Engn == null)return;
			if(currentTool != null)currentTool(winID, x, y);
		}

		#region Пропертие IsRunning ИНН ВерсияПриложения
		/// <summary>
		/// <HTML>
		/// Предоставляет состояние системы.
		/// </HTML>
		/// </summary>
        /// <seealso cref="MiHost.SPStates">Состояние системы</seealso>
		public static SPStates State
		{
			// Reports Closed whenever there is no engine, whatever the stored state field holds.
			get
			{
				if (NetClass.Engn != null)
                    return state;
				return SPStates.Closed;
			}
		}
		/// <summary>
		/// <HTML>
		/// Предоставляет правду, если окно MiHost активировано (.NET понятие).
		/// </HTML>
		/// </summary>
		public static bool IsAppActivated
		{
			// Dereferences NetClass.Engn without a null check, so it throws NullReferenceException
			// when no engine exists. The same applies to the other members that call NetClass.Engn
			// directly.
			get
			{
				return NetClass.Engn.IsAppActivated;
			}
		}
        
        /// <summary>
        /// <HTML>
        /// Предоставляет папку с плагинами.
        /// </HTML>
        /// </summary>
        public static DirectoryInfo Dir
        {
            get
            {
                return Engine.Dir;
            }
        }

        /// <summary>
        /// <HTML>
        /// Устарело, используйте LoadSettingsFile & SaveSettingsFile.
        /// Предоставляет путь к XML-файлу с настройками.
        /// </HTML>
        /// </summary>
        [Obsolete("Use LoadSettingsFile & SaveSettingsFile", true /* error */)]
        public static string XmlFilePath
        {
            get
            {
                return null;
            }
        }
        private static string xmlFilePath
        {
            get
            {
                // The file lives in the machine-wide application data folder, so all users and
                // processes on the machine share it. The fixed ".32b.xml" suffix is part of the
                // file name and of the derived mutex name.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), string.Format(@"{0}\{1}{2}",
                    Resources.ApplicationDataFolderName, Resources.XmlFileName, ".32b.xml"));
            }
        }
        /// <summary>
        /// <HTML>
        /// Производит загрузку контейнера настроек плагинов из файла настроек.
        /// </HTML>
        /// </summary>
        /// <exception>{Exception}, если невозможно загрузить файл настроек.</exception>
        /// <returns>Контейнер настроек плагинов.</returns>
        /// <param name="timeout">Время орждания доступа к файлу настроек.</param>
        public static XmlDocument LoadSettingsFile(TimeSpan timeout)
        {
            // Public wrapper around LoadSettingsFileSafe that never leaves the mutex held. A
            // non-null document means the lock was taken and is released here. A null document
            // means either the wait timed out or the safe method already released the lock.
            XmlDocument xmlDoc = null;
            try
            {
                xmlDoc = LoadSettingsFileSafe(timeout);
            }
            finally
            {
                // Releasing only when a document came back keeps ownership balanced. On a null
                // result the lock was never taken or was already released, and releasing again
                // would throw ApplicationException.
                if (xmlDoc != null)
                    settingsMutex.ReleaseMutex();
            }
            return xmlDoc;
        }

        /// <summary>
        /// Acquires the shared settings mutex and, on success, returns with it still held. The
        /// caller must release it, either directly or through SaveSettingsFileSafe, which releases
        /// it in its finally block. On timeout it returns null without owning the mutex. On any
        /// other failure it releases the mutex before returning null. A null result therefore
        /// always means the mutex is not held.
        /// </summary>
        internal static XmlDocument LoadSettingsFileSafe(TimeSpan timeout)
        {
            // A timeout is reported as null rather than an exception, so callers cannot tell
            // "busy" from "failed".
            if (!settingsMutex.WaitOne(timeout))
                return null;

            try
            {
                XmlDocument xmlDoc = null;

                // Пробуем загрузить файл настроек.

                // При загрузке файла может возникнуть исключение.

                try
                {
                    FileInfo file = new FileInfo(xmlFilePath);
                    if (file.Exists)
                    {
                        xmlDoc = new XmlDocument();
                        // With no resolver, external DTDs and entities referenced by the file are
                        // not fetched while loading.
                        xmlDoc.XmlResolver = null;
                        xmlDoc.Load(xmlFilePath);
                    }
                }
                catch
                {
                    xmlDoc = null;
                }

                // Если загрузка файла не удалась, создаем контейнер настроек.

                if (xmlDoc == null)
                {
                    // The fresh container holds only the root element named by
                    // Resources.Node_SmartPanels, so plugin lookups on it find no plugin nodes.
                    xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(string.Format("<?xml version='1.0' ?><{0}></{0}>",
                        Resources.Node_SmartPanels));
                }

                return xmlDoc;
            }
            catch
            {
                // Reached only if something outside the inner try throws. The mutex is released
                // here because the caller gets null and will not release it.
                settingsMutex.ReleaseMutex();
                return null;
            }
        }

        /// <summary>
        /// <HTML>
        /// Сохраняет контейнер настроек в файл настроек.
        /// </HTML>
        /// </summary>
        /// <returns>True - сохранение прошло успешно, false - нет.</returns>
        /// <param name="doc">Контейнер настроек.</param>
        /// <param name="timeout">Время ожидания доступа к файлу настроек.</param>
        public static bool SaveSettingsFile(XmlDocument doc, TimeSpan timeout)
        {
            // Waits for the same named mutex used by loading. On timeout it returns false without
            // touching the file and without owning the mutex.
            if (!settingsMutex.WaitOne(timeout))
                return false;
            // From here ownership passes to SaveSettingsFileSafe, whose finally block releases the
            // mutex on every path.
            return SaveSettingsFileSafe(doc);
        }

        /// <summary>
        /// Precondition: the caller already owns settingsMutex, either from SaveSettingsFile or
        /// from a prior LoadSettingsFileSafe. The mutex is released in finally even when doc is
        /// null or the write fails. Calling this without owning the mutex makes ReleaseMutex throw.
        /// </summary>
        internal static bool SaveSettingsFileSafe(XmlDocument doc)
        {
            try
            {
                if (doc == null)
                    return false;

                // Может вызывать исключения.

                FileInfo file = new FileInfo(xmlFilePath);

                // The settings folder under common application data may not exist on a first run.
                // Creating it first prevents Save from failing with DirectoryNotFoundException.
                if (!file.Exists && !file.Directory.Exists)
                    file.Directory.Create();

                // XmlDocument.Save overwrites the whole file. Any plugin nodes missing from doc
                // are lost, so doc should be the complete container obtained from loading.
                doc.Save(xmlFilePath);

                return true;
            }
            catch
            {
                // Может возникнуть исключение при попытке записи файла настроек (защищённый диск, недостаточно
                // прав, отсутствие места на диске и пр.)

                return false;
            }
            finally
            {
                // Runs after both return paths and the catch, so every successful WaitOne in the
                // public save path is matched by exactly one release.
                settingsMutex.ReleaseMutex();
            }
        }

        private static Mutex _settingsMutex;
        /// <summary>
        /// Named system mutex shared by every process that computes the same settings path. It
        /// serialises access to the one XML file across processes as well as threads. It is created
        /// lazily and disposed in Close, so a new instance is made after a restart.
        /// </summary>
        private static Mutex settingsMutex
        {
            get
            {
                if (_settingsMutex == null)
                {
                    // Backslashes are reserved in kernel object names for namespace prefixes such
                    // as Global\, so path separators and the drive colon are stripped. For
                    // example, "C:\Data\App\s.32b.xml" becomes "CDataApps.32b.xml".
                    string mtName = xmlFilePath.Replace("\\", "").Replace("/", "").Replace(":", "");
                    // Keeps the last 250 characters rather than the first. Names still differ by
                    // the file-specific tail when long shared prefixes are cut off. A
                    // 300-character name keeps characters 50 through 299.
                    if (mtName.Length > 250)
                        mtName = mtName.Substring(mtName.Length - 250);
                    // initiallyOwned is false, so creating the mutex never takes the lock.
                    // Ownership comes only from WaitOne.
                    _settingsMutex = new Mutex(false, mtName);
                }
                return _settingsMutex;
            }
        }
        
        // Дескриптор HWND главного окна MapInfo.

        /// <summary>
        /// <HTML>
        /// Предоставляет HWND главного окна (формы) программы MapInfo.
        /// </HTML>
        /// </summary>
        public static IntPtr MainHWND
        {
            get
            {
                return NetClass.Engn.MainhWnd;
            }
        }
        /// <summary>
        /// <HTML>
        /// Предоставляет HWND оконой группы документов MapInfo.
        /// </HTML>
        /// </summary>
        public static IntPtr MdiHWND
        {
            get
            {
                return NetClass.Engn.MdihWnd;
            }
        }
        /// <summary>
        /// <HTML>
        /// Предоставляет интерфейс Win32 д главного окна MapInfo.
        /// </HTML>
        /// </summary>
        public static IWin32Window MainHandle
        {
            // Returns a new wrapper on each call and null when no engine exists. Callers passing
            // it as a dialog owner then get an unowned dialog.
            get
            {
                if (NetClass.Engn != null)
                    return new HWndWrapper(NetClass.Engn.MainhWnd);
                return null;
            }
        }
        /// <summary>
        /// <HTML>
        /// Предоставляет интерфейс Win32 д оконой группы документов MapInfo.
        /// </HTML>
        /// </summary>
        public static IWin32Window MdiHandle
        {
            get
            {
                if (NetClass.Engn != null)
                    return new HWndWrapper(NetClass.Engn.MdihWnd);
                return null;
            }
        }
        /// <summary>
        /// Minimal IWin32Window over a raw HWND, so native host windows can act as owners for
        /// WinForms dialogs. It holds no reference to the window and does not keep it alive.
        /// </summary>
        private class HWndWrapper : IWin32Window
        {
            IntPtr hWnd = IntPtr.Zero;
            HWndWrapper()
            {
            }
            public HWndWrapper(IntPtr hWnd)
            {
                this.hWnd = hWnd;
            }
            #region IWin32Window Члены
            public IntPtr Handle
            {
                get
                {
                    return hWnd;
                }
            }
            #endregion
        }

        private static Version _miVersion = null;
        /// <summary>
        /// <HTML>
        /// Предоставляет версию приложения MapInfo.
        /// </HTML>
        /// </summary>
        public static Version MiVersion
        {
            get
            {
                // The numeric parts are used: the version string may carry text or be missing.
                if (_miVersion == null)
                {
                    FileVersionInfo fvi = Process.GetCurrentProcess().MainModule.FileVersionInfo;
                    // Under a runtime that runs the program (Mono) the main module is the runtime:
                    // the version is then the program's own.
                    if (fvi.FileMajorPart == 0 && System.Reflection.Assembly.GetEntryAssembly() != null)
                        fvi = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetEntryAssembly().Location);
                    _miVersion = new Version(fvi.FileMajorPart, fvi.FileMinorPart, fvi.FileBuildPart, fvi.FilePrivatePart);
                }
                return _miVersion;
            }
        }

        /// <summary>
        /// <HTML>
        /// Предоставляет количество строк выборки в активном дочернем окне приложения MapInfo.
        /// </HTML>
        /// </summary>
        public static int SelectionCount
        {
            get
            {
                // Returns 0 when no engine exists, so callers cannot tell an empty selection from
                // a closed system.
                if (NetClass.Engn != null)
                    return NetClass.Engn.SelectionCount;
                return 0;
            }
        }
        /// <summary>
        /// <HTML>
        /// Предоставляет имя таблицы с выборкой в активном дочернем окне приложения MapInfo.
        /// </HTML>
        /// </summary>
        public static string SelectionTableName
        {
            get
            {
                // Returns an empty string when no engine exists. SelectionTablePath follows the
                // same rule.
                if (NetClass.Engn != null)
                    return NetClass.Engn.SelectionTableName;
                return "";
            }
        }
        /// <summary>
        /// <HTML>
        /// Предоставляет полный путь к таблице с выборкой в активном дочернем окне приложения MapInfo.
        /// </HTML>
        /// </summary>
        public static string SelectionTablePath
        {
            get
            {
                if (NetClass.Engn != null)
                    return NetClass.Engn.SelectionTablePath;
                return "";
            }
        }
        /// <summary>
        /// <HTML>
        /// Предоставляет правду, если главное окно документов MapInfo развернуто.
        /// </HTML>
        /// </summary>
		public static bool IsMdiMaximized
		{
			get
			{
                return NetClass.Engn.IsMdiMaximized;
			}
		}
        /// <summary>
        /// <HTML>
        /// Устарело.
        /// </HTML>
        /// </summary>
        [Obsolete("Not used anymore", true /* error */)]
        public static IntPtr ActiveMdiDocument
        {
            get { return IntPtr.Zero; }
            set { }
        }
        /// <summary>
        /// <HTML>
        /// Предоставляет ID активного дочернего окна. Если ID отрицательно, то активной является какая-то системная форма.
        /// </HTML>
        /// </summary>
        public static int FrontWindowID
        {
            get
            {
                return NetClass.Engn.FrontWindow;
            }
            set
            {
                NetClass.Engn.FrontWindow = value;
            }
        }
        /// <summary>
        /// <HTML>
        /// Предоставляет тип активного дочернего окна приложения.
        /// </HTML>
        /// </summary>
        public static int FrontWindowType
        {
            get
            {
                return NetClass.Engn.FrontWindowType;
            }
        }
        /// <summary>
        /// <HTML>
        /// Предоставляет главное окно системы.
        /// </HTML>
        /// </summary>
        public static Form Frm
        {
            get
            {
#if !X64
                if (NetClass.Engn != null)
                    return NetClass.Engn.Frm;
#endif
                return null;
            }
        }
        /// <summary>
        /// <HTML>
        /// Предоставляет рабочую панель системы.
        /// </HTML>
        /// </summary>
		public static Panel InnerPanel
		{
			get
			{
                // Returns null when Frm is null or is a form of another type.
                if (Frm is FrmRalveVio)
                    return ((FrmRalveVio)Frm).pnl_Container;
				return null;
			}
		}
		public static Control.ControlCollection ControlsContainer
		{
			get 
			{ 
				// Returns null when no main form exists.
				if(Frm != null)
				return Frm.Controls;
				return null;
			}
		}
		public static Dictionary<Guid, PluginData> Plugins
		{
			get
			{
				return NetClass.Engn.loadedPlugin;
			}
		}
		#endregion

		#region Public Evaluation & Command method(s)
        /// <summary>
        /// Sends the command to ID -1. The string[] overload below is chosen for string arrays, so
        /// they are passed on without reformatting.
        /// </summary>
        internal static object EvalCommand(string cmdType, params object[] prms)
		{
			return EvalCommandEx(-1, cmdType, prms);
		}
        internal static object EvalCommand(string cmdType, string[] prms)
		{
			return EvalCommandEx(-1, cmdType, prms);
		}
        /// <summary>
        /// Converts every argument to a string before sending. Null becomes an empty string.
        /// IFormattable values use the en-US culture, so 3.5 is sent as "3.5" even where the
        /// current culture would write "3,5". Other objects use their own ToString.
        /// </summary>
        internal static object EvalCommandEx(int ID_mbx, string cmdType, params object[] prms)
		{
			int i = 0; string[] strPrms = new string[prms.Length];
            foreach (object prm in prms)
			{
                if (prm == null)
                    strPrms[i++] = "";
                else if(prm is IFormattable)
                    strPrms[i++] = ((IFormattable)prm).ToString(null,
                        new System.Globalization.CultureInfo("en-us"));
                else
                    strPrms[i++] = prm.ToString();
			}
			return EvalCommandEx(ID_mbx, cmdType, strPrms);
		}
        /// <summary>
        /// Validates sizes before the native call and throws MBException with code -5 when a limit
        /// is exceeded. The command type may have at most 255 characters, and there may be at most
        /// 32767 parameters. Each parameter may have at most 32768 characters (Int16.MaxValue + 1)
        /// unless _allowLongCmd is set. Null entries in prms would fail the length check with
        /// NullReferenceException.
        /// </summary>
        internal static object EvalCommandEx(int ID_mbx, string cmdType, string[] prms)
		{
			if(cmdType.Length > 255)
				throw new MBException(-5, Resources.ErrorCmdTypeLength, cmdType, prms);
			if(prms.Length > Int16.MaxValue)
				throw new MBException(-5, Resources.ErrorCmdPrmsCount, cmdType, prms);
			// _allowLongCmd lifts only the per-parameter length limit. The type-length and
			// parameter-count checks still apply.
			if(!_allowLongCmd)
				foreach(string prm in prms)
					if(prm.Length > Int16.MaxValue + 1)
						throw new MBException(-5, Resources.ErrorCmdPrmsLength, cmdType, prms);
			return MIExt.EvalCommandEx(ID_mbx, cmdType, prms);
		}
        internal static bool _allowLongCmd = false;

		/// <summary>
		/// <HTML>
		/// Предоставляет процесс MapInfo ID_Mbx для плагина с уникальным идентификатором uid или в случае ошибки Ex.ID_MAIN.
		/// </HTML>
		/// </summary>
		/// <returns>ID_MAIN или ID_MBX</returns>
		/// <param name="uid">Уникальный идентификатор плагина.</param>
        public static int GetID_Mbx(string uid)
		{
            return NetClass.Engn.GetID_Mbx(uid);
		}
		#endregion

        #region Settings
        /// <summary>
        /// <HTML>
        /// Предоставляет настройки плагина из контейнера.
        /// </HTML>
        /// </summary>
        /// <returns>Настройки плагина или null (в случае невозможности получения настроек)</returns>
        /// <param name="doc">Контейнер настроек.</param>
        /// <param name="UID">Уникальный идентификатор плагина.</param>
        public static XmlNode GetPluginSettings(XmlDocument doc, Guid UID)
        {
            return Engine.GetPluginSettings(doc, UID);
        }
        /// <summary>
        /// <HTML>
        /// Предоставляет настройки плагина из текущей сессии настроек. 
        /// </HTML>
        /// </summary>
        /// <returns>Настройки плагина или null (в случае невозможности получения настроек)</returns>
        /// <param name="UID">Уникальный идентификатор плагина.</param>
        public static XmlNode GetPluginSettings(Guid UID)
        {
            return NetClass.Engn.GetPluginSettings(UID);
        }

        /// <summary>
        /// <HTML>
        /// Сохраняет настройки плагина в файле настроек (Как правило вызывается при пользовательской команде сохранения настроек).
        /// </HTML>
        /// </summary>
        /// <returns>True - сохранение прошло успешно, false - нет.</returns>
        /// <param name="nd">Элемент, который содержит настройки плагина.</param>
        public static bool SavePluginSettings(XmlNode nd)
        {
            try
            {
                // The save uses a one-minute wait. A timeout, a failed write or a null nd all end
                // in the error box and a false result, never an exception. The whole owner
                // document is written, not just nd.
                if (!MiHost.SaveSettingsFile(nd.OwnerDocument, TimeSpan.FromMinutes(1)))
                    throw new Exception(Resources.ErrorSettingsOpenFile);
                return true;
            }
            catch (Exception expn)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Resources.ErrorSettingsSave + Environment.NewLine +
                        Utils.GetExceptionString(expn), Resources.SmartPanelsMenuName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        #endregion

        #region Tools button
        /// <summary>
        /// <HTML>
        /// Переводит режим карты в состояние нажатой ЦТС.
        /// </HTML>
        /// </summary>
        /// <param name="tool">Адрес пользовательской процедуры для отработки режима.</param>
        public static void PushToolButton(ToolButtonDelegate tool)
        {
            // The delegate is stored before the host switches mode, so the first click after the
            // switch already finds a target in OnToolButtonEvent.
            currentTool = tool;
            MIExt.PushToolButton();
        }
        /// <summary>
        /// <HTML>
        /// Переводит режим карты в состояние "Выборка".
        /// </HTML>
        /// </summary>
        public static void PushSelectorButton()
        {
            // Cleared before switching back to the selector, so no click is routed to the previous
            // tool delegate.
            currentTool = null;
            MIExt.PushSelectorButton();
        }
        #endregion

        #region Win helper functions

        /// <summary>
        /// <HTML>
        /// Устарело.
        /// </HTML>
        /// </summary>
        [Obsolete("Not used anymore", true /* error */)]
		public static int GetWindowType(IntPtr hWnd)
		{
            return 0;
		}
		/// <summary>
		/// <HTML>
		/// Предоставляет тип окна по его ID. При возникновении ошибки или неверном ID функция возвращает 0 - Unknown.
		/// Для получения типа активного окна используйте свойство FrontWindowType.
		/// </HTML>
		/// </summary>
        /// <seealso cref="MiHost.FrontWindowType">Активное окно</seealso>
		public static int GetWindowType(int winID)
		{
            return NetClass.Engn.GetWindowType(winID);
		}

        /// <summary>
        /// <HTML>
        /// Устарело.
        /// </HTML>
        /// </summary>
        [Obsolete("Not used anymore", true /* error */)]
        public static int GetWindowID(IntPtr hWnd)
		{
            return 0;
		}

		/// <summary>
		/// <HTML>
		/// Устарело.
		/// </HTML>
		/// </summary>
        [Obsolete("Not used anymore", true /* error */)]
        public static IntPtr GetWindowHWND(int winID)
		{
			return IntPtr.Zero;
		}

        /// <summary>
        /// <HTML>
        /// Устарело.
        /// </HTML>
        /// </summary>
        [Obsolete("Use MiDockPanel")]
        public static void DoVisiblePanel(ContainerControl Pnl)
        {
            // A direct cast throws InvalidCastException for a non-MiDockPanel control. A null
            // argument passes through the cast and is skipped by the check below.
            MiDockPanel MiPnl =  (MiDockPanel)Pnl;
            if (MiPnl != null)
                MiPnl.DoVisiblePanel();
        }

        /// <summary>
        /// <HTML>
        /// Показывает всплывающее окно в правом нижнем углу экрана.
        /// </HTML>
        /// </summary>
        /// <remarks>Может быть использовано для уведомления о наступлении длительной операции.</remarks>
        /// <param name="title">Заголовок.</param>
        /// <param name="text">Текст.</param>
        public static void ShowAlert(string title, string text)
        {
            // Alerts are shown only while the application is active. Otherwise they are dropped
            // without notice.
            if(NetClass.Engn.IsAppActivated) 
                NetClass.Engn.ShowAlert(title, text);
        }
        /// <summary>
        /// <HTML>
        /// Показывает всплывающее окно в правом нижнем углу экрана.
        /// </HTML>
        /// </summary>
        /// <remarks>Может быть использовано для уведомления о наступлении длительной операции.</remarks>
        /// <param name="title">Заголовок.</param>
        /// <param name="text">Текст.</param>
        /// <param name="delay">Время отображения всплывающего окна.</param>
        /// <param name="allowHtmlText">
        /// Разрешить использование следующих тэгов форматирования текста:
        /// <br>{b}{/b} - жирный шрифт</br>
        /// <br>{u}{/u} - подчеркнутый текст</br>
        /// <br>{i}{/i} - наклонный шрифт</br>
        /// <br>{color=Red}{/color} - цвет текста (возможно задать RGBa например "color=#FFEEFF33") из HTML таблицы цветов</br>
        /// </param>
        public static void ShowAlert(string title, string text, int delay, bool allowHtmlText)
        {
            // Same rule as above: no alert while the application is inactive.
            if (NetClass.Engn.IsAppActivated)
                NetClass.Engn.ShowAlert(title, text, delay, allowHtmlText);
        }
        #endregion

        /// <summary>
        /// <HTML>
        /// Блокировка курсора. Желательно убирать рамочный курсор вызвав второй раз метод LockCursor(false).
        /// </HTML>
        /// </summary>
        /// <param name="bLocked">true - заблокировать курсор, false - разблокировать.</param>
        public static void LockCursor(bool bLocked)
        {
            MIExt.LockCursor(bLocked);
        }

		/// <summary>
		/// <HTML>
		/// Добавляет в диалог свойств системы страницу с заголовком title.
		/// </HTML>
		/// </summary>
		public static ScrollableControl AddPropertiesPage(string title)
		{
            // Adds the page to the engine's properties dialog and returns it for the caller to
            // fill.
            return NetClass.Engn.Prop.Tab.TabPages.Add(title);
		}
		/// <summary>
		/// <HTML>
		/// Устарело.
		/// </HTML>
		/// </summary>
        [Obsolete("Use SetRedrawWindow", false /*warning*/)]
		public static void SetRedrawMdi(bool bRedraw)
		{
			SetRedrawWindow(bRedraw);
		}
        /// <summary>
        /// <HTML>
        /// Предоставляет возможность включить и выключить перерисовку окна MapInfo (особой панелью). Эта возможность может быть использована для повышения скорости отрисовки панели, если используется значительное количество простых диалогов, окошек и пр. 
        /// </HTML>
        /// </summary>
        /// <param name="bRedraw">true - включить перерисовку окна, false - выключить.</param>
        public static void SetRedrawWindow(bool bRedraw)
        {
            NetClass.Engn.SetRedrawWindow(bRedraw);
        }
		/// <summary>
		/// <HTML>
		/// Добавляет новое стыкуемое окно в область главного окна.
		/// </HTML>
		/// </summary>
		/// <returns>Контейнер стыкуемого окна.</returns>
		/// <param name="title">Заголовок окна.</param>
		/// <param name="pnlID">ID окна, используемого вместе с текущим плагином.</param>
        public static MiDockPanel AddDockPanel(string title, Guid pnlID)
		{
            return NetClass.Engn.Dmngr.AddDockPanel(title, pnlID);
		}

        /// <summary>
        /// <HTML>
        /// Устарело.
        /// </HTML>
        /// </summary>
        [Obsolete("Use MiDockPanel instead of ContainerControl")]
        public static void AddPanelToMenu(string itemText, MbCommands.MenuItemShortcut shortcut, string helpMessage, ContainerControl pnl)
        {
            NetClass.Engn.AddPanelToMenu(itemText, shortcut, helpMessage, (MiDockPanel)pnl);
        }

        /// <summary>
        /// <HTML>
        /// Добавляет в меню "Панели" команду, открывающую стыкуемое окно. 
        /// </HTML>
        /// </summary>
        /// <param name="itemText">
        /// <HTML>
		/// Текст команды. 
        /// <br>Символ &amp; в этом свойстве выполняет две функции: </br>
        /// <br>1. Выделяет символ, следующий за &amp;, подчеркнутым. Выделенный символ используется в качестве горячей клавиши для команды. </br>
        /// <br>2. Если необходимо отобразить в написи символ "&amp;", то должны быть записаны два символа "&amp;" ("&amp;&amp;"), далее после одного символа "&amp;" в строке хотя бы один символ долен быть выделен подчеркнутым (т. е. выполняется пункт 1.).  </br>
        /// </HTML>
        /// </param>
        /// <param name="shortcut">Горячая комбинация клавиш (невыполненная функция).</param>
        /// <param name="helpMessage">Сообщение в строке состояния окна MapInfo.</param>
        /// <param name="pnl">Стыкуемое окно, которое должно открываться с помощью новой команды.</param>
        public static void AddPanelToMenu(string itemText, MbCommands.MenuItemShortcut shortcut, string helpMessage, MiDockPanel pnl)
        {
            // Without an engine, the request is ignored and no menu item is created.
            if(NetClass.Engn != null)
                NetClass.Engn.AddPanelToMenu(itemText, shortcut, helpMessage,  pnl);
        }
        #region Temp files & directories

        /// <summary>
        /// Guarded so temp names cannot be handed out while the system is Closed, which throws
        /// InvalidOperationException. The instance is created lazily and disposed in Close.
        /// </summary>
        internal static SafeTemp safeTemp
        {
            get
            {
                if (State == SPStates.Closed)
                    throw new InvalidOperationException(Resources.ErrorSPClosed);

                if (_safeTemp == null)
                    _safeTemp = new SafeTemp();
                return _safeTemp;
            }
        }

        private static SafeTemp _safeTemp = null;

        /// <summary>
        /// <HTML>
        /// Возвращает готовое имя для временного файла.
        /// </HTML>
        /// </summary>
        /// <returns>Имя для временного файла.</returns>
        /// <exception>{Exception}, если невозможно создать безопасное и уникальное имя.</exception>
        public static TempName GetTempName()
        {
            // Goes through safeTemp, so it throws InvalidOperationException while State is Closed.
            return safeTemp.GetTempName();
        }
        #endregion

        #region Property Edit
        private static EventHandler _PropertyFormCancel;
        /// <summary>
        /// <HTML>
        /// Происходит при отказе от изменений, внесенных в диалоге настроек.
        /// </HTML>
        /// </summary>
        public static event EventHandler PropertyFormCancel
        {
            add
            {
                EventHandler oldValue;
                EventHandler newValue = _PropertyFormCancel;
                do
                {
                    oldValue = newValue;
                    newValue = Interlocked.CompareExchange(ref _PropertyFormCancel, (EventHandler)Delegate.Combine(oldValue, value), oldValue);
                }
                while ((Object)newValue != (Object)oldValue);
            }
            remove
            {
                EventHandler oldValue;
                EventHandler newValue = _PropertyFormCancel;
                do
                {
                    oldValue = newValue;
                    newValue = Interlocked.CompareExchange(ref _PropertyFormCancel, (EventHandler)Delegate.Remove(oldValue, value), oldValue);
                }
                while ((Object)newValue != (Object)oldValue);
            }
        }
        internal static void OnPropertyFormCancel(EventArgs ev)
        {
            if(NetClass.Engn == null)return;
            if (_PropertyFormCancel != null) _PropertyFormCancel(null, ev);
        }

        private static CancelEventHandler _PropertyFormValidating;
        /// <summary>
        /// <HTML>
        /// Происходит при валидации данных в диалоге настроек.
        /// </HTML>
        /// </summary>
        public static event CancelEventHandler PropertyFormValidating
        {
            add
            {
                CancelEventHandler oldValue;
                CancelEventHandler newValue = _PropertyFormValidating;
                do
                {
                    oldValue = newValue;
                    newValue = Interlocked.CompareExchange(ref _PropertyFormValidating, (CancelEventHandler)Delegate.Combine(oldValue, value), oldValue);
                }
                while ((Object)newValue != (Object)oldValue);
            }
            remove
            {
                CancelEventHandler oldValue;
                CancelEventHandler newValue = _PropertyFormValidating;
                do
                {
                    oldValue = newValue;
                    newValue = Interlocked.CompareExchange(ref _PropertyFormValidating, (CancelEventHandler)Delegate.Remove(oldValue, value), oldValue);
                }
                while ((Object)newValue != (Object)oldValue);
            }
        }
        /// <summary>
        /// Handlers can set Cancel on the shared CancelEventArgs. Every handler runs, and the final
        /// Cancel value is whatever the last writer left.
        /// </summary>
        internal static void OnPropertyFormValidating(CancelEventArgs ev)
        {
            if(NetClass.Engn == null)return;
            if (_PropertyFormValidating != null) _PropertyFormValidating(null, ev);
        }

        private static XmlDocumentEventHandler _PropertyFormApplySettings;
        /// <summary>
        /// <HTML>
        /// Происходит при сохранении изменении в диалоге настроек. 
        /// </HTML>
        /// </summary>
        public static event XmlDocumentEventHandler PropertyFormApplySettings
        {
            add
            {
                XmlDocumentEventHandler oldValue;
                XmlDocumentEventHandler newValue = _PropertyFormApplySettings;
                do
                {
                    oldValue = newValue;
                    newValue = Interlocked.CompareExchange(ref _PropertyFormApplySettings, (XmlDocumentEventHandler)Delegate.Combine(oldValue, value), oldValue);
                }
                while ((Object)newValue != (Object)oldValue);
            }
            remove
            {
                XmlDocumentEventHandler oldValue;
                XmlDocumentEventHandler newValue = _PropertyFormApplySettings;
                do
                {
                    oldValue = newValue;
                    newValue = Interlocked.CompareExchange(ref _PropertyFormApplySettings, (XmlDocumentEventHandler)Delegate.Remove(oldValue, value), oldValue);
                }
                while ((Object)newValue != (Object)oldValue);
            }
        }
        /// <summary>
        /// Handler exceptions are not caught here and propagate to the caller.
        /// </summary>
        internal static void OnPropertyFormApplySettings(XmlDocumentEventArgs ev)
        {
            if(NetClass.Engn == null)return;
            if (_PropertyFormApplySettings != null) _PropertyFormApplySettings(null, ev);
        }

		/// <summary>
        /// <HTML>
		/// Предоставляет контейнер страниц диалога свойств системы.
        /// </HTML>
		/// </summary>
        /// <seealso cref="MiHost.AddPropertiesPage">AddPropertiesPage</seealso>
        public static Control PropertyFormTab
        {
            get
            {
                return NetClass.Engn.Prop.Tab;
            }
        }
        /// <summary>
        /// <HTML>
        /// Чтение/запись состояния изменений в диалоге настроек. 
        /// </HTML>
        /// </summary>
		public static bool PropertyFormChanded
		{
			get
			{
                return NetClass.Engn.Prop.Changed;
			}
			set
			{
                NetClass.Engn.Prop.Changed = value;
			}
		}

        /// <summary>
        /// <HTML>
        /// Предоставляет видимость диалога настроек.
        /// </HTML>
        /// </summary>
		public static bool PropertyFormVisible
		{
			get
			{
				return NetClass.Engn.Prop.Visible;
			}
		}
        /// <summary>
        /// <HTML>
        /// Отображение диалога настроек.
        /// </HTML>
        /// </summary>
		public static void PropertyFormShow()
		{
            NetClass.Engn.ShowProperties();
		}
        #endregion

        #region Database

        /// <summary>
        /// <HTML>
        /// Была ли в момент сборки приложения возможность использовать СУБД Oracle.
        /// </HTML>
        /// </summary>
        public static bool HasOracle
        {
            get
            {
                return Engine.HasOracle;
            }
        }

        private static BoolEventHandler _DBConnectedChange;
        /// <summary>
        /// <HTML>
        /// Происходит при постоений и закрытии соединения с БД.
        /// </HTML>
        /// </summary>
        public static event BoolEventHandler DBConnectedChange
        {
            add
            {
                BoolEventHandler oldValue;
                BoolEventHandler newValue = _DBConnectedChange;
                do
                {
                    oldValue = newValue;
                    newValue = Interlocked.CompareExchange(ref _DBConnectedChange, (BoolEventHandler)Delegate.Combine(oldValue, value), oldValue);
                }
                while ((Object)newValue != (Object)oldValue);
            }
            remove
            {
                BoolEventHandler oldValue;
                BoolEventHandler newValue = _DBConnectedChange;
                do
                {
                    oldValue = newValue;
                    newValue = Interlocked.CompareExchange(ref _DBConnectedChange, (BoolEventHandler)Delegate.Remove(oldValue, value), oldValue);
                }
                while ((Object)newValue != (Object)oldValue);
            }
        }
        /// <summary>
        /// Raised when a database connection is opened or closed, and only while an engine exists.
        /// Handler exceptions propagate.
        /// </summary>
        internal static void OnDBConnectedChange(BoolEventArgs ev)
        {
            if(NetClass.Engn == null)return;
            if (_DBConnectedChange != null) _DBConnectedChange(null, ev);
        }

        /// <summary>
        /// <HTML>
        /// Проверка соединения с БД
        /// </HTML>
        /// </summary>
        public static bool DBConnected
        {
            get
            {
                return NetClass.Engn.BConnected;
            }
        }
        /// <summary>
        /// <HTML>
        /// БД Connection программы MapInfo
        /// </HTML>
        /// </summary>
        public static DBConnectionNet DBConnection
        {
            get
            {
                return NetClass.Engn.DBConnection;
            }
        }
        /// <summary>
        /// <HTML>
        /// MapInfo's internal БД Connection
        /// </HTML>
        /// </summary>
        public static int MiConnection
        {
            get
            {
                return NetClass.Engn.MiConnection;
            }
        }
        /// <summary>
        /// <HTML>
		/// Соединение с БД программы MapInfo. Если используется MapBasic 5.0(.1?), то рекомендуюдется использовать useDefault=false.
        /// </HTML>
        /// </summary>
		public static bool ConnectDBConnection(bool useDefault)
		{
            // useDefault is passed straight to the engine. The result reports whether a connection
            // was made.
            return NetClass.Engn.ConnectDBConnection(useDefault);
		}
		/// <summary>
		/// <HTML>
		/// Устарело
		/// </HTML>
		/// </summary>
		public static DBConnectionNet GetDBConnection()
		{
            return NetClass.Engn.GetDBConnection();
		}
		/// <summary>
		/// <HTML>
		/// Устарело
		/// </HTML>
		/// </summary>
		public static int GetMiConnection()
		{
            return NetClass.Engn.GetMiConnection();
		}
        /// <summary>
        /// <HTML>
        /// Подключается к MapInfo.exe и получает БД Connection чарез MapBasic, затем применяет ее. Если не удалось получить информацию из MapInfo.exe, применяется БД Connection который был на момент запуска плагина.
        /// </HTML>
        /// </summary>
		/// <param name="addValues">Пары ключ-значение добавляемые и перекрывающие значения определенные стандартом для метода OpenConnection</param>
        public static DbConnection OpenSimilarConnection<TProviderType>(params KeyValuePair<string, object>[] addValues) where TProviderType: DbConnection
        {
            // TProviderType selects the DbConnection type to open. The values in addValues are
            // passed on to the engine alongside its standard connection values.
            return NetClass.Engn.OpenSimilarConnection<TProviderType>(addValues);
        }
		#endregion
	}
	#endregion
}
