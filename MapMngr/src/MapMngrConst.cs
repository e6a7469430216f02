/*
 * Resolves and creates the on-disk folder tree used to store map data, and holds shared constant
 * names for folders, XML nodes, statement keywords and table-type codes. InitDir fixes a base
 * folder named MAPMNGR under a given directory, and SetDir picks a per-connection subfolder named
 * by the MD5 hex of the connection string. Each of the two re-derives the current folder, so they
 * can be called in either order. GetMapFolder, GetWsFolder and CreateTmpFolder then build folders
 * beneath that current folder, creating them on demand.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
namespace MapMngr
{
    public class MapMngrConst
    {
        public const string linkFolderName = "lnk";
        public const string regFolderName  = "reg";
        public const string fileFolderName = "fil";
        public const string wsFolderName   = "ws";
        public const string tmpFolderName = "tmp";
        public const string editedTablePattern = "*.lda";

        public const string xml_Root = "WORX";
        public const string xml_WorNode = "XWOR";
        public const string xml_TmplRoot = "XTMPL";
        public const string xml_TmplNode = "XTMPL";
        public const string xml_TmplAttributeNum = "N";
        public const string tmp_worName = "wor.wor";
        public const string stmt_OpenLocalTable = "tab";
        public const string stmt_RegTable = "reg";
        public const string stmt_LinkTable = "lnk";
        public const string stmt_FileTable = "fil";
        public const string stmt_Map = "map";
        public const string stmt_Browse = "browse";
        public const string stmt_Select = "select";
        public const string stmt_Graph = "graph";
        public const string stmt_AddMap = "addmap";
        public const string stmt_OpenMap = "openmap";

        public const string table_type_local = "l";
        public const string table_type_reg   = "r";
        public const string table_type_link  = "i";
        public const string table_type_file  = "f";
        public const string table_type_template = "p";
        public const string table_type_select_into = "=";

        public static Guid pluginUID = new Guid("5B64C4A6-6022-46d8-92CE-437DC8CD510F");
        public const string MapMngr_Dir = "MAPMNGR";
        public const int OraBufSize = 1040896  ;
        public const int SqlBufSize = 1040896  ;
        public const int PgBufSize =  1040896  ;
        public const int SQliteBufSize = 1040896  ;

        public static Props propCtrl;
        /// <summary>
        /// Static state shared by all callers; _dir stays null until a base folder exists and a
        /// non-blank connection string has been set.
        /// </summary>
        static System.IO.DirectoryInfo _dir = null;
        static System.IO.DirectoryInfo _dir_base = null;
        static string _conn_str;
        internal static void InitDir(System.IO.DirectoryInfo d)
        {
            // A null or missing directory clears the base, which makes the SetDir call below null
            // out the current folder too.
            if( (d==null) || !d.Exists)
            {
                _dir_base = null;
            }
            else if( d.GetDirectories(MapMngr_Dir).Length == 0 )
                _dir_base = d.CreateSubdirectory(MapMngr_Dir);
            else
                _dir_base = d.GetDirectories(MapMngr_Dir)[0 ];

            // Re-applies the last connection string so the current folder follows the new base;
            // before any SetDir call it is null and the folder stays null.
            SetDir(_conn_str );
        }

        public static System.IO.DirectoryInfo dir { get { return _dir; } }
        internal static void SetDir( string  conn_str  )
        {
            _conn_str = conn_str;
            if( string.IsNullOrWhiteSpace(conn_str) )
            {
                _dir = null;
                return ;
            }

            //covert conn_str to MD5 string
            string md5 =  MD5(conn_str );

            // Connection strings that differ in any character, even case or spacing, hash to
            // different 32-character names and so get separate folders, while the same string
            // always reuses its folder.
            if( _dir_base != null )
            {
                _dir = CreateSubDirectory(_dir_base, md5);
            }
            else
                _dir = null;
        }


     
        public static System.IO.DirectoryInfo GetMapFolder(long id, string SubFolderName)
        {
            // When dir is null, CreateSubDirectory fails on di.FullName and returns null, so null
            // here means there is no current folder. Example: id 42 with "lnk" gives <dir>\42\lnk.
            System.IO.DirectoryInfo f = CreateSubDirectory(dir, id.ToString());

            if (f == null)
                return null;

            return CreateSubDirectory(f, SubFolderName);

        }
        
        public static System.IO.DirectoryInfo GetWsFolder(   )
        {
            // Returns null through the same catch when no current folder is set.
            return CreateSubDirectory(dir, wsFolderName );
        }

        
        public static System.IO.DirectoryInfo CreateTmpFolder(  )
        {
            System.IO.DirectoryInfo f = CreateSubDirectory(dir, tmpFolderName );
            if (f == null)
                return null;

            // Each call makes a fresh folder under tmp, named by a GUID as 32 hex digits without
            // hyphens; nothing here removes it.
            f = CreateSubDirectory(f, Guid.NewGuid().ToString("N"));
            if (f == null)
                return null;

            return f;
        }

        /// <summary>
        /// Any exception, such as a null parent, an invalid name or denied access, is swallowed and
        /// reported as null; an existing folder is returned unchanged.
        /// </summary>
        public static System.IO.DirectoryInfo CreateSubDirectory(System.IO.DirectoryInfo di, string name)
        {
            try
            {

                System.IO.DirectoryInfo dest_dir = new System.IO.DirectoryInfo(
                                System.IO.Path.Combine(di.FullName, name));

                if (!dest_dir.Exists)
                    dest_dir.Create();
                return dest_dir;
            }
            catch (System.Exception) {return null ;}
        }
        /// <summary>
        /// Example: owner GIS and table Roads give Select *  From "GIS"."Roads", with both names in
        /// double quotes.
        /// </summary>
        public static string GetQuery(string OwnerName, string TableName)
        {
            return string.Format("Select *  From \"{0}\".\"{1}\""
                   , OwnerName, TableName);
        }
        public static string GetQuery( string TableName)
        {
            return string.Format("Select *  From \"{0}\"", TableName);
        }
        public static string MD5(string input)
        {
            // Use input string to calculate MD5 hash
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(input);
                byte[] hashBytes = md5.ComputeHash(inputBytes);

                StringBuilder sb = new StringBuilder(32);
                foreach(byte b in hashBytes)
                {
                    // X2 writes two uppercase hex digits per byte, so the 16 hash bytes become 32
                    // characters, matching the builder's capacity.
                    sb.Append(b.ToString("X2"));
                }

                return sb.ToString();
            }
        }

    }
}
