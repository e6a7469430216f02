using System;
using System.Runtime.InteropServices;

namespace RalveVio
{
    /// <summary>
    /// Проверки лицензии: вызовы библиотеки лицензирования SmartPanelsLib.dll (её же импортируют
    /// плагины). Ответы даёт только библиотека.
    /// </summary>
    internal static class SpLicense
    {
        private const string Lib = "SmartPanelsLib.dll";

        /// <summary>Режим просмотра (нет лицензии): часть функций недоступна.</summary>
        [DllImport(Lib, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool LimitedMode();

        /// <summary>Полный функционал в пробный период.</summary>
        [DllImport(Lib, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool TrialMode();

        /// <summary>Дней до конца пробного периода.</summary>
        [DllImport(Lib, CallingConvention = CallingConvention.StdCall)]
        internal static extern int TrialDaysLeft();

        /// <summary>Запуск в среде виртуализации.</summary>
        [DllImport(Lib, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool CheckVirtualization();

        /// <summary>Работа с СУБД через ODBC и Oracle разрешена лицензией.</summary>
        [DllImport(Lib, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool AllowDatabase();

        [DllImport(Lib, CallingConvention = CallingConvention.StdCall, EntryPoint = "HardwareID")]
        private static extern IntPtr hardwareID();

        /// <summary>Идентификатор оборудования для запроса активации (строка принадлежит библиотеке).</summary>
        internal static string HardwareID()
        {
            return Marshal.PtrToStringAnsi(hardwareID());
        }

        /// <summary>Проверяет код активации для серийного номера (без дефисов).</summary>
        [DllImport(Lib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        internal static extern bool CheckKey(string serial, string key);

        /// <summary>Сохраняет проверенный код активации.</summary>
        [DllImport(Lib, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        internal static extern bool SaveKey(string serial, string key);
    }

    /// <summary>
    /// Серийный номер программы: формат проверяет библиотека лицензирования.
    /// </summary>
    internal static class SerialNumber
    {
        [DllImport("SmartPanelsLib.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        internal static extern bool ValidateSerial(string serial);
    }
}
