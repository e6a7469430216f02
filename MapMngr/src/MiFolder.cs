using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MapMngr
{
    /// <summary>
    /// Verwaltung der Ordner die Datensaetze thematisch gruppieren
    /// </summary>
    public class MiFolder
    {
        private IWin32Window owner;

        [DllImport("SmartPanelsLib.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool LimitedMode();


        public MiFolder(IWin32Window owner)
        {            
            this.owner = owner;
        }
        /// <summary>
        /// Erzeugt einen neuen Ordner
        /// </summary>
        /// <param name="ID_Parent">Übergeordneter Ordner</param>
        /// <param name="Name">Name des neuen Ordners</param>
        /// <returns>ID_Folder des neuen Ordners</returns>
        public int Insert(int ID_Parent,string Name)
        {
            if (LimitedMode()) return -1;
            
            // Each operation checks LimitedMode before the provider, so in the restricted licence
            // mode nothing reaches the provider even when one is set.
            if (MapMngrCtrl.Prov == null) return -1;

            // Passing null as the folder ID asks PutFolder to create a folder; the returned value
            // is handed back as the new ID.
            return MapMngrCtrl.Prov.PutFolder(null,ID_Parent,Name);
        }
        /// <summary>
        /// Entfernt einen Ordner
        /// </summary>
        /// <param name="ID_Folder">ID des zu entfernenden Ordners</param>
        /// <returns>Operationsstatus</returns>
        public bool Remove(int ID_Folder)
        {
            if (LimitedMode()) return false;            
            
            return (MapMngrCtrl.Prov == null) ? false : MapMngrCtrl.Prov.DelFolder(ID_Folder);
        }
        /// <summary>
        /// Aenderung des Namens eines Ordners
        /// </summary>
        /// <param name="ID_Folder">Ordner-ID</param>
        /// <param name="Name">Neue Bezeichnung des Ordners</param>
        /// <returns>Operationsstatus</returns>
        public bool Update(int ID_Folder,string Name)
        {
            if (LimitedMode()) return false;
            
            // A null parent leaves the hierarchy unchanged and only renames; a result of zero or
            // less counts as failure.
            return (MapMngrCtrl.Prov == null) ? false : (MapMngrCtrl.Prov.PutFolder(ID_Folder,null,Name) > 0);
        }
        /// <summary>
        /// aendern der Ordner-Hierarchie
        /// </summary>
        /// <param name="ID_Folder">Ordner-ID</param>
        /// <param name="ID_Parent">Neue uebergeordnete Ordner-ID</param>
        /// <returns>Operationsstatus</returns>
        public bool ChangeParent(int ID_Folder,int ID_Parent)
        {
            if (LimitedMode()) return false;            

            // A null name leaves the name unchanged and only moves the folder under the new
            // parent.
            return (MapMngrCtrl.Prov == null) ? false : (MapMngrCtrl.Prov.PutFolder(ID_Folder,ID_Parent,null) > 0);
        }
    }
}
