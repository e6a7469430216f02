/*
 * Keeps a list of values in a three-column DataTable and mirrors it into a DevExpress
 * ComboBoxEdit, so the same data can be edited in a property grid and shown as a drop-down. Every
 * setter that changes the rows, the key mode or the sort order calls FillEditor, which rebuilds
 * the combo items and selects the first one. FillEditor does nothing while the editor has no Tag,
 * which is the state the parameterless constructor leaves it in. The table is saved and loaded as
 * XML through XmlValues, and the ShouldSerialize methods write only values that differ from the
 * defaults.
 */
using System;
using System.Data;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

namespace LayoutPropertyControl 
{
  [TypeConverter(typeof(StringArrayTypeConverter))]
  [Editor(typeof(VirtualTableDataEditor), typeof(System.Drawing.Design.UITypeEditor))]
  public class VirtualTableData : IDisposable 
    {
    #region Default Property Values
    protected const bool def_UseKeys = false;
    protected const DataSortType def_Sort = DataSortType.ByID;
        #endregion

    #region Field Memebers
    bool useKeys;
    DataSortType sort;
    /// <summary>
    /// Combo box owned by this object and disposed with it. Its Tag drives IsDeSerializing, and its
    /// Name backs the Name property.
    /// </summary>
    ComboBoxEdit editor;
    #endregion

        /// <summary>
        /// True only while FillEditor sets SelectedIndex to 0, so code reacting to the selection
        /// can tell that change apart from others.
        /// </summary>
        internal bool ManualSelected = false;
        /// <summary>
        /// Columns by position: 0 is ID (int), 1 is Val and 2 is Key. FillEditor and UseKeys read
        /// them by index, so this order must stay.
        /// </summary>
        DataTable values = new DataTable("Data");
    public VirtualTableData()
    {
      editor = new ComboBoxEdit();
      // A fresh GUID string gives each instance's editor a distinct name until Name is set.
      editor.Name = Guid.NewGuid().ToString();
      editor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      editor.Properties.Sorted = true;
      editor.Properties.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;
      editor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
      editor.KeyDown += new KeyEventHandler(editor_KeyDown);

      values.Columns.AddRange(new DataColumn[] {
                new DataColumn("ID", typeof(int)),
                new DataColumn("Val"),
                new DataColumn("Key")
            });
      useKeys = def_UseKeys;
      sort = def_Sort;
    }    

        public VirtualTableData(LayoutItemWrapper liw)
            : this()
        {
            this.editor.Tag = liw;
        }

        public void Dispose()
    {
      values.Dispose();
      editor.Dispose();
    }


        private bool IsDeSerializing()
        {
            // A null Tag is read as deserialization in progress, and FillEditor skips rebuilding
            // the items while it holds.
            return (editor.Tag == null);
        }

    private void editor_KeyDown(object sender, KeyEventArgs e)
    {
      // Delete without Ctrl clears the value, but only when the editor is enabled and not
      // read-only. Marking the key handled stops further processing.
      if (editor.Enabled && !editor.Properties.ReadOnly && (e.KeyCode == Keys.Delete && !e.Control))
      {
        editor.EditValue = null;
        e.Handled = true;
      }
    }    

    public void Update()
    {
      FillEditor();
    }

    #region Public Props 
    [Browsable(false), XmlIgnore()]
    public DevExpress.XtraEditors.ComboBoxEdit Editor
    {
      get { return editor; }
    }

        [Browsable(false)]
        public string Name
        {
            get{
                return editor.Name;}
            set{
                editor.Name = value;
            }
        }

    [Browsable(false), XmlIgnore()]
    public DataTable Values
    {
      get { return values; }
      set { values = value; FillEditor(); }
    }

    public void FillEditor()
    {
                // Skipped while no Tag is set, so values loaded before a wrapper is attached don't
                // populate the combo.
                if (IsDeSerializing())
                { return; }
                // BeginUpdate, with EndUpdate in finally, batches the clear and the re-add into
                // one update, even if adding throws.
                this.editor.Properties.BeginUpdate();
      try
      {
        this.editor.Properties.Items.Clear();
        if (UseKeys)
        {
          // Each row becomes an item with the Val text and, in key mode, also the Key text. The
          // comparable passed is the ID when Sort is ByID and the Val otherwise. For example, rows
          // (2, "b") and (1, "a") carry 2 and 1 under ByID, and "b" and "a" under the other order.
          foreach (DataRow dr in values.Rows)
            editor.Properties.Items.Add(new ComboDataKey(dr[1].ToString(), dr[2].ToString(), Sort == DataSortType.ByID ? (IComparable)dr[0] : (IComparable)dr[1]));
        }
        else
        {
          foreach (DataRow dr in values.Rows)
            editor.Properties.Items.Add(new ComboDataVal(dr[1].ToString(), Sort == DataSortType.ByID ? (IComparable)dr[0] : (IComparable)dr[1]));
        }
        if (editor.Properties.Items.Count > 0)
        {
                  try
                  {
                      // The flag is reset in finally so an exception from the selection change
                      // can't leave it set.
                      ManualSelected = true;
                      editor.SelectedIndex = 0;
                  }
                  finally
                  {
                      ManualSelected = false;
                  }
        }
      }
      finally
      {
        editor.Properties.EndUpdate();
      }
    }    

    [Browsable(false)]
    public XmlDocument XmlValues
    {
      get
      {
        // Writes the table with WriteXml into a string and parses that into a new XmlDocument, so
        // the returned document is a snapshot that isn't linked to the table.
        StringBuilder sb = new StringBuilder();
        StringWriter sw = new StringWriter(sb);
        values.WriteXml(sw);

        XmlDocument xdl = new XmlDocument();
        xdl.LoadXml(sw.ToString());
        return xdl;
      }
      set
      {
        // The document is saved to text and read back with ReadXml into the existing table, whose
        // columns the constructor created. The combo is then refilled.
        XmlDocument xdoc = value;

        StringBuilder sb = new StringBuilder();
        StringWriter sw = new StringWriter(sb);
        xdoc.Save(sw);
        StringReader sr = new StringReader(sb.ToString());
        values.ReadXml(sr);
        FillEditor();
      }
    }
    public bool ShouldSerializeXmlValues()
    { return values.Rows.Count != 0; }

    [Browsable(false)]
    public bool UseKeys
    {
      get { return useKeys; }
      set
      {        
        // Turning keys off blanks the Key column of every row, so those keys are lost even if keys
        // are turned back on.
        if (!value)
          foreach (DataRow dr in values.Rows)
            dr[2] = "";
        useKeys = value;
                FillEditor();
      }
    }
    /// <summary>
    /// Written only when true, since false is the default.
    /// </summary>
    public bool ShouldSerializeUseKeys()
    { return useKeys; }

    [Browsable(false)]
    public DataSortType Sort
    {
      get { return sort; }
      set { sort = value; FillEditor(); }
    }
    /// <summary>
    /// ByID is the default, so only another sort order is written.
    /// </summary>
    public bool ShouldSerializeSort()
    { return sort != DataSortType.ByID; }

    [Browsable(false), XmlIgnore()]
    public bool IsEmpty
    {
      get
      {
        return values.Rows.Count == 0;
      }
    }
#endregion
  }
}
