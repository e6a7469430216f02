using System;
using System.Diagnostics;
using System.IO;
using SmartPanelsRes.Properties;

namespace RalveVio
{
    /// <summary>
    /// Метка загрузки панели: файл рядом с файлом настроек создаётся в начале загрузки и удаляется
    /// по её окончании. Метка, оставшаяся от прошлого запуска, означает, что тот запуск не дошёл до
    /// конца загрузки (MBPrevLaunchFailed): BeginLoad тогда возвращает null.
    /// </summary>
    internal sealed class SafeLoad : IDisposable
    {
        private FileInfo mark;

        private SafeLoad(FileInfo mark)
        {
            this.mark = mark;
        }

        private static string MarkPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    Resources.ApplicationDataFolderName, Resources.XmlFileName + ".32b.load");
            }
        }

        internal static SafeLoad BeginLoad()
        {
            FileInfo mark = new FileInfo(MarkPath);
            if (mark.Exists)
            {
                // The failed launch is reported once: the mark is removed, so the next launch
                // loads normally.
                mark.Delete();
                return null;
            }
            if (!mark.Directory.Exists)
                mark.Directory.Create();
            File.WriteAllText(mark.FullName, Process.GetCurrentProcess().Id.ToString());
            return new SafeLoad(mark);
        }

        internal static void EndLoad(SafeLoad sf)
        {
            if (sf != null)
                sf.Dispose();
        }

        public void Dispose()
        {
            if (mark != null)
            {
                mark.Refresh();
                if (mark.Exists)
                    mark.Delete();
                mark = null;
            }
        }
    }
}
