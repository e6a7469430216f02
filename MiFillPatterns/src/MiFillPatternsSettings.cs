/*
 * Persists the settings object, which holds the recent-files list, as an XML file under the user's
 * roaming application-data folder. Save serializes the object with DataContractSerializer into an
 * XmlDocument and writes it, and Load reads the document back and deserializes it. Both file
 * operations run under one named mutex derived from the file path, so separate processes using the
 * same file take turns. Each waits up to three minutes for that mutex and otherwise ends in
 * TimeoutException.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Xml;
using System.IO;
using System.Threading;

namespace MiProfiles
{
    [XmlRoot(ElementName = "MiFillPatterns")]
    public class MiFillPatternsSettings
    {
        /// <summary>
        /// Created on first read, so callers of RecentFiles never get null.
        /// </summary>
        private RecentFiles recentFiles = null;
        [XmlElement(ElementName = "RecentFiles")]
        public RecentFiles RecentFiles { get { return recentFiles ?? (recentFiles = new MiProfiles.RecentFiles()); } set { recentFiles = value; } }

        public MiFillPatternsSettings()
            : base()
        {
        }

        /// <summary>
        /// The object is written to a string and parsed into an XmlDocument because the shared
        /// writer takes a document. SaveSettingsFile returns false both when the wait times out and
        /// when the write fails, and both cases surface here as TimeoutException.
        /// </summary>
        public void Save()
        {
            DataContractSerializer ser = new DataContractSerializer(typeof(MiFillPatternsSettings));
            var str = new StringBuilder();
            using (XmlWriter xw = XmlWriter.Create(str))
            {
                ser.WriteObject(xw, this);
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(str.ToString());
            if (!SaveSettingsFile(doc, TimeSpan.FromMinutes(3)))
                throw new TimeoutException();
        }

        /// <summary>
        /// LoadSettingsFile returns a document even for a missing or unreadable file, so null here
        /// means the mutex was not obtained in time or the fallback document could not be built.
        /// </summary>
        public static MiFillPatternsSettings Load()
        {
            XmlDocument doc = LoadSettingsFile(TimeSpan.FromMinutes(3));
            if (doc == null)
                throw new TimeoutException();
            DataContractSerializer ser = new DataContractSerializer(typeof(MiFillPatternsSettings));
            using (XmlNodeReader xr = new XmlNodeReader(doc))
            {
                return (MiFillPatternsSettings)ser.ReadObject(xr);
            }
        }

        /// <summary>
        /// Example: folder name F and file name N from the resources give
        /// &lt;ApplicationData&gt;\F\N.xml.
        /// </summary>
        private static string xmlFilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    string.Format(@"{0}\{1}{2}", Properties.Resources.ApplicationDataFolderName, Properties.Resources.XmlFileName, ".xml"));
            }
        }

        /// <summary>
        /// Created once per process and cached. Because the name is the path with backslashes,
        /// slashes and colons removed, every process that resolves the same path opens the same
        /// system mutex. A backslash would otherwise be read as a kernel namespace prefix. Keeping
        /// the last 250 characters preserves the file-name end of the path.
        /// </summary>
        private static Mutex settingsMutex
        {
            get
            {
                if (_settingsMutex == null)
                {
                    var mutexName = xmlFilePath.Replace("\\", "").Replace("/", "").Replace(":", "");
                    if (mutexName.Length > 250) //it should be limited by 260
                        mutexName = mutexName.Substring(mutexName.Length - 250);
                    _settingsMutex = new Mutex(false, mutexName);
                }
                return _settingsMutex;
            }
        }
        private static Mutex _settingsMutex = null;
        /// <summary>
        /// On success LoadSettingsFileSafe returns while still owning the mutex, and this wrapper
        /// releases it once the document is in memory. A null result means the mutex was never
        /// taken or was already released, so nothing is released then.
        /// </summary>
        public static XmlDocument LoadSettingsFile(TimeSpan timeout)
        {
            XmlDocument doc = null;
            try
            {
                doc = LoadSettingsFileSafe(timeout);
            }
            finally
            {
                if (doc != null)
                    settingsMutex.ReleaseMutex();
            }
            return doc;
        }

        /// <summary>
        /// A non-null result leaves the mutex owned by the calling thread, which must release it on
        /// that same thread.
        /// </summary>
        internal static XmlDocument LoadSettingsFileSafe(TimeSpan timeout)
        {
            if (!settingsMutex.WaitOne(timeout))
                return null;
            try
            {
                XmlDocument doc = null;
                // A missing file and any read or parse error are treated alike: the document falls
                // back to an empty root element named by NodeName, and the next save overwrites
                // the unreadable content.
                try
                {
                    var xf = new FileInfo(xmlFilePath);
                    if (xf.Exists)
                    {
                        doc = new XmlDocument();
                        doc.Load(xmlFilePath);
                    }
                }
                catch { doc = null; }
                if (doc == null)
                {
                    doc = new XmlDocument();
                    doc.LoadXml(string.Format("<?xml version='1.0' ?><{0}></{0}>", Properties.Resources.NodeName));
                }
                return doc;
            }
            catch
            {
                // Released here because the caller receives null and will not release it.
                settingsMutex.ReleaseMutex();
                return null;
            }
        }

        /// <summary>
        /// SaveSettingsFileSafe releases the mutex in its finally block, so it is not released
        /// again here.
        /// </summary>
        public static bool SaveSettingsFile(XmlDocument doc, TimeSpan timeout)
        {
            if (!settingsMutex.WaitOne(timeout))
                return false;
            return SaveSettingsFileSafe(doc);
        }

        /// <summary>
        /// Precondition: the calling thread owns settingsMutex, which the finally block releases in
        /// every case, including a null doc.
        /// </summary>
        internal static bool SaveSettingsFileSafe(XmlDocument doc)
        {
            try
            {
                if (doc == null) return false;
                var xf = new FileInfo(xmlFilePath);
                // XmlDocument.Save does not create missing folders, so the first save creates the
                // application-data subfolder.
                if (!xf.Exists && !xf.Directory.Exists)
                    xf.Directory.Create();
                doc.Save(xmlFilePath);
                return true;
            }
            catch { return false; }
            finally
            {
                settingsMutex.ReleaseMutex();
            }
        }
    }
}
