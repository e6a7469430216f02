/*
 * Binds a DevExpress ComboBoxEdit to a table so its drop-down lists values from one column,
 * optionally with a key column, a sort column and a per-row object style. Most property setters
 * call FillEditor. It clears the list, works out which columns to fetch, and reads rows through an
 * SQL query on the host database connection or through the host's table dictionary calls. If
 * nothing is selected, it selects the first item. Until a LayoutItemWrapper sits in the editor's
 * Tag, FillEditor does nothing and setting MiTableType resets nothing, so deserialization can
 * assign properties in any order. GetObjStyle returns the style stored with the selected item.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Xml.Serialization;
using System.Resources;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using MiInfoEx.Properties;
using DaldaTix.MifStyle;

namespace LayoutPropertyControl
{
    /// <summary>
    /// Задает настройки для привязки комбобокса к таблице
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class MiTableData : IDisposable
    {
        /// <summary>
        /// Задает значения таблиц по умолчанию.
        /// </summary>
        protected const MiTableType def_MiTableType = MiTableType.MapInfo;
        /// <summary>
        /// Задает значение имени таблицы по умолчанию.
        /// </summary>
        protected const string def_TableName = "";
        /// <summary>
        /// Значение столбца, отображаемого в комбобоксе, по умолчанию.
        /// </summary>
        protected const string def_Col_Val = "";
        /// <summary>
        /// Значение столбца ключей по умолчанию.
        /// </summary>
        protected const string def_Col_Key = "";
        /// <summary>
        /// Значение столбца сортировки по умолчанию.
        /// </summary>
        protected const string def_Col_Sort = "";
        /// <summary>
        /// Значение, указывающее на то, что нулевые значения должны быть скрыты, по умолчанию.
        /// </summary>
        protected const bool def_HideZero = false;
        /// <summary>
        /// Задает значение, указывающее на копирование стиля объекта из колонки, по умолчанию.
        /// </summary>
        protected const bool def_CopyStyle = false;
        /// <summary>
        /// Значение столбца стиля по умолчанию.
        /// </summary>
        protected const string def_Col_Style = "MI_STYLE";

        /// <summary>
        /// Конструктор
        /// </summary>
        public MiTableData()
        {
            // Each instance creates and owns exactly one ComboBoxEdit for its whole life, and
            // Dispose releases it.
            editor = new ComboBoxEdit();
            editor.Name = Guid.NewGuid().ToString();
            // Sorted asks the editor to keep its items sorted itself, rather than in the order
            // FillEditor adds them.
            editor.Properties.Sorted = true;
            // Typing is disabled, so the value can only be picked from the list or cleared with
            // Delete in editor_KeyDown.
            editor.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            editor.Properties.ShowDropDown = ShowDropDown.SingleClick;
            // Null input through the editor's own shortcuts is turned off, which leaves the
            // KeyDown handler below as the way a user clears the value.
            editor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            editor.KeyDown += new KeyEventHandler(editor_KeyDown);

            // These defaults come from the def_ constants that the ShouldSerialize methods compare
            // against, so a fresh instance has nothing but default settings to store.
            miTableType = def_MiTableType;
            tableName = def_TableName;
            col_Val = def_Col_Val;
            col_Key = def_Col_Key;
            col_Sort = def_Col_Sort;
            copyStyle = def_CopyStyle;
            col_Style = def_Col_Style;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="liw">Родительский элемент </param>
        public MiTableData(LayoutItemWrapper liw)
            : this()
        {
            // Storing the parent in Tag is what IsDeSerializing checks. From here on, setters
            // refill the list and setting MiTableType resets the table and column names.
            editor.Tag = liw;
        }
        #region IDisposable Members

        /// <summary>
        /// Освобождает ресурсы элемента
        /// </summary>
        public void Dispose()
        {
            // Only the editor holds resources, and the settings fields need no cleanup.
            editor.Dispose();
        }

        #endregion
        private ComboBoxEdit editor;
        /// <summary>
        /// Возвращает значение, указывающее, что объект еще не привязан к родительскому элементу
        /// </summary>
        /// <returns>true, если у элемента нет родителя, иначе false</returns>
        private bool IsDeSerializing()
        {
            // The constructor taking a LayoutItemWrapper sets Tag. An instance built with the
            // parameterless constructor, as XmlSerializer builds it, reports true until Tag is
            // assigned.
            return editor.Tag == null;
        }
        #region Обработчики событий
        private void editor_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are ignored while the editor is disabled or read-only, so Delete cannot clear a
            // locked value.
            if (editor.Enabled && !editor.Properties.ReadOnly)
                if (e.KeyCode == Keys.Delete && !e.Control)
                {
                    // Plain Delete sets EditValue to null. With Ctrl held, the key falls through
                    // to the editor's default handling.
                    editor.EditValue = null;
                    // Handled stops the editor from processing the same Delete press any further.
                    e.Handled = true;
                }
        }
        #endregion
        /// <summary>
        /// Обновить данные в комбобоксе
        /// </summary>
        public void Update()
        {
            // Public way to refill the list from the current settings. It does nothing while
            // IsDeSerializing is true.
            FillEditor();
        }
        /// <summary>
        /// True only while FillEditor selects the first item itself, and reset in a finally block.
        /// Code that reads it during that selection therefore sees true, and sees false at all
        /// other times.
        /// </summary>
        internal bool ManualSelected = false;
        /// <summary>
        /// Возвращает стиль для выбранного значения
        /// </summary>
        /// <returns>Если у объекта есть стиль, то возвращается объект стиля, иначе null</returns>
        public MiObjStyleBase GetObjStyle()
        {
            try
            {
                // Only a ComboDataVal EditValue gives a style here. Any other EditValue, including
                // null after Delete, yields null.
                if (editor.EditValue is ComboDataVal)
                    return ((ComboDataVal)editor.EditValue).Style;
                else
                    return null;
            }
            catch (Exception)
            {
                // Any exception raised while reading the style is swallowed and reported as no
                // style.
                return null;
            }
        }
        /// <summary>
        /// Возвращает значение, указывающее на то, что данные в комбике используют ключи
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool UseKeys { get { return useKeys; } }

        /// <summary>
        /// Recomputed on every fill that gets past the empty-name check. It keeps its last value
        /// when FillEditor returns early.
        /// </summary>
        private bool useKeys = false;
        /// <summary>
        /// Заполняет список значениями из выбранной таблицы.
        /// </summary>
        private void FillEditor()
        {
            // Returning before BeginUpdate leaves the items untouched, not cleared, while the
            // object has no parent.
            if (IsDeSerializing())
                return;
            // Both update locks are taken together and released in the finally block in reverse
            // order. The editor therefore repaints once after the whole refill, even on an early
            // return or an exception.
            editor.Properties.BeginUpdate();
            editor.Properties.Items.BeginUpdate();
            try
            {
                // Items are cleared before the name checks, so an empty table or value column
                // leaves an empty list rather than stale rows.
                editor.Properties.Items.Clear();
                if (tableName.Trim() == "" ||
                    col_Val.Trim() == "")
                    return;
                // selType is a bit set: 1 means a separate key column is used, 2 means sorting by
                // that key, and 4 means sorting by another column. Only 0, 1, 3, 4 and 5 can
                // occur, because 2 is added only together with 1 and is exclusive with 4. Sorting
                // by the value column itself adds nothing. Example: Col_Val "NAME", Col_Key "ID"
                // and Col_Sort "id" give 1 + 2 = 3, while Col_Key "" with Col_Sort "CODE" gives 4.
                int selType = 0;
                // Names are compared trimmed and case-insensitively. A key naming the value column
                // again, such as "Name" against "NAME", turns keys off.
                if (col_Key != "" && col_Key.ToLower().Trim() != col_Val.ToLower().Trim())
                {
                    selType += 1;
                    useKeys = true;
                }
                else
                    useKeys = false;
                // A blank sort column leaves both sort bits clear.
                if (col_Sort.Trim() != "")
                {
                    if (useKeys && col_Sort.ToLower().Trim() == col_Key.ToLower().Trim())
                        selType += 2;
                    else if (col_Sort.ToLower().Trim() != col_Val.ToLower().Trim())
                        selType += 4;
                }
                // Only MBException and DbException are caught below. Any other exception leaves
                // FillEditor after the finally block ends the update.
                try
                {
                    if (miTableType == MiTableType.DataBase)
                    {
                        // Database rows carry a style only when CopyStyle is on and Col_Style is
                        // not empty. The style is always the last column selected.
                        bool fromSt = copyStyle && col_Style != "";
                        // Without an open host connection nothing is added and no message is
                        // shown, so the list stays empty.
                        if (RalveVio.MiHost.DBConnected)
                        {
                            RalveVio.DBConnectionNet conn = RalveVio.MiHost.DBConnection;
                            // Table and column names go into the SQL text exactly as given, so
                            // they must be valid identifiers for the connected database.
                            string sql = "";
                            switch (selType)
                            {
                                // Value only: the value column's text serves as both arguments of
                                // each item.
                                case 0:
                                    // With a style, the query selects the value and then the
                                    // style, so the style is read from index 1.
                                    if (fromSt)
                                        sql = string.Format("SELECT {0}, {2} FROM {1}", col_Val, tableName, col_Style);
                                    else
                                        sql = string.Format("SELECT {0} FROM {1}", col_Val, tableName);
                                    // The using blocks dispose the command and reader even if
                                    // reading or parsing a row throws.
                                    using (DbCommand cmd = conn.CreateCommand(sql))
                                    using (DbDataReader dr = cmd.ExecuteReader())
                                        while (dr.Read())
                                        {
                                            // ToString turns any column type into text. A database
                                            // NULL becomes an empty string, because DBNull's
                                            // ToString returns empty.
                                            ComboDataVal cbvd = new ComboDataVal(dr[0].ToString(), dr[0].ToString());
                                            if (fromSt)
                                                cbvd.Style = MiObjStyleBase.ParseDbString(dr[1].ToString());
                                            editor.Properties.Items.Add(cbvd);
                                        }
                                    break;
                                // Key items take the value first, the key second and the value
                                // again third, since no sort column applies.
                                case 1:// + use keys
                                    if (copyStyle && col_Style != "")
                                        sql = string.Format("SELECT {0}, {1}, {3} FROM {2}", col_Val, col_Key, tableName, col_Style);
                                    else
                                        sql = string.Format("SELECT {0}, {1} FROM {2}", col_Val, col_Key, tableName);
                                    using (DbCommand cmd = conn.CreateCommand(sql))
                                    using (DbDataReader dr = cmd.ExecuteReader())
                                        while (dr.Read())
                                        {
                                            ComboDataKey cbkd = new ComboDataKey(dr[0].ToString(), dr[1].ToString(), dr[0].ToString());
                                            if (fromSt)
                                                cbkd.Style = MiObjStyleBase.ParseDbString(dr[2].ToString());
                                            editor.Properties.Items.Add(cbkd);
                                        }
                                    break;
                                // Same query as case 1, but the key is passed as the third
                                // argument, the place that holds the sort column in case 5.
                                case 3:// + sort = key
                                    if (copyStyle && col_Style != "")
                                        sql = string.Format("SELECT {0}, {1}, {3} FROM {2}", col_Val, col_Key, tableName, col_Style);
                                    else
                                        sql = string.Format("SELECT {0}, {1} FROM {2}", col_Val, col_Key, tableName);
                                    using (DbCommand cmd = conn.CreateCommand(sql))
                                    using (DbDataReader dr = cmd.ExecuteReader())
                                        while (dr.Read())
                                        {
                                            ComboDataKey cbkd = new ComboDataKey(dr[0].ToString(), dr[1].ToString(), dr[1].ToString());
                                            if (fromSt)
                                                cbkd.Style = MiObjStyleBase.ParseDbString(dr[2].ToString());
                                            editor.Properties.Items.Add(cbkd);
                                        }
                                    break;
                                // No keys and a separate sort column: the sort column's text
                                // becomes the second argument, where case 0 repeats the value.
                                case 4:// + sort
                                    if (copyStyle && col_Style != "")
                                        sql = string.Format("SELECT {0}, {1}, {3} FROM {2}", col_Val, col_Sort, tableName, col_Style);
                                    else
                                        sql = string.Format("SELECT {0}, {1} FROM {2}", col_Val, col_Sort, tableName);
                                    using (DbCommand cmd = conn.CreateCommand(sql))
                                    using (DbDataReader dr = cmd.ExecuteReader())
                                        while (dr.Read())
                                        {
                                            ComboDataVal cbvd = new ComboDataVal(dr[0].ToString(), dr[1].ToString());
                                            if (fromSt)
                                                cbvd.Style = MiObjStyleBase.ParseDbString(dr[2].ToString());
                                            editor.Properties.Items.Add(cbvd);
                                        }
                                    break;
                                // Value, key and sort column are selected in that order, so a
                                // style, when present, sits at index 3.
                                case 5:// + sort + use keys
                                    if (copyStyle && col_Style != "")
                                        sql = string.Format("SELECT {0}, {1}, {2}, {4} FROM {3}", col_Val, col_Key, col_Sort, tableName, col_Style);
                                    else
                                        sql = string.Format("SELECT {0}, {1}, {2} FROM {3}", col_Val, col_Key, col_Sort, tableName);
                                    using (DbCommand cmd = conn.CreateCommand(sql))
                                    using (DbDataReader dr = cmd.ExecuteReader())
                                        while (dr.Read())
                                        {
                                            ComboDataKey cbkd = new ComboDataKey(dr[0].ToString(), dr[1].ToString(), dr[2].ToString());
                                            if (fromSt)
                                                cbkd.Style = MiObjStyleBase.ParseDbString(dr[3].ToString());
                                            editor.Properties.Items.Add(cbkd);
                                        }
                                    break;
                            }
                        }
                    }
                    else
                    switch (selType)
                    {
                        // MapInfo branch: the host's table dictionary calls return rows whose
                        // columns follow the order of the names passed. The St variants add one
                        // more last column holding a style object or DBNull. Col_Style is not
                        // passed here, so CopyStyle alone decides whether styles are read.
                        case 0:
                            if (copyStyle)
                            {
                                // Only the value column is passed, so the style comes back as
                                // column 1.
                                System.Data.DataTable dt = RalveVio.MiHost.MB.GetTableDictionarySt(tableName, col_Val);
                                foreach (System.Data.DataRow row in dt.Rows)
                                {
                                    ComboDataVal cbvd;
                                    // A DBNull style becomes a null Style instead of a failed
                                    // cast.
                                    if (row[1] != DBNull.Value)
                                        cbvd = new ComboDataVal((string)row[0], (string)row[0], (MiObjStyleBase)row[1]);
                                    else
                                        cbvd = new ComboDataVal((string)row[0], (string)row[0], null);
                                    editor.Properties.Items.Add(cbvd);
                                }
                            }
                            else
                            {
                                System.Data.DataTable dt = RalveVio.MiHost.MB.GetTableDictionary(tableName, col_Val);
                                foreach (System.Data.DataRow row in dt.Rows)
                                {
                                    // Cells are cast with (string), so a non-string or DBNull cell
                                    // throws InvalidCastException, which neither catch block below
                                    // handles.
                                    ComboDataVal cbvd = new ComboDataVal((string)row[0], (string)row[0]);
                                    editor.Properties.Items.Add(cbvd);
                                }
                            }
                            break;
                        // Key items with the value as the third argument, matching database case
                        // 1.
                        case 1:// + use keys
                            if (copyStyle)
                            {
                                System.Data.DataTable dt = RalveVio.MiHost.MB.GetTableDictionarySt(tableName, col_Val, col_Key);
                                foreach (System.Data.DataRow row in dt.Rows)
                                {
                                    ComboDataKey cbkd;
                                    if (row[2] != DBNull.Value)
                                        cbkd = new ComboDataKey((string)row[0], (string)row[1], (string)row[0], (MiObjStyleBase)row[2]);
                                    else
                                        cbkd = new ComboDataKey((string)row[0], (string)row[1], (string)row[0], null);
                                    editor.Properties.Items.Add(cbkd);
                                }
                            }
                            else
                            {
                                System.Data.DataTable dt = RalveVio.MiHost.MB.GetTableDictionary(tableName, col_Val, col_Key);
                                foreach (System.Data.DataRow row in dt.Rows)
                                {
                                    ComboDataKey cbkd = new ComboDataKey((string)row[0], (string)row[1], (string)row[0]);
                                    editor.Properties.Items.Add(cbkd);
                                }
                            }
                            break;
                        // Sorting by the key: row[1] fills both the key argument and the third
                        // argument.
                        case 3:// + sort = key
                            if (copyStyle)
                            {
                                System.Data.DataTable dt = RalveVio.MiHost.MB.GetTableDictionarySt(tableName, col_Val, col_Key);
                                foreach (System.Data.DataRow row in dt.Rows)
                                {
                                    ComboDataKey cbkd;
                                    if (row[2] != DBNull.Value)
                                        cbkd = new ComboDataKey((string)row[0], (string)row[1], (string)row[1], (MiObjStyleBase)row[2]);
                                    else
                                        cbkd = new ComboDataKey((string)row[0], (string)row[1], (string)row[1], null);
                                    editor.Properties.Items.Add(cbkd);
                                }
                            }
                            else
                            {
                                System.Data.DataTable dt = RalveVio.MiHost.MB.GetTableDictionary(tableName, col_Val, col_Key);
                                foreach (System.Data.DataRow row in dt.Rows)
                                {
                                    ComboDataKey cbkd = new ComboDataKey((string)row[0], (string)row[1], (string)row[1]);
                                    editor.Properties.Items.Add(cbkd);
                                }
                            }
                            break;
                        case 4:// + sort
                            if (copyStyle)
                            {
                                // The sort column's text goes into the second argument, as in
                                // database case 4.
                                System.Data.DataTable dt = RalveVio.MiHost.MB.GetTableDictionarySt(tableName, col_Val, col_Sort);
                                foreach (System.Data.DataRow row in dt.Rows)
                                {
                                    ComboDataVal cbvd;
                                    if (row[2] != DBNull.Value)
                                        cbvd = new ComboDataVal((string)row[0], (string)row[1], (MiObjStyleBase)row[2]);
                                    else
                                        cbvd = new ComboDataVal((string)row[0], (string)row[1], null);
                                    editor.Properties.Items.Add(cbvd);
                                }
                            }
                            else
                            {
                                System.Data.DataTable dt = RalveVio.MiHost.MB.GetTableDictionary(tableName, col_Val, col_Sort);
                                foreach (System.Data.DataRow row in dt.Rows)
                                {
                                    ComboDataVal cbvd = new ComboDataVal((string)row[0], (string)row[1]);
                                    editor.Properties.Items.Add(cbvd);
                                }
                            }
                            break;
                        // With a style there are four columns: value, key, sort, and the style at
                        // index 3.
                        case 5:// + sort + use keys
                            if (copyStyle)
                            {
                                System.Data.DataTable dt = RalveVio.MiHost.MB.GetTableDictionarySt(tableName, col_Val, col_Key, col_Sort);
                                foreach (System.Data.DataRow row in dt.Rows)
                                {
                                    ComboDataKey cbkd;
                                    if (row[3] != DBNull.Value)
                                        cbkd = new ComboDataKey((string)row[0], (string)row[1], (string)row[2], (MiObjStyleBase)row[3]);
                                    else
                                        cbkd = new ComboDataKey((string)row[0], (string)row[1], (string)row[2], null);
                                    editor.Properties.Items.Add(cbkd);
                                }
                            }
                            else
                            {
                                System.Data.DataTable dt = RalveVio.MiHost.MB.GetTableDictionary(tableName, col_Val, col_Key, col_Sort);
                                foreach (System.Data.DataRow row in dt.Rows)
                                {
                                    ComboDataKey cbkd = new ComboDataKey((string)row[0], (string)row[1], (string)row[2]);
                                    editor.Properties.Items.Add(cbkd);
                                }
                            }
                            break;
                    }
                }
                catch (RalveVio.MBException mbe)
                {
                    // A fetch failure is shown in a modal box owned by the host main window.
                    // Filling then carries on with whatever items were added before the failure.
                    XtraMessageBox.Show(RalveVio.MiHost.MainHandle,
                        Resources.ErrorTableFill + Environment.NewLine + mbe.Message, Resources.PluginName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (DbException dbe)
                {
                    XtraMessageBox.Show(RalveVio.MiHost.MainHandle,
                        Resources.ErrorTableFill + Environment.NewLine + dbe.Message, Resources.PluginName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // When the list has items and nothing is selected, the first item is chosen. An
                // existing selection is left as it is.
                if (editor.Properties.Items.Count > 0 && editor.SelectedIndex < 0)
                {
                    ManualSelected = true;
                    try
                    {
                        editor.SelectedIndex = 0;
                    }
                    finally
                    {
                        // Resetting in finally keeps the flag from staying true if a selection
                        // handler throws.
                        ManualSelected = false;
                    }
                }
            }
            finally
            {
                editor.Properties.Items.EndUpdate();
                editor.Properties.EndUpdate();
            }
        }

        /// <summary>
        /// Управляющий элемент
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public ComboBoxEdit Editor { get { return editor; } } 

        /// <summary>
        /// Имя объекта
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            // The name lives only in the editor, so there is no separate field to keep in step.
            get { return editor.Name; }
            set { editor.Name = value; }
        }
        /// <summary>
        /// Тип таблицы
        /// </summary>
        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableType)]
        [DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableType_d)]
        [PropertyOrder(1)]
        public MiTableType MiTableType
        {
            get
            {
                return miTableType;
            }
            set
            {
                // The new type is stored first. The reset below runs only when the object has a
                // parent, so a deserialized MiTableType does not wipe the table and column names.
                miTableType = value;
                if (!IsDeSerializing())
                {
                    // Table and column names return to their defaults, which puts Col_Style back
                    // to "MI_STYLE", while CopyStyle and HideZero keep their values. FillEditor
                    // then clears the list, because the table name is now empty.
                    tableName = def_TableName;
                    col_Val = def_Col_Val;
                    col_Key = def_Col_Key;
                    col_Sort = def_Col_Sort;
                    col_Style = def_Col_Style;
                    FillEditor();
                }
            }
        }
        /// <summary>
        /// Возвращает значение, указывающее, что надо сохранить значения, отличные от значений по умолчанию.
        /// </summary>
        /// <returns>true, если значение отличается от значения по умолчанию, иначе false</returns>
        public bool ShouldSerializeMiTableType()
        {
            // Follows the ShouldSerialize naming pattern, which the property grid and serializers
            // that honor it use to skip values equal to the default. The methods below work the
            // same way.
            return miTableType != def_MiTableType;
        }
        /// <summary>
        /// Имя таблицы
        /// </summary>
        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableName)]
        [PropertyOrder(2)]
        [DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableName_d)]
        public string TableName
        {
            get
            {
                return tableName;
            }
            set
            {
                tableName = value;
                // Each assignment refills at once when the object has a parent. Setting the table
                // and columns one at a time fetches after each step, and a step with an empty name
                // just leaves an empty list.
                FillEditor();
            }
        }
        /// <summary>
        /// Возвращает значение, указывающее, что надо сохранить значения, отличные от значений по умолчанию.
        /// </summary>
        /// <returns>true, если значение отличается от значения по умолчанию, иначе false</returns>
        public bool ShouldSerializeTableName()
        {
            // An empty name is the default and is not stored.
            return tableName != def_TableName;
        }
        /// <summary>
        /// Имя колонки, чьи значения отображаются в списке
        /// </summary>
        [DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableValueColumn_d)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableValueColumn)]
        [PropertyOrder(3)]
        public string Col_Val
        {
            get
            {
                return col_Val;
            }
            set
            {
                col_Val = value;
                // A new value column can switch keys on or off, because FillEditor compares it
                // with Col_Key.
                FillEditor();
            }
        }
        /// <summary>
        /// Возвращает значение, указывающее, что надо сохранить значения, отличные от значений по умолчанию.
        /// </summary>
        /// <returns>true, если значение отличается от значения по умолчанию, иначе false</returns>
        public bool ShouldSerializeCol_Val()
        {
            return col_Val != def_Col_Val;
        }
        /// <summary>
        /// Имя колонки, чьи значения привязаны к таблице и являются первичным ключом
        /// </summary>
        [DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableKeyColumn_d)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableKeyColumn)]
        [PropertyOrder(4)]
        public string Col_Key
        {
            get
            {
                return col_Key;
            }
            set
            {
                col_Key = value;
                // An empty key, or one equal to Col_Val, yields plain value items. Any other key
                // yields key items on the refill triggered here.
                FillEditor();
            }
        }
        /// <summary>
        /// Возвращает значение, указывающее, что надо сохранить значения, отличные от значений по умолчанию.
        /// </summary>
        /// <returns>true, если значение отличается от значения по умолчанию, иначе false</returns>
        public bool ShouldSerializeCol_Key()
        {
            return col_Key != def_Col_Key;
        }
        /// <summary>
        /// Имя колонки сортировки
        /// </summary>
        [PropertyOrder(5)]
        [DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableSortColumn_d)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableSortColumn)]
        public string Col_Sort
        {
            get
            {
                return col_Sort;
            }
            set
            {
                col_Sort = value;
                // Col_Sort equal to Col_Key selects the sort-by-key case, while Col_Sort equal to
                // Col_Val adds no sort column.
                FillEditor();
            }
        }
        /// <summary>
        /// Возвращает значение, указывающее, что надо сохранить значения, отличные от значений по умолчанию.
        /// </summary>
        /// <returns>true, если значение отличается от значения по умолчанию, иначе false</returns>
        public bool ShouldSerializeCol_Sort()
        {
            return col_Sort != def_Col_Sort;
        }
        /// <summary>
        /// Задает значение, указывающее, что надо скрывать нулевые значения
        /// </summary>
        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableHideZero)]
        [DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableHideZero_d)]
        [PropertyOrder(6)]
        public bool HideZero
        {
            get
            {
                return hideZero;
            }
            set
            {
                hideZero = value;
            }
        }
        /// <summary>
        /// Возвращает значение, указывающее, что надо сохранить значения, отличные от значений по умолчанию.
        /// </summary>
        /// <returns>true, если значение отличается от значения по умолчанию, иначе false</returns>
        public bool ShouldSerializeHideZero()
        {
            return hideZero != def_HideZero;
        }
        /// <summary>
        /// Задает значение, указывающее на копирование стиля объекта из указанной колонки.
        /// </summary>
        [PropertyOrder(7)]
        [DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableAppearanceCopy_d)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableAppearanceCopy)]
        public bool CopyStyle
        {
            get
            {
                return copyStyle;
            }
            set
            {
                // Unlike the column setters, this does not call FillEditor. A change shows only at
                // the next refill, for example through Update or a column change.
                copyStyle = value;
            }
        }
        /// <summary>
        /// Возвращает значение, указывающее, что надо сохранить значения, отличные от значений по умолчанию.
        /// </summary>
        /// <returns>true, если значение отличается от значения по умолчанию, иначе false</returns>
        public bool ShouldSerializeCopyStyle()
        {
            return copyStyle != def_CopyStyle;
        }
        /// <summary>
        /// Задает имя колонки, содержащей описание стиля объекта (например, "MI_STYLE").
        /// </summary>
        [DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableStyleColumn_d)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableStyleColumn)]
        [PropertyOrder(8)]
        public string Col_Style
        {
            get
            {
                return col_Style;
            }
            set
            {
                col_Style = value;
                // With CopyStyle on, an empty Col_Style turns styles off on the database path. The
                // MapInfo path ignores this name.
                FillEditor();
            }
        }
        /// <summary>
        /// Возвращает значение, указывающее, что надо сохранить значения, отличные от значений по умолчанию.
        /// </summary>
        /// <returns>true, если значение отличается от значения по умолчанию, иначе false</returns>
        public bool ShouldSerializeCol_Style()
        {
            // The default is "MI_STYLE", so an empty Col_Style differs from it and is stored.
            return col_Style != def_Col_Style;
        }

        /// <summary>
        /// These initial values match the def_ constants, and the constructor assigns them again.
        /// </summary>
        private MiTableType miTableType = MiTableType.MapInfo;
        private string tableName = "";
        private string col_Val = "";
        private string col_Key = "";
        private string col_Sort = "";
        private bool hideZero = false;
        private bool copyStyle = false;
        private string col_Style = "MI_STYLE";
    }
}
