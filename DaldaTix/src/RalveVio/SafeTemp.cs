using System;
using System.Diagnostics;
using System.IO;
using SmartPanelsRes.Properties;

namespace RalveVio
{
    /// <summary>
    /// Выдаёт имена временных файлов в папке текущего сеанса (в системной временной папке) и
    /// удаляет эту папку при закрытии системы.
    /// </summary>
    internal class SafeTemp : IDisposable
    {
        private DirectoryInfo dir;
        private int counter;

        internal SafeTemp()
        {
            dir = new DirectoryInfo(Path.Combine(Path.GetTempPath(),
                Resources.ApplicationDataFolderName + "_" + Process.GetCurrentProcess().Id));
        }

        /// <summary>
        /// Имя без расширения: вызывающий сам добавляет расширения (".sqlite", таблица MapInfo и пр.),
        /// поэтому имя свободно, только если нет ни одного файла с этим именем и любым расширением.
        /// Имя начинается с буквы и короче 31 символа, чтобы годиться и для имени таблицы MapInfo.
        /// </summary>
        internal TempName GetTempName()
        {
            if (dir == null)
                throw new ObjectDisposedException(GetType().Name);
            dir.Refresh();
            if (!dir.Exists)
                dir.Create();

            for (int i = 0; i < 10000; ++i)
            {
                string name = "tmp" + (++counter).ToString("D5");
                if (dir.GetFiles(name + ".*").Length == 0 && !File.Exists(Path.Combine(dir.FullName, name)))
                    return new TempName(Path.Combine(dir.FullName, name));
            }
            throw new IOException(dir.FullName);
        }

        public void Dispose()
        {
            if (dir == null)
                return;
            try
            {
                dir.Refresh();
                if (dir.Exists)
                    dir.Delete(true);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            dir = null;
        }
    }

    /// <summary>
    /// <HTML>
    /// Имя временного файла (без расширения). При освобождении удаляются все файлы с этим именем.
    /// </HTML>
    /// </summary>
    public class TempName : IDisposable
    {
        internal TempName(string temp)
        {
            Temp = temp;
        }

        /// <summary>
        /// Полный путь временного файла без расширения.
        /// </summary>
        public string Temp { get; private set; }

        public override string ToString()
        {
            return Temp;
        }

        public void Dispose()
        {
            if (Temp == null)
                return;
            DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(Temp));
            if (dir.Exists)
            {
                string name = Path.GetFileName(Temp);
                foreach (FileInfo f in dir.GetFiles(name + ".*"))
                {
                    // A file still held open (e.g. a table open in MapInfo) stays; the session
                    // folder is removed when the system closes.
                    try { f.Delete(); }
                    catch (IOException) { }
                    catch (UnauthorizedAccessException) { }
                }
                if (File.Exists(Temp))
                    try { File.Delete(Temp); } catch (IOException) { }
            }
            Temp = null;
        }
    }
}
