/*
 * Holds a row identifier together with a MiTableInfo built from a table name and file path. Both
 * are set once, and only code in this assembly can construct it.
 */
using System.Windows.Forms;

namespace MiInfoEx {
    public class LayoutFormData {
        public int RowID { get; private set; }        
        public MiTableInfo TableInfo { get; private set; }
        private LayoutFormData() {         
        }
        internal  LayoutFormData(int RowID, string TableName, string FilePath) {
            TableInfo = new MiTableInfo( TableName, FilePath );
            this.RowID = RowID;            
        }
    }
}
