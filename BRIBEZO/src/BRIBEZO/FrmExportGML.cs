/*
 * Shows a modal dialog that exports the layers of a chosen map window to a GML feature collection
 * checked against a local schema, and returns the list of problems found. The dialog gathers the
 * settings: output file, window, coordinate system, extent, how multi-geometries are handled, and
 * whether empty values are written. On OK, each eligible layer is copied into a temporary SQLite
 * database in the chosen projection. That data is then checked for missing or duplicate GLOBALID
 * values and for empty mandatory fields. Each row is turned into a feature, the document is
 * validated against the compiled XSD, adjusted for the chosen output style and saved. Every
 * message ends up as a (table, uuid, text, severity) tuple.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using DevExpress.XtraEditors;
using System.Globalization;
using DevExpress.XtraEditors.Controls;
using CopyPG;
using System.Threading.Tasks;
using NetTopologySuite.IO;
using NetTopologySuite.Geometries;
using MapMngr.CopyDB;
using NetTopologySuite.Operation.Valid;
using MapMngr;

namespace BRIBEZO
{
    public class FrmExportGML : XtraForm
    {
        /// <summary>
        /// Column that every exported table must have. It is the record id in SQL checks, in
        /// validation messages and in the comment attached to each feature, and layers whose table
        /// lacks it are skipped with a warning.
        /// </summary>
        private const String ukName = "GLOBALID";

        /// <summary>
        /// Schema holder shared by the export steps. It is created once with the form, but
        /// btn_OK_Click recompiles its schema set on every export run.
        /// </summary>
        private Converter cnv;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Bound to the host's map windows, with WindowID as the value member. SelectedValue is
        /// therefore the window id, which the code casts to Int32 and passes to the host commands.
        /// </summary>
        private DevExpress.XtraEditors.ListBoxControl list;
        private DevExpress.XtraEditors.SimpleButton btn_OK;
        private DevExpress.XtraEditors.SimpleButton btn_Cancel;
        private System.Windows.Forms.SaveFileDialog sfd;
        /// <summary>
        /// Read-only output path that only the save-file dialog fills. A non-blank value is one of
        /// the two conditions that enable OK.
        /// </summary>
        private DevExpress.XtraEditors.ButtonEdit be_Name;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        /// <summary>
        /// Marquee bar whose title shows the current step. It is visible only while
        /// DoEnabled(false) has the form locked.
        /// </summary>
        private DevExpress.XtraEditors.MarqueeProgressBarControl progress;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem lc_progress;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        /// <summary>
        /// The four extent editors start with the string "0" and later hold doubles set by code.
        /// Every reader therefore accepts both forms, and anything unparsable counts as 0.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit txt_maxY;
        private DevExpress.XtraEditors.TextEdit txt_maxX;
        private DevExpress.XtraEditors.TextEdit txt_minY;
        private DevExpress.XtraEditors.TextEdit txt_minX;
        private DevExpress.XtraLayout.LayoutControlGroup lcg_bound;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        /// <summary>
        /// l_mu1 to l_mu4 show the unit after each extent value: degrees for longitude/latitude
        /// systems, metres for the preset planar ones, and blank for a manually chosen planar
        /// system.
        /// </summary>
        private DevExpress.XtraLayout.SimpleLabelItem l_mu1;
        private DevExpress.XtraLayout.SimpleLabelItem l_mu3;
        private DevExpress.XtraLayout.SimpleLabelItem l_mu2;
        private DevExpress.XtraLayout.SimpleLabelItem l_mu4;
        private DevExpress.XtraEditors.SimpleButton btn_bound;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraEditors.CheckEdit chk_skipInvisible;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        /// <summary>
        /// When unchecked the schema is prepared in its v3 form and geometry is written with the v3
        /// writer flag. Its layout item is hidden, so it keeps its designer default.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit chk_v2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private DevExpress.XtraEditors.ComboBoxEdit cmb_bound_crs1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraEditors.SimpleButton btn_round;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        /// <summary>
        /// Items are PrjData objects. The last item is the manual "choose" entry, which is replaced
        /// by the chosen system before the value changes.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit be_Prj;
        /// <summary>
        /// Holds the TypeMulti instances. Its value decides whether single geometries are promoted
        /// to multi, whether "nil" elements can be kept, and whether the output is rewritten in the
        /// ogr namespace.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit cmb_multigeometry;
        private DevExpress.XtraLayout.LayoutControlItem li_multigeometry;
        private DevExpress.XtraEditors.CheckEdit chk_invertAxis;
        private DevExpress.XtraLayout.LayoutControlItem li_invertAxis;
        /// <summary>
        /// Only enabled in OGR mode (see EnableNillable). The export honours it only when that mode
        /// is selected.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit chk_saveNil;
        private DevExpress.XtraLayout.LayoutControlItem li_saveNil;
        
        /// <summary>
        /// Entry point for the host. It returns null when there is no map window or the dialog is
        /// cancelled; otherwise it returns the error and warning list gathered by the last
        /// successful OK click, and writes the trimmed output path back through name.
        /// </summary>
        internal static List<Tuple<String, String, String, XmlSeverityType>> GetParameters(ref String name)
        {
            RalveVio.MbCommands.MiWindowInfo[] wnds = RalveVio.MiHost.MB.GetWindows(RalveVio.MbCommands.MiWindowInfo.WindowTypeFilter.Mapper);

            // With no map window there is nothing to export, so the user is warned and the caller
            // gets null rather than an empty list.
            if (wnds == null || wnds.Length == 0)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Не найдено окно карты.\nЭкспорт невозможен.", "Экспорт карты в GML ФГИС ТП", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            FrmExportGML frmMain = new FrmExportGML();
            // Binding the windows and selecting index 0 fires SelectedValueChanged, which fills
            // the extent for the first window.
            frmMain.Init(wnds);

            if (!string.IsNullOrWhiteSpace(name))
                frmMain.be_Name.Text = name;

            if (frmMain.ShowDialog(RalveVio.MiHost.MainHandle) != DialogResult.OK)
                return null;

            // The dialog only returns OK after btn_OK_Click has set Errs and saved the file, so
            // both the path and the returned list belong to that run.
            name = frmMain.be_Name.Text.Trim();

            return frmMain.Errs;
        }
        
        /// <summary>
        /// Builds the controls and wires all handlers before any default value is assigned. Setting
        /// the projection and multi-geometry defaults at the end therefore runs the same handlers a
        /// user change would.
        /// </summary>
        public FrmExportGML()
        {
            InitializeComponent();
            cnv = new Converter();

            btn_OK.Click += new EventHandler(btn_OK_Click);

            // The button on the read-only name box is the only way to set the path. Cancelling the
            // file dialog leaves the previous path unchanged.
            be_Name.ButtonClick += delegate(object s, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
            {
                if (sfd.ShowDialog(this) == DialogResult.OK)
                    be_Name.Text=sfd.FileName;
            };

            // Refreshes the extent boxes for the newly selected window, measured in the currently
            // selected output coordinate system. It also enables the compute button only while a
            // window is selected.
            list.SelectedValueChanged += delegate(Object s, EventArgs e)
            {
                try
                {
                    if (list.SelectedValue != null)
                    {
                        Int32 id = (Int32)list.SelectedValue;

                        GetWindowPrj(id);
                            
                        // The session's current coordinate system clause is saved first, so that
                        // it can be restored after the temporary switch below.
                        String prjOrigin = RalveVio.MiHost.MB.EvalCommandS("SessionInfo(1)");
                        PrjData prjData = be_Prj.EditValue as PrjData;
                        // The manual entry has a null Prj, so there is nothing to project into and
                        // the extent is reset to zeros.
                        if (prjData == null)
                            txt_minX.EditValue = txt_minY.EditValue = txt_maxX.EditValue = txt_maxY.EditValue = 0;
                        else
                        {
                            // Setting the session coordinate system makes the following
                            // window-extent queries (attributes 5 to 8: min X, min Y, max X, max
                            // Y) come back in the output projection.
                            RalveVio.MiHost.MB.EvalCommand("SET " + prjData.Prj);

                            try
                            {
                                txt_minX.EditValue = RalveVio.MiHost.MB.EvalCommandD(String.Format("MapperInfo({0}, 5)", id));
                                txt_minY.EditValue = RalveVio.MiHost.MB.EvalCommandD(String.Format("MapperInfo({0}, 6)", id));
                                txt_maxX.EditValue = RalveVio.MiHost.MB.EvalCommandD(String.Format("MapperInfo({0}, 7)", id));
                                txt_maxY.EditValue = RalveVio.MiHost.MB.EvalCommandD(String.Format("MapperInfo({0}, 8)", id));
                            }
                            finally
                            {
                                // The session system is restored even when a query failed, and a
                                // failure while restoring is ignored so that it does not hide the
                                // original error.
                                try
                                {
                                    //возвращаем проекцию в сессии
                                    RalveVio.MiHost.MB.EvalCommand(String.Format("SET {0}", prjOrigin));
                                }
                                catch { }  
                            }
                        }
                            
                        btn_bound.Enabled = true;
                    }
                    else
                        btn_bound.Enabled = false;
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };

            // Preset output systems: the code is written as srsName on the envelope, the title is
            // shown in the combo, and the clause is passed to the host.
            List<PrjData> projs = new List<PrjData>();
            projs.Add(new PrjData("EPSG:3857", "EPSG:3857 WEB Mercator", "CoordSys Earth Projection 10, 157, \"m\", 0", false));
            projs.Add(new PrjData("EPSG:4326", "EPSG:4326 Долгота / Широта WGS84", "CoordSys Earth Projection 1, 104", false));

            // The EPSG:7683 preset is offered only from host version 16.0.1 in a 64-bit process,
            // or from 15.0.1 in a 32-bit one.
            if ((Environment.Is64BitProcess && RalveVio.MiHost.MiVersion >= new Version(16, 0, 1)) || (!Environment.Is64BitProcess && RalveVio.MiHost.MiVersion >= new Version(15, 0, 1)))
                projs.Add(new PrjData("EPSG:7683", "EPSG:7683 ГСК-2011", "CoordSys Earth Projection 1, 9999, 56, 0.013, -0.092, -0.03, 0.001738, -0.003559, 0.004263, 0.0074, 0", false));
            
            // Sentinel with Manual set and no code or clause. Selecting it opens the projection
            // picker instead of becoming the value.
            projs.Add(new PrjData(null, "Выбрать...", null, true));

            be_Prj.Properties.Items.AddRange(projs);
            // Runs before be_Prj takes a new value. A manual pick is resolved into a concrete
            // PrjData or cancelled, the unit labels are updated, and the current extent is
            // converted from the old system to the new one.
            be_Prj.EditValueChanging += delegate(object s, ChangingEventArgs e)
            {
                try
                {
                    PrjData newPD = e.NewValue as PrjData;
                    // A null new value, such as a cleared editor, is let through without touching
                    // labels or extent.
                    if (newPD == null) return;

                    if (newPD.Manual)
                    {
                        String proj = "";
                        if (list.SelectedIndex >= 0)
                        {
                            Int32 id=(Int32)list.SelectedValue;
                            proj = GetWindowPrj(id);
                            // A planar (NonEarth) window clause is given explicit bounds before it
                            // is handed to the picker, so the dialog opens with a complete clause.
                            if (PrjData.IsPlanSchema(proj))
                                proj = proj + " Bounds (-10000000, -10000000) (10000000, 10000000)";
                        }

                        RalveVio.Win32Api.SetForegroundWindow(RalveVio.MiHost.MainHWND);

                        // Double quotes in the seed clause are doubled because it is embedded
                        // inside a quoted string of the command.
                        String prj = RalveVio.MiHost.MB.EvalCommandS(String.Format("ChooseProjection$(\"{0}\", 1)", proj.Replace("\"", "\"\"")));
                        if (!String.IsNullOrWhiteSpace(prj))
                        {
                            // The picked clause becomes both the title and the clause. The code
                            // stays null, so the exported envelope gets no srsName.
                            e.NewValue = new PrjData(null, prj, prj, false);
                            if (PrjData.IsLonLat(prj))
                                l_mu1.Text = l_mu2.Text = l_mu3.Text = l_mu4.Text = "°";
                            else
                                l_mu1.Text = l_mu2.Text = l_mu3.Text = l_mu4.Text = " ";
                        }
                        else
                        {
                            // An empty result means the picker was dismissed, so the change is
                            // cancelled and the old system stays selected.
                            e.Cancel = true;
                            return;
                        }
                    }
                    else
                    {
                        if (PrjData.IsLonLat(newPD.Prj))
                            l_mu1.Text = l_mu2.Text = l_mu3.Text = l_mu4.Text = "°";
                        else
                            l_mu1.Text = l_mu2.Text = l_mu3.Text = l_mu4.Text = "м";
                    }


                    // Conversion needs both old and new clauses. It is skipped for the first
                    // assignment, where OldValue is null, and when either side is the empty manual
                    // entry.
                    if (e.OldValue is PrjData)
                    {
                        String oldCode = (e.OldValue as PrjData).Prj;
                        String newCode = (e.NewValue as PrjData).Prj;
                        
                        if (!String.IsNullOrWhiteSpace(oldCode) && !String.IsNullOrWhiteSpace(newCode))
                        {
                            try
                            {
                                Double newX1, newY1;
                                Double newX2, newY2;
                                newX1 = newY1 = newX2 = newY2 = 0;
                                Double x1 = txt_minX.EditValue as String == null? Convert.ToDouble(txt_minX.EditValue): double.TryParse(txt_minX.EditValue as String, out x1)? x1 : 0;
                                Double x2 = txt_maxX.EditValue as String == null ? Convert.ToDouble(txt_maxX.EditValue) : double.TryParse(txt_maxX.EditValue as String, out x2) ? x2 : 0; 
                                Double y1 = txt_minY.EditValue as String == null ? Convert.ToDouble(txt_minY.EditValue) : double.TryParse(txt_minY.EditValue as String, out y1) ? y1 : 0;
                                Double y2 = txt_maxY.EditValue as String == null ? Convert.ToDouble(txt_maxY.EditValue) : double.TryParse(txt_maxY.EditValue as String, out y2) ? y2: 0;

                                // A corner at exactly (0, 0) is treated as unset and left at zero
                                // rather than transformed. For example, with a min corner of (0,
                                // 0) and a max corner of (4000000, 7500000), only the max corner
                                // is converted.
                                if (x1 != 0 || y1 != 0)
                                    RalveVio.MiHost.MB.TransferCoord(oldCode, x1, y1, newCode, out newX1, out newY1);

                                if (x2 != 0 || y2 != 0)
                                    RalveVio.MiHost.MB.TransferCoord(oldCode, x2, y2, newCode, out newX2, out newY2);

                                // Results are written back together. If TransferCoord throws, the
                                // catch keeps the old values, because nothing has been assigned
                                // yet.
                                txt_minX.EditValue = newX1;
                                txt_minY.EditValue = newY1;
                                txt_maxX.EditValue = newX2;
                                txt_maxY.EditValue = newY2;
                            }
                            catch { }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Произошла ошибка:" + Environment.NewLine + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
            btn_bound.Click += new EventHandler(btn_bound_Click);
            btn_round.Click += new EventHandler(btn_round_Click);
            // The round button follows the compute button, so rounding is only offered when an
            // extent can be computed.
            btn_bound.EnabledChanged += delegate(object s, EventArgs e)
            {
                btn_round.Enabled = btn_bound.Enabled;
            };

            // OK is re-evaluated whenever either the path or the projection text changes.
            be_Name.TextChanged += new EventHandler(SetVisibility);
            be_Prj.TextChanged += new EventHandler(SetVisibility);

            // Selecting the first preset runs EditValueChanging with a null old value, which sets
            // the metre labels without converting anything.
            be_Prj.EditValue = projs[0];

            cmb_multigeometry.Properties.Items.AddRange(TypeMulti.TypeList);
            cmb_multigeometry.EditValueChanged += delegate(object s, EventArgs e)
            {
                EnableNillable();
            };
            // The first option (OGR) is the default. Assigning it fires EditValueChanged, so the
            // nil checkbox starts in the right enabled state.
            cmb_multigeometry.EditValue = cmb_multigeometry.Properties.Items[0];
        }

        /// <summary>
        /// Returns the window's coordinate system clause (mapper attribute 17), which the callers
        /// test with IsPlanSchema and pass to the projection picker.
        /// </summary>
        private String GetWindowPrj(Int32 winID)
        {
            return RalveVio.MiHost.MB.EvalCommandS(String.Format("MapperInfo({0}, 17)", winID));
        }

        /// <summary>
        /// Wired to TextChanged of both the path and projection editors. It enables OK only when
        /// both are non-blank.
        /// </summary>
        private void SetVisibility(Object sender, EventArgs e)
        {
            btn_OK.Enabled = !String.IsNullOrWhiteSpace(be_Name.Text) && !String.IsNullOrWhiteSpace(be_Prj.Text);
        }

        /// <summary>
        /// Writing "nil" elements is only offered for the OGR style; the other styles disable the
        /// checkbox without changing its checked state.
        /// </summary>
        private void EnableNillable()
        {
            chk_saveNil.Enabled = (cmb_multigeometry.EditValue as TypeMulti).Value == TypeMulti.TypeValue.OGR;
        }

        /// <summary>
        /// Locks or unlocks every input during long operations and shows the progress bar only
        /// while locked. When unlocking, OK and the nil checkbox are recomputed from current values
        /// rather than simply enabled.
        /// </summary>
        private void DoEnabled(Boolean bEnable)
        {
            if (bEnable)
                btn_OK.Enabled = !String.IsNullOrWhiteSpace(be_Name.Text) && !String.IsNullOrWhiteSpace(be_Prj.Text);
            else
                btn_OK.Enabled = false;

            btn_Cancel.Enabled = bEnable;

            be_Name.Enabled = bEnable;

            list.Enabled = bEnable;

            be_Prj.Enabled = bEnable;

            txt_minX.Enabled = bEnable;
            txt_minY.Enabled = bEnable;
            txt_maxX.Enabled = bEnable;
            txt_maxY.Enabled = bEnable;
            btn_bound.Enabled = bEnable;
            lcg_bound.Enabled = bEnable;

            cmb_multigeometry.Enabled = bEnable;
            // The nil checkbox is always disabled while locked; when unlocked its state depends on
            // the multi-geometry choice.
            if (bEnable)
                EnableNillable();
            else
                chk_saveNil.Enabled = false;

            chk_skipInvisible.Enabled = bEnable;

            chk_invertAxis.Enabled = bEnable;

            lc_progress.Visibility = bEnable ? DevExpress.XtraLayout.Utils.LayoutVisibility.Never : DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
        }
        
        /// <summary>
        /// Computes the combined bounding box of the window's layers in the selected output system
        /// and writes it into the extent boxes. The session system and the form's enabled state are
        /// restored on every path.
        /// </summary>
        private void btn_bound_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    PrjData prjData = be_Prj.EditValue as PrjData;

                    // This early return happens before the form is locked, and the outer finally
                    // still runs DoEnabled(true).
                    if (prjData == null || String.IsNullOrWhiteSpace(prjData.Prj) || list.SelectedIndex < 0)
                        return;
                    
                    Int32 id=(Int32)list.SelectedValue;

                    DoEnabled(false);

                    // The current session clause is kept so that the switch to the output system
                    // can be undone in the inner finally.
                    String origin = RalveVio.MiHost.MB.EvalCommandS("SessionInfo(1)");

                    RalveVio.MiHost.MB.EvalCommand("SET " + prjData.Prj);

                    try
                    {
                        // Window attribute 9 is used as the layer count; layers are numbered from
                        // 1.
                        Int32 maxLayer = RalveVio.MiHost.MB.EvalCommandI(String.Format("MapperInfo({0}, 9)", id));

                        // Minimums start at MaxValue and maximums at MinValue, so the first layer
                        // that has data replaces them. Sentinels still present after the loop mean
                        // no layer contributed.
                        Double minX = Double.MaxValue;
                        Double minY = Double.MaxValue;
                        Double maxX = Double.MinValue;
                        Double maxY = Double.MinValue;

                        for (Int32 i = 1; i <= maxLayer; i++)
                        {
                            // Layers for which layer attribute 24 returns 3 are skipped, as in the
                            // export loop.
                            if (RalveVio.MiHost.MB.EvalCommandI(String.Format("LayerInfo({0}, {1}, 24)", id, i)) == 3)
                                continue;

                            String src = null;

                            String tbl = RalveVio.MiHost.MB.EvalCommandS(String.Format("LayerInfo({0}, {1}, 1)", id, i));

                            Int32 tType = RalveVio.MiHost.MB.EvalCommandI(String.Format("TableInfo({0}, 3)", tbl));
                            // Views are replaced by their mappable source table. Types 1 and 5 are
                            // used as they are, and any other type is skipped.
                            if (tType == 2) //View
                                src = RalveVio.MiHost.MB.GetMappableTable(tbl); // получаем исходную таблицу/вкладку
                            else if (tType == 1 || tType == 5) //Таблица или вкладка
                                src = tbl;

                            if (String.IsNullOrWhiteSpace(src))
                                continue;

                            // Pumps messages so that the progress title repaints during this
                            // synchronous loop.
                            Application.DoEvents();
                            progress.Text = src;

                            //считаем охват
                            RalveVio.MiHost.MB.EvalCommand(String.Format("Select Min(ObjectGeography(MBR(obj), 1)) \"minX\", MIN(ObjectGeography(MBR(obj), 2)) \"minY\", MAX(ObjectGeography(MBR(obj), 3)) \"maxX\", MAX(ObjectGeography(MBR(obj), 4)) \"maxY\"  from {0} WHERE Obj Into _temp_selection_ noselect", src));
                            try
                            {
                                // The aggregate query yields one row with the four extremes,
                                // computed in the session system set above. An empty cursor (EOT
                                // right after Fetch First) leaves the running box unchanged.
                                if (!RalveVio.MiHost.MB.EvalCommandB("Fetch First FROM _temp_selection_ retval=EOT(_temp_selection_)"))
                                {
                                    minX = Math.Min(minX, RalveVio.MiHost.MB.EvalCommandD("_temp_selection_.minX"));
                                    minY = Math.Min(minY, RalveVio.MiHost.MB.EvalCommandD("_temp_selection_.minY"));
                                    maxX = Math.Max(maxX, RalveVio.MiHost.MB.EvalCommandD("_temp_selection_.maxX"));
                                    maxY = Math.Max(maxY, RalveVio.MiHost.MB.EvalCommandD("_temp_selection_.maxY"));
                                }
                            }
                            finally
                            {
                                // The temporary selection is closed after every layer, even if
                                // reading failed, so that the next layer's query can reuse the
                                // name.
                                try { RalveVio.MiHost.MB.EvalCommand("Close Table _temp_selection_"); }   catch { } 
                            }
                        }

                        // With no contributing layer, each untouched sentinel becomes 0, so the
                        // boxes show zeros instead of ±1.7E308.
                        if (minX == Double.MaxValue)
                            minX = 0;
                        if (minY == Double.MaxValue)
                            minY = 0;
                        if (maxX == Double.MinValue)
                            maxX = 0;
                        if (maxY == Double.MinValue)
                            maxY = 0;

                        txt_minX.EditValue = minX;
                        txt_minY.EditValue = minY;
                        txt_maxX.EditValue = maxX;
                        txt_maxY.EditValue = maxY;
                    }
                    finally
                    {
                        // The session system is restored even after a failure, and errors from
                        // restoring are ignored.
                        try
                        {
                            //возвращаем проекцию в сессии
                            RalveVio.MiHost.MB.EvalCommand(String.Format("SET {0}", origin));
                        }
                        catch { }
                    }
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                DoEnabled(true);
            }
        }

        /// <summary>
        /// Widens the extent outward to round numbers. The step is the power of ten nearest to one
        /// hundredth of the larger side, so the box never shrinks.
        /// </summary>
        private void btn_round_Click(object sender, EventArgs e)
        {
            try
            {
                Double minX = 0;
                Double maxX = 0;
                Double minY = 0;
                Double maxY = 0;

                minX=txt_minX.EditValue as String == null? Convert.ToDouble(txt_minX.EditValue): double.TryParse(txt_minX.EditValue as String, out minX)? minX : 0;
                maxX = txt_maxX.EditValue as String == null ? Convert.ToDouble(txt_maxX.EditValue) : double.TryParse(txt_maxX.EditValue as String, out maxX) ? maxX : 0;
                minY = txt_minY.EditValue as String == null ? Convert.ToDouble(txt_minY.EditValue) : double.TryParse(txt_minY.EditValue as String, out minY) ? minY : 0;
                maxY = txt_maxY.EditValue as String == null ? Convert.ToDouble(txt_maxY.EditValue) : double.TryParse(txt_maxY.EditValue as String, out maxY) ? maxY : 0;
                
                // Example: X from 123456 to 987654 and Y from 400000 to 900000 give 8641.98 and
                // 5000, so range is 8641.98.
                Double range = Math.Max(Math.Abs(maxX - minX) / 100, Math.Abs(maxY - minY) / 100);

                if (range != 0)
                {
                    // log10(8641.98) is about 3.94, which rounds to 4, so div is 10000.
                    Int32 p = (Int32)Math.Round(Math.Log10(range));

                    Double div = Math.Pow(10, p);

                    // Min values are floored and max values ceiled to multiples of div. With the
                    // numbers above, minX 123456 becomes 120000 and maxX 987654 becomes 990000. A
                    // zero range, as with an all-zero box, leaves the values untouched.
                    minX = Math.Floor(minX / div) * div;
                    maxX = Math.Ceiling(maxX / div) * div;
                    minY = Math.Floor(minY / div) * div;
                    maxY = Math.Ceiling(maxY / div) * div;

                    txt_minX.EditValue = minX;
                    txt_maxX.EditValue = maxX;
                    txt_minY.EditValue = minY;
                    txt_maxY.EditValue = maxY;
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Holds the compiled export schema, validates documents against it, and derives the
        /// per-feature column list that drives both data checks and feature writing.
        /// </summary>
        private class Converter
        {
            /// <summary>
            /// Target namespace of the feature schema. The generated elements use it, and
            /// GetXTables only keeps features and columns from it.
            /// </summary>
            public const String ns_bribezo = "http://bribezo";
            /// <summary>
            /// Replaced on every Init, so Validate always uses the schema from the most recent Init
            /// call.
            /// </summary>
            private XmlSchemaSet ss;
            /// <summary>
            /// Lazily built feature-to-columns map. Init does not reset it, so it reflects the
            /// schema compiled before the first GetXTables call.
            /// </summary>
            private OrderedDictionary<String, OrderedDictionary<String, Tuple<XmlTypeCode, Boolean>>> _xtables;

            /// <summary>
            /// Loads bribezo.xsd from the XSD folder next to the assembly and compiles it into the
            /// schema set that is used both for validation and for the table and column list.
            /// </summary>
            public void Init(Boolean makeMulti, Boolean v3, Boolean nillable)
            {
                // Schemas are read from the XSD folder beside the executing assembly, and includes
                // are resolved through FileResolver into that folder.
                String dir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "XSD");
                this.ss = new System.Xml.Schema.XmlSchemaSet();
                FileResolver fr = new FileResolver(dir);
                this.ss.XmlResolver = fr;

                XmlSchema sc = null;
                // The multi path edits the schema in memory before compiling, so that multi
                // variants are accepted wherever the schema allows a single geometry.
                if (makeMulti)
                {
                    XDocument doc = XDocument.Load(Path.Combine(dir, "bribezo.xsd"));
                    XNamespace xs = XNamespace.Get("http://www.w3.org/2001/XMLSchema");

                    // Looks at every top-level complex type whose name ends in "_Type" and at any
                    // nested element that references a "gml:" element.
                    foreach (XElement el in doc.Root.Elements(xs + "complexType").Where(el => el.Attribute("name") != null && el.Attribute("name").Value.EndsWith("_Type")))
                        foreach (XElement es in el.Descendants().Elements().Where(a => a.Attribute("ref") != null && a.Attribute("ref").Value.StartsWith("gml:")))
                        {
                            XElement p = es.Parent;
                            // The rewrite only understands geometry alternatives listed inside an
                            // xs:choice. Any other parent aborts Init.
                            if (p.Name.LocalName != "choice")
                                throw new Exception("Invalid XSD. Terplan only support 'choice' before gml geometry");
                            // Collects every ref of the choice's children. It assumes all of them
                            // carry a ref attribute, since Value is read without a null check.
                            HashSet<String> hs = new HashSet<String>(p.Elements().Select(c => c.Attribute("ref").Value).ToList());

                            // Point gains MultiPoint in both styles. Line and polygon gain
                            // MultiCurve/MultiSurface for v3 and MultiLineString/MultiPolygon
                            // otherwise. For example, a choice of {gml:Point, gml:Polygon} in v3
                            // becomes {gml:Point, gml:Polygon, gml:MultiPoint, gml:MultiSurface}.
                            if (hs.Contains("gml:Point"))
                                hs.Add("gml:MultiPoint");

                            if (v3)
                            {
                                if (hs.Contains("gml:LineString"))
                                    hs.Add("gml:MultiCurve");
                                if (hs.Contains("gml:Polygon"))
                                    hs.Add("gml:MultiSurface");
                            }
                            else
                            {
                                if (hs.Contains("gml:LineString"))
                                    hs.Add("gml:MultiLineString");
                                if (hs.Contains("gml:Polygon"))
                                    hs.Add("gml:MultiPolygon");
                            }
                            // The choice is emptied and refilled with one element ref per
                            // collected name, which also removes duplicate refs.
                            p.RemoveAll();

                            foreach (String n in hs)
                            {
                                XElement x = new XElement(xs + "element");
                                x.SetAttributeValue("ref", n);
                                p.Add(x);
                            }

                            // With nillable, every sibling of the choice that has minOccurs="0" is
                            // marked nillable, so features may carry xsi:nil for optional fields.
                            // The geometry choice itself is excluded.
                            if (nillable)
                            {
                                XElement k = p.Parent;
                                foreach (XElement x in k.Elements())
                                {
                                    if (x != p)
                                        if (x.Attribute("minOccurs") != null && x.Attribute("minOccurs").Value == "0")
                                            x.Add(new XAttribute("nillable", "true"));
                                }
                            }
                        }
                    // Any schema read error aborts with "Invalid XSD", whichever path read the
                    // schema.
                    sc = XmlSchema.Read(doc.CreateReader(), delegate(object s, ValidationEventArgs e)
                    {
                        throw new Exception("Invalid XSD");
                    });
                }
                else
                    using (XmlTextReader rdr = new XmlTextReader(Path.Combine(dir, "bribezo.xsd")))
                    {
                        // The reader resolves nothing itself; includes are resolved by the schema
                        // set's FileResolver during Compile.
                        rdr.XmlResolver = null;
                        sc = XmlSchema.Read(rdr, delegate(object s, ValidationEventArgs e)
                        {
                            throw new Exception("Invalid XSD");
                        });
                    }

                // Add registers the schema; Compile then pulls in its includes and builds the
                // types used by Validate and GetXTables.
                this.ss.Add(sc);

                try
                {
                    // Compile failures are reported as the same "Invalid XSD" message as read
                    // errors.
                    this.ss.Compile();
                }
                catch (Exception)
                {
                    throw new Exception("Invalid XSD");
                }
            }

            /// <summary>
            /// Validates the whole document against the compiled set. Problems reach the handler
            /// instead of being thrown, so the caller collects them all.
            /// </summary>
            public void Validate(XDocument doc, System.Xml.Schema.ValidationEventHandler validationEventHandler)
            {
                doc.Validate(ss, validationEventHandler);
            }

            /// <summary>
            /// Builds, once per Converter, a map from feature name to its ordered fields (schema
            /// type code, mandatory when minOccurs is 1), taking only bribezo elements derived from
            /// AbstractFeatureType.
            /// </summary>
            public OrderedDictionary<String, OrderedDictionary<String, Tuple<XmlTypeCode, Boolean>>> GetXTables()
            {
                // Built once per Converter and then returned from the cache on later calls.
                if (_xtables == null)
                {
                    // Without a schema for the bribezo namespace in the set there is no map, and
                    // null is returned.
                    XmlSchema sch = ss.Schemas(ns_bribezo).OfType<XmlSchema>().FirstOrDefault();
                    if (sch == null)
                        return null;

                    OrderedDictionary<String, OrderedDictionary<String, Tuple<XmlTypeCode, Boolean>>> xt = new OrderedDictionary<String, OrderedDictionary<String, Tuple<XmlTypeCode, Boolean>>>();
                    // Keeps global elements whose type is in the bribezo namespace and derives
                    // directly from AbstractFeatureType with group content. Other elements,
                    // including abstract bases, do not become feature tables.
                    foreach (XmlSchemaElement el in sch.Elements.Values.OfType<XmlSchemaElement>()
                        .Where(el => StringComparer.InvariantCultureIgnoreCase.Compare(el.SchemaTypeName.Namespace, ns_bribezo) == 0
                            && el.ElementSchemaType.BaseXmlSchemaType is XmlSchemaComplexType && (el.ElementSchemaType.BaseXmlSchemaType as XmlSchemaComplexType).Name == "AbstractFeatureType"
                            && (el.ElementSchemaType.BaseXmlSchemaType as XmlSchemaComplexType).ContentTypeParticle is XmlSchemaGroupBase)
                        )
                    {
                        OrderedDictionary<String, Tuple<XmlTypeCode, Boolean>> cols = new OrderedDictionary<String, Tuple<XmlTypeCode, Boolean>>();
                        foreach (var e in ((el.ElementSchemaType as XmlSchemaComplexType).ContentTypeParticle as XmlSchemaGroupBase).Items.OfType<XmlSchemaElement>()
                            .Where(itm => StringComparer.InvariantCultureIgnoreCase.Compare(itm.QualifiedName.Namespace, ns_bribezo) == 0))
                        {
                            // Columns follow the schema's element order, which CreateXmlDB keeps
                            // when writing features. The flag is true only for minOccurs of
                            // exactly 1 and marks the field as mandatory.
                            cols.Add(e.Name, Tuple.Create(e.ElementSchemaType.TypeCode, e.MinOccurs == 1));
                        }

                        // The schema element "Public" is keyed as "PublicPlace"; CreateXmlDB maps
                        // that key back to "Public" when writing.
                        if (el.Name == "Public")
                            xt.Add("PublicPlace", cols);
                        else
                            xt.Add(el.Name, cols);
                    }

                    _xtables = xt;
                }
                return _xtables;
            }
            
            /// <summary>
            /// Redirects remote includes of the schema to local copies under XSD/include, so that
            /// compiling works offline.
            /// </summary>
            public class FileResolver : XmlUrlResolver {
                public static string str = "";
                /// <summary>
                /// Matches every "/" and every "." except the one that starts a final extension of
                /// up to five characters.
                /// </summary>
                private static readonly Regex rx = new Regex(@"(\.(?![^.]{0,5}$)|/)", RegexOptions.Compiled);
                
                private String _dir;

                public FileResolver(String dir)
                {
                    this._dir = dir;
                }

                public override Object GetEntity(Uri absoluteUri, String role, Type ofObjectToReturn)
                {
                    return base.GetEntity(absoluteUri, role, ofObjectToReturn);
                }

                public override Uri ResolveUri(Uri baseUri, String relativeUri)
                {
                    // Only absolute non-file URIs, such as http includes, are redirected. Relative
                    // and file references resolve normally.
                    Uri absUri = new Uri(relativeUri, UriKind.RelativeOrAbsolute);
                    if (absUri.IsAbsoluteUri && !absUri.IsFile)
                    {
                        str = absUri.LocalPath;
                        if (str.StartsWith("/"))
                            str = str.Remove(0, 1);
                                
                        // Continuing the example, the regex turns the path into
                        // "gml_3_1_1_base_gml.xsd". The "XSD/" prefix is needed because _dir has
                        // no trailing slash, so resolving against it replaces its last segment:
                        // ".../XSD" becomes ".../XSD/include/gml_3_1_1_base_gml.xsd".
                        str = "XSD/include/" + rx.Replace(str, "_");

                        return base.ResolveUri(new Uri(_dir), str);
                        
                    }
                    else
                        if (baseUri.OriginalString == "")
                            return base.ResolveUri(new Uri(new Uri(_dir), "XSD/bribezo.xsd"), relativeUri);
                        else
                            return base.ResolveUri(baseUri, relativeUri);
                }
            }
        }

        /// <summary>
        /// One selectable output coordinate system: code for srsName, title for display, the host
        /// clause, and whether picking it opens the projection picker.
        /// </summary>
        private class PrjData
        {
            /// <summary>
            /// Lon/lat is detected by a clause starting with "CoordSys Earth Projection 1,", and a
            /// planar scheme by "CoordSys NonEarth", ignoring case and leading spaces.
            /// </summary>
            private static Regex rx_ll = new Regex(@"^\s*CoordSys\s+Earth\s+Projection\s+1\,", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            private static Regex rx_ps = new Regex(@"^\s*CoordSys\s+NonEarth", RegexOptions.IgnoreCase | RegexOptions.Compiled);

            public string Code { get; set; }
            public string Title { get; set; }
            public string Prj { get; set; }

            /// <summary>
            /// Passing null throws from Regex.IsMatch. The callers pass window clauses or entries
            /// from the preset list.
            /// </summary>
            public static Boolean IsPlanSchema(String prj)
            {
                return rx_ps.IsMatch(prj);
            }

            public static Boolean IsLonLat(String prj)
            {
                return rx_ll.IsMatch(prj);
            }
   
            /// <summary>
            /// Computed once on first read: true when the clause is lon/lat. The value is cached in
            /// inverseCoord and not recomputed if Prj later changes.
            /// </summary>
            public Boolean InverseCoord1
            {
                get
                {
                    if (!inverseCoord.HasValue)
                    {
                        if (!String.IsNullOrWhiteSpace(Prj) && IsLonLat(Prj))
                            inverseCoord = true;
                        else
                            inverseCoord = false;
                    }

                    return inverseCoord.Value;
                }
            }

            /// <summary>
            /// Marks the "choose" sentinel. EditValueChanging replaces it before it can become the
            /// value, so the export never sees it.
            /// </summary>
            public Boolean Manual { get; set; }

            private Boolean? inverseCoord = null;

            public PrjData(string code, string title, string prj, Boolean Manual)
            {
                this.Code = code;
                this.Title = title;
                this.Prj = prj;
                this.Manual = Manual;
            }

            /// <summary>
            /// The combo shows the title, so it must not be null for items in be_Prj.
            /// </summary>
            public override string ToString()
            {
                return this.Title.ToString();
            }
        }

        /// <summary>
        /// en-US formatting gives "." as the decimal separator for attribute values written into
        /// the GML.
        /// </summary>
        private CultureInfo en_us = new CultureInfo("en-us");

        /// <summary>
        /// Culture used for the envelope corners, so that coordinates are always written with a "."
        /// separator.
        /// </summary>
        public static CultureInfo cul_en
        {
            get { return CultureInfo.GetCultureInfo("en-US"); }
        }

        /// <summary>
        /// Builds the feature collection from the loaded SQLite tables. It returns the problems
        /// found together with the document, and sets bMulti when any loaded geometry is a multi
        /// type. It runs on a worker thread and reaches the UI only through Invoke.
        /// </summary>
        private Tuple<List<Tuple<String, String, String, XmlSeverityType>>, XDocument> CreateXmlDB(SQLiteConnection con, Dictionary<String, List<Tuple<String, String>>> tables, PrjData pData, Boolean invertAxis, Boolean saveNil, TypeMulti tMulti, out Boolean bMulti)
        {
            try
            {
                bMulti = false;

                XNamespace ns_xlink = XNamespace.Get("http://www.w3.org/1999/xlink");
                XNamespace gml = XNamespace.Get("http://www.opengis.net/gml");
                XNamespace xs = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");
                XNamespace ns_bribezo = XNamespace.Get("http://bribezo");

                List<Tuple<String, String, String, XmlSeverityType>> errs = new List<Tuple<String, String, String, XmlSeverityType>>();

                // The root gets a fresh random gml:id on every export. The bribezo namespace is
                // declared as the default, so feature elements need no prefix.
                XDocument doc = new XDocument(
                        new XDeclaration("1.0", "utf-8", "true"),
                        new XElement(gml + "FeatureCollection",
                            new XAttribute(gml + "id", "ID_" + Guid.NewGuid()),
                            new XAttribute("xmlns", ns_bribezo.NamespaceName),
                            new XAttribute(XNamespace.Xmlns + "xlink", ns_xlink.NamespaceName),
                            new XAttribute(XNamespace.Xmlns + "gml", gml.NamespaceName),
                            new XAttribute(XNamespace.Xmlns + "xsi", xs.NamespaceName)
                   ));
                XElement xRoot = doc.Root;


                // The extent is read here, on a worker thread, using the same parsing rules as the
                // handlers on the UI thread.
                Double minX = txt_minX.EditValue as String == null? Convert.ToDouble(txt_minX.EditValue): double.TryParse(txt_minX.EditValue as String, out minX)? minX : 0;
                Double maxX = txt_maxX.EditValue as String == null ? Convert.ToDouble(txt_maxX.EditValue) : double.TryParse(txt_maxX.EditValue as String, out maxX) ? maxX : 0;
                Double minY = txt_minY.EditValue as String == null ? Convert.ToDouble(txt_minY.EditValue) : double.TryParse(txt_minY.EditValue as String, out minY) ? minY : 0;
                Double maxY = txt_maxY.EditValue as String == null ? Convert.ToDouble(txt_maxY.EditValue) : double.TryParse(txt_maxY.EditValue as String, out maxY) ? maxY : 0;

                // With invertAxis, both corners swap X and Y, to match the axis swap MyGMLWriter
                // applies to geometry.
                if (invertAxis)
                {
                    Double x;
                    x = minX;
                    minX = minY;
                    minY = x;
                    x = maxX;
                    maxX = maxY;
                    maxY = x;
                }

                // Manual systems have no code, so their envelope carries no srsName. For example,
                // EPSG:4326 with corners 37.5, 55.7 and 38, 56 gives lowerCorner "37.5 55.7" and
                // upperCorner "38 56".
                if (String.IsNullOrWhiteSpace(pData.Code))
                    xRoot.Add(new XElement(gml + "boundedBy",
                        new XElement(gml + "Envelope",
                            new XElement(gml + "lowerCorner", String.Format(cul_en, "{0:G} {1:G}", minX, minY)),
                            new XElement(gml + "upperCorner", String.Format(cul_en, "{0:G} {1:G}", maxX, maxY))
                    )));
                else
                    xRoot.Add(new XElement(gml + "boundedBy",
                        new XElement(gml + "Envelope",
                            new XAttribute("srsName", pData.Code),
                            new XElement(gml + "lowerCorner", String.Format(cul_en, "{0:G} {1:G}", minX, minY)),
                            new XElement(gml + "upperCorner", String.Format(cul_en, "{0:G} {1:G}", maxX, maxY))
                    )));

                var xTabDef = cnv.GetXTables();
                // Only schema features that have loaded tables are written, and they are written
                // in schema order. The name match ignores case.
                foreach (var tab in xTabDef.Join(tables, t1 => t1.Key, t2 => t2.Key, (t1, t2) => Tuple.Create(t1, t2), StringComparer.CurrentCultureIgnoreCase))
                {
                    Dictionary<String, Tuple<Int32, Dictionary<String, Int32>>> rdIdx = new Dictionary<String, Tuple<Int32, Dictionary<String, Int32>>>(StringComparer.CurrentCultureIgnoreCase);
                    HashSet<FgfHelper.FdoGeometryType> gTypes = new HashSet<FgfHelper.FdoGeometryType>();
                    // First pass over every table for this feature: find the geometry column and
                    // the column indexes, and gather the geometry types. The second pass needs the
                    // combined types of all tables before it decides on promotion to multi.
                    foreach (var dbt in tab.Item2.Value)
                    {
                        //получаем список колонок для таблицы
                        Int32 iGeom = -1;
                        String gName = "";
                        Dictionary<String, Int32> allNames = new Dictionary<String, Int32>(StringComparer.CurrentCultureIgnoreCase);
                        
                        // Invoke marshals the progress update to the UI thread. This works because
                        // the UI thread is awaiting this task, not blocked on it.
                        Invoke(new Action(() => { progress.Text = String.Format("Получаем список полей для '{0}'", dbt.Item1); }));

                        SQLiteCommand cm = con.CreateCommand();
                        cm.CommandText = String.Format("SELECT * FROM {0} Limit 1", dbt.Item2);


                        using (SQLiteDataReader rd = cm.ExecuteReader())
                        {
                            for (Int32 i = 0; i < rd.FieldCount; i++)
                            {
                                // The first column reported as BLOB is taken as the geometry. All
                                // other columns, including GLOBALID, go into the name-to-index
                                // map.
                                if (iGeom < 0 && rd.GetDataTypeName(i) == "BLOB")
                                {
                                    iGeom = i;
                                    gName = rd.GetName(i);
                                }
                                else
                                {
                                    allNames.Add(rd.GetName(i), i);
                                }
                            }

                            // Without a geometry column the table is reported and skipped. The
                            // continue leaves it out of rdIdx, so the second pass skips it too.
                            if (iGeom < 0)
                            {
                                errs.Add(Tuple.Create(dbt.Item1, "", "Не найдено поле с геометрией. Таблица не загружена. Возможно в таблице первая строка без геометрии.", XmlSeverityType.Error));
                                continue;
                            }
                        }

                        rdIdx.Add(dbt.Item2, Tuple.Create(iGeom, allNames));

                        //определяем мультигеометрии
                        Invoke(new Action(() => { progress.Text = String.Format("Определение типа геометрии для '{0}'", dbt.Item1); }));

                        cm = con.CreateCommand();
                        // Gets the distinct geometry type codes from the first byte of each blob:
                        // HEX gives two hex digits, which are then cast to an integer. For
                        // example, byte 0x03 gives "03", that is 3.
                        cm.CommandText = String.Format("SELECT DISTINCT CAST(HEX(SUBSTR({0}, 1, 1)) AS INTEGER) t FROM {1}", gName, dbt.Item2);

                        using (SQLiteDataReader rd = cm.ExecuteReader())
                            gTypes.UnionWith(new HashSet<FgfHelper.FdoGeometryType>(
                                rd.OfType<DbDataRecord>().Select(r => (FgfHelper.FdoGeometryType)Convert.ToInt32(r[0])).ToList()));
                    }

                    Boolean mPoint = false;
                    Boolean mLine = false;
                    Boolean mPolygon = false;

                    // Each multi type found in any table of this feature turns on promotion of the
                    // matching single type for the whole feature, and sets bMulti for the caller.
                    if (gTypes.Contains(FgfHelper.FdoGeometryType.MultiPoint))
                    {
                        mPoint = true;
                        bMulti = true;
                    }
                    if (gTypes.Contains(FgfHelper.FdoGeometryType.MultiLineString))
                    {
                        mLine = true;
                        bMulti = true;
                    }
                    if (gTypes.Contains(FgfHelper.FdoGeometryType.MultiPolygon))
                    {
                        mPolygon = true;
                        bMulti = true;
                    }

                    //создаём XML
                    foreach (var dbt in tab.Item2.Value)
                    {
                        // Tables that failed column discovery are skipped here.
                        if (rdIdx.ContainsKey(dbt.Item2))
                        {
                            Int32 iGeom = rdIdx[dbt.Item2].Item1;
                            var names = rdIdx[dbt.Item2].Item2;

                            Invoke(new Action(() => { progress.Text = String.Format("Создание GML для '{0}'", dbt.Item1); }));

                            SQLiteCommand cm = con.CreateCommand();
                            cm.CommandText = String.Format("SELECT * FROM {0}", dbt.Item2);
                            using (SQLiteDataReader rd = cm.ExecuteReader())
                                foreach (IDataRecord gdr in rd.Cast<IDataRecord>())
                                {
                                    XElement g;

                                    // The "PublicPlace" key is turned back into the schema's
                                    // element name "Public".
                                    if (tab.Item1.Key == "PublicPlace")
                                        g = new XElement(ns_bribezo + "Public");
                                    else
                                        g = new XElement(ns_bribezo + tab.Item1.Key);

                                    // Fields are written in schema order. A schema field with no
                                    // matching column is treated like a null value.
                                    foreach (var cns in tab.Item1.Value)
                                    {
                                        Int32 colIdx;
                                        // Column names are matched without regard to case because
                                        // allNames uses a case-insensitive comparer.
                                        Object o = names.TryGetValue(cns.Key, out colIdx) ? gdr[colIdx] : DBNull.Value;
                                        if (o != DBNull.Value)
                                        {
                                            String v = Convert.ToString(o, en_us);
                                            // A value of "0" in an optional positiveInteger field
                                            // counts as empty, because 0 is not a positive
                                            // integer: it becomes xsi:nil with saveNil and is
                                            // dropped otherwise. A mandatory 0 is written as it
                                            // is.
                                            if (v == "0" && cns.Value.Item1 == XmlTypeCode.PositiveInteger && !cns.Value.Item2)
                                            {
                                                if (saveNil)
                                                    g.Add(new XElement(ns_bribezo + cns.Key, new XAttribute(xs + "nil", "true")));
                                            }
                                            else
                                                g.Add(new XElement(ns_bribezo + cns.Key, v));
                                        }
                                        else
                                            if (saveNil && !cns.Value.Item2)
                                                g.Add(new XElement(ns_bribezo + cns.Key, new XAttribute(xs + "nil", "true")));
                                    }

                                    // The GLOBALID value labels every message for this row. A null
                                    // id gives an empty uuid.
                                    String uuid = "";
                                    if (gdr[ukName] != DBNull.Value)
                                        uuid = Convert.ToString(gdr[ukName]);

                                    // Each geometry problem below is recorded as an error, but the
                                    // feature is still added without geometry, so the document
                                    // stays complete for validation.
                                    if (gdr[iGeom] != DBNull.Value)
                                    {
                                        Byte[] b = (Byte[])gdr[iGeom];
                                        WKBReader wr = new WKBReader();
                                        // The blob is converted to WKB by FgfHelper. A null result
                                        // is reported as an empty geometry.
                                        var Wkb = new FgfHelper(b).WKB;
                                        if (Wkb != null)
                                        {
                                            Geometry wkb = wr.Read(new FgfHelper(b).WKB);
                                            if (wkb != null)
                                            {
                                                // Invalid geometry is reported but still written.
                                                // Validity only adds a message.
                                                IsValidOp isValidOp = new IsValidOp(wkb);
                                                if (!isValidOp.IsValid)
                                                    errs.Add(Tuple.Create(dbt.Item1, uuid, String.Format("Некорректная геометрия: {0}", isValidOp.ValidationError), XmlSeverityType.Error));

                                                // With promotion on, single geometries are wrapped
                                                // only when their multi form occurs in the same
                                                // feature, so each feature class can end up with one
                                                // geometry kind. Multi geometries pass through as
                                                // they are.
                                                if (tMulti.Value != FrmExportGML.TypeMulti.TypeValue.None)
                                                {
                                                    if (wkb is NetTopologySuite.Geometries.Point)
                                                    {
                                                        if (mPoint)
                                                            wkb = new NetTopologySuite.Geometries.MultiPoint(new [] { (NetTopologySuite.Geometries.Point)wkb });
                                                    }
                                                    else if (wkb is NetTopologySuite.Geometries.LineString)
                                                    {
                                                        if (mLine)
                                                            wkb = new NetTopologySuite.Geometries.MultiLineString(new [] { (NetTopologySuite.Geometries.LineString)wkb });
                                                    }
                                                    else if (wkb is NetTopologySuite.Geometries.Polygon)
                                                    {
                                                        if (mPolygon)
                                                            wkb = new NetTopologySuite.Geometries.MultiPolygon(new [] { (NetTopologySuite.Geometries.Polygon)wkb });
                                                    }
                                                    else if (wkb is NetTopologySuite.Geometries.MultiPoint || wkb is NetTopologySuite.Geometries.MultiLineString || wkb is NetTopologySuite.Geometries.MultiPolygon)
                                                    {
                                                    }
                                                    else if (wkb is NetTopologySuite.Geometries.GeometryCollection)
                                                    {
                                                        // Multi types are checked on the branch above
                                                        // because they derive from GeometryCollection in
                                                        // NetTopologySuite. Only true mixed collections
                                                        // reach this branch and are rejected.
                                                        errs.Add(Tuple.Create(dbt.Item1, uuid, "Использование коллекций не допускается", XmlSeverityType.Error));
                                                    }
                                                    else
                                                        errs.Add(Tuple.Create(dbt.Item1, uuid, "Неподдерживаемый тип геометрии", XmlSeverityType.Error));
                                                }
                                                else
                                                {
                                                    // With promotion off (None), single geometries are
                                                    // accepted, existing multi geometries only raise a
                                                    // warning, and collections and other types are
                                                    // errors.
                                                    if (wkb is NetTopologySuite.Geometries.Point)
                                                    {
                                                    }
                                                    else if (wkb is NetTopologySuite.Geometries.LineString)
                                                    {
                                                    }
                                                    else if (wkb is NetTopologySuite.Geometries.Polygon)
                                                    {
                                                    }
                                                    else if (wkb is NetTopologySuite.Geometries.MultiPoint || wkb is NetTopologySuite.Geometries.MultiLineString || wkb is NetTopologySuite.Geometries.MultiPolygon)
                                                    {
                                                        errs.Add(Tuple.Create(dbt.Item1, uuid, "Использована мультигеометрия", XmlSeverityType.Warning));
                                                    }
                                                    else if (wkb is NetTopologySuite.Geometries.GeometryCollection)
                                                    {
                                                        errs.Add(Tuple.Create(dbt.Item1, uuid, "Использование коллекций не допускается", XmlSeverityType.Error));
                                                    }
                                                    else
                                                        errs.Add(Tuple.Create(dbt.Item1, uuid, "Неподдерживаемый тип геометрии", XmlSeverityType.Error));
                                                }

                                                // Geometry is written through MyGMLWriter, which is
                                                // given the same axis flag as the envelope.
                                                MyGMLWriter wr2 = new MyGMLWriter(invertAxis);

                                                XmlReader rnm = null;
                                                // Writer mode follows chk_v2: unchecked means the v3
                                                // form, which matches the schema variant chosen in
                                                // Converter.Init.
                                                rnm = wr2.Write(wkb, !chk_v2.Checked);
                                                XElement x = XElement.Load(rnm);
                                                // Attributes the writer put on the root geometry
                                                // element are removed before it is added to the
                                                // feature.
                                                x.RemoveAttributes();
                                                g.Add(x);
                                            }
                                            else
                                                errs.Add(Tuple.Create(dbt.Item1, uuid, "Пустая или некорректная геометрия", XmlSeverityType.Error));
                                        }
                                        else
                                            errs.Add(Tuple.Create(dbt.Item1, uuid, "Пустая геометрия", XmlSeverityType.Error));

                                    }
                                    else
                                        errs.Add(Tuple.Create(dbt.Item1, uuid, "Пустая геометрия", XmlSeverityType.Error));

                                    // The comment must be the feature's last node: ValidateDB
                                    // looks for it there to map schema errors back to table and
                                    // uuid. btn_OK_Click removes every comment before saving.
                                    XComment m = new XComment(String.Format("<RecordInfo table=\"{0}\" uuid=\"{1}\"/>", dbt.Item1, uuid));
                                    g.Add(m);

                                    XElement xMem = new XElement(gml + "featureMember");
                                    xMem.Add(g);
                                    xRoot.Add(xMem);
                                }
                        }
                    }

                    // More than one geometry type in a feature is a warning, unless it is exactly
                    // a single type paired with its own multi type, such as Point with MultiPoint.
                    if (gTypes.Count > 1)
                    {
                        if (!(
                            (gTypes.Count == 2 && gTypes.Contains(FgfHelper.FdoGeometryType.Point) && gTypes.Contains(FgfHelper.FdoGeometryType.MultiPoint)) ||
                            (gTypes.Count == 2 && gTypes.Contains(FgfHelper.FdoGeometryType.LineString) && gTypes.Contains(FgfHelper.FdoGeometryType.MultiLineString)) ||
                            (gTypes.Count == 2 && gTypes.Contains(FgfHelper.FdoGeometryType.Polygon) && gTypes.Contains(FgfHelper.FdoGeometryType.MultiPolygon)))
                            )
                            errs.Add(Tuple.Create(tab.Item1.Key, "", "Различные типы геометрии в одном классе объектов.", XmlSeverityType.Warning));
                    }
                }
                return Tuple.Create(errs, doc);
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the full inner exception text, and the partial
                // document is dropped.
                throw new Exception(String.Format("Произошла ошибка при создании GML\n{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Set by btn_OK_Click on success and on failure; GetParameters hands it to the caller
        /// after OK.
        /// </summary>
        public List<Tuple<String, String, String, XmlSeverityType>> Errs { get; private set; }

        /// <summary>
        /// Selecting index 0 fires SelectedValueChanged at once, so the extent is filled before the
        /// dialog is shown.
        /// </summary>
        private void Init(RalveVio.MbCommands.MiWindowInfo[] wnds)
        {
            list.DataSource = wnds;
            list.SelectedIndex = 0;
        }

        /// <summary>
        /// Checks GLOBALID across every loaded table of every schema feature. It reports tables
        /// that have rows with no id, and ids used more than once, whether within one table or
        /// across tables. Unexpected failures become a single error entry.
        /// </summary>
        private List<Tuple<String, String, String, XmlSeverityType>> ValidateUUID(SQLiteConnection con, Dictionary<String, List<Tuple<String, String>>> tables)
        {
            try
            {
                var xTabDef = cnv.GetXTables();

                StringBuilder sb = new StringBuilder();

                // Same join as in CreateXmlDB, but ignoring case with the invariant culture.
                foreach (var t in xTabDef.Join(tables, t1 => t1.Key, t2 => t2.Key, (t1, t2) => Tuple.Create(t1, t2), StringComparer.InvariantCultureIgnoreCase))
                {
                    foreach (var tt in t.Item2.Value)
                    {
                        if (sb.Length > 0)
                            sb.AppendLine("UNION ALL");
                        
                        // Each loaded table adds (id, source table name) to a UNION ALL. Quotes in
                        // the source name are doubled for the SQL literal.
                        sb.AppendFormat("SELECT {0}, '{1}' tName FROM {2}", ukName, tt.Item1.Replace("'", "''"), tt.Item2);
                        sb.AppendLine();
                    }
                }

                // Wrapping the union in parentheses lets it serve as a subquery in both queries
                // below.
                sb.Insert(0, "(" + Environment.NewLine);
                sb.Append(")");

                // First query: the names of the tables that contain at least one null or empty id.
                // Each is reported once.
                String query = String.Format("SELECT distinct tName FROM {1} t WHERE ({0} IS NULL) OR ({0} = \"\")", ukName, sb);
                SQLiteCommand cm = con.CreateCommand();
                cm.CommandText = query;
                List<Tuple<String, String>> errs;
                using (SQLiteDataReader rd = cm.ExecuteReader())
                    errs = rd.Cast<IDataRecord>().Select(r => new Tuple<String, String>(null, r.GetString(0))).ToList();

                // The same union is filtered to non-empty ids, so blank ids are not also counted
                // as duplicates.
                sb.Insert(0, String.Format("(SELECT {0}, tName FROM ", ukName));
                sb.AppendFormat(" WHERE ({0} IS NOT NULL) AND ({0} <> \"\"))", ukName);


                // Self-join on id with count > 1 finds ids that occur more than once. GROUP_CONCAT
                // then lists the distinct tables they occur in. For example, id "A" in tables T1
                // and T2 yields ("A", "T1,T2").
                query = String.Format(@"
SELECT {0}, GROUP_CONCAT(DISTINCT tName) FROM
{1} t
WHERE
{0} IN
(
SELECT t1.{0}
FROM
{1} t1 JOIN
{1} t2 ON t1.{0} = t2.{0}
GROUP BY t1.{0}
HAVING count(*) > 1
)
GROUP BY {0}", ukName, sb);

                cm = con.CreateCommand();
                cm.CommandText = query;
                using (SQLiteDataReader rd = cm.ExecuteReader())
                    errs.AddRange(rd.Cast<IDataRecord>().Select(r => Tuple.Create(r.GetString(0), r.GetString(1))));

                // Rows from the first query have a null id and become "id not filled" errors.
                // Duplicates are split on the concatenated table list.
                return errs.Select(err =>
                {
                    if (err.Item1 == null)
                        return new Tuple<String, String, String, XmlSeverityType>(err.Item2, "", "В таблице не заполнено поле Уникального идентификатора.", XmlSeverityType.Error);
                    else
                    {
                        // One table name means the id repeats within that table. Several names
                        // produce a cross-table message that is attributed to the first table
                        // listed.
                        String[] tabs = err.Item2.Split(',');
                        if (tabs.Length == 1)
                            return new Tuple<String, String, String, XmlSeverityType>(tabs[0], err.Item1, String.Format("Уникальный идентификатор '{0}' встречается несколько раз в таблице.", err.Item1), XmlSeverityType.Error);
                        else
                            return new Tuple<String, String, String, XmlSeverityType>(tabs[0], err.Item1, String.Format("Уникальный идентификатор '{0}' встречается в таблицах {1}", err.Item1, err.Item2), XmlSeverityType.Error);
                    }
                }).ToList();

            }
            catch (Exception ex)
            {
                return new List<Tuple<String, String, String, XmlSeverityType>> { new Tuple<String, String, String, XmlSeverityType>("", "", String.Format("Непредвиденная ошибка при проверке Уникальных идинтификаторов: {0}", ex.ToString()), XmlSeverityType.Error) };
            }
        }

        /// <summary>
        /// Runs the rule lines of XSD/mandatory.csv against the loaded tables and reports each row
        /// whose named field is empty. A failure stops further checks but keeps the errors found so
        /// far.
        /// </summary>
        private List<Tuple<String, String, String, XmlSeverityType>> ValidateMandatory(SQLiteConnection con, Dictionary<String, List<Tuple<String, String>>> tables)
        {
            List<Tuple<String, String, String,XmlSeverityType>> errs = new List<Tuple<String, String, String,XmlSeverityType>>();
            try
            {
                String dir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "XSD");

                // Line format: schema table; column; s or n; an optional extra SQL condition.
                // Blank lines and lines starting with "#" are ignored.
                foreach (String l in File.ReadLines(Path.Combine(dir, "mandatory.csv"), System.Text.Encoding.UTF8))
                {
                    if (!String.IsNullOrWhiteSpace(l) && !l.StartsWith("#"))
                    {
                        // Fields are trimmed after the split on ';'. A line with fewer than three
                        // fields throws when it is indexed, which ends all checks through the
                        // outer catch.
                        String[] v = l.Split(';');

                        List<String> vals = v.Select(v1 => v1.Trim()).ToList();

                        SQLiteCommand cm = con.CreateCommand();
                        // Rules for schema tables that have nothing loaded are ignored; the
                        // dictionary lookup ignores case.
                        if (tables.ContainsKey(vals[0]))
                            foreach (Tuple<String, String> t in tables[vals[0]])
                            {
                                // "s" treats null or the empty string as missing, and "n" treats
                                // null or 0 as missing. Example: "Road;Name;s;Kind=2" gives WHERE
                                // (Name IS NULL OR Name="") AND (Kind=2).
                                if (vals[2].ToLower() == "s")
                                    cm.CommandText = String.Format("SELECT {0} FROM {1} WHERE ({2} IS NULL OR {2}=\"\") {3}", ukName, t.Item2, vals[1], vals.Count > 3 ? String.Format("AND ({0})", vals[3]) : "");
                                else if (vals[2].ToLower() == "n")
                                    cm.CommandText = String.Format("SELECT {0} FROM {1} WHERE ({2} IS NULL OR {2}=0) {3}", ukName, t.Item2, vals[1], vals.Count > 3 ? String.Format("AND ({0})", vals[3]) : "");
                                else
                                    throw new Exception(string.Format("Неизвестный тип данных '{0}' в файле проверок", vals[2].ToLower()));

                                try
                                {
                                    using (SQLiteDataReader rd = cm.ExecuteReader())
                                        errs.AddRange(rd.Cast<IDataRecord>().Select(r => new Tuple<String, String, String, XmlSeverityType>(t.Item1, r[0] == DBNull.Value ? "" : r.GetString(0), String.Format("Не заполнено поле '{0}'.", vals[1]), XmlSeverityType.Error)));
                                }
                                catch (Exception ex)
                                {
                                    // The failing rule line is put into the message, then reported
                                    // by the outer catch as one error.
                                    throw new Exception(String.Format("Проверка '{0}' вызвала ошибку:{1}", l, ex.ToString()));
                                }
                            }
                    }
                }
                return errs;
            }
            catch (Exception ex)
            {
                errs.Add(new Tuple<String, String, String,XmlSeverityType>("", "", String.Format("Непредвиденная ошибка при проверке Обязательных полей: {0}", ex.ToString()), XmlSeverityType.Error));
                return errs;
            }
        }

        /// <summary>
        /// Validates the generated document and turns each schema message into a (table, uuid,
        /// message, severity) tuple, using the RecordInfo comment of the feature involved.
        /// </summary>
        private List<Tuple<String, String, String, XmlSeverityType>> ValidateDB(XDocument doc)
        {
            List<Tuple<String, String, String, XmlSeverityType>> errs = new List<Tuple<String, String, String, XmlSeverityType>>();
            try
            {
                // Each validation event comes with the node it concerns; the handler looks for the
                // record comment on that node or on its parent.
                cnv.Validate(doc, delegate(Object o, ValidationEventArgs ev)
                {
                    try
                    {
                        // The node is itself a feature, whose last node is the RecordInfo comment
                        // added by CreateXmlDB.
                        if (o is XElement && (o as XElement).LastNode is XComment)
                        {
                            XElement m = XElement.Parse(((o as XElement).LastNode as XComment).Value);
                            errs.Add(Tuple.Create(m.Attribute("table").Value, m.Attribute("uuid").Value, ev.Message, ev.Severity));
                        }
                        else if (o is XElement && (o as XElement).Parent != null && (o as XElement).Parent.LastNode is XComment)
                        {
                            // The node is a property of a feature, so the record comment sits on
                            // its parent.
                            XElement m = XElement.Parse(((o as XElement).Parent.LastNode as XComment).Value);
                            errs.Add(Tuple.Create(m.Attribute("table").Value, m.Attribute("uuid").Value, ev.Message, ev.Severity));
                        }
                        else
                            errs.Add(new Tuple<String, String, String, XmlSeverityType>(null, null, ev.Message, ev.Severity));
                    }
                    catch (Exception )
                    {
                        errs.Add(new Tuple<String, String, String, XmlSeverityType>(null, null, ev.Message, ev.Severity));
                    }
                });

                return errs;
            }
            catch (Exception ex)
            {
                errs.Add(new Tuple<String, String, String, XmlSeverityType>("", "", String.Format("Непредвиденная ошибка при проверке GML: {0}", ex.ToString()), XmlSeverityType.Error));
                return errs;
            }
        }
        
        
        /// <summary>
        /// Runs the whole export and keeps the UI responsive by awaiting worker tasks. On success
        /// it stores the messages in Errs and closes the dialog with OK; on failure it shows the
        /// exception and leaves the dialog open.
        /// </summary>
        private async void btn_OK_Click(object sender, EventArgs e)
        {
            List<Tuple<String, String, String, XmlSeverityType>> allErrors = new List<Tuple<String, String, String, XmlSeverityType>>();
            List<Tuple<String, String, String, XmlSeverityType>> warnings = new List<Tuple<String, String, String, XmlSeverityType>>();
            
            try
            {
                PrjData ed = be_Prj.EditValue as PrjData;
                Dictionary<String, List<Tuple<String, String>>> tables = new Dictionary<String, List<Tuple<String, String>>>(StringComparer.OrdinalIgnoreCase);
                XDocument doc = new XDocument();
                Boolean hasMulti = false;

                // These early returns happen before the form is locked; the finally still runs
                // DoEnabled(true).
                if (ed == null || String.IsNullOrWhiteSpace(ed.Prj) || list.SelectedIndex < 0)
                    return;

                Int32 id = (Int32)list.SelectedValue;

                String visProj = GetWindowPrj(id);
                String newProj = ed.Prj;
                // Converting between a planar scheme and a georeferenced system in either
                // direction needs confirmation. Answering No aborts before anything is loaded.
                if (PrjData.IsPlanSchema(visProj) && !PrjData.IsPlanSchema(newProj))
                {
                    if (XtraMessageBox.Show(this, "Пересчёт из План-Схемы вероятно будет некорректен.\nТребуется сменить проекцию базы данных\nПродолжить?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;
                }
                else if (!PrjData.IsPlanSchema(visProj) && PrjData.IsPlanSchema(newProj))
                {
                    if (XtraMessageBox.Show(this, "Пересчёт в План-Схему вероятно будет некорректен.\nПродолжить?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;
                }

                DoEnabled(false);

                // The schema is always prepared in multi form. It uses the v3 form unless chk_v2
                // is checked, and allows nillable fields only for OGR output with "save empty"
                // set.
                cnv.Init(true, !chk_v2.Checked, chk_saveNil.Checked && (cmb_multigeometry.EditValue as TypeMulti).Value == TypeMulti.TypeValue.OGR);

                var xTabDef = cnv.GetXTables();

                Int32 l = 1;

                // Temporary names from the host are disposed at the end of the block; the SQLite
                // file created below is named after it with a ".sqlite" suffix.
                using (RalveVio.TempName fgsTempsql = RalveVio.MiHost.GetTempName())
                {
                    // Every run starts from a copy of the bundled empty database, so the tables
                    // created by earlier runs never mix in.
                    File.Copy(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "DB", "empty.sqlite"), fgsTempsql.Temp + ".sqlite");

                    // Opens a host server connection to the new SQLite file; Commit Table writes
                    // the layers into it through this connection.
                    Int32 srv = RalveVio.MiHost.MB.EvalCommandI(String.Format("Server_Connect(\"FDO\", \"File={0};PROVIDER=OSGeo.SQLite;UseFdoMetadata=TRUE\")", fgsTempsql.Temp + ".sqlite"));
                    // Progress bars are turned off while tables are committed and turned back on
                    // in the finally block.
                    RalveVio.MiHost.MB.EvalCommand("Set ProgressBars Off");
                    try
                    {
                        try
                        {
                            Int32 maxLayer = RalveVio.MiHost.MB.EvalCommandI(String.Format("MapperInfo({0}, 9)", id));
                            for (Int32 i = 1; i <= maxLayer; i++)
                            {
                                // Layers for which attribute 24 returns 3 are skipped, as in the
                                // extent calculation. Layers turned off (attribute 9 is 0) are
                                // skipped only when requested.
                                if (RalveVio.MiHost.MB.EvalCommandI(String.Format("LayerInfo({0}, {1}, 24)", id, i)) == 3)
                                    continue;
                                
                                if (chk_skipInvisible.Checked && RalveVio.MiHost.MB.EvalCommandI(String.Format("LayerInfo({0}, {1}, 9)", id, i)) == 0)
                                    continue; // Не видимый слой
                                
                                String src = null;
                                String tbl1 = RalveVio.MiHost.MB.EvalCommandS(String.Format("LayerInfo({0}, {1}, 1)", id, i));
                                
                                Int32 tType = RalveVio.MiHost.MB.EvalCommandI(String.Format("TableInfo({0}, 3)", tbl1));
                                // For a view, the source is found by following mappable tables
                                // until the result stops changing or is no longer a view.
                                if (tType == 2) //View
                                {
                                    src = RalveVio.MiHost.MB.GetMappableTable(tbl1); // получаем исходную таблицу/вкладку
                                    if (src != tbl1)
                                    {
                                        tType = RalveVio.MiHost.MB.EvalCommandI(String.Format("TableInfo({0}, 3)", src));
                                        Int32 maxt = 0;
                                        while (tType == 2)
                                        {
                                            String src2 = RalveVio.MiHost.MB.GetMappableTable(src);
                                            if (src2 == src)
                                                break;
                                            src = src2;
                                            tType = RalveVio.MiHost.MB.EvalCommandI(String.Format("TableInfo({0}, 3)", src));
                                            // Guard against endless chains: the loop stops after
                                            // 102 steps, and tType then holds whatever the last
                                            // lookup returned.
                                            if (maxt++ > 100)
                                                break;
                                        }
                                        
                                    }
                                }
                                else
                                    src = tbl1;
                                
                                // Only types 1 and 5 are exported; any other final type is skipped
                                // with a warning.
                                if (tType == 1 || tType == 5) // Таблица или SQL view/вкладка
                                {
                                    try
                                    {
                                        // GLOBALID must exist on the layer's own table, because
                                        // that table is the one committed below.
                                        if (RalveVio.MiHost.MB.GetTableColumnsInfo(tbl1).ContainsKey(ukName))
                                        {
                                            String tablePath = RalveVio.MiHost.MB.GetTablePath(src);
                                            // Only tables stored in the map manager folder under a
                                            // numeric map id and a reg or lnk subfolder are
                                            // exported; the id is used to look up the map's schema
                                            // table name. "/" separates folders as well as "\".
                                            Regex rg = new Regex(String.Format(@"({0})[\\/](?<id>\d+)[\\/](?<typ>({1}|{2}))[\\/]{3}", Regex.Escape(MapMngrConst.dir.FullName), "reg", "lnk", "[^/:*?\"<>|\\\\\\r\\n]+"), RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture);
                                            // The numeric map id captured by the match is what
                                            // looks up the map's schema table name below.
                                            Match m = rg.Match(tablePath);
                                            Int32 mapId;
                                            if (m.Success && Int32.TryParse(m.Groups["id"].Value, out mapId))
                                            {
                                                Int32 typ;
                                                String srcPath, srcTab, tab, wrkDir;
                                                Boolean iTab;
                                                
                                                // GetMap fills tab with the schema table name under
                                                // which this layer is exported.
                                                if (MapMngrCtrl.Prov.GetMap(mapId, out typ, out srcPath, out srcTab, out tab, out wrkDir, out iTab))
                                                {
                                                    // Layers whose schema table is not a feature of the
                                                    // compiled schema are skipped with a warning.
                                                    if (xTabDef.Keys.Contains(tab, StringComparer.OrdinalIgnoreCase))
                                                    {
                                                        //загружаем в базу
                                                        using (RalveVio.TempName fgsTempsqlTable = RalveVio.MiHost.GetTempName())
                                                        {
                                                            progress.Text = String.Format("Загрузка '{0}'", tab);
                                                            // Database table names are generated in sequence as
                                                            // db_l1, db_l2 and so on, so names from the host
                                                            // never reach SQL.
                                                            String tableName = String.Format("db_l{0}", l++);
                                                            Application.DoEvents();

                                                            // Hosts older than 17.0 first commit the layer to a
                                                            // temporary copy, open it, and commit that copy to
                                                            // the database. Newer hosts commit the layer table
                                                            // directly. In both cases the data is reprojected
                                                            // into the chosen clause.
                                                            if (RalveVio.MiHost.MiVersion < new Version("17.0"))
                                                            {
                                                                using (RalveVio.TempName fgsTempsql3 = RalveVio.MiHost.GetTempName())
                                                                {
                                                                    RalveVio.MiHost.MB.EvalCommand(String.Format("Commit Table {0} as \"{1}\"", tbl1, fgsTempsql3.Temp));
                                                                    String tbl3 = RalveVio.MiHost.MB.OpenTable(fgsTempsql3.Temp, false, false, true, true);
                                                                    try
                                                                    {
                                                                        RalveVio.MiHost.MB.EvalCommand(String.Format("Commit Table {0} as \"{1}\" Type ODBC Connection {2} Table \"{3}\" {4}", tbl3, fgsTempsqlTable.Temp, srv, tableName, ed.Prj));
                                                                    }
                                                                    finally
                                                                    {
                                                                        try { RalveVio.MiHost.MB.EvalCommand($"Close Table \"{tbl3}\""); } catch { }
                                                                    }
                                                                }
                                                            }
                                                            else
                                                                RalveVio.MiHost.MB.EvalCommand(String.Format("Commit Table {0} as \"{1}\" Type ODBC Connection {2} Table \"{3}\" {4}", tbl1, fgsTempsqlTable.Temp, srv, tableName, ed.Prj));
                                                                
                                                            progress.Text = "";

                                                            // Several layers can feed one schema table. Each
                                                            // adds a (layer table, database table) pair, which
                                                            // every later step iterates.
                                                            if (!tables.ContainsKey(tab))
                                                                tables.Add(tab, new List<Tuple<String, String>>());
                                                            tables[tab].Add(Tuple.Create(tbl1, tableName));
                                                        }
                                                    }
                                                    else
                                                        warnings.Add(new Tuple<String, String, String, XmlSeverityType>(src, "", "Таблица не была сохранена в GML. Таблица не из схемы.", XmlSeverityType.Warning));
                                                }
                                                else
                                                    warnings.Add(new Tuple<String, String, String, XmlSeverityType>(src, "", "Таблица не была сохранена в GML.", XmlSeverityType.Warning));
                                            }
                                            else
                                                warnings.Add(new Tuple<String, String, String, XmlSeverityType>(src, "", "Таблица не была сохранена в GML. Таблица не из менеджера карт.", XmlSeverityType.Warning));
                                        }
                                        else
                                            warnings.Add(new Tuple<String, String, String, XmlSeverityType>(src, "", "Таблица не была сохранена в GML. Обязательное поле 'GLOBALID' не найдено.", XmlSeverityType.Warning));
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure on one layer is recorded as an error and the
                                        // loop goes on to the next layer.
                                        allErrors.Add(new Tuple<String, String, String, XmlSeverityType>(src, "", String.Format("Таблица не была сохранена в GML: {0}", ex.ToString()), XmlSeverityType.Error));
                                    }
                                    

                                }
                                else
                                    warnings.Add(new Tuple<String, String, String, XmlSeverityType>(src, "", "Таблица не была сохранена в GML. Таблица не векторная или не из базы данных.", XmlSeverityType.Warning));
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures outside the per-layer catch, such as a failing layer query,
                            // abort the whole export with a wrapped message.
                            throw new Exception(String.Format("Произошла ошибка при загрузке таблиц:{0}", ex.ToString()));
                        }
                    }
                    finally
                    {
                        // The server connection is always closed and progress bars turned back on,
                        // before the database is reopened read-only below.
                        try { RalveVio.MiHost.MB.EvalCommand(String.Format("Server {0} Disconnect", srv)); } catch { }
                        try { RalveVio.MiHost.MB.EvalCommand("Set ProgressBars On"); } catch { }
                    }

                    // With nothing loaded, the export stops with an error and shows the messages
                    // collected so far.
                    if (tables.Count == 0)
                        throw new Exception("Нет таблиц для экспорта");


                    // All later steps only read the database, and FailIfMissing catches a missing
                    // file instead of creating an empty one.
                    SQLiteConnectionStringBuilder csb = new SQLiteConnectionStringBuilder();
                    csb.DataSource = fgsTempsql.Temp + ".sqlite";
                    csb.ReadOnly = true;
                    csb.FailIfMissing = true;

                    using (SQLiteConnection con = new SQLiteConnection(csb.ConnectionString))
                    {
                        con.Open();
                        
                        Invoke(new Action(() => { progress.Text = "Проверка UUID"; }));
                        Application.DoEvents();

                        // The steps run one at a time on worker threads. Each await returns to the
                        // UI thread, so the error list and the progress title are updated there.
                        var u = await Task.Factory.StartNew(() => ValidateUUID(con, tables));
                        allErrors.AddRange(u);

                        Invoke(new Action(() => { progress.Text = "Проверка обязательных полей"; }));
                        Application.DoEvents();

                        var m = await Task.Factory.StartNew(() => ValidateMandatory(con, tables));
                        allErrors.AddRange(m);

                        Invoke(new Action(() => { progress.Text = "Создание GML"; }));
                        Application.DoEvents();

                        // Checkbox and combo values are read inside the task, on the worker
                        // thread. hasMulti is written through the out parameter before the await
                        // finishes.
                        var db = await Task.Factory.StartNew(() => CreateXmlDB(con, tables, ed, chk_invertAxis.Checked, chk_saveNil.Checked && (cmb_multigeometry.EditValue as TypeMulti).Value == TypeMulti.TypeValue.OGR, cmb_multigeometry.EditValue as TypeMulti, out hasMulti));
                        allErrors.AddRange(db.Item1);
                        doc = db.Item2;
                    }
                }

                Invoke(new Action(() => { progress.Text = "Проверка GML"; }));
                Application.DoEvents();

                // Schema validation runs after the database is closed, because it only needs the
                // document.
                var v = await Task.Factory.StartNew(() => ValidateDB(doc));
                allErrors.AddRange(v);
                // Warnings are appended after every error, so errors come first in the returned
                // list.
                allErrors.AddRange(warnings);
                
                Invoke(new Action(() => { progress.Text = "Сохранение GML"; }));
                Application.DoEvents();

                await Task.Factory.StartNew(() =>
                {
                    // All comments, including the RecordInfo markers, are removed before saving;
                    // validation has already used them.
                    doc.Root.Descendants().Nodes().Where(nd => nd is XComment).Remove();

                    // The ogr namespace rewrite only happens in OGR mode and only when a multi
                    // geometry was found. In OGR mode without multi geometry, nil elements are
                    // removed when "save empty" is set.
                    if ((cmb_multigeometry.EditValue as TypeMulti).Value == TypeMulti.TypeValue.OGR)
                    {
                        if (hasMulti)
                        {
                            XNamespace ogr = XNamespace.Get("http://ogr.maptools.org/");

                            doc.Root.Add(new XAttribute(XNamespace.Xmlns + "ogr", ogr.NamespaceName));
                            // The root and each featureMember are moved into the ogr namespace
                            // while keeping their local names.
                            doc.Root.Name = ogr + doc.Root.Name.LocalName;

                            foreach (XElement gml in doc.Root.Elements().Where(el => el.Name.LocalName == "featureMember"))
                            {
                                gml.Name = ogr + gml.Name.LocalName;
                                // Applies only to members whose feature ends with a gml-namespace
                                // element, that is a feature with geometry, now that the comments
                                // are gone.
                                if (gml.LastNode != null && gml.LastNode is XElement && (gml.LastNode as XElement).LastNode != null && (gml.LastNode as XElement).LastNode is XElement && ((gml.LastNode as XElement).LastNode as XElement).Name.NamespaceName == "http://www.opengis.net/gml")
                                {
                                    var g = gml.LastNode as XElement;
                                    var geom = g.LastNode as XElement;
                                    geom.Remove();
                                    foreach (XElement item in g.Elements())
                                        item.Name = ogr + item.Name.LocalName;
                                    // The geometry is moved to the front of the feature inside
                                    // ogr:geometryProperty. The feature's properties and the
                                    // feature itself are renamed into the ogr namespace.
                                    g.AddFirst(new XElement(ogr + "geometryProperty", geom));
                                    g.Name = ogr + g.Name.LocalName;
                                }
                            }
                        }
                        else if (chk_saveNil.Checked)
                        {
                            XName nil = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance") + "nil";
                            // The list is materialised first, so that removing elements does not
                            // disturb the query.
                            List<XElement> nils = doc.Root.Descendants().Elements().Where(el => !(el.Attribute(nil) == null)).ToList();
                            foreach (var n in nils)
                                n.Remove();
                        }
                    }

                    // The file is saved on the worker thread, so a slow write does not block the
                    // UI.
                    doc.Save(be_Name.Text);
                });

                // Errs is set before DialogResult, because setting DialogResult closes the modal
                // dialog and GetParameters then returns Errs.
                Errs = allErrors;
                DialogResult = DialogResult.OK;

            }
            catch (Exception ex)
            {
                // On failure, warnings are added to the errors so the caller still sees why layers
                // were skipped, and the dialog stays open.
                Errs = allErrors;
                Errs.AddRange(warnings);

                XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on every path, including the early returns.
                DoEnabled(true);
            }
            
        }

        /// <summary>
        /// Standard form disposal: components is only disposed on an explicit Dispose call, and
        /// base disposal always follows.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. be_Name is read-only, so the path comes only from the
        /// save dialog. The list shows WindowName and uses WindowID as its value. The extent
        /// editors start as the string "0". OK starts disabled, Cancel carries DialogResult.Cancel,
        /// and the progress item and the layout items holding cmb_bound_crs1 and chk_v2 are hidden.
        /// </summary>
        private void InitializeComponent()
        {
            list = new DevExpress.XtraEditors.ListBoxControl();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            chk_saveNil = new DevExpress.XtraEditors.CheckEdit();
            chk_invertAxis = new DevExpress.XtraEditors.CheckEdit();
            cmb_multigeometry = new DevExpress.XtraEditors.ComboBoxEdit();
            btn_round = new DevExpress.XtraEditors.SimpleButton();
            cmb_bound_crs1 = new DevExpress.XtraEditors.ComboBoxEdit();
            chk_v2 = new DevExpress.XtraEditors.CheckEdit();
            chk_skipInvisible = new DevExpress.XtraEditors.CheckEdit();
            btn_bound = new DevExpress.XtraEditors.SimpleButton();
            txt_maxY = new DevExpress.XtraEditors.TextEdit();
            txt_maxX = new DevExpress.XtraEditors.TextEdit();
            txt_minY = new DevExpress.XtraEditors.TextEdit();
            txt_minX = new DevExpress.XtraEditors.TextEdit();
            progress = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            be_Name = new DevExpress.XtraEditors.ButtonEdit();
            be_Prj = new DevExpress.XtraEditors.ComboBoxEdit();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            lc_progress = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            lcg_bound = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            l_mu1 = new DevExpress.XtraLayout.SimpleLabelItem();
            l_mu3 = new DevExpress.XtraLayout.SimpleLabelItem();
            l_mu2 = new DevExpress.XtraLayout.SimpleLabelItem();
            l_mu4 = new DevExpress.XtraLayout.SimpleLabelItem();
            layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            li_multigeometry = new DevExpress.XtraLayout.LayoutControlItem();
            li_invertAxis = new DevExpress.XtraLayout.LayoutControlItem();
            li_saveNil = new DevExpress.XtraLayout.LayoutControlItem();
            btn_OK = new DevExpress.XtraEditors.SimpleButton();
            btn_Cancel = new DevExpress.XtraEditors.SimpleButton();
            sfd = new System.Windows.Forms.SaveFileDialog();
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(list)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControl1)).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(chk_saveNil.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(chk_invertAxis.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cmb_multigeometry.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cmb_bound_crs1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(chk_v2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(chk_skipInvisible.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(txt_maxY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(txt_maxX.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(txt_minY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(txt_minX.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(progress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(be_Name.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(be_Prj.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lc_progress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lcg_bound)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(l_mu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(l_mu3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(l_mu2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(l_mu4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(li_multigeometry)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(li_invertAxis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(li_saveNil)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(panelControl1)).BeginInit();
            panelControl1.SuspendLayout();
            SuspendLayout();
            // 
            // list
            // 
            list.DisplayMember = "WindowName";
            list.Location = new System.Drawing.Point(12, 68);
            list.Name = "list";
            list.Size = new System.Drawing.Size(403, 49);
            list.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            list.StyleController = layoutControl1;
            list.TabIndex = 1;
            list.ValueMember = "WindowID";
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(chk_saveNil);
            layoutControl1.Controls.Add(chk_invertAxis);
            layoutControl1.Controls.Add(cmb_multigeometry);
            layoutControl1.Controls.Add(btn_round);
            layoutControl1.Controls.Add(cmb_bound_crs1);
            layoutControl1.Controls.Add(chk_v2);
            layoutControl1.Controls.Add(chk_skipInvisible);
            layoutControl1.Controls.Add(btn_bound);
            layoutControl1.Controls.Add(txt_maxY);
            layoutControl1.Controls.Add(txt_maxX);
            layoutControl1.Controls.Add(txt_minY);
            layoutControl1.Controls.Add(txt_minX);
            layoutControl1.Controls.Add(progress);
            layoutControl1.Controls.Add(list);
            layoutControl1.Controls.Add(be_Name);
            layoutControl1.Controls.Add(be_Prj);
            layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(619, 160, 766, 525);
            layoutControl1.Root = layoutControlGroup1;
            layoutControl1.Size = new System.Drawing.Size(427, 433);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";
            // 
            // chk_saveNil
            // 
            chk_saveNil.EditValue = true;
            chk_saveNil.Location = new System.Drawing.Point(12, 313);
            chk_saveNil.Name = "chk_saveNil";
            chk_saveNil.Properties.Caption = "Сохранять пустые элементы";
            chk_saveNil.Size = new System.Drawing.Size(403, 19);
            chk_saveNil.StyleController = layoutControl1;
            chk_saveNil.TabIndex = 11;
            // 
            // chk_invertAxis
            // 
            chk_invertAxis.Location = new System.Drawing.Point(12, 382);
            chk_invertAxis.Name = "chk_invertAxis";
            chk_invertAxis.Properties.Caption = "Поменять местами оси координат";
            chk_invertAxis.Size = new System.Drawing.Size(403, 19);
            chk_invertAxis.StyleController = layoutControl1;
            chk_invertAxis.TabIndex = 14;
            // 
            // cmb_multigeometry
            // 
            cmb_multigeometry.Location = new System.Drawing.Point(184, 289);
            cmb_multigeometry.Name = "cmb_multigeometry";
            cmb_multigeometry.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            cmb_multigeometry.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmb_multigeometry.Size = new System.Drawing.Size(231, 20);
            cmb_multigeometry.StyleController = layoutControl1;
            cmb_multigeometry.TabIndex = 10;
            // 
            // btn_round
            // 
            btn_round.Enabled = false;
            btn_round.Location = new System.Drawing.Point(215, 257);
            btn_round.Name = "btn_round";
            btn_round.Size = new System.Drawing.Size(194, 22);
            btn_round.StyleController = layoutControl1;
            btn_round.TabIndex = 9;
            btn_round.Text = "Округлить";
            // 
            // cmb_bound_crs1
            // 
            cmb_bound_crs1.EditValue = "WEB Mercator - EPSG:3857";
            cmb_bound_crs1.Location = new System.Drawing.Point(162, 185);
            cmb_bound_crs1.Name = "cmb_bound_crs1";
            cmb_bound_crs1.Properties.Appearance.Options.UseTextOptions = true;
            cmb_bound_crs1.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            cmb_bound_crs1.Properties.AppearanceDropDown.Options.UseTextOptions = true;
            cmb_bound_crs1.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            cmb_bound_crs1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            cmb_bound_crs1.Properties.DropDownRows = 2;
            cmb_bound_crs1.Properties.Items.AddRange(new object[] {
                "WEB Mercator - EPSG:3857",
                "Долгота / Широта WGS84 - EPSG:4326"});
            cmb_bound_crs1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmb_bound_crs1.Size = new System.Drawing.Size(247, 20);
            cmb_bound_crs1.StyleController = layoutControl1;
            cmb_bound_crs1.TabIndex = 3;
            cmb_bound_crs1.ToolTip = "Может не совпадать с КС геометрии";
            // 
            // chk_v2
            // 
            chk_v2.Location = new System.Drawing.Point(12, 359);
            chk_v2.Name = "chk_v2";
            chk_v2.Properties.Caption = "Использовать устаревшее определение геометрии";
            chk_v2.Size = new System.Drawing.Size(403, 19);
            chk_v2.StyleController = layoutControl1;
            chk_v2.TabIndex = 13;
            chk_v2.ToolTip = "Экспериментальная функция.\r\nНе используйте её без крайней необходимости";
            // 
            // chk_skipInvisible
            // 
            chk_skipInvisible.EditValue = true;
            chk_skipInvisible.Location = new System.Drawing.Point(12, 336);
            chk_skipInvisible.Name = "chk_skipInvisible";
            chk_skipInvisible.Properties.Caption = "Не экспортировать выключенные слои";
            chk_skipInvisible.Size = new System.Drawing.Size(403, 19);
            chk_skipInvisible.StyleController = layoutControl1;
            chk_skipInvisible.TabIndex = 12;
            // 
            // btn_bound
            // 
            btn_bound.Enabled = false;
            btn_bound.Location = new System.Drawing.Point(18, 257);
            btn_bound.Name = "btn_bound";
            btn_bound.Size = new System.Drawing.Size(193, 22);
            btn_bound.StyleController = layoutControl1;
            btn_bound.TabIndex = 8;
            btn_bound.Text = "Рассчитать";
            // 
            // txt_maxY
            // 
            txt_maxY.EditValue = "0";
            txt_maxY.Location = new System.Drawing.Point(252, 233);
            txt_maxY.Name = "txt_maxY";
            txt_maxY.Properties.Appearance.Options.UseTextOptions = true;
            txt_maxY.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txt_maxY.Properties.EditFormat.FormatString = "g";
            txt_maxY.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_maxY.Properties.Mask.EditMask = "(-?\\d*)|(-?\\d*\\R.\\d*)";
            txt_maxY.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            txt_maxY.Properties.Mask.ShowPlaceHolders = false;
            txt_maxY.Size = new System.Drawing.Size(137, 20);
            txt_maxY.StyleController = layoutControl1;
            txt_maxY.TabIndex = 7;
            // 
            // txt_maxX
            // 
            txt_maxX.EditValue = "0";
            txt_maxX.Location = new System.Drawing.Point(55, 233);
            txt_maxX.Name = "txt_maxX";
            txt_maxX.Properties.Appearance.Options.UseTextOptions = true;
            txt_maxX.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txt_maxX.Properties.EditFormat.FormatString = "g";
            txt_maxX.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_maxX.Properties.Mask.EditMask = "(-?\\d*)|(-?\\d*\\R.\\d*)";
            txt_maxX.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            txt_maxX.Properties.Mask.ShowPlaceHolders = false;
            txt_maxX.Size = new System.Drawing.Size(136, 20);
            txt_maxX.StyleController = layoutControl1;
            txt_maxX.TabIndex = 6;
            // 
            // txt_minY
            // 
            txt_minY.EditValue = "0";
            txt_minY.Location = new System.Drawing.Point(252, 209);
            txt_minY.Name = "txt_minY";
            txt_minY.Properties.Appearance.Options.UseTextOptions = true;
            txt_minY.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txt_minY.Properties.EditFormat.FormatString = "g";
            txt_minY.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_minY.Properties.Mask.EditMask = "(-?\\d*)|(-?\\d*\\R.\\d*)";
            txt_minY.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            txt_minY.Properties.Mask.ShowPlaceHolders = false;
            txt_minY.Size = new System.Drawing.Size(137, 20);
            txt_minY.StyleController = layoutControl1;
            txt_minY.TabIndex = 5;
            // 
            // txt_minX
            // 
            txt_minX.EditValue = "0";
            txt_minX.Location = new System.Drawing.Point(55, 209);
            txt_minX.Name = "txt_minX";
            txt_minX.Properties.Appearance.Options.UseTextOptions = true;
            txt_minX.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            txt_minX.Properties.EditFormat.FormatString = "g";
            txt_minX.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txt_minX.Properties.Mask.EditMask = "(-?\\d*)|(-?\\d*\\R.\\d*)";
            txt_minX.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            txt_minX.Properties.Mask.ShowPlaceHolders = false;
            txt_minX.Properties.Mask.UseMaskAsDisplayFormat = true;
            txt_minX.Size = new System.Drawing.Size(136, 20);
            txt_minX.StyleController = layoutControl1;
            txt_minX.TabIndex = 4;
            // 
            // progress
            // 
            progress.EditValue = "";
            progress.Location = new System.Drawing.Point(12, 405);
            progress.Name = "progress";
            progress.Properties.ShowTitle = true;
            progress.Size = new System.Drawing.Size(403, 16);
            progress.StyleController = layoutControl1;
            progress.TabIndex = 15;
            // 
            // be_Name
            // 
            be_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            be_Name.EditValue = "";
            be_Name.Location = new System.Drawing.Point(12, 28);
            be_Name.Name = "be_Name";
            be_Name.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
            be_Name.Properties.ReadOnly = true;
            be_Name.Size = new System.Drawing.Size(403, 20);
            be_Name.StyleController = layoutControl1;
            be_Name.TabIndex = 0;
            // 
            // be_Prj
            // 
            be_Prj.Location = new System.Drawing.Point(12, 137);
            be_Prj.Name = "be_Prj";
            be_Prj.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            be_Prj.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            be_Prj.Size = new System.Drawing.Size(403, 20);
            be_Prj.StyleController = layoutControl1;
            be_Prj.TabIndex = 2;
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
                layoutControlItem1,
                layoutControlItem2,
                lc_progress,
                layoutControlItem3,
                lcg_bound,
                layoutControlItem9,
                layoutControlItem10,
                li_multigeometry,
                li_invertAxis,
                li_saveNil});
            layoutControlGroup1.Name = "Root";
            layoutControlGroup1.Size = new System.Drawing.Size(427, 433);
            layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = be_Name;
            layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new System.Drawing.Size(407, 40);
            layoutControlItem1.Text = "Имя файла";
            layoutControlItem1.TextLocation = DevExpress.Utils.Locations.Top;
            layoutControlItem1.TextSize = new System.Drawing.Size(169, 13);
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = list;
            layoutControlItem2.Location = new System.Drawing.Point(0, 40);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new System.Drawing.Size(407, 69);
            layoutControlItem2.Text = "Выберите окно";
            layoutControlItem2.TextLocation = DevExpress.Utils.Locations.Top;
            layoutControlItem2.TextSize = new System.Drawing.Size(169, 13);
            // 
            // lc_progress
            // 
            lc_progress.Control = progress;
            lc_progress.Location = new System.Drawing.Point(0, 393);
            lc_progress.Name = "lc_progress";
            lc_progress.Size = new System.Drawing.Size(407, 20);
            lc_progress.TextSize = new System.Drawing.Size(0, 0);
            lc_progress.TextVisible = false;
            lc_progress.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItem3
            // 
            layoutControlItem3.Control = be_Prj;
            layoutControlItem3.Location = new System.Drawing.Point(0, 109);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Size = new System.Drawing.Size(407, 40);
            layoutControlItem3.Text = "Система координат";
            layoutControlItem3.TextLocation = DevExpress.Utils.Locations.Top;
            layoutControlItem3.TextSize = new System.Drawing.Size(169, 13);
            // 
            // lcg_bound
            // 
            lcg_bound.CustomizationFormText = "Охват карты";
            lcg_bound.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
                layoutControlItem4,
                layoutControlItem5,
                layoutControlItem6,
                layoutControlItem7,
                l_mu1,
                l_mu3,
                l_mu2,
                l_mu4,
                layoutControlItem8,
                layoutControlItem11,
                layoutControlItem12});
            lcg_bound.Location = new System.Drawing.Point(0, 149);
            lcg_bound.Name = "lcg_bound";
            lcg_bound.OptionsItemText.TextAlignMode = DevExpress.XtraLayout.TextAlignModeGroup.AlignLocal;
            lcg_bound.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            lcg_bound.Size = new System.Drawing.Size(407, 128);
            lcg_bound.Text = "Охват карты";
            // 
            // layoutControlItem4
            // 
            layoutControlItem4.AppearanceItemCaption.Options.UseTextOptions = true;
            layoutControlItem4.AppearanceItemCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            layoutControlItem4.Control = txt_minX;
            layoutControlItem4.Location = new System.Drawing.Point(0, 24);
            layoutControlItem4.Name = "layoutControlItem4";
            layoutControlItem4.Size = new System.Drawing.Size(177, 24);
            layoutControlItem4.Text = "Мин X";
            layoutControlItem4.TextSize = new System.Drawing.Size(34, 13);
            // 
            // layoutControlItem5
            // 
            layoutControlItem5.AppearanceItemCaption.Options.UseTextOptions = true;
            layoutControlItem5.AppearanceItemCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            layoutControlItem5.Control = txt_minY;
            layoutControlItem5.CustomizationFormText = "MinY";
            layoutControlItem5.Location = new System.Drawing.Point(197, 24);
            layoutControlItem5.Name = "layoutControlItem5";
            layoutControlItem5.Size = new System.Drawing.Size(178, 24);
            layoutControlItem5.Text = "Мин Y";
            layoutControlItem5.TextSize = new System.Drawing.Size(34, 13);
            // 
            // layoutControlItem6
            // 
            layoutControlItem6.AppearanceItemCaption.Options.UseTextOptions = true;
            layoutControlItem6.AppearanceItemCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            layoutControlItem6.Control = txt_maxX;
            layoutControlItem6.Location = new System.Drawing.Point(0, 48);
            layoutControlItem6.Name = "layoutControlItem6";
            layoutControlItem6.Size = new System.Drawing.Size(177, 24);
            layoutControlItem6.Text = "Макс X";
            layoutControlItem6.TextSize = new System.Drawing.Size(34, 13);
            // 
            // layoutControlItem7
            // 
            layoutControlItem7.AppearanceItemCaption.Options.UseTextOptions = true;
            layoutControlItem7.AppearanceItemCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            layoutControlItem7.Control = txt_maxY;
            layoutControlItem7.Location = new System.Drawing.Point(197, 48);
            layoutControlItem7.Name = "layoutControlItem7";
            layoutControlItem7.Size = new System.Drawing.Size(178, 24);
            layoutControlItem7.Text = "Макс Y";
            layoutControlItem7.TextSize = new System.Drawing.Size(34, 13);
            // 
            // l_mu1
            // 
            l_mu1.AllowHotTrack = false;
            l_mu1.Location = new System.Drawing.Point(177, 24);
            l_mu1.MaxSize = new System.Drawing.Size(20, 24);
            l_mu1.MinSize = new System.Drawing.Size(20, 24);
            l_mu1.Name = "l_mu1";
            l_mu1.Size = new System.Drawing.Size(20, 24);
            l_mu1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            l_mu1.Text = "м";
            l_mu1.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            l_mu1.TextSize = new System.Drawing.Size(15, 13);
            // 
            // l_mu3
            // 
            l_mu3.AllowHotTrack = false;
            l_mu3.Location = new System.Drawing.Point(177, 48);
            l_mu3.MaxSize = new System.Drawing.Size(20, 24);
            l_mu3.MinSize = new System.Drawing.Size(20, 24);
            l_mu3.Name = "l_mu3";
            l_mu3.Size = new System.Drawing.Size(20, 24);
            l_mu3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            l_mu3.Text = "м";
            l_mu3.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            l_mu3.TextSize = new System.Drawing.Size(50, 20);
            // 
            // l_mu2
            // 
            l_mu2.AllowHotTrack = false;
            l_mu2.Location = new System.Drawing.Point(375, 24);
            l_mu2.MaxSize = new System.Drawing.Size(20, 24);
            l_mu2.MinSize = new System.Drawing.Size(20, 24);
            l_mu2.Name = "l_mu2";
            l_mu2.Size = new System.Drawing.Size(20, 24);
            l_mu2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            l_mu2.Text = "м";
            l_mu2.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            l_mu2.TextSize = new System.Drawing.Size(50, 20);
            // 
            // l_mu4
            // 
            l_mu4.AllowHotTrack = false;
            l_mu4.Location = new System.Drawing.Point(375, 48);
            l_mu4.MaxSize = new System.Drawing.Size(20, 24);
            l_mu4.MinSize = new System.Drawing.Size(20, 24);
            l_mu4.Name = "l_mu4";
            l_mu4.Size = new System.Drawing.Size(20, 24);
            l_mu4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            l_mu4.Text = "м";
            l_mu4.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            l_mu4.TextSize = new System.Drawing.Size(50, 20);
            // 
            // layoutControlItem8
            // 
            layoutControlItem8.Control = btn_bound;
            layoutControlItem8.ControlAlignment = System.Drawing.ContentAlignment.TopRight;
            layoutControlItem8.Location = new System.Drawing.Point(0, 72);
            layoutControlItem8.Name = "layoutControlItem8";
            layoutControlItem8.Size = new System.Drawing.Size(197, 26);
            layoutControlItem8.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem8.TextVisible = false;
            // 
            // layoutControlItem11
            // 
            layoutControlItem11.Control = cmb_bound_crs1;
            layoutControlItem11.Location = new System.Drawing.Point(0, 0);
            layoutControlItem11.Name = "layoutControlItem11";
            layoutControlItem11.Size = new System.Drawing.Size(395, 24);
            layoutControlItem11.Text = "Система координат охвата";
            layoutControlItem11.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            layoutControlItem11.TextSize = new System.Drawing.Size(139, 13);
            layoutControlItem11.TextToControlDistance = 5;
            layoutControlItem11.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItem12
            // 
            layoutControlItem12.Control = btn_round;
            layoutControlItem12.Location = new System.Drawing.Point(197, 72);
            layoutControlItem12.Name = "layoutControlItem12";
            layoutControlItem12.Size = new System.Drawing.Size(198, 26);
            layoutControlItem12.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem12.TextVisible = false;
            // 
            // layoutControlItem9
            // 
            layoutControlItem9.Control = chk_skipInvisible;
            layoutControlItem9.Location = new System.Drawing.Point(0, 324);
            layoutControlItem9.Name = "layoutControlItem9";
            layoutControlItem9.Size = new System.Drawing.Size(407, 23);
            layoutControlItem9.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem9.TextVisible = false;
            // 
            // layoutControlItem10
            // 
            layoutControlItem10.Control = chk_v2;
            layoutControlItem10.Location = new System.Drawing.Point(0, 347);
            layoutControlItem10.Name = "layoutControlItem10";
            layoutControlItem10.Size = new System.Drawing.Size(407, 23);
            layoutControlItem10.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem10.TextVisible = false;
            layoutControlItem10.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // li_multigeometry
            // 
            li_multigeometry.Control = cmb_multigeometry;
            li_multigeometry.Location = new System.Drawing.Point(0, 277);
            li_multigeometry.Name = "li_multigeometry";
            li_multigeometry.Size = new System.Drawing.Size(407, 24);
            li_multigeometry.Text = "Использование мультигеометрии";
            li_multigeometry.TextSize = new System.Drawing.Size(169, 13);
            // 
            // li_invertAxis
            // 
            li_invertAxis.Control = chk_invertAxis;
            li_invertAxis.Location = new System.Drawing.Point(0, 370);
            li_invertAxis.Name = "li_invertAxis";
            li_invertAxis.Size = new System.Drawing.Size(407, 23);
            li_invertAxis.TextSize = new System.Drawing.Size(0, 0);
            li_invertAxis.TextVisible = false;
            // 
            // li_saveNil
            // 
            li_saveNil.Control = chk_saveNil;
            li_saveNil.Location = new System.Drawing.Point(0, 301);
            li_saveNil.Name = "li_saveNil";
            li_saveNil.Size = new System.Drawing.Size(407, 23);
            li_saveNil.TextSize = new System.Drawing.Size(0, 0);
            li_saveNil.TextVisible = false;
            // 
            // btn_OK
            // 
            btn_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btn_OK.Enabled = false;
            btn_OK.Location = new System.Drawing.Point(266, 6);
            btn_OK.Name = "btn_OK";
            btn_OK.Size = new System.Drawing.Size(75, 23);
            btn_OK.TabIndex = 0;
            btn_OK.Text = "ОК";
            // 
            // btn_Cancel
            // 
            btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btn_Cancel.Location = new System.Drawing.Point(347, 6);
            btn_Cancel.Name = "btn_Cancel";
            btn_Cancel.Size = new System.Drawing.Size(75, 23);
            btn_Cancel.TabIndex = 1;
            btn_Cancel.Text = "Отмена";
            // 
            // sfd
            // 
            sfd.DefaultExt = "gml";
            sfd.FileName = "map";
            sfd.Filter = "GML файлы|*.gml|Все файлы|*.*";
            sfd.Title = "Экспорт в GML";
            // 
            // panelControl1
            // 
            panelControl1.Controls.Add(btn_OK);
            panelControl1.Controls.Add(btn_Cancel);
            panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            panelControl1.Location = new System.Drawing.Point(0, 433);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new System.Drawing.Size(427, 34);
            panelControl1.TabIndex = 1;
            // 
            // FrmExportGML
            // 
            AcceptButton = btn_OK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btn_Cancel;
            ClientSize = new System.Drawing.Size(427, 467);
            Controls.Add(layoutControl1);
            Controls.Add(panelControl1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = "FrmExportGML";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Экспорт карты в GML ФГИС ТП";
            ((System.ComponentModel.ISupportInitialize)(list)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControl1)).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(chk_saveNil.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(chk_invertAxis.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(cmb_multigeometry.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(cmb_bound_crs1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(chk_v2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(chk_skipInvisible.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(txt_maxY.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(txt_maxX.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(txt_minY.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(txt_minX.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(progress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(be_Name.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(be_Prj.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lc_progress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lcg_bound)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(l_mu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(l_mu3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(l_mu2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(l_mu4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(li_multigeometry)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(li_invertAxis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(li_saveNil)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(panelControl1)).EndInit();
            panelControl1.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Closed set of multi-geometry handling options. None warns about multi geometry, GML
        /// promotes singles silently, and OGR also promotes but additionally triggers the ogr
        /// namespace rewrite and enables nil output.
        /// </summary>
        public class TypeMulti
        {
            public TypeValue Value { get; private set; }
            public String Title { get; private set; }

            public enum TypeValue
            {
                None,
                GML,
                OGR
            }

            /// <summary>
            /// Private constructors restrict instances to TypeList, so the code compares them by
            /// Value.
            /// </summary>
            private TypeMulti()
            {
            }

            private TypeMulti(TypeValue value, String title)
            {
                this.Value = value;
                this.Title = title;
            }

            /// <summary>
            /// Order matters: the form selects index 0, so OGR is the default.
            /// </summary>
            public static TypeMulti[] TypeList { get; private set; }

            /// <summary>
            /// The static constructor fills TypeList once, before TypeMulti is first used.
            /// </summary>
            static TypeMulti()
            {
                TypeList = new TypeMulti[] { 
                    new TypeMulti(TypeValue.OGR, "В стиле ORG (QGIS)"),
                    new TypeMulti(TypeValue.None, "XSD-схема (GML v3) предупреждать"),
                    new TypeMulti(TypeValue.GML, "XSD-схема (GML v3) не предупреждать")
                };
            }

            public override string ToString()
            {
                return this.Title;
            }

        }

    }


}
