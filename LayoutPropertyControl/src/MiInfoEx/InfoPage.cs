/*
 * Builds and fills a DevExpress LayoutControl that shows one row of a table, one page per
 * MiTableInfo. The constructor looks for two stored meta entries (controls XML and layout XML) and
 * rebuilds the form from them; when none are found, or rebuilding fails, it generates a default
 * form with one editor item per column. Assigning Data fetches the row as a name-to-text
 * dictionary from MiHost.MB, and FillLc converts each value for the editor whose item name matches
 * the lowercased column name. The control's context menu can clear the form or rebuild it from
 * meta or an XML file, and can save it to meta or a file. Every rebuild replaces the lc field,
 * points the static LayoutItemWrapper.LC at the new control first, and raises the MiInfoEx
 * before/after events around the work.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

using RalveVio;
using DevExpress.XtraLayout;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.Utils.Menu;
using System.Runtime.InteropServices;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;
using static RalveVio.MbCommands;
using LayoutPropertyControl;
using static MiInfoEx.MiInfoEx;

namespace MiInfoEx
{
    /// <summary>
    /// Owns one LayoutControl for one table. The control is replaced rather than reused on every
    /// rebuild, so anything holding the result of GetLayout must ask again after a clear or
    /// restore.
    /// </summary>
    class InfoPage : IInfoLayoutController
    {
        /// <summary>
        /// Native check called once for each of the six form menu entries built in
        /// lc_PopupMenuShowing; when it returns true, each of those entries is added but disabled.
        /// </summary>
        [DllImport("SmartPanelsLib.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool LimitedMode();

        #region Private Fields

        /// <summary>
        /// The current layout control, reassigned by CreateLayoutControl and
        /// CreateTableLayoutControl; its Tag points back to this page.
        /// </summary>
        LayoutControl lc;
        /// <summary>
        /// Table whose column list drives the default layout and whose name supplies the page title
        /// and the key for loading meta at construction.
        /// </summary>
        MiTableInfo _tableInfo;
        /// <summary>
        /// Row currently shown, set through Data. The meta restore, save and clear handlers read
        /// the table name from this field rather than from _tableInfo, so they depend on Data
        /// having been assigned.
        /// </summary>
        protected LayoutFormData fData;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Keeps the page from being created without table info.
        /// </summary>
        private InfoPage() { }

        /// <summary>
        /// Builds the layout immediately. If the constructor returns normally, lc is set, because
        /// LoadLayout falls back to the default layout whenever no control was built.
        /// </summary>
        internal InfoPage(MiTableInfo tableInfo)
        {
            // The flag stays false except during CreateTableLayoutControl.
            IsCreateLayout = false;

            _tableInfo = tableInfo;
            LoadLayout();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// True only from just before the default items are generated in CreateTableLayoutControl
        /// until OnAfterCreateLayout has returned; false at all other times, including while a
        /// layout is restored from meta or a file.
        /// </summary>
        public bool IsCreateLayout
        {
            get;
            private set;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Adds an external control as a new root item. An empty caption still needs a string for
        /// AddItem, so the control's name is used and the label is hidden.
        /// </summary>
        protected void AddControl(string text, System.Windows.Forms.Control ctrl)
        {
            // The control's name becomes the item name, which is what FillLc and
            // UpdateTableLayoutControl match on through FindByName.
            if (String.IsNullOrEmpty(ctrl.Name)) throw new InvalidOperationException("Control must have a name.");
            LayoutControlItem item;
            if (String.IsNullOrEmpty(text))
            {
                item = lc.Root.AddItem(ctrl.Name, ctrl);
                item.TextVisible = false;
            }
            else
                item = lc.Root.AddItem(text, ctrl);

            item.Name = ctrl.Name;
            item.Tag = new LayoutPropertyControl.ExternalItemWrapper(item);
        }

        #endregion

        #region Virtual Members

        /// <summary>
        /// Empty hooks; a derived page can override them.
        /// </summary>
        public virtual void ShowPage()
        {
        }

        public virtual void HidePage()
        {
        }

        /// <summary>
        /// The page title is the table name as it comes from the table info, not lowercased.
        /// </summary>
        public virtual string GetPageTitle()
        {
            return _tableInfo.TableName;
        }

        /// <summary>
        /// Goes through the Data setter, so the row's values are loaded into the editors as well as
        /// stored.
        /// </summary>
        public virtual void SetData(LayoutFormData fData)
        {
            this.Data = fData;
        }

        /// <summary>
        /// Returns whichever control is current; after a rebuild this is a different instance.
        /// </summary>
        public virtual System.Windows.Forms.ContainerControl GetLayout()
        {
            return lc;
        }

        /// <summary>
        /// Only items tagged with a LayoutItemWrapper and fixed items react; any other item is left
        /// as it is.
        /// </summary>
        public virtual void DoReadOnly(bool bReadOnly)
        {
            foreach (object obj in lc.Items)
            {
                if (obj is LayoutControlItem && ((LayoutControlItem)obj).Tag is LayoutItemWrapper)
                    (((LayoutControlItem)obj).Tag as LayoutItemWrapper).DoReadOnly(bReadOnly);
                else if (obj is CreateItemsEventArgs.FixedItemBase)
                    (obj as CreateItemsEventArgs.FixedItemBase).wrapper.OnReadOnly(bReadOnly);
            }
        }

        /// <summary>
        /// Same walk as DoReadOnly, but each editor wrapper refreshes its editors and each fixed
        /// item gets OnUpdateDictionary.
        /// </summary>
        public virtual void UpdateDictionary()
        {
            foreach (object obj in lc.Items)
            {
                if (obj is LayoutControlItem && ((LayoutControlItem)obj).Tag is LayoutItemWrapper)
                    (((LayoutControlItem)obj).Tag as LayoutItemWrapper).UpdateEditors();
                else if (obj is CreateItemsEventArgs.FixedItemBase)
                    (obj as CreateItemsEventArgs.FixedItemBase).wrapper.OnUpdateDictionary();


            }
        }

        /// <summary>
        /// No validation by default; every row passes.
        /// </summary>
        public virtual void OnValidate(LayoutFormData fData)
        {
            return;
        }

        /// <summary>
        /// The setter stores the row, then reads the row's column values from MiHost.MB and pushes
        /// them into the editors. Any failure, including a conversion error inside FillLc, is shown
        /// in a message box instead of being thrown, so fData keeps the new row even when loading
        /// stops partway.
        /// </summary>
        public virtual LayoutFormData Data
        {
            get
            {
                return fData;
            }
            set
            {
                try
                {
                    // Assigned before the fetch because FillLc passes fData to each fixed item's
                    // OnSetData.
                    fData = value;

                    Dictionary<string, string> ss = MiHost.MB.GetTableRowData(fData.TableInfo.TableName, fData.RowID);
                    // A null result leaves every editor showing the previous row's values.
                    if (ss != null) FillLc(ss);
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorDataTransfer + Environment.NewLine + ex.Message, Properties.Resources.PluginName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }

        #endregion

        #region Layout
        /// <summary>
        /// Reads the controls meta first. When it is found, the layout meta is read as well and the
        /// form is rebuilt from both, with the before and after meta-load events raised around that
        /// rebuild.
        /// </summary>
        void LoadLayout()
        {
            string s_ctrls = "";

            try
            {
                s_ctrls = MiHost.MB.GetMeta(_tableInfo.TableName, Properties.Resources.ControlsMetaPath);
            }
            catch (MBException ex)
            {
                // Only an MBException numbered 764 is tolerated: s_ctrls stays empty and the
                // default layout is built. Any other exception leaves the constructor.
                if (ex.Number != 764) throw;
            }

            // The layout meta is read only when controls meta exists; an empty layout string then
            // fails inside CreateLayoutControl, which falls back to the default layout on its own.
            if (s_ctrls != "")
            {
                MiInfoEx.OnBeforeLoadLayoutMeta(_tableInfo);

                string s_layout = MiHost.MB.GetMeta(_tableInfo.TableName, Properties.Resources.FormMetaPath);

                CreateLayoutControl(s_ctrls, s_layout);

                MiInfoEx.OnAfterLoadLayoutMeta(_tableInfo);
            }

            // Reached with lc still null only when no controls meta was found, because a failed
            // CreateLayoutControl has already built the default layout in its catch.
            if (lc == null) CreateTableLayoutControl();
        }

        /// <summary>
        /// Two passes. First, every fixed item receives the row and the whole dictionary. Then each
        /// column value is matched to an item by lowercased name and converted according to the
        /// wrapper's editor type; keys with no matching item are ignored. Each editor's
        /// ManualSelected flag is raised while its value is assigned and lowered in a finally
        /// block, even when the assignment throws.
        /// </summary>
        void FillLc(Dictionary<string, string> ss)
        {
            foreach (object obj in lc.Items)
            {
                if (obj is CreateItemsEventArgs.FixedItemBase)
                {
                    (obj as CreateItemsEventArgs.FixedItemBase).wrapper.OnSetData(fData, ss);
                }
            }

            LayoutControlGroup r = lc.Root;
            foreach (KeyValuePair<string, string> kvp in ss)
            {
                // Keys are lowercased because default items are named with lowercased column names
                // in CreateDefaultLiw; an item whose stored name has uppercase letters is never
                // found here.
                BaseLayoutItem bli = r.Owner.Items.FindByName(kvp.Key.ToLower());
                if (bli != null)
                {
                    if (bli.Tag is LayoutItemWrapper)
                    {
                        LayoutItemWrapper liw = bli.Tag as LayoutItemWrapper;
                        switch (liw.EditorType)
                        {
                            case EditorType.Text:
                                {
                                    // Set for the whole conversion below; the finally block resets
                                    // it even though the branch ends with continue instead of
                                    // break.
                                    liw.TextEditor.ManualSelected = true;
                                    try
                                    {
                                        if (kvp.Value == "")
                                        {
                                            liw.TextEditor.Editor.EditValue = null;
                                        }

                                        switch ((bli.Tag as LayoutItemWrapper).TextEditor.FieldType)
                                        {

                                            case LayoutPropertyControl.FieldType.String:
                                                liw.TextEditor.Editor.EditValue = kvp.Value;
                                                break;
                                            // Integer example: "42" becomes the long 42; "0"
                                            // becomes null (a blank editor) when ShowZero is
                                            // false; "abc" is shown as the raw text.
                                            case LayoutPropertyControl.FieldType.Integer:
                                                long i;
                                                if (long.TryParse(kvp.Value, out i))
                                                {
                                                    if (!liw.TextEditor.ShowZero && i == 0)
                                                        liw.TextEditor.Editor.EditValue = null;
                                                    else
                                                        liw.TextEditor.Editor.EditValue = i;
                                                }
                                                else
                                                    liw.TextEditor.Editor.EditValue = kvp.Value;
                                                break;
                                            case LayoutPropertyControl.FieldType.Float:
                                                double f;
                                                // Parsed with MiInfoEx.cul_en, allowing that
                                                // culture's group separators and an exponent, so
                                                // "1.5E3" becomes 1500.0. Zero is blanked unless
                                                // ShowZero is set, and unparsable text is shown raw.
                                                if (double.TryParse(kvp.Value, NumberStyles.Number | NumberStyles.AllowExponent, MiInfoEx.cul_en, out f))
                                                {
                                                    if (!liw.TextEditor.ShowZero && f == 0)
                                                        liw.TextEditor.Editor.EditValue = null;
                                                    else
                                                        liw.TextEditor.Editor.EditValue = f;
                                                }
                                                else
                                                    liw.TextEditor.Editor.EditValue = kvp.Value;
                                                break;
                                            case LayoutPropertyControl.FieldType.Decimal:
                                                double d;
                                                // Parsed as a double, then turned into a decimal
                                                // through the round-trip "R" string, so "12.30"
                                                // becomes 12.3 and then 12.3m. Both the "R"
                                                // formatting and decimal.Parse use the current
                                                // culture, so they agree with each other. A value
                                                // outside decimal's range makes decimal.Parse throw,
                                                // which ends the fill and is reported by the Data
                                                // setter.
                                                if (double.TryParse(kvp.Value, NumberStyles.Number | NumberStyles.AllowExponent, MiInfoEx.cul_en, out d))
                                                {
                                                    if(!liw.TextEditor.ShowZero && d == 0)
                                                        liw.TextEditor.Editor.EditValue = null;
                                                    else
                                                        liw.TextEditor.Editor.EditValue = decimal.Parse(d.ToString("R"), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent);
                                                }
                                                else
                                                    liw.TextEditor.Editor.EditValue = kvp.Value;
                                                break;
                                            case LayoutPropertyControl.FieldType.Date:
                                                DateTime dt0;
                                                // Dates must be exactly eight digits: year, month,
                                                // day. Any other text is shown as it is.
                                                if (DateTime.TryParseExact(kvp.Value, "yyyyMMdd", MiInfoEx.cul_cur, DateTimeStyles.None, out dt0))
                                                    liw.TextEditor.Editor.EditValue = dt0;
                                                else
                                                    liw.TextEditor.Editor.EditValue = kvp.Value;
                                                break;
                                            case LayoutPropertyControl.FieldType.Time:
                                                DateTime dt1;
                                                // Times are nine digits: hours, minutes, seconds and
                                                // milliseconds. Because no date part is parsed, the
                                                // resulting DateTime carries the current date.
                                                if (DateTime.TryParseExact(kvp.Value, "HHmmssfff", MiInfoEx.cul_cur, DateTimeStyles.None, out dt1))
                                                    liw.TextEditor.Editor.EditValue = dt1;
                                                else
                                                    liw.TextEditor.Editor.EditValue = kvp.Value;
                                                break;
                                            case LayoutPropertyControl.FieldType.DateTime:
                                                DateTime dt2;
                                                // The combined format is the eight date digits
                                                // followed by the nine time digits, 17 in all.
                                                if (DateTime.TryParseExact(kvp.Value, "yyyyMMddHHmmssfff", MiInfoEx.cul_cur, DateTimeStyles.None, out dt2))
                                                    liw.TextEditor.Editor.EditValue = dt2;
                                                else
                                                    liw.TextEditor.Editor.EditValue = kvp.Value;
                                                break;
                                            case LayoutPropertyControl.FieldType.Logical:
                                                bool b;
                                                // bool.TryParse accepts only "true" or "false" in
                                                // any letter case; "1" or "T" are shown as raw text
                                                // here, unlike in the CheckBox branch.
                                                if (bool.TryParse(kvp.Value, out b))
                                                    liw.TextEditor.Editor.EditValue = b;
                                                else
                                                    liw.TextEditor.Editor.EditValue = kvp.Value;
                                                break;
                                        }
                                        // Moves to the next column value; the finally block below
                                        // still runs first.
                                        continue;
                                    }
                                    finally
                                    {
                                        liw.TextEditor.ManualSelected = false;
                                    }
                                }
                            // Finds the list entry by building a probe object, a key probe when
                            // keys are used and a value probe otherwise. IndexOf compares that
                            // probe with the list items, so a match depends on how ComboDataKey
                            // and ComboDataVal compare. With no match, the raw value is typed into
                            // the editor's text.
                            case EditorType.SimpleCombo:
                                {
                                    int idx = 0;
                                    if (liw.VirtualTableUseKeys)
                                    {
                                        idx = liw.VirtualTableData.Editor.Properties.Items.IndexOf(new LayoutPropertyControl.ComboDataKey("", kvp.Value, null));
                                    }
                                    else
                                    {
                                        idx = liw.VirtualTableData.Editor.Properties.Items.IndexOf(new LayoutPropertyControl.ComboDataVal(kvp.Value, null));
                                    }
                                    liw.VirtualTableData.ManualSelected = true;
                                    try
                                    {
                                        if (idx >= 0)
                                            liw.VirtualTableData.Editor.SelectedIndex = idx;
                                        else
                                            liw.VirtualTableData.Editor.Text = kvp.Value;
                                    }
                                    finally
                                    {
                                        liw.VirtualTableData.ManualSelected = false;
                                    }
                                    break;
                                }
                            case EditorType.TableCombo:
                                {
                                    // Same lookup as SimpleCombo, but the key/value choice comes
                                    // from the table combo's own UseKeys setting.
                                    int idx = 0;
                                    if (liw.MiTableData.UseKeys)
                                    {
                                        idx = liw.MiTableData.Editor.Properties.Items.IndexOf(new LayoutPropertyControl.ComboDataKey("", kvp.Value, null));
                                    }
                                    else
                                    {
                                        idx = liw.MiTableData.Editor.Properties.Items.IndexOf(new LayoutPropertyControl.ComboDataVal(kvp.Value, null));
                                    }
                                    liw.MiTableData.ManualSelected = true;
                                    try
                                    {
                                        if (idx >= 0)
                                            liw.MiTableData.Editor.SelectedIndex = idx;
                                        else
                                        {
                                            // With HideZero set, an unmatched "0" shows as an
                                            // empty editor rather than the digit.
                                            if (liw.MiTableData.HideZero && kvp.Value == "0")
                                                liw.MiTableData.Editor.Text = "";
                                            else
                                                liw.MiTableData.Editor.Text = kvp.Value;
                                        }
                                    }
                                    finally
                                    {
                                        liw.MiTableData.ManualSelected = false;
                                    }
                                    break;
                                }
                            case EditorType.CheckBox:
                                {
                                    liw.CheckEditor.ManualSelected = true;
                                    try
                                    {
                                        // Only "1", "t" and "T" mean checked; everything else,
                                        // including "true", "True" and an empty value, unchecks
                                        // the box.
                                        if (kvp.Value == "1" || kvp.Value == "t" || kvp.Value == "T")
                                            liw.CheckEditor.Editor.EditValue = true;
                                        else
                                            liw.CheckEditor.Editor.EditValue = false;
                                    }
                                    finally
                                    {
                                        liw.CheckEditor.ManualSelected = false;
                                    }
                                    break;
                                }
                            // Editor types not handled above, and items without a wrapper below,
                            // receive the raw text on their control.
                            default:
                                ((LayoutControlItem)bli).Control.Text = kvp.Value;
                                break;

                        }
                    }
                    else
                    {
                        ((LayoutControlItem)bli).Control.Text = kvp.Value;
                    }

                }
            }
        }


        /// <summary>
        /// Builds the generated layout. Steps in order: the before event; a new control configured
        /// like the one in CreateLayoutControl; LayoutItemWrapper.LC pointed at it; OnCreateItems
        /// so handlers can add fixed items before the column items; one default item per column
        /// inside BeginUpdate/EndUpdate; the after event. IsCreateLayout is reset only if nothing
        /// throws.
        /// </summary>
        void CreateTableLayoutControl()
        {
            MiInfoEx.OnBeforeCreateLayout(_tableInfo);

            lc = new LayoutControl();
            MiInfoEx.INFO_CONTROL.InitLayoutOptionsSerialization(lc);
            lc.Dock = DockStyle.Fill;
            lc.RegisterUserCustomizationForm(typeof(Customization));
            lc.PopupMenuShowing += new PopupMenuShowingEventHandler(lc_PopupMenuShowing);

            lc.Root.GroupBordersVisible = false;
            lc.Root.Text = Properties.Resources.LayoutRootName;
            // Removes the padding of the first item of the newly created control.
            lc.Items[0].Padding = DevExpress.XtraLayout.Utils.Padding.Empty;

            lc.Tag = this;

            // Set before OnCreateItems and before any wrapper is created below, as in
            // CreateLayoutControl and UpdateTableLayoutControl.
            LayoutItemWrapper.LC = lc;

            MiInfoEx.OnCreateItems(new CreateItemsEventArgs(this, _tableInfo));

            IsCreateLayout = true;
            lc.BeginUpdate();

            // Items are generated in the order ColumnsInfo.Values yields the columns.
            foreach (RalveVio.MbCommands.MiColumnInfo ci in _tableInfo.ColumnsInfo.Values)
                CreateDefaultLiw(ci);

            lc.EndUpdate();

            MiInfoEx.OnAfterCreateLayout(_tableInfo);

            IsCreateLayout = false;
        }

        /// <summary>
        /// Builds the wrapper for one column. Example: "CUST_NAME" gives the name and editor name
        /// "cust_name" and the caption "Cust_name". An empty column name makes Substring(0, 1)
        /// throw. The returned wrapper lets callers reach its layout item through lctrl.
        /// </summary>
        private LayoutItemWrapper CreateDefaultLiw(RalveVio.MbCommands.MiColumnInfo ci)
        {
            LayoutItemWrapper liw = new LayoutItemWrapper();
            string s = ci.ColumnName.ToLower();
            liw.EditorName = s;
            liw.Text = s.Substring(0, 1).ToUpper() + (s.Length > 1 ? s.Substring(1) : "");
            liw.Name = s;
            liw.SetDefaultFormat(ci);
            return liw;
        }

        /// <summary>
        /// Brings an existing layout in line with the table's current columns without touching the
        /// arrangement of items that still match. Example: items a and b, columns now b and c: a is
        /// removed and disposed, c is created hidden in the customization list, and b is left as it
        /// is. Errors are shown, not thrown.
        /// </summary>
        internal void UpdateTableLayoutControl()
        {
            try
            {
                SortedDictionary<string, string> sd = new SortedDictionary<string, string>();
                List<MiColumnInfo> lci = new List<MiColumnInfo>();
                List<LayoutControlItem> lbli = new List<LayoutControlItem>();

                _tableInfo.ClearColumnData();

                foreach (KeyValuePair<string, MiColumnInfo> kvp in _tableInfo.ColumnsInfo)
                {
                    string s = kvp.Key.ToLower();
                    // The dictionary serves only as a set of lowercased names. Two columns
                    // differing only in case, such as "Name" and "NAME", make Add throw, and the
                    // refresh ends with the error message.
                    sd.Add(s, s);
                    if (lc.Items.FindByName(s) == null) lci.Add(kvp.Value);
                }

                // Only items whose control is a BaseEdit and that are not fixed items can be
                // removed; other controls stay even if their column has gone.
                foreach (object o in lc.Items)
                    if ((o is LayoutControlItem) && (((LayoutControlItem)o).Control is BaseEdit) && !(((LayoutControlItem)o) is CreateItemsEventArgs.FixedItemBase) && !sd.ContainsKey(((LayoutControlItem)o).Name))
                        lbli.Add(o as LayoutControlItem);

                foreach (LayoutControlItem bli in lbli)
                {
                    // A hidden item is first taken out of HiddenItems, then its control and the
                    // item are disposed.
                    if (bli.IsHidden) lc.HiddenItems.RemoveAt(lc.HiddenItems.IndexOf((BaseLayoutItem)bli));
                    if (bli.Control != null) bli.Control.Dispose();
                    bli.Dispose();
                }

                LayoutItemWrapper.LC = lc;

                foreach (RalveVio.MbCommands.MiColumnInfo ci in lci)
                    ((BaseLayoutItem)CreateDefaultLiw(ci).lctrl).HideToCustomization();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorRefresh + Environment.NewLine + ex.Message, Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// Menu handler added by lc_PopupMenuShowing, whose Tag carries the clicked item's wrapper.
        /// It resets that wrapper's format from the column info, but only when the owning control
        /// uses the Customization form and the wrapper's name is still a column; it then refreshes
        /// the property panel so the change shows.
        /// </summary>
        private void SetDefaultFormat(Object sender, EventArgs e)
        {
            try
            {
                if (!(((DXMenuItem)sender).Tag is LayoutItemWrapper)) return;

                LayoutItemWrapper liw = ((DXMenuItem)sender).Tag as LayoutItemWrapper;

                if (liw.lctrl.Owner is LayoutControl && (liw.lctrl.Owner as LayoutControl).CustomizationForm is Customization && _tableInfo.ColumnsInfo.ContainsKey(liw.Name))
                {
                    liw.SetDefaultFormat(_tableInfo.ColumnsInfo[liw.Name]);
                    (((liw.lctrl.Owner as LayoutControl).CustomizationForm as Customization)).RefreshPropertyControl();
                }

            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorFieldFormat + Environment.NewLine + ex.Message, Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Produces the two strings that the meta and file savers store: the wrappers of all items
        /// serialized as one XML list with no namespace declarations, and the control's own layout
        /// XML.
        /// </summary>
        private bool GetLayout(out string ctrls, out string layout)
        {
            // Both outputs are empty on failure, and the callers then store nothing.
            layout = ctrls = "";
            try
            {
                List<LayoutItemWrapper> lst = new List<LayoutItemWrapper>();

                foreach (BaseLayoutItem bli in lc.Items)
                    if (bli.Tag is LayoutItemWrapper)
                        lst.Add((LayoutItemWrapper)bli.Tag);

                //SAVE CONTROLS
                XmlSerializer ser = new XmlSerializer(lst.GetType());
                StringBuilder sb = new StringBuilder();
                StringWriter sw = new StringWriter(sb);

                ser.Serialize(sw, lst, new XmlSerializerNamespaces(new XmlQualifiedName[] { new XmlQualifiedName(String.Empty) }));
                ctrls = sb.ToString();
                // Drops the XML declaration so the list can sit inside another element, as
                // SaveLayoutFile does.
                ctrls = ctrls.Remove(0, ctrls.IndexOf("?>") + 2);

                //Save layout
                MemoryStream ms = new MemoryStream();
                // SaveLayoutToStream leaves the stream at its end, so it is rewound before
                // reading.
                lc.SaveLayoutToStream(ms);
                StreamReader sr = new StreamReader(ms);
                sr.BaseStream.Position = 0;
                layout = sr.ReadToEnd();

                return true;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                layout = ctrls = "";
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the form from stored strings. It configures a new control, points
        /// LayoutItemWrapper.LC at it, raises OnCreateItems, then deserializes the wrappers and
        /// calls UpdateEditors on each before restoring positions and sizes from the layout XML.
        /// Any failure falls back to the generated layout and shows the error.
        /// </summary>
        private void CreateLayoutControl(string s_ctrls, string s_layout)
        {
            try
            {
                lc = new LayoutControl();
                lc.BeginUpdate();
                MiInfoEx.INFO_CONTROL.InitLayoutOptionsSerialization(lc);
                lc.Dock = DockStyle.Fill;
                lc.RegisterUserCustomizationForm(typeof(Customization));
                lc.PopupMenuShowing += new PopupMenuShowingEventHandler(lc_PopupMenuShowing);
                lc.Root.GroupBordersVisible = false;
                lc.Tag = this;

                LayoutItemWrapper.LC = lc;

                MiInfoEx.OnCreateItems(new CreateItemsEventArgs(this, _tableInfo));

                //Load control from controls xml
                StringReader sr1 = new StringReader(s_ctrls);
                // XmlSerializer writes a List<LayoutItemWrapper> and a LayoutItemWrapper[] under
                // the same root element, so the list saved by GetLayout reads back as an array.
                XmlSerializer x = new XmlSerializer(typeof(LayoutItemWrapper[]));
                LayoutItemWrapper[] w = ((LayoutItemWrapper[])(x.Deserialize(sr1)));
                foreach (LayoutItemWrapper liw in w)
                    liw.UpdateEditors();

                //Load Layout
                MemoryStream ms1 = new MemoryStream();
                StreamWriter sw1 = new StreamWriter(ms1);
                sw1.Write(s_layout);
                sw1.Flush();
                ms1.Position = 0;
                lc.RestoreLayoutFromStream(ms1);

                lc.EndUpdate();
            }
            catch (Exception ex)
            {
                // The half-built control is abandoned and replaced by a new generated one.
                CreateTableLayoutControl();

                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + ex.Message, Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// After confirmation it empties the current control, raises the clear events, builds the
        /// default layout on a new control and calls FillLcTab. Stored meta is not affected.
        /// </summary>
        private void ClearForm(Object sender, EventArgs e)
        {
            try
            {
                if (XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.msgClearForm, Properties.Resources.PluginName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {

                    MiInfoEx.OnBeforeClearLayout(_tableInfo);

                    lc.Clear();

                    MiInfoEx.OnAfterClearLayout(_tableInfo);

                    CreateTableLayoutControl();

                    MiInfoEx.INFO_CONTROL.FillLcTab();
                }

            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorFormLoad + Environment.NewLine + ex.Message, Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


        }

        /// <summary>
        /// Menu handler that rebuilds from stored meta. Unlike LoadLayout, it tolerates no
        /// MBException: any lookup error goes to the catch and is shown.
        /// </summary>
        private void RestoreLayoutMeta(Object sender, EventArgs e)
        {
            //restore layout from meta
            try
            {
                //Load controls xml and layout
                string s_ctrls = MiHost.MB.GetMeta(fData.TableInfo.TableName, Properties.Resources.ControlsMetaPath);
                string s_layout = MiHost.MB.GetMeta(fData.TableInfo.TableName, Properties.Resources.FormMetaPath);

                // Both parts are required; if either is empty, only a warning is shown and the
                // current layout stays.
                if ((s_ctrls == "") || (s_layout == ""))
                {
                    XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorMetaNotFound, Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }


                CreateLayoutControl(s_ctrls, s_layout);

                MiInfoEx.INFO_CONTROL.FillLcTab();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorFormLoad + Environment.NewLine + ex.Message, Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SaveLayoutMeta(Object sender, EventArgs e)
        {
            try
            {
                SaveLayoutMeta();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorFormSave + Environment.NewLine + ex.Message, Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Order: the before event, serialization, both PutMeta calls with AllowLongCmd switched
        /// on, then the after event. Returns false when serialization fails (GetLayout has already
        /// shown its message) or when storing throws.
        /// </summary>
        internal bool SaveLayoutMeta()
        {
            try
            {

                MiInfoEx.OnBeforeSaveLayoutMeta(_tableInfo);

                string s_ctrls, s_layout;
                if (!GetLayout(out s_ctrls, out s_layout)) return false;

                RalveVio.MbCommands.AllowLongCmd = true;

                // Only CRLF pairs are removed before storing; lone line feeds stay.
                MiHost.MB.PutMeta(fData.TableInfo.TableName, Properties.Resources.ControlsMetaPath, s_ctrls.Replace("\r\n", ""));
                MiHost.MB.PutMeta(fData.TableInfo.TableName, Properties.Resources.FormMetaPath, s_layout.Replace("\r\n", ""));

                RalveVio.MbCommands.AllowLongCmd = false;

                MiInfoEx.OnAfterSaveLayoutMeta(_tableInfo);

                return true;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorFormSave + Environment.NewLine + ex.Message, Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        /// <summary>
        /// Deletes both meta entries after confirmation; the form on screen is unchanged, and the
        /// next construction of a page for this table generates the default layout.
        /// </summary>
        private void ClearLayoutMeta(Object sender, EventArgs e)
        {
            try
            {
                if (XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.msgClearMeta, Properties.Resources.PluginName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    MiInfoEx.OnBeforeClearLayoutMeta(_tableInfo);

                    MiHost.MB.DelMeta(fData.TableInfo.TableName, Properties.Resources.ControlsMetaPath);
                    MiHost.MB.DelMeta(fData.TableInfo.TableName, Properties.Resources.FormMetaPath);

                    MiInfoEx.OnAfterClearLayoutMeta(_tableInfo);
                }

            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorFormSave + Environment.NewLine + ex.Message, Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads a file whose root element holds "controls" and "layout" children, as written by
        /// SaveLayoutFile, and passes their inner XML to CreateLayoutControl. With XmlResolver set
        /// to null, no external resources are fetched while the file is parsed. A missing child
        /// makes the lookup null and the resulting exception is shown.
        /// </summary>
        private void RestoreLayoutFile(Object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.DefaultExt = "xml";
                ofd.Filter = Properties.Resources.XmlFileFilter;

                DialogResult dr = ofd.ShowDialog(MiHost.MainHandle);
                if (dr == DialogResult.OK)
                {
                    MiInfoEx.OnBeforeLoadLayoutFile(_tableInfo, ofd.FileName);

                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(ofd.FileName);

                    CreateLayoutControl(doc.DocumentElement["controls"].InnerXml, doc.DocumentElement["layout"].InnerXml);

                    MiInfoEx.OnAfterLoadLayoutFile(_tableInfo, ofd.FileName);

                    MiInfoEx.INFO_CONTROL.FillLcTab();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorFormLoad + Environment.NewLine + ex.Message, Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes a file with a fixed root element holding a "controls" element and a "layout"
        /// element. The before event is raised before serialization; if GetLayout fails, the method
        /// returns without writing the file or raising the after event.
        /// </summary>
        private void SaveLayoutFile(Object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.DefaultExt = "xml";
                sfd.Filter = Properties.Resources.XmlFileFilter;

                DialogResult dr = sfd.ShowDialog(MiHost.MainHandle);
                if (dr == DialogResult.OK)
                {
                    MiInfoEx.OnBeforeSaveLayoutFile(_tableInfo, sfd.FileName);

                    string s_ctrls, s_layout;
                    if (!GetLayout(out s_ctrls, out s_layout)) return;

                    XmlDocument doc = new XmlDocument();

                    doc.LoadXml("<?xml version='1.0' ?><SmartPanelsMiInfoEx></SmartPanelsMiInfoEx>");


                    XmlNode xRoot = doc.DocumentElement;
                    List<LayoutItemWrapper> lst = new List<LayoutItemWrapper>();

                    foreach (BaseLayoutItem bli in lc.Items)
                        if (bli.Tag is LayoutItemWrapper)
                            lst.Add((LayoutItemWrapper)bli.Tag);

                    XmlNode newElem;
                    //Save contrlos to xml
                    newElem = doc.CreateElement("controls");
                    xRoot.AppendChild(newElem);
                    // Setting InnerXml parses the string, so the serialized list has to be free of
                    // its XML declaration, which GetLayout already removed.
                    newElem.InnerXml = s_ctrls;

                    //Save layout
                    newElem = doc.CreateElement("layout");
                    xRoot.AppendChild(newElem);
                    // The layout text may start with its own declaration, which cannot appear
                    // inside an element, so it is cut off before the text becomes inner XML.
                    if (s_layout.TrimStart().StartsWith("<?xml"))
                        s_layout = s_layout.Remove(0, s_layout.IndexOf("?>") + 2);
                    newElem.InnerXml = s_layout;

                    doc.Save(sfd.FileName);

                    MiInfoEx.OnAfterSaveLayoutFile(_tableInfo, sfd.FileName);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorFormSave + Environment.NewLine + ex.Message, Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows the wait cursor, lets pending messages run so the cursor appears, then orders
        /// tabbing across first. Errors are ignored, and the cursor is reset in the outer finally
        /// block.
        /// </summary>
        internal void SetTabOrder()
        {
            try
            {
                try
                {
                    lc.UseWaitCursor = true;
                    Application.DoEvents();

                    new TabOrderHelper(lc).SetTabOrder(TabOrderHelper.TabScheme.AcrossFirst);
                }
                catch (Exception) { }
            }
            finally
            {
                lc.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Extends the layout control's context menu. With no customization form visible, it
        /// renames the first entry and appends six form commands, disabled in limited mode. While
        /// customizing, right-clicking an item that has a wrapper adds a default-format entry whose
        /// Tag is that wrapper.
        /// </summary>
        private void lc_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (!(sender is LayoutControl)) return;

            if ((sender as LayoutControl).CustomizationForm == null || !(sender as LayoutControl).CustomizationForm.Visible)
            {
                e.Menu.Items[0].Caption = Properties.Resources.menuFormCustomize;
                // Add returns the new entry's index, which is used to get the entry back so it can
                // be configured.
                DXMenuItem menuClearForm = e.Menu.Items[e.Menu.Items.Add(new DXMenuItem(Properties.Resources.menuFormClear, new EventHandler(ClearForm)))];
                menuClearForm.Tag = sender;
                menuClearForm.Image = Properties.Resources.clear;
                if (LimitedMode()) menuClearForm.Enabled = false;

                DXMenuItem menuRestoreLayout = e.Menu.Items[e.Menu.Items.Add(new DXMenuItem(Properties.Resources.menuFormLoadMeta, new EventHandler(RestoreLayoutMeta)))];
                menuRestoreLayout.Tag = sender;
                menuRestoreLayout.Image = Properties.Resources.export;
                menuRestoreLayout.BeginGroup = true;
                if (LimitedMode()) menuRestoreLayout.Enabled = false;

                DXMenuItem menuSaveLayout = e.Menu.Items[e.Menu.Items.Add(new DXMenuItem(Properties.Resources.menuFormSaveMeta, new EventHandler(SaveLayoutMeta)))];
                menuSaveLayout.Tag = sender;
                menuSaveLayout.Image = Properties.Resources.import;
                if (LimitedMode()) menuSaveLayout.Enabled = false;

                DXMenuItem menuClearLayout = e.Menu.Items[e.Menu.Items.Add(new DXMenuItem(Properties.Resources.menuFormClearMeta, new EventHandler(ClearLayoutMeta)))];
                menuClearLayout.Tag = sender;
                menuClearLayout.Image = Properties.Resources.CleanMeta4;
                if (LimitedMode()) menuClearLayout.Enabled = false;

                DXMenuItem menuRestoreFile = e.Menu.Items[e.Menu.Items.Add(new DXMenuItem(Properties.Resources.menuFormLoadFile, new EventHandler(RestoreLayoutFile)))];
                menuRestoreFile.Tag = sender;
                menuRestoreFile.Image = Properties.Resources.OpenFile;
                menuRestoreFile.BeginGroup = true;
                if (LimitedMode()) menuRestoreFile.Enabled = false;

                DXMenuItem menuSaveFile = e.Menu.Items[e.Menu.Items.Add(new DXMenuItem(Properties.Resources.menuFormSaveFile, new EventHandler(SaveLayoutFile)))];
                menuSaveFile.Tag = sender;
                menuSaveFile.Image = Properties.Resources.save;
                if (LimitedMode()) menuSaveFile.Enabled = false;
            }
            else if (e.HitInfo.Item is LayoutControlItem && (e.HitInfo.Item as LayoutControlItem).Tag is LayoutItemWrapper)
            {
                // SetDefaultFormat reads this Tag to know which item to reset.
                DXMenuItem menuFormat = e.Menu.Items[e.Menu.Items.Add(new DXMenuItem(Properties.Resources.menuFormDefaultFormat, new EventHandler(SetDefaultFormat)))];
                menuFormat.Tag = (e.HitInfo.Item as LayoutControlItem).Tag as LayoutItemWrapper;
                menuFormat.Image = Properties.Resources.options;
                menuFormat.BeginGroup = true;
            }
        }
        #endregion
    }


}
