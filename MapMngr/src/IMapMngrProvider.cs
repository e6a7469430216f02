/*
 * Contract of one catalog backend: a self-test, the whole map catalog as a DataSet, and Get, Put
 * and Del operations for four kinds of catalog item, namely folders, XWor items, maps and file
 * sets. Put operations return an int and Del operations a bool. The XWor and file reads take a
 * Progress, a label text and a DirectoryInfo and return a FileInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using RalveVio;
using static MapMngr.MapMngrCtrl;

namespace MapMngr
{
    /// <summary>
    /// методы работы с БД, хранящей каталог карт (по одной реализации на тип СУБД)
    /// </summary>
    public interface IMapMngrProvider
    {
        bool TestProvider();
        DataSet GetMiMapCatalog();
        List<ItemData> GetFolder(int? ID_Folder);
        int PutFolder(int? ID_Item, int? ID_Parent, string Name);
        bool DelFolder(int ID_Item);
        FileInfo GetXWor(Progress pr, string LabelText, DirectoryInfo di, string FileName, int ID_Item, out bool IsGroup);
        int PutXWor(int? ID_Item, int? ID_Folder, string Name, FileInfo fi, bool? IsGroup);
        bool DelXWor(int ID_Item);
        bool GetMap(int ID_Item, out int ID_Folder, out string Name, out string OwnerName, out string TableName, out bool IsAutoKey);
        /// <summary>
        /// Same as the overload above, plus the map's MetaData as an extra out value.
        /// </summary>
        bool GetMap(int ID_Item, out int ID_Folder, out string Name, out string OwnerName, out string TableName, out string MetaData, out bool IsAutoKey);
        int PutMap(int? ID_Item, int? ID_Folder, string Name, string OwnerName, string TableName, string MetaData, bool? IsAutoKey);
        bool DelMap(int ID_Item);
        FileInfo GetFiles(Progress pr, string LabelText, DirectoryInfo di, int ID_Item);
        int PutFiles(int? ID_Item, int? ID_Folder, string Name, string StartFileName, Dictionary<string, FileInfo> Files, Progress pr, string LabelText);
        bool DelFiles(int ID_Item);
    }
}
