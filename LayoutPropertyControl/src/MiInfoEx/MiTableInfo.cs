/*
 * Lazily loads per-table feature metadata, column info and an external control id, and caches each
 * in static dictionaries keyed by file path. All instances with the same FilePath therefore share
 * one result, whatever their TableName. The first read queries the host, and a failed or malformed
 * query yields an empty value. That empty value is cached too, until ClearCache empties every
 * cache or ClearColumnData drops only this file's column entry.
 */
using System;
using System.Collections.Generic;
using RalveVio;
using static RalveVio.MbCommands;
using System.Windows.Forms;

namespace MiInfoEx
{        
    public class MiTableInfo
    {
        public string TableName { get; private set; }
        public string FilePath { get; private set; }
        public Dictionary<Guid, object> Features
        {
            get 
            {
                if (tableFeatures.ContainsKey(FilePath))
                {
                    return tableFeatures[FilePath];
                }
                Dictionary<Guid, object> list = new Dictionary<Guid, object>();
                try
                {
                    string meta = MiHost.MB.GetMeta(TableName, Properties.Resources.FeaturesMetaPath);
                    // The metadata is a comma-separated list, and each part that parses as a Guid
                    // becomes a key with a null value. For a part "x" and a valid Guid, only the
                    // Guid is kept; a repeated Guid makes Add throw and is skipped the same way.
                    var metaParts = meta.Split(',');
                    Guid key;
                    foreach(var m in metaParts)
                    {
                        try
                        {
                            key = new Guid(m);
                            list.Add(key, null);
                        }
                        catch
                        {
                        }
                    }

                    
                }
                catch
                {
                }
                // The dictionary itself is cached and returned, so changes a caller makes to it
                // are seen by later reads.
                tableFeatures.Add(FilePath, list);

                return list;
            }
        }
        public Dictionary<string, MiColumnInfo> ColumnsInfo
        {
            get
            {
                if (tableColumnsInfo.ContainsKey(FilePath))
                {
                    return tableColumnsInfo[FilePath];
                }
                Dictionary<string, MiColumnInfo> list;
                try
                {
                    list = MiHost.MB.GetTableColumnsInfo(TableName); ;
                }
                catch
                {
                    // If the lookup throws, an empty dictionary is cached, and further reads
                    // return it until ClearColumnData or ClearCache removes it.
                    list = new Dictionary<string, MiColumnInfo>();
                }                
                tableColumnsInfo.Add(FilePath, list);

                return list;
            }
        }
        public Guid ExternalControl
        {
            get
            {
                if (tableExternalControls.ContainsKey(FilePath))
                {
                    return tableExternalControls[FilePath];
                }
                Guid obj = Guid.Empty;
                try
                {
                    string meta = MiHost.MB.GetMeta(TableName, Properties.Resources.ExternalControlMetaPath);
                    // With no stored metadata the result stays Guid.Empty; text that is not a
                    // valid Guid throws, is caught, and also leaves Guid.Empty.
                    if (meta != "")
                    {
                        obj = new Guid(meta);
                    }
                }
                catch
                {
                }
                tableExternalControls.Add(FilePath, obj);

                return obj;
            }
        }

        static Dictionary<string, Dictionary<Guid, object>> tableFeatures = new Dictionary<string, Dictionary<Guid, object>>();
        static Dictionary<string, Dictionary<string, MiColumnInfo>> tableColumnsInfo = new Dictionary<string, Dictionary<string, MiColumnInfo>>();
        static Dictionary<string, Guid> tableExternalControls = new Dictionary<string, Guid>();

        internal static void ClearCache()
        {
            tableFeatures.Clear();
            tableColumnsInfo.Clear();
            tableExternalControls.Clear();
        }
        internal void ClearColumnData()
        {
            if (tableColumnsInfo.ContainsKey(FilePath))
            {
                tableColumnsInfo.Remove(FilePath);
            }
        }
        /// <summary>
        /// Private, so instances come only from the internal constructor that takes a table name
        /// and file path.
        /// </summary>
        MiTableInfo()
        {

        }

        internal MiTableInfo(string TableName, string filePath)
        {
            this.TableName = TableName;
            this.FilePath = filePath;
        }
    }
}
