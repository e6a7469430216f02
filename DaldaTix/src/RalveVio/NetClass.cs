using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace RalveVio
{
    public partial class NetClass
    {

        /// <summary>
        /// Обязательный метод, вызывается при закрытии плагина
        /// </summary>
        public static void Close()
        {
            // Closing is set before the engine is torn down, so regMbx, unregMbx and the mbx start
            // calls refuse while it closes.
            MiHost.state = MiHost.SPStates.Closing;

            if (Engn != null)
            {
                Engn.OnClosing();
                Engn.Dispose();
                // After this, every call guarded by Engn == null does nothing until CreateForm
                // builds a new engine.
                _engn = null;
            }
            MiHost.Close();
            GC.Collect();
        }

        static SafeLoad sf = null;

        public static bool BeginSafeLoad()
        {
            // Only one SafeLoad is held at a time. An earlier one is disposed before a new one
            // starts.
            if (sf != null)
            {
                sf.Dispose();
                sf = null;
            }
            sf = SafeLoad.BeginLoad();
            // false when BeginLoad gives no SafeLoad.
            return (sf != null);
        }

        public static void EndSafeLoad()
        {
            SafeLoad.EndLoad(sf);
            sf = null;
        }

        public static void OnIniting()
        {
            if (Engn == null)
                return;

            MiHost.OnIniting(new EventArgs());
        }

        public static void OnInited()
        {
            if (Engn == null)
                return;

            MiHost.OnInited(new EventArgs());

            // The limited-mode notice takes precedence over the trial notice. The virtualization
            // check only chooses which limited-mode text is shown.
            if (SpLicense.LimitedMode())
            {
                if (SpLicense.CheckVirtualization())
                    NetClass.ShowAlertEx(SmartPanelsRes.Properties.Resources.SmartPanelsMenuName,
                        "Программа обнаружила запуск из среды виртуализации.\nДля включения всех возможностей требуется приобрести лицензию для виртуальных машин.", 60000, false);
                else
                    NetClass.ShowAlertEx(SmartPanelsRes.Properties.Resources.SmartPanelsMenuName,
                        "Программа запущена в режиме просмотра.\nДля включения всех возможностей требуется приобрести лицензию.", 60000, false);
            }
            else if (SpLicense.TrialMode())
            {
                NetClass.ShowAlertEx(SmartPanelsRes.Properties.Resources.SmartPanelsMenuName,
                    String.Format("Режим полного функционала.\nПробный период. Осталось {0} дней.", SpLicense.TrialDaysLeft()), 60000, false);
            }
        }

        /// <summary>
        /// Generates the named RalveVio Event
        /// </summary>
        /// <param name="evt">Event Name</param>
        /// <param name="data">Event data</param>
        public static void RaiseEvent(string evt, string data)
        {
            // Unlike most forwarders here, this runs even when no engine exists.
            MiHost.OnMBEvent(new MBEventArgs(evt, data));
        }

        /// <summary>
        /// Графическое отображение плагина mbx
        /// </summary>
        public static void ShowProperties()
        {
            if (Engn != null)
                Engn.ShowProperties();
        }


        /// <summary>
        /// Переключение карты
        /// </summary>
        public static void OnChangeMap()
        {
            if (Engn == null)
                return;

            MiHost.OnChangeMap(new EventArgs());
        }


        /// <summary>
        /// Установка маскимального значения в заданный индикатор
        /// </summary>
        /// <param name="pgs">Идентификатор индикатора</param>
        /// <param name="max">Значение</param>
        public static void ProgressSetMax(int pgs, int max)
        {
            // Neither progress call checks for an engine.
            MiHost.MB.SetProgressMax(pgs, max);
        }
        /// <summary>
        /// Установка текущего значения в заданный индикатор
        /// </summary>
        /// <param name="pgs">Идентификатор индикатора</param>
        /// <param name="val">Значение</param>
        public static bool ProgressSetVal(int pgs, int val)
        {
            return MiHost.MB.SetProgressVal(pgs, val);
        }



        /// <summary>
        /// Обработка события изменения выборки объектов
        /// </summary>
        /// <param name="selType">тип выборки</param>
        /// <param name="selCnt">выборка на момент изменения</param>
        /// <param name="rID">идентификатор записи</param>
        /// <param name="newTName">название новой активной электронной карты</param>
        public static void OnSelChangedEvent(int selType, int selCnt, int rID, string newTName)
        {
            if (Engn == null)
                return;

            // selType is cast without range checking, so any int reaches the engine.
            Engn.OnSelChangedEvent((Engine.MBSelChangedType)selType, selCnt, rID, newTName);
        }

        /// <summary>
        /// Get MapInfo connection handle
        /// </summary>
        public static int MiConnection
        {
            get { return MiHost.MiConnection; }
        }


        public static bool IsDBConnected
        {
            get { return MiHost.DBConnected; }
        }

        /// <summary>
        /// Initializes internal MapInfo connection to DB
        /// </summary>
        /// <param name="useDeafult">True to use default connection, False to show connection dialog</param>
        /// <returns>Connection status</returns>
        public static bool ConnectDBConnection(bool useDeafult)
        {
            return MiHost.ConnectDBConnection(useDeafult);
        }

        /// <summary>
        /// Wrapper for MBString.GetConnectionFromProcess
        /// </summary>
        /// <returns>Current connection</returns>
        public static int GetMiConnection()
        {
            return MiHost.GetMiConnection();
        }

        /// <summary>
        /// Displays alert window with provided title and text and using default delay
        /// </summary>
        /// <param name="title">Alert title</param>
        /// <param name="text">Alert text</param>
        public static void ShowAlert(string title, string text)
        {
            if (Engn == null)
                return;

            Engn.ShowAlert(title, text);
        }

        /// <summary>
        /// Displays alert window with provided title and text for the specified period of time
        /// </summary>
        /// <param name="title">Alert title</param>
        /// <param name="text">Alert text</param>
        /// <param name="delay">Delay, in seconds</param>
        /// <param name="allowHtmlText">Allows text format</param>
        public static void ShowAlertEx(string title, string text, int delay, bool allowHtmlText)
        {
            if (Engn == null)
                return;

            Engn.ShowAlert(title, text, delay, allowHtmlText);
        }

        #region LoadUnload
        //Сообщения из модулей, входящих в пакет, и реагирующих на загрузку-выгрузку mbx
        /// <summary>
        /// Вызов: при загрузке mbx
        /// </summary>
        /// <param name="uid">Уникальный идентификатор mbx</param>
        /// <returns>Уникальный номер плагина</returns>
        public static int regMbx(string uid)
        {
            // Returns -1 when there is no engine or the state is not Normal, for example while
            // Initing after CreateForm or while Closing.
            if (Engn == null || MiHost.state != MiHost.SPStates.Normal)
                return -1;

            int ret = Engn.regMbx(uid);
            // Only a positive id raises the load event. The engine's value is returned either way.
            if (ret > 0)
                MiHost.OnMbxLoad(new MbxEventArgs(ret, uid));

            return ret;
        }


        /// <summary>
        /// Вызов: при выгрузке mbx
        /// </summary>
        /// <param name="uid">Уникальный идентификатор mbx</param>
        public static bool unregMbx(string uid)
        {
            if (Engn == null || MiHost.state != MiHost.SPStates.Normal)
                return false; //Сигнатуры нет в списке

            // true only when the engine reports a positive id and the unload event has been
            // raised.
            int ret = Engn.unregMbx(uid);
            if (ret > 0)
            {
                MiHost.OnMbxUnload(new MbxEventArgs(ret, uid));
                return true;
            }
            return false;
        }
        #endregion


        #region MbxStartStop
        /// <summary>
        /// Сообщаем, что mbx собирается стартовать
        /// </summary>
        public static bool beforeMbxStart(int ID_mbx)
        {
            if (MiHost.state != MiHost.SPStates.Normal)
                return false;

            // The event is raised only for ids the engine has registered.
            if (Engn.containsMbx(ID_mbx))
            {
                MiHost.OnBeforeMbxStart(new MbxStartEventArgs(ID_mbx));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Сообщает, что mbx стартовал
        /// </summary>
        public static bool afterMbxStart(int ID_mbx)
        {
            if (MiHost.state != MiHost.SPStates.Normal)
                return false;

            if (Engn.containsMbx(ID_mbx))
            {
                MiHost.OnAfterMbxStart(new MbxStartEventArgs(ID_mbx));
                return true;
            }
            return false;
        }
        #endregion




        #region StringIDs
        /// <summary>
        /// Локализуемые строки
        /// </summary>
        public static string[] GetLocalStrings()
        {
            // Callers read this array by position, so reordering entries changes what each index
            // means.
            return new string[]
				   {
					   SmartPanelsRes.Properties.Resources.MBSPMenuString,
					   SmartPanelsRes.Properties.Resources.MBPropMenuString,
					   SmartPanelsRes.Properties.Resources.SmartPanelsMenuName,
					   SmartPanelsRes.Properties.Resources.MBIncorrectString,
					   SmartPanelsRes.Properties.Resources.MBUnknownMethod,
					   SmartPanelsRes.Properties.Resources.MBPrevLaunchFailed,
					   SmartPanelsRes.Properties.Resources.MBYesString,
					   SmartPanelsRes.Properties.Resources.MBNotString,
             SmartPanelsRes.Properties.Resources.MBNotInDemo
				   };
        }

        /// <summary>
        /// Values run from 0 in order. A value outside the enum yields "".
        /// </summary>
        public enum ErrStrings
        {
            SmartPanelsString = 0,
            ConnectingMI,
            LibraryNotFound,
            AlreadyLoaded,
            SPClosed
        };

        /// <summary>
        /// Локализуемая ошибка
        /// </summary>
        public static string GetLocalStrings(ErrStrings errn)
        {
            switch (errn)
            {
                case ErrStrings.SmartPanelsString:
                    return SmartPanelsRes.Properties.Resources.SmartPanelsMenuName;
                case ErrStrings.ConnectingMI:
                    return SmartPanelsRes.Properties.Resources.ErrorConnectingMI;
                case ErrStrings.LibraryNotFound:
                    return SmartPanelsRes.Properties.Resources.ErrorLibraryNotFound;
                case ErrStrings.AlreadyLoaded:
                    return SmartPanelsRes.Properties.Resources.ErrorAlreadyLoaded;
                case ErrStrings.SPClosed:
                    return SmartPanelsRes.Properties.Resources.ErrorSPClosed;
                default:
                    return "";
            }
        }
        #endregion
    }
}
