/*
 * Hides or restores chosen layout items from the value of an expression over current row values,
 * while itself appearing only as an invisible panel. The expression's columns are given in
 * ExprCols, and the items to hide are given in Cols. OnSetData takes a snapshot of the expression
 * columns' values into EditVals, and TableUpdated keeps that snapshot current. Both then call
 * HideCols, which substitutes the values into Expr, evaluates it with DataTable.Compute and hides
 * or restores each listed item. The original visibility of every hidden item is stored in
 * changedItems, so UnHideCols can restore it after a setting change, before a layout save, on
 * destroy and on dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text.RegularExpressions;
using MiInfoEx;
using System.Linq;
using RalveVio;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using System.Data;

namespace InfoExtension
{
    [MiInfoEx.MiInfoEx.ControlDescription("Скрытие колонок")]
    public class HiderWrapper : MiInfoEx.MiInfoEx.ControlWrapperBase
    {
        bool bHide;
        bool bReadOnly;
        List<String> colsLst;
        Dictionary<String, int> exprColsLst;
        string expr = "";
        string exprCols = "";
        string cols = "";
        List<String> EditVals;

        /// <summary>
        /// Maps an item name (case-insensitive) to its visibility before this wrapper set it to
        /// Never. An entry exists only while the item is hidden by this wrapper, and it is removed
        /// when that visibility is restored.
        /// </summary>
        Dictionary<String, LayoutVisibility> changedItems=new Dictionary<String,LayoutVisibility>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Matches leading or trailing whitespace; replacing the matches with "" trims a string.
        /// </summary>
        private static readonly Regex rx_trim = new Regex(@"^\s+|\s+$", RegexOptions.Compiled);

        Panel pnl;
        public HiderWrapper()
        {
            LayoutTextVisibility = false;

            // An invisible panel serves as the wrapper's control, so it takes space on the form
            // without showing anything.
            pnl = new Panel();
            pnl.Visible = false;
            ControlCore = pnl;

            // These handlers are attached to static events, which keep this instance reachable
            // until Dispose detaches them.
            MiInfoEx.MiInfoEx.TableUpdated += MiInfoEx_TableUpdated;
            MiInfoEx.MiInfoEx.BeforeSaveLayoutMeta += MiInfoEx_BeforeSaveLayoutMeta;
            MiInfoEx.MiInfoEx.BeforeSaveLayoutFile += MiInfoEx_BeforeSaveLayoutFile;
            MiInfoEx.MiInfoEx.AfterSaveLayoutMeta += MiInfoEx_AfterSaveLayoutMeta;
            MiInfoEx.MiInfoEx.AfterSaveLayoutFile += MiInfoEx_AfterSaveLayoutFile;
        }

        [Description("Используемые в условии колонки таблицы через запятую.")]
        [DisplayName("Колонки условия")]
        public string ExprCols
        {
            get
            {
                return exprCols;
            }
            set
            {
                // Items hidden under the old settings are restored first, because the new column
                // indices would not match the values held in EditVals.
                UnHideCols();
                // The value snapshot is cleared because the indices change. HideCols does nothing
                // until OnSetData builds a new snapshot.
                EditVals = null;
                exprColsLst = null;
                exprCols = rx_trim.Replace(value, "");
                var i = 0;
                if (!String.IsNullOrWhiteSpace(ExprCols))
                    exprColsLst = ExprCols.Split(',').Select(s => rx_trim.Replace(s, "")).Distinct(StringComparer.InvariantCultureIgnoreCase).ToDictionary(s => s, s => i++, StringComparer.InvariantCultureIgnoreCase);
            }
        }

        [Description("Колонки таблицы через запятую. Не следует указывать несколько условий отображения на одну колонку.")]
        [DisplayName("Колонки таблицы")]
        public string Cols
        {
            get
            {
                return cols;
            }
            set
            {
                // Items are restored before the list changes. HideCols only shows again the items
                // that are still listed, so an item dropped from the list could otherwise stay
                // hidden.
                UnHideCols();
                colsLst = null;
                cols = rx_trim.Replace(value, "");
                if (!String.IsNullOrWhiteSpace(cols))
                    colsLst = cols.Split(',').Select(s => rx_trim.Replace(s, "")).ToList();
            }
        }

        private void MiInfoEx_BeforeSaveLayoutMeta(object sender, MiInfoEx.MiInfoEx.TableInfoEventArgs ev)
        {
            if (!ev.Table.TableName.Equals(Controller.TableInfo.TableName, StringComparison.OrdinalIgnoreCase)) return;
            // Items are restored before this table's layout is saved, so the save records the
            // remembered visibilities instead of Never. The After handlers then hide them again.
            UnHideCols();
        }

        private void MiInfoEx_BeforeSaveLayoutFile(object sender, MiInfoEx.MiInfoEx.TableInfoEventArgs ev)
        {
            if (!ev.Table.TableName.Equals(Controller.TableInfo.TableName, StringComparison.OrdinalIgnoreCase)) return;
            UnHideCols();
        }

        private void MiInfoEx_AfterSaveLayoutMeta(object sender, MiInfoEx.MiInfoEx.TableInfoEventArgs ev)
        {
            if (!ev.Table.TableName.Equals(Controller.TableInfo.TableName, StringComparison.OrdinalIgnoreCase)) return;
            HideCols();
        }

        private void MiInfoEx_AfterSaveLayoutFile(object sender, MiInfoEx.MiInfoEx.TableInfoEventArgs ev)
        {
            if (!ev.Table.TableName.Equals(Controller.TableInfo.TableName, StringComparison.OrdinalIgnoreCase)) return;
            HideCols();
        }

        public override void OnDestroy()
        {
            UnHideCols();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnHideCols();
                MiInfoEx.MiInfoEx.TableUpdated -= MiInfoEx_TableUpdated;
                MiInfoEx.MiInfoEx.BeforeSaveLayoutMeta -= MiInfoEx_BeforeSaveLayoutMeta;
                MiInfoEx.MiInfoEx.BeforeSaveLayoutFile -= MiInfoEx_BeforeSaveLayoutFile;
                MiInfoEx.MiInfoEx.AfterSaveLayoutMeta -= MiInfoEx_AfterSaveLayoutMeta;
                MiInfoEx.MiInfoEx.AfterSaveLayoutFile -= MiInfoEx_AfterSaveLayoutFile;
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Matches "#" followed by one or two digits. In "#123", only "#12" is replaced and the "3"
        /// remains.
        /// </summary>
        private static Regex rx_subst = new Regex(@"\#(?<d>\d{1,2})", RegexOptions.Compiled | RegexOptions.ExplicitCapture);

        [DisplayName("Условие")]
        [Description("Условие скрытия колонок. #1, #2, ... номера колонок условия.")]
        public String Expr 
        {
            get
            {
                return expr;
            }
            set
            {
                // The expression is stored as given, without trimming, after the items hidden
                // under the old expression are restored.
                UnHideCols();
                expr = value;
            }
        }

        public override void OnSetData(LayoutFormData fData, Dictionary<string, string> data)
        {
            try
            {
                // With no usable configuration, EditVals stays null and HideCols returns at once.
                EditVals = null;
                if (!String.IsNullOrWhiteSpace(Cols))
                    if (!String.IsNullOrWhiteSpace(Expr))
                    {
                        if ((exprColsLst != null) && (exprColsLst.Count > 0))
                        {
                            List<string> tmp = new List<string>();
                            String d;
                            // Values are collected in index order, so position n-1 of EditVals
                            // holds the value of the column written as #n.
                            foreach (var s in exprColsLst.OrderBy(s => s.Value))
                            {
                                // If any expression column is missing from the row data, the
                                // method returns with EditVals null, so no hiding is done for this
                                // row.
                                if (!data.TryGetValue(s.Key, out d))
                                    return;

                                tmp.Add(d);
                            }
                            EditVals = tmp;

                        }
                        // HideCols still runs when ExprCols is empty, but it returns immediately
                        // because EditVals is null.
                        HideCols();
                    }
            }
            catch (Exception e)
            {
                MessageBox.Show(MiHost.Frm, "Произошла ошибка при установке видимости:" + System.Environment.NewLine + e.Message, "Показ колонок", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void MiInfoEx_TableUpdated(object sender, MiInfoEx.MiInfoEx.TableCellDataEventArgs ev)
        {
            try
            {
                if (!ev.TableName.Equals(Controller.TableInfo.TableName, StringComparison.OrdinalIgnoreCase))
                    return;
                                
                // Only a column that belongs to the expression and already has a slot in the
                // snapshot updates its value. A change to any other column of this table still
                // re-evaluates the expression with the existing values.
                if ((exprColsLst != null) && exprColsLst.ContainsKey(ev.ColumnName) && (EditVals != null) && (exprColsLst[ev.ColumnName] < EditVals.Count))
                    EditVals[exprColsLst[ev.ColumnName]] = ev.Value;

                HideCols();
            }
            catch (Exception e)
            {
                MessageBox.Show(MiHost.Frm,"Произошла ошибка при установке видимости:" + System.Environment.NewLine + e.Message, "Показ колонок", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void HideCols()
        {
            // Nothing happens until there is an expression, a list of items and a non-empty
            // snapshot of values.
            if (String.IsNullOrWhiteSpace(Expr) || colsLst == null || colsLst.Count == 0 || EditVals == null || EditVals.Count == 0)
                return;

            try
            {
                // Each #n is replaced by the raw text of EditVals[n-1]. Quoting needed by
                // DataTable expression syntax must be written in Expr itself. A reference such as
                // #0, or one beyond the snapshot, throws and is reported through the catch below.
                string rs = rx_subst.Replace(expr, m =>
                {
                    var n = int.Parse(m.Groups["d"].Value) - 1;
                    if (n < 0 || EditVals.Count <= n)
                        throw new ArgumentOutOfRangeException();
                    return EditVals[n];
                });

                // Compute evaluates the substituted text as a DataTable expression. For example,
                // "#1 > 5" with value "7" becomes "7 > 5" and gives "True".
                string r = new DataTable().Compute(rs, null).ToString();
                bool hide;
                // Only "0" or "false" in any case means do not hide. Every other result, including
                // empty text, means hide.
                if (r == "0" || r.ToLower() == "false")
                    hide = false;
                else
                    hide = true;

                LayoutControl lc = Controller.LayoutController.GetLayout() as LayoutControl;
                if (lc != null)
                    foreach (var itm1 in lc.Items)
                    {
                        LayoutControlItem itm;
                        // A LayoutControlItem is matched first by its ControlName. Any item that
                        // does not match that way, including a LayoutControlItem, is then tried by
                        // its layout item Name.
                        if ((itm = itm1 as LayoutControlItem) != null && itm.ControlName != null && colsLst.Contains(itm.ControlName, StringComparer.InvariantCultureIgnoreCase))
                            SetVisibility(itm, itm.ControlName, hide);
                        else
                        {
                            BaseLayoutItem xitm;
                            if ((xitm = itm1 as BaseLayoutItem) != null && colsLst.Contains(xitm.Name, StringComparer.InvariantCultureIgnoreCase))
                                SetVisibility(xitm, xitm.Name, hide);
                        }
                    }
            }
            catch (Exception e)
            {
                MessageBox.Show(MiHost.Frm, "Произошла ошибка при установке видимости:" + System.Environment.NewLine + e.Message, "Показ колонок", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// When the flag is true, the item is set to Never and its previous visibility is
        /// remembered. When it is false, the remembered visibility is restored.
        /// </summary>
        private void SetVisibility(BaseLayoutItem itm, String name, bool bVisible)
        {
            if (bVisible)
            {
                // An item that is already recorded or already Never is left alone, so a second
                // hide never overwrites the original visibility with Never.
                if (!changedItems.ContainsKey(name) && (itm.Visibility != LayoutVisibility.Never))
                {
                    changedItems.Add(name, itm.Visibility);
                    itm.Visibility = LayoutVisibility.Never;
                }
            }
            else
            {
                // The item is restored only if it is still Never. If something else changed its
                // visibility in the meantime, the entry is kept and the item is not touched.
                if (changedItems.ContainsKey(name) && (itm.Visibility == LayoutVisibility.Never))
                {
                    itm.Visibility = changedItems[name];
                    changedItems.Remove(name);
                }
            }
        }

        /// <summary>
        /// Restores every recorded item found in the current layout, whatever its current
        /// visibility. Entries for items not present in the layout stay in changedItems.
        /// </summary>
        private void UnHideCols()
        {
            try
            {
                LayoutControl lc = Controller.LayoutController.GetLayout() as LayoutControl;
                if (lc != null)
                    foreach (var itm1 in lc.Items)
                    {
                        LayoutControlItem itm;
                        if ((itm = itm1 as LayoutControlItem) != null && itm.ControlName != null && changedItems.ContainsKey(itm.ControlName))
                        {
                            itm.Visibility = changedItems[itm.ControlName];
                            changedItems.Remove(itm.ControlName);
                        }
                        else
                        {
                            BaseLayoutItem xitm;
                            if ((xitm = itm1 as BaseLayoutItem) != null && changedItems.ContainsKey(xitm.Name))
                            {
                                xitm.Visibility = changedItems[xitm.Name];
                                changedItems.Remove(xitm.Name);
                            }
                        }
                    }
            }
            catch (Exception e)
            {
                MessageBox.Show(MiHost.Frm, "Произошла ошибка при установке видимости:" + System.Environment.NewLine + e.Message, "Показ колонок", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public override void OnReadOnly(bool bReadOnly)
        {
            // Only records the read-only state passed in by the host.
            this.bReadOnly = bReadOnly;
        }
    }
}
