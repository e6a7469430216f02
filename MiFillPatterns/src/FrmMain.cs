/*
 * Edits a numbered collection of up to 255 bitmap patterns in a grid, and loads and saves it
 * either as a serialized collection file or as bitmap resources inside a library file through
 * ResUpdater. Every open path, and New, runs through SetData, which filters and renumbers the
 * incoming list, swaps it into lst_data, and resets undoManager. Edits build a pair of delegates:
 * the first undoes the change and the second applies it. Each edit applies its change at once and
 * then hands both delegates to undoManager. fName, bDll and bReadonly say where Save writes and
 * whether editing is allowed, and UpdateVisualItems recomputes the ribbon state and the preview
 * after each change. Drag-and-drop between rows goes through MoveImage, so the IDs always equal
 * the grid position plus one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace MiProfiles
{
    public partial class FrmMain : RibbonForm
    {
        /// <summary>
        /// The collection bound to the grid. SetData replaces it as a whole and disposes the items
        /// of the previous list, so other code must not keep references to old items.
        /// </summary>
        private BindingList<ResUpdater.BmpResData> lst_data = new BindingList<ResUpdater.BmpResData>();
        /// <summary>
        /// Path of the open collection file or library file. It is null for a new document, and
        /// SaveIfNeeded treats null as nothing to save unless undo history exists.
        /// </summary>
        private string fName;
        /// <summary>
        /// True when fName is a library file, which makes Save write resources through SaveToDll
        /// instead of serializing to a collection file.
        /// </summary>
        private bool bDll;
        /// <summary>
        /// Set by SetData when any loaded item has a nonzero Lang. It locks every editing button
        /// except Export. SaveAs clears it after zeroing Lang on every item.
        /// </summary>
        private bool bReadonly;
        private UndoManager undoManager = new UndoManager();
        private MiFillPatternsSettings settings;
        /// <summary>
        /// Hit information captured by GridView_MouseDown. GridView_MouseMove reads it to decide
        /// when a drag starts, and clears it afterwards.
        /// </summary>
        private GridHitInfo downHitInfo;
        /// <summary>
        /// Matches every character that is neither a word character nor whitespace. GetMiFileName
        /// strips these from product names to build file names.
        /// </summary>
        private Regex rx_fn = new Regex(@"[^\w\s]", RegexOptions.Compiled);
        private AutoScrollHelper autoScrollHelper;

        /// <summary>
        /// Sets the working directory, fills the image-format combo with display names keyed by
        /// PixelFormat, and wires all grid, ribbon and undo events. Any exception is reported as an
        /// initialization error rather than aborting form creation.
        /// </summary>
        public FrmMain()
        {
            try
            {
                // After this call, relative paths used later in the process resolve against the
                // user's documents folder instead of the launch directory.
                Directory.SetCurrentDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                InitializeComponent();
                Dictionary<PixelFormat, String> dct = new Dictionary<PixelFormat, string>()
                {
                    [PixelFormat.Format1bppIndexed] = "1bpp Indexed",
                    [PixelFormat.Format4bppIndexed] = "4bpp Indexed",
                    [PixelFormat.Format8bppIndexed] = "8bpp Indexed",
                    [PixelFormat.Format16bppArgb1555] = "16bpp Argb1555",
                    [PixelFormat.Format16bppGrayScale] = "16bpp GrayScale",
                    [PixelFormat.Format16bppRgb555] = "16bpp Rgb555",
                    [PixelFormat.Format16bppRgb565] = "16bpp Rgb565",
                    [PixelFormat.Format24bppRgb] = "24bpp Rgb",
                    [PixelFormat.Format32bppArgb] = "32bpp Argb",
                    [PixelFormat.Format32bppPArgb] = "32bpp PArgb",
                    [PixelFormat.Format32bppRgb] = "32bpp Rgb",
                    [PixelFormat.Format48bppRgb] = "48bpp Rgb",
                    [PixelFormat.Format64bppArgb] = "64bpp Argb",
                    [PixelFormat.Format64bppPArgb] = "64bpp PArgb"
                };
                // The combo edits the row's format through its PixelFormat key and shows the text
                // beside it. Only the formats listed here can be chosen.
                ri_cmb_ImageFormat.DataSource = dct;
                // Stops Alt and F10 from moving keyboard focus into the ribbon menus, so these
                // keys stay available to the grid.
                this.ribbon.Manager.UseAltKeyForMenu = false;
                this.ribbon.Manager.UseF10KeyForMenu = false;
                ofd_mifp.Title = Properties.Resources.strOpenCollection;
                sfd_mifp.Title = Properties.Resources.strSaveCollection;
                sfd_Image.Title = Properties.Resources.strExportImage;
                ribbon.ShowCustomizationMenu += (s, e) => { e.ShowCustomizationMenu = false; };
                gridView.MouseDown += GridView_MouseDown;
                gridView.MouseMove += GridView_MouseMove;
                grid.DragOver += Grid_DragOver;
                grid.DragDrop += Grid_DragDrop;
                grid.ProcessGridKey += Grid_ProcessGridKey;
                gridView.SelectionChanged += (s, e) => { UpdateVisualItems(); };
                gridView.CalcRowHeight += (s, e) =>
                {
                    // Caps auto-sized rows at 140 pixels so that a large pattern bitmap cannot
                    // make a single row fill the view.
                    if (e.RowHeight > 140) e.RowHeight = 140;
                };
                gridView.PopupMenuShowing += (s, e) =>
                {
                    // The context menu opens only for clicks inside a data row. Clicks on headers
                    // or empty space show nothing.
                    if (e.HitInfo.InRow)
                    {
                        popupMenu.ShowPopup(gridView.GridControl.PointToScreen(e.Point));
                    }
                };
                gridView.CustomDrawColumnHeader += (s, e) =>
                {
                    // Finds the sort-indicator element of the header, removes it, and recalculates
                    // the header layout so the caption can use the space the glyph would take.
                    // Headers without that element are drawn unchanged.
                    DevExpress.Utils.Drawing.DrawElementInfo dei = null;
                    foreach (DevExpress.Utils.Drawing.DrawElementInfo el in e.Info.InnerElements)
                    {
                        if(el.ElementInfo is DevExpress.Utils.Drawing.SortedShapeObjectInfoArgs)
                        {
                            dei = el;
                            break;
                        }
                    }
                    if (dei == null) return;
                    e.Info.InnerElements.Remove(dei);
                    e.Painter.CalcObjectBounds(e.Info);
                };
                // The conversion runs while the new value is still pending, so the image is
                // converted before the grid commits the cell. A conversion error is shown to the
                // user but does not cancel the edit.
                ri_cmb_ImageFormat.EditValueChanging += (s, e) =>
                {
                    try
                    {
                        var row = gridView.GetRow(gridView.FocusedRowHandle) as ResUpdater.BmpResData;
                        if (row != null)
                            FormatImage(row, (PixelFormat)e.NewValue);
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), Properties.Resources.strChangeImageFormat, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                };
                ri_cmb_ImageFormat.EditValueChanged += (s, e) =>
                {
                    // Pushes the committed combo value from the editor into the bound row at once,
                    // instead of waiting for focus to leave the cell.
                    gridView.PostEditor();
                    gridView.UpdateCurrentRow();
                };
                btn_AppMenu.ItemClick += (s, e) =>
                {
                    // Opens the application menu just below the button's first link, using that
                    // link's screen bounds.
                    appMenu.ShowPopup(new Point(btn_AppMenu.Links[0].ScreenBounds.Left, btn_AppMenu.Links[0].ScreenBounds.Bottom));
                };
                btn_New.ItemClick += Btn_New_ItemClick;
                btn_OpenFile.ItemClick += Btn_OpenFile_ItemClick;
                btn_OpenRes.ItemClick += Btn_OpenRes_ItemClick;
                btn_Save.ItemClick += Btn_Save_ItemClick;
                btn_SaveAs.ItemClick += Btn_SaveAs_ItemClick;
                btn_UpdateRes.ItemClick += Btn_UpdateRes_ItemClick;
                btn_Backup.ItemClick += Btn_Backup_ItemClick;
                btn_Add.ItemClick += Btn_Add_ItemClick;
                btn_Replace.ItemClick += Btn_Replace_ItemClick;
                btn_FormatBW.ItemClick += Btn_FormatBW_ItemClick;
                btn_Export.ItemClick += Btn_Export_ItemClick;
                btn_Del.ItemClick += Btn_Del_ItemClick;
                // Runs whenever the undo history changes. It relabels Undo and Redo with the
                // caption of the next step, enables Save only while undoManager.Saved is false,
                // and refreshes the dependent buttons.
                undoManager.Changed += (s, e) =>
                {
                    btn_Undo.Caption = undoManager.CanUndo ? string.Format(Properties.Resources.strUndoFormat, undoManager.CaptionUndo) : Properties.Resources.strUndo;
                    btn_Undo.Enabled = undoManager.CanUndo;
                    btn_Redo.Caption = undoManager.CanRedo ? string.Format(Properties.Resources.strRedoFormat, undoManager.CaptionRedo) : Properties.Resources.strRedo;
                    btn_Redo.Enabled = undoManager.CanRedo;

                    btn_Save.Enabled = !undoManager.Saved;
                    UpdateVisualItems();
                };
                btn_Undo.ItemClick += (s, e) =>
                {
                    try
                    {
                        undoManager.Undo();
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), Properties.Resources.strProgName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                };
                btn_Redo.ItemClick += (s, e) =>
                {
                    try
                    {
                        undoManager.Redo();
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), Properties.Resources.strProgName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                };
                // The colour pickers and the preview size feed the DrawPolygon rendering, so any
                // change to them redraws the preview.
                clr_Front.ColorChanged += (s, e) => { DrawPolygon(); };
                clr_Back.ColorChanged += (s, e) => { DrawPolygon(); };
                pic_preview.Resize += (s, e) => { DrawPolygon(); };
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errInit + "\n" + ex.ToString(), Properties.Resources.strProgName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Converts one item's bitmap to the given pixel format as an undoable step. For 1bpp a
        /// two-entry palette is passed, with white at index 0 and black at index 1. If ImageHelper
        /// returns null, the item stays unchanged and no undo entry is added. The old bitmap
        /// remains referenced by the undo delegate, so Undo can restore it.
        /// </summary>
        private void FormatImage(ResUpdater.BmpResData data, PixelFormat format)
        {
            var old = data.BMP;
            Color[] indexes = null;
            if (format == PixelFormat.Format1bppIndexed) indexes = new Color[] { Color.White, Color.Black };
            var tn = ImageHelper.ConvertPixelFormatBMP(old, format, indexes);
            if (tn == null) return;
            Action itemAct = () => { data.BMP = tn; };
            Action newAct = () => { data.BMP = old; };
            itemAct.Invoke();
            // The first delegate restores the old bitmap and is used for Undo. The second
            // reapplies the converted one and is used for Redo.
            undoManager.Add(Properties.Resources.strUndoImageFormat, newAct, itemAct);
        }

        #region Overrides
        /// <summary>
        /// Creates the drag auto-scroll helper and loads the settings, then shows an empty unsaved
        /// document through SetData before the base load runs.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                autoScrollHelper = new AutoScrollHelper(gridView);
                // If loading the settings or checking the recent-file entries throws, a default
                // settings object is used instead, so the recent-file list can still be built.
                try
                {
                    settings = MiFillPatternsSettings.Load();
                    settings.RecentFiles.TestExists();
                }
                catch
                {
                    settings = new MiFillPatternsSettings();
                }
                UpdateRecentFilesList();
                SetData(lst_data, "[" + Properties.Resources.strNewDocumentName + "]", false);
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errInit + "\n" + ex.ToString(), Properties.Resources.strProgName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Closing is cancelled when the user picks Cancel in the save prompt or when the chosen
        /// save fails.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!SaveIfNeeded())
            {
                e.Cancel = true;
            }
            base.OnClosing(e);
        }
        /// <summary>
        /// A failure to store the settings on exit is ignored, so closing still completes.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            try
            {
                settings.Save();
            }
            catch (Exception)
            {
            }
            base.OnClosed(e);
        }
        #endregion
        #region Ribbon Buttons
        /// <summary>
        /// Starts an empty document after the save prompt. Clearing fName and bDll makes the next
        /// Save go through SaveAs.
        /// </summary>
        private void Btn_New_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!SaveIfNeeded()) return;
                fName = null;
                bDll = false;
                var lst = new BindingList<ResUpdater.BmpResData>();
                SetData(lst, "[" + Properties.Resources.strNewDocumentName + "]", false);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), btn_New.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void Btn_OpenFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!SaveIfNeeded()) return;
                if (ofd_mifp.ShowDialog(this) == DialogResult.OK)
                    OpenFile(ofd_mifp.FileName);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), btn_OpenFile.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Opens bitmap resources from a library file chosen in FrmSelectMI. Nothing happens if the
        /// dialog is cancelled or returns a blank path.
        /// </summary>
        private void Btn_OpenRes_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!SaveIfNeeded()) return;
                FrmSelectMI frm = new FrmSelectMI();
                if (frm.ShowDialog(this) == DialogResult.OK && !string.IsNullOrWhiteSpace(frm.FileName))
                {
                    OpenDll(frm.FileName);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), btn_OpenRes.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void Btn_Save_ItemClick(object sender, ItemClickEventArgs e)
        {
            Save();
        }
        /// <summary>
        /// Saves to the current target. A collection without a path goes through SaveAs, a
        /// collection with a path is written with SaveToFile, and a library file is written with
        /// SaveToDll. undoManager.SaveInvoke is called only after a successful write. Errors are
        /// shown and the method returns false, which makes SaveIfNeeded abort closing or opening.
        /// </summary>
        private bool Save()
        {
            if (!bDll)
            {
                try
                {
                    bool z;
                    if (string.IsNullOrWhiteSpace(fName))
                        z = SaveAs();
                    else
                        z = SaveToFile(lst_data, fName);
                    if (z)
                    {
                        undoManager.SaveInvoke();
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), btn_Save.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            else
            {
                try
                {
                    // The library branch writes back to the same file it was opened from, with the
                    // same backup prompt as Update Resource.
                    if (SaveToDll(lst_data, fName))
                    {
                        undoManager.SaveInvoke();
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), btn_UpdateRes.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
        }
        private void Btn_SaveAs_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (SaveAs())
                {
                    undoManager.SaveInvoke();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), btn_SaveAs.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Сохранение в файл с предварительным стиранием языков (сохранение как)
        /// </summary>
        /// <returns>true, если сохранение действительно было произведено, или false, если пользователь отменил его</returns>
        private bool SaveAs()
        {
            // Every item's Lang is set to 0 before writing. A file saved this way then passes
            // SetData's read-only check when reopened, and editing is unlocked at once. fName and
            // the caption change even if the write that follows fails.
            if (sfd_mifp.ShowDialog(this) == DialogResult.OK)
            {
                foreach (var v in lst_data)
                    v.Lang = 0;
                fName = sfd_mifp.FileName;
                bDll = false;
                ribbon.ApplicationDocumentCaption = Path.GetFileNameWithoutExtension(sfd_mifp.FileName);
                bReadonly = false;
                return SaveToFile(lst_data, sfd_mifp.FileName);
            }
            return false;
        }
        /// <summary>
        /// Returns true when the caller may discard the current document. The prompt appears only
        /// when the document has a path or undo history, and the undo state is not marked saved. A
        /// new document with no edits passes without asking. Yes saves and continues only if the
        /// save succeeds. No continues without saving. Cancel, or closing the box, stops the
        /// caller.
        /// </summary>
        private bool SaveIfNeeded()
        {
            try
            {
                if (fName != null || undoManager.CanRedo || undoManager.CanUndo)
                {
                    if (!undoManager.Saved)
                    {
                        switch (XtraMessageBox.Show(this, Properties.Resources.wngAskSaving, Properties.Resources.strProgName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                        {
                            case DialogResult.Yes:
                                if (!Save()) return false;
                                break;
                            case DialogResult.No:
                                break;
                            default:
                                return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), btn_Save.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// Writes the current collection into a library file chosen by the user. fName, bDll and
        /// the undo saved state stay unchanged, so the open document keeps its own target.
        /// </summary>
        private void Btn_UpdateRes_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                FrmSelectMI frm = new FrmSelectMI();
                if (frm.ShowDialog(this) == DialogResult.OK && !string.IsNullOrWhiteSpace(frm.FileName))
                {
                    SaveToDll(lst_data, frm.FileName);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), btn_UpdateRes.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Copies the resources of a chosen library file into a collection file without touching
        /// the open document. The save dialog suggests a name built by GetMiFileName from the
        /// library's version information.
        /// </summary>
        private void Btn_Backup_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                FrmSelectMI frm = new FrmSelectMI();
                if (frm.ShowDialog(this) == DialogResult.OK && !string.IsNullOrWhiteSpace(frm.FileName))
                {
                    var fs = ResUpdater.LoadBitmapResources(frm.FileName, true);
                    sfd_mifp.FileName = GetMiFileName(frm.FileName);
                    if (sfd_mifp.ShowDialog(this) != DialogResult.OK)
                        return;
                    SaveToFile(fs, sfd_mifp.FileName);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), btn_Backup.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        #region Recent Files
        /// <summary>
        /// Rebuilds the recent-file labels in the application menu. Collection files show their
        /// file name and open through OpenFile. Library files show the name from GetMiFileName and
        /// open through OpenDll. Both ask about saving first.
        /// </summary>
        private void UpdateRecentFilesList()
        {
            pnl_Recent.Controls.Clear();
            for (int i = 0; i < settings.RecentFiles.Files.Count; i++)
            {
                // Each label is docked to the top and then brought to the front. Docking lays out
                // the frontmost control last, so the labels stack top-down in Files order.
                AppMenuFileLabel lbl = new AppMenuFileLabel();
                lbl.Dock = DockStyle.Top;
                lbl.Glyph = settings.RecentFiles.Files[i].IsMIFP ? images16.Images[6] : images16.Images[0];
                lbl.ToolTip = settings.RecentFiles.Files[i].File;
                lbl.Height = 20;
                pnl_Recent.Controls.Add(lbl);
                lbl.BringToFront();
                // This local copy of the path shadows the field, so each click handler opens its
                // own entry and not the path of the last loop pass.
                string fName = settings.RecentFiles.Files[i].File;
                if (settings.RecentFiles.Files[i].IsMIFP)
                {
                    lbl.Caption = Path.GetFileName(settings.RecentFiles.Files[i].File);
                    lbl.LabelClick += (o, e) =>
                    {
                        appMenu.HidePopup();
                        if (!SaveIfNeeded()) return;
                        OpenFile(fName);
                    };
                }
                else
                {
                    lbl.Caption = GetMiFileName(settings.RecentFiles.Files[i].File);
                    lbl.LabelClick += (o, e) =>
                    {
                        appMenu.HidePopup();
                        if (!SaveIfNeeded()) return;
                        OpenDll(fName);
                    };
                }
            }
        }
        #endregion
        /// <summary>
        /// Загружает файл в lst_data и выводит его в GridView
        /// </summary>
        /// <param name="fileName">Путь к файлу с коллекцией штриховок</param>
        /// <returns>true, если файл был загружен, иначе false</returns>
        private bool OpenFile(string fileName)
        {
            // The file is deserialized as the same BindingList type that SaveToFile writes. A
            // missing file or a format mismatch throws, is reported, and returns false, and the
            // current document is left as it was.
            try
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open))
                {
                    var lst = (BindingList<ResUpdater.BmpResData>)new DataContractSerializer(lst_data.GetType()).ReadObject(fs);
                    // The document is marked saved, so closing right after opening does not
                    // prompt. fName and bDll are set only after SetData succeeds.
                    SetData(lst, Path.GetFileNameWithoutExtension(fileName), true);
                    fName = fileName;
                    bDll = false;
                    settings.RecentFiles.Add(fileName, true);
                    UpdateRecentFilesList();
                }
                return true;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), Properties.Resources.strOpenCollection, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// Загружает ресурсы из dll и выводит из в GridView
        /// </summary>
        /// <param name="fName">Путь к dll-файлу с коллекцией штриховок</param>
        /// <returns>true, если файл был загружен, иначе false</returns>
        private bool OpenDll(string fName)
        {
            try
            {
                // Reads the library's bitmap resources with the false flag; the backup paths use
                // true for the same call. A library without resources opens only if the user
                // confirms the warning.
                var lst = ResUpdater.LoadBitmapResources(fName, false);
                if (lst.Count == 0)
                {
                    if (XtraMessageBox.Show(this, Properties.Resources.wngNoResources, Properties.Resources.strOpenResource, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                        return false;
                }
                // The document caption wraps the product-based name in brackets. This tells it
                // apart from collection files, which show their bare file name.
                SetData(lst, "[" + GetMiFileName(fName) + "]", true);
                this.fName = fName;
                bDll = true;
                settings.RecentFiles.Add(fName, false);
                UpdateRecentFilesList();
                return true;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), Properties.Resources.strOpenResource, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// Сохраняет содержимое GridView в файл
        /// </summary>
        /// <param name="fName">Путь файла</param>
        /// <returns>true, если файл был сохранён, иначе false</returns>
        private bool SaveToFile(BindingList<ResUpdater.BmpResData> data, string fName)
        {
            // FileMode.Create replaces any existing file. The serializer type comes from lst_data,
            // so the list passed in must be the same BindingList type. The path is added to the
            // recent list as a collection file.
            try
            {
                DataContractSerializer ds = new DataContractSerializer(lst_data.GetType());
                using (FileStream fs = new FileStream(fName, FileMode.Create))
                {
                    ds.WriteObject(fs, data);
                }
                settings.RecentFiles.Add(fName, true);
                UpdateRecentFilesList();
                return true;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), Properties.Resources.strSaveCollection, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// Обновляет ресурсы в dll
        /// </summary>
        /// <param name="fName">Путь dll-файл</param>
        /// <returns>true, если файл был обновлён, иначе false</returns>
        private bool SaveToDll(BindingList<ResUpdater.BmpResData> data, string fName)
        {
            try
            {
                // Stops before any change when the write check on the library file fails, passing
                // the form and caption to ResUpdater.CheckWriteAbility.
                if (!ResUpdater.CheckWriteAbility(fName, this, btn_UpdateRes.Caption))
                    return false;
                // The library's current resources are read first, so they can be backed up before
                // they are replaced.
                var lst_bak = ResUpdater.LoadBitmapResources(fName, true);
                if (ResUpdater.CheckBackupNeed(lst_bak))
                {
                    // Yes writes a backup collection before updating, and cancelling the backup's
                    // save dialog or a failed backup write aborts the update. No updates without a
                    // backup. Cancel aborts.
                    switch (XtraMessageBox.Show(this, Properties.Resources.wngReplaceResources, btn_UpdateRes.Caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                    {
                        case DialogResult.No:
                            break;
                        case DialogResult.Yes:
                            sfd_mifp.FileName = GetMiFileName(fName);
                            if (sfd_mifp.ShowDialog(this) != DialogResult.OK)
                                return false;
                            if (!SaveToFile(lst_bak, sfd_mifp.FileName))
                                return false;
                            break;
                        default:
                            return false;
                    }
                }
                ResUpdater.SaveBitmapResources(data, fName);

                settings.RecentFiles.Add(fName, false);
                UpdateRecentFilesList();
                return true;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), btn_UpdateRes.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// Makes a loaded list the current document. The read-only flag is taken from the
        /// unfiltered input. Items with IDs outside 1..255 are dropped and the rest are sorted by
        /// ID. Gaps are then filled with placeholder items, so the IDs run from 1 with no holes up
        /// to the highest ID. Duplicate IDs are not removed. A null list leaves everything
        /// unchanged.
        /// </summary>
        private void SetData(BindingList<ResUpdater.BmpResData> lst, string documentName, bool bSaved)
        {
            // Structures file validation
            if (lst == null)
                return;
            if (lst.Any(itm => itm.Lang != 0))
                bReadonly = true;
            else
                bReadonly = false;
            lst = new BindingList<ResUpdater.BmpResData>(lst.Where(itm => itm.ID > 0 && itm.ID <= 255).OrderBy(itm => itm.ID).ToList());
            // Missing bitmap restore
            if (lst.Count > 0)
            {
                // The loop checks each position against the ID it should hold and inserts a
                // placeholder where they differ. Example with IDs 1,3,5: max is 5. When i is 2,
                // position 1 holds 3, so ID 2 is inserted. When i is 4, position 3 holds 5, so ID
                // 4 is inserted, giving 1..5. The highest ID already sits last, so the loop stops
                // below it.
                int max = lst[lst.Count - 1].ID;
                for (int i = 1; i < max; i++)
                {
                    if (lst[i - 1].ID != i)
                    {
                        lst.Insert(i - 1, new ResUpdater.BmpResData(i, 0));
                    }
                }
            }
            // The grid is rebound to the new list before the old items are disposed, so it never
            // draws a disposed bitmap.
            grid.DataSource = lst;
            foreach (var v in lst_data)
            {
                v.Dispose();
            }
            GC.Collect(); // Free memory
            lst_data = lst;
            ribbon.ApplicationDocumentCaption = documentName + (bReadonly ? " " + Properties.Resources.strReadOnlyCaption : "");
            // Resets the undo history. bSaved tells undoManager whether the new content counts as
            // already saved.
            undoManager.Clear(bSaved);
            UpdateVisualItems();
        }
        #region Visual Data Buttons
        /// <summary>
        /// Adds image files as new rows, up to the 255-row limit. Example: with 250 rows and 8
        /// chosen files, only the first 5 are read. All files are read before any row is added, so
        /// a file that fails to load leaves the list unchanged.
        /// </summary>
        private void Btn_Add_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ofd_Image.Title = Properties.Resources.strAddImage;
                ofd_Image.Multiselect = true;
                if (ofd_Image.ShowDialog(this) == DialogResult.OK)
                {
                    var rc = gridView.RowCount;
                    var itm = ofd_Image.FileNames.Take(255 - lst_data.Count).Select(s =>
                    {
                        // The file is copied into a memory stream, and the bitmap is built from
                        // that stream instead of from the file. The bitmap needs its stream for as
                        // long as it lives, and this way it does not keep the file open.
                        MemoryStream ms = new MemoryStream();
                        using (FileStream fs = new FileStream(s, FileMode.Open, FileAccess.Read))
                        {
                            fs.CopyTo(ms);
                        }
                        // The ID of -1 is temporary. UpdateIDs gives the new rows their real
                        // numbers when the add delegate runs.
                        return new ResUpdater.BmpResData(-1, (Bitmap)Bitmap.FromStream(ms), 0);
                    }).ToArray();
                    if (itm.Length != 0)
                    {
                        Action itemAct = null;
                        Action newAct = null;
                        foreach (var bmp in itm)
                        {
                            // The delegates are combined in file order. Redo appends every bitmap
                            // and then renumbers, and Undo removes the same bitmap objects and
                            // renumbers again.
                            itemAct += () => { lst_data.Add(bmp); };
                            newAct += () => { lst_data.Remove(bmp); };
                        }
                        itemAct += () => { UpdateIDs(); };
                        newAct += () => { UpdateIDs(); };
                        itemAct.Invoke();
                        undoManager.Add(Properties.Resources.strUndoAddImages, newAct, itemAct);
                        // rc is the row count before adding, which is the handle of the first new
                        // row. That row is selected and focused so the user sees where the
                        // additions start.
                        if (rc >= 0 && rc < gridView.RowCount)
                        {
                            gridView.ClearSelection();
                            gridView.SelectRow(rc);
                            gridView.FocusedRowHandle = rc;
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                XtraMessageBox.Show(this, Properties.Resources.errUnsupportedFormat, btn_Add.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (ArgumentException )
            {
                XtraMessageBox.Show(this, Properties.Resources.errUnsupportedFormat, btn_Add.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), btn_Add.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            UpdateVisualItems();
        }
        /// <summary>
        /// Replaces the bitmap of the single selected row with an image file, as an undoable step.
        /// With zero or several rows selected, nothing happens.
        /// </summary>
        private void Btn_Replace_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (gridView.SelectedRowsCount != 1) return;
                var data = gridView.GetRow(gridView.GetSelectedRows()[0]) as ResUpdater.BmpResData;
                if (data == null) return;
                ofd_Image.Title = Properties.Resources.strReplaceImage;
                ofd_Image.Multiselect = false;
                if (data != null && ofd_Image.ShowDialog(this) == DialogResult.OK)
                {
                    var old = data.BMP;
                    // Turning RowAutoHeight off and on again makes the grid recompute the row
                    // heights for the new image's size, both on Undo and on Redo.
                    Action oldAct = () => { data.BMP = old; gridView.OptionsView.RowAutoHeight = false; gridView.OptionsView.RowAutoHeight = true; };
                    var nBmp = (Bitmap)Bitmap.FromFile(ofd_Image.FileName);
                    Action newAct = () => { data.BMP = nBmp; gridView.OptionsView.RowAutoHeight = false; gridView.OptionsView.RowAutoHeight = true; };
                    newAct.Invoke();
                    undoManager.Add(Properties.Resources.strUndoReplaceImage, oldAct, newAct);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), btn_Replace.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            UpdateVisualItems();
        }
        /// <summary>
        /// Converts the single selected row to black-and-white 1bpp through FormatImage, so the
        /// change can be undone.
        /// </summary>
        private void Btn_FormatBW_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (gridView.SelectedRowsCount != 1) return;
                var data = gridView.GetRow(gridView.GetSelectedRows()[0]) as ResUpdater.BmpResData;
                if(data!=null)
                    FormatImage(data, PixelFormat.Format1bppIndexed);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), btn_FormatBW.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            UpdateVisualItems();
        }
        private void Btn_Export_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (gridView.SelectedRowsCount != 1) return;
                var data = gridView.GetRow(gridView.GetSelectedRows()[0]) as ResUpdater.BmpResData;
                if(data!=null && sfd_Image.ShowDialog(this) == DialogResult.OK)
                {
                    // The image is always written in BMP format, whatever extension the user types
                    // in the save dialog.
                    data.BMP.Save(sfd_Image.FileName, ImageFormat.Bmp);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), btn_Export.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            UpdateVisualItems();
        }
        private void Btn_Del_ItemClick(object sender, ItemClickEventArgs e)
        {
            DelSelectedRows();
        }
        /// <summary>
        /// Deletes the selected rows as an undoable step. Undo puts each item back at ID minus 1.
        /// The removed items are no longer in the list, so renumbering does not change their old
        /// IDs. Example with A..E numbered 1..5, deleting B(2) and D(4) in that order: the list
        /// becomes A,C,E. Undo inserts B at index 1, then D at index 3, and restores A..E. The
        /// restore depends on inserting lower IDs first.
        /// </summary>
        private void DelSelectedRows()
        {
            try
            {
                var data = gridView.GetSelectedRows()
                    .Select(i => gridView.GetRow(i) as ResUpdater.BmpResData).Where(itm => itm != null).ToArray();
                if (data.Length == 0) return;
                Action newAct = null;
                Action oldAct = null;
                foreach (var bmp in data)
                {
                    newAct += () => { lst_data.Remove(bmp); };
                    oldAct += () => { lst_data.Insert(bmp.ID - 1, bmp); };
                }
                newAct += () => { UpdateIDs(); };
                oldAct += () => { UpdateIDs(); };
                newAct.Invoke();
                undoManager.Add(Properties.Resources.strUndoDeleteImages, oldAct, newAct);
                // After the delete, the row that now has focus is selected, so the next Delete
                // press has a target.
                if (gridView.FocusedRowHandle >= 0)
                    gridView.SelectRow(gridView.FocusedRowHandle);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), btn_Del.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            UpdateVisualItems();
        }
        /// <summary>
        /// Moves src into the position held by dst, as an undoable step. Redo removes src and
        /// inserts it at dst's current ID minus 1. Example with A..E and B dropped on D: removing B
        /// gives A,C,D,E, and inserting at index 3 gives A,C,D,B,E, so B becomes 4. Undo reinserts
        /// B at its old index, which is captured before the move.
        /// </summary>
        private void MoveImage(ResUpdater.BmpResData src, ResUpdater.BmpResData dst)
        {
            try
            {
                Action newAct = null;
                Action oldAct = null;
                newAct += () =>
                {
                    lst_data.Remove(src);
                    lst_data.Insert(dst.ID - 1, src);
                    UpdateIDs();
                };
                // The old index must be read before newAct runs, because UpdateIDs changes src.ID.
                int old_id = src.ID - 1;
                oldAct += () =>
                {
                    lst_data.Remove(src);
                    lst_data.Insert(old_id, src);
                    UpdateIDs();
                };
                newAct.Invoke();
                undoManager.Add(Properties.Resources.strUndoMoveImage, oldAct, newAct);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), Properties.Resources.strMoveImage, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            UpdateVisualItems();
        }
        /// <summary>
        /// Renumbers every item to its position plus one. Insertion at ID minus 1, in deleting,
        /// moving and undoing, depends on this rule.
        /// </summary>
        private void UpdateIDs()
        {
            if (lst_data != null)
            {
                for (int i = 0; i < lst_data.Count; i++)
                {
                    lst_data[i].ID = i + 1;
                }
            }
        }
        /// <summary>
        /// Recomputes the editing buttons, the colour pickers and the format text from the current
        /// selection. An image counts as selected only when exactly one row is selected. While
        /// read-only, only Export stays available, and only for a single selected row.
        /// </summary>
        private void UpdateVisualItems()
        {
            try
            {
                if (lst_data == null) return;
                ResUpdater.BmpResData data = null;
                if (gridView.SelectedRowsCount == 1)
                {
                    data = gridView.GetRow(gridView.GetSelectedRows()[0]) as ResUpdater.BmpResData;
                }
                if (!bReadonly)
                {
                    btn_Add.Enabled = lst_data.Count < 255;
                    btn_Replace.Enabled = data != null;
                    // Black-and-white conversion stays enabled unless the image is already 1bpp
                    // with a palette holding both white and black. Except lists the colours of
                    // that pair that are missing from the palette, so Any is true when one is
                    // missing.
                    btn_FormatBW.Enabled = data != null && data.BMP != null
                        && (data.ImageMode != PixelFormat.Format1bppIndexed || data.BMP.Palette == null
                        || new int[] { Color.White.ToArgb(), Color.Black.ToArgb() }.Except(data.BMP.Palette.Entries.Select(c => c.ToArgb())).Any());
                    btn_Export.Enabled = data != null && data.BMP != null;
                    btn_Del.Enabled = gridView.SelectedRowsCount > 0;
                    // The colour pickers work only for indexed images of 8 bits or fewer with
                    // exactly two palette entries, which must be white and black. These are the
                    // images that DrawPolygon can recolour.
                    if (data != null && data.BMP != null && Image.GetPixelFormatSize(data.ImageMode) <= 8
                        && data.BMP.Palette != null && data.BMP.Palette.Entries.Length == 2 &&
                        !new int[] { Color.White.ToArgb(), Color.Black.ToArgb() }
                            .Except(data.BMP.Palette.Entries.Select(c => c.ToArgb())).Any())
                    {
                        clr_Front.Enabled = clr_Back.Enabled = true;
                        colImageMode.OptionsColumn.AllowEdit = true;
                    }
                    else
                    {
                        clr_Back.Enabled = clr_Front.Enabled = false;
                        colImageMode.OptionsColumn.AllowEdit = true;
                    }
                }
                else
                {
                    btn_Add.Enabled = false;
                    btn_Replace.Enabled = false;
                    btn_FormatBW.Enabled = false;
                    btn_Export.Enabled = gridView.SelectedRowsCount == 1;
                    btn_Del.Enabled = false;
                    colImageMode.OptionsColumn.AllowEdit = false;
                }
                if (data != null && data.BMP != null)
                {
                    switch (data.BMP.PixelFormat)
                    {
                        case PixelFormat.Format16bppArgb1555:
                            txt_ImgInfo.Text = Properties.Resources.strFormat16bppArgb1555;
                            break;
                        case PixelFormat.Format16bppGrayScale:
                            txt_ImgInfo.Text = Properties.Resources.strFormat16bppGrayScale;
                            break;
                        case PixelFormat.Format16bppRgb555:
                            txt_ImgInfo.Text = Properties.Resources.strFormat16bppRgb555;
                            break;
                        case PixelFormat.Format16bppRgb565:
                            txt_ImgInfo.Text = Properties.Resources.strFormat16bppRgb565;
                            break;
                        case PixelFormat.Format1bppIndexed:
                            // The indexed formats add the black-and-white suffix when the colour
                            // pickers were enabled for the same image earlier in this call.
                            txt_ImgInfo.Text = Properties.Resources.strFormat1bppIndexed + (clr_Front.Enabled ? " " + Properties.Resources.strBW : "");
                            break;
                        case PixelFormat.Format24bppRgb:
                            txt_ImgInfo.Text = Properties.Resources.strFormat24bppRgb;
                            break;
                        case PixelFormat.Format32bppArgb:
                            txt_ImgInfo.Text = Properties.Resources.strFormat32bppArgb;
                            break;
                        case PixelFormat.Format32bppPArgb:
                            txt_ImgInfo.Text = Properties.Resources.strFormat32bppPArgb;
                            break;
                        case PixelFormat.Format32bppRgb:
                            txt_ImgInfo.Text = Properties.Resources.strFormat32bppRgb;
                            break;
                        case PixelFormat.Format48bppRgb:
                            txt_ImgInfo.Text = Properties.Resources.strFormat48bppRgb;
                            break;
                        case PixelFormat.Format4bppIndexed:
                            txt_ImgInfo.Text = Properties.Resources.strFormat4bppIndexed + (clr_Front.Enabled ? " " + Properties.Resources.strBW : "");
                            break;
                        case PixelFormat.Format64bppArgb:
                            txt_ImgInfo.Text = Properties.Resources.strFormat64bppArgb;
                            break;
                        case PixelFormat.Format64bppPArgb:
                            txt_ImgInfo.Text = Properties.Resources.strFormat64bppPArgb;
                            break;
                        case PixelFormat.Format8bppIndexed:
                            txt_ImgInfo.Text = Properties.Resources.strFormat8bppIndexed + (clr_Front.Enabled ? " " + Properties.Resources.strBW : "");
                            break;
                        default:
                            txt_ImgInfo.Text = Properties.Resources.strNoData;
                            break;
                    }
                }
                else
                {
                    txt_ImgInfo.Text = Properties.Resources.strNoData;
                }
                DrawPolygon();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), Properties.Resources.strProgName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        #region Visual Data DragDrop
        /// <summary>
        /// Delete deletes the selected rows, and marking the key handled stops the grid's own
        /// processing of it.
        /// </summary>
        private void Grid_ProcessGridKey(object sender, KeyEventArgs e)
        {
            try
            {
                var view = (sender as GridControl).FocusedView;

                if (e.KeyData == Keys.Delete)
                {
                    DelSelectedRows();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), Properties.Resources.strProgName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Starts a drag candidate only for a left-button press inside a valid row, with no
        /// modifier keys and at most one row selected. Clicks with Ctrl or Shift, or with several
        /// rows selected, keep their usual selection behaviour.
        /// </summary>
        private void GridView_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                var view = sender as GridView;
                downHitInfo = null;
                if (view.SelectedRowsCount > 1 || Control.ModifierKeys != Keys.None) return;
                GridHitInfo hitInfo = view.CalcHitInfo(new Point(e.X, e.Y));
                if (hitInfo.InRow && e.Button == MouseButtons.Left && hitInfo.RowHandle != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
                    downHitInfo = hitInfo;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), Properties.Resources.strProgName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void GridView_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                var view = sender as GridView;
                if (e.Button == MouseButtons.Left && downHitInfo != null)
                {
                    // The drag starts once the pointer leaves a rectangle the size of the system
                    // drag threshold, centred on the press point. Example: with a 4x4 threshold
                    // and a press at (100,50), the rectangle covers x 98..101. Moving to x 102
                    // starts the drag.
                    Size dragSize = SystemInformation.DragSize;
                    Rectangle r = new Rectangle(new Point(downHitInfo.HitPoint.X - dragSize.Width / 2,
                        downHitInfo.HitPoint.Y - dragSize.Height / 2), dragSize);
                    if (!r.Contains(new Point(e.X, e.Y)))
                    {
                        // DoDragDrop does not return until the drag ends. Clearing the candidate
                        // afterwards stops the next mouse move from starting another drag.
                        view.GridControl.DoDragDrop(downHitInfo, DragDropEffects.All);
                        downHitInfo = null;
                    }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), Properties.Resources.strProgName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Accepts a move only when the pointer is over a valid row other than the dragged one.
        /// Otherwise the effect is None, and no drop is delivered there. The helper scrolls the
        /// grid near its edges while dragging.
        /// </summary>
        private void Grid_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(typeof(GridHitInfo)))
                {
                    GridHitInfo downHitInfo = e.Data.GetData(typeof(GridHitInfo)) as GridHitInfo;
                    if (downHitInfo == null) return;
                    GridControl grid = sender as GridControl;
                    GridView view = grid.MainView as GridView;
                    GridHitInfo hitInfo = view.CalcHitInfo(grid.PointToClient(new Point(e.X, e.Y)));
                    if (hitInfo.InRow && hitInfo.RowHandle != downHitInfo.RowHandle
                            && hitInfo.RowHandle != GridControl.InvalidRowHandle)
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }
                    autoScrollHelper.ScrollIfNeeded();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), Properties.Resources.strProgName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Resolves the dragged row and the row under the drop point, and moves the dragged item
        /// into the target's position through MoveImage. Dropping on the same row does nothing.
        /// </summary>
        private void Grid_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                GridControl grid = sender as GridControl;
                GridView view = grid.MainView as GridView;
                GridHitInfo hitInfo = (e.Data.GetData(typeof(GridHitInfo)) as GridHitInfo),
                    hitInfo2 = view.CalcHitInfo(grid.PointToClient(new Point(e.X, e.Y)));
                int fromInedex = hitInfo.RowHandle;
                int targetIndex = hitInfo2.RowHandle;
                if (fromInedex == targetIndex) return;
                ResUpdater.BmpResData target = (ResUpdater.BmpResData)gridView.GetRow(targetIndex);
                ResUpdater.BmpResData source = (ResUpdater.BmpResData)gridView.GetRow(fromInedex);
                MoveImage(source, target);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), Properties.Resources.strProgName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        /// <summary>
        /// Получает строку для имени файла с учётом имени продукта и версии файла.
        /// Содержит только буквы, цифры, пробелы и символ подчёркивание.
        /// </summary>
        /// <param name="dllPath">Путь файла, из которого берётся имя продукта и версия</param>
        /// <returns>Строка с именем</returns>
        private string GetMiFileName(string dllPath)
        {
            if (!File.Exists(dllPath)) return Path.GetFileNameWithoutExtension(dllPath);
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(dllPath);
            if (!string.IsNullOrWhiteSpace(info.ProductName))
            {
                if (Version.TryParse(info.FileVersion, out Version v))
                    return rx_fn.Replace(info.ProductName, "") + " " + v.ToString(2).Replace('.', '_');
                if (Version.TryParse(info.ProductVersion, out v))
                    return rx_fn.Replace(info.ProductName, "") + " " + v.ToString(2).Replace('.', '_');
                return rx_fn.Replace(info.ProductName, "");
            }
            return info.FileName;
        }
        /// <summary>
        /// Draws the selected pattern into the preview as an octagon filled by tiling the bitmap.
        /// The preview is cleared when no single row is selected, when the area is under 16 pixels
        /// on either side, or when drawing throws.
        /// </summary>
        private void DrawPolygon()
        {
            try
            {
                int w = pic_preview.ClientSize.Width;
                int h = pic_preview.ClientSize.Height;
                ResUpdater.BmpResData data = null;
                if (gridView.SelectedRowsCount == 1)
                {
                    data = gridView.GetRow(gridView.GetSelectedRows()[0]) as ResUpdater.BmpResData;
                }
                if (data != null && data.BMP != null && w >= 16 && h >= 16)
                {
                    Bitmap t = new Bitmap(w, h);
                    using (Graphics g = Graphics.FromImage(t))
                    {
                        var tb = new TextureBrush(data.BMP);
                        // The corners are cut by a sixth of the size, inside a 2-pixel margin.
                        // Example at 120x60: the cut is 20 by 10, and the points are (22,2),
                        // (97,2), (117,12), (117,47), (97,57), (22,57), (2,47) and (2,12).
                        int wdth = w / 6;
                        int hght = h / 6;
                        Point[] points =
                        {
                            new Point(2 + wdth, 2), new Point(w - 3 - wdth, 2),
                            new Point(w - 3, 2 + hght), new Point(w - 3, h - 3 - hght),
                            new Point(w - 3 - wdth, h - 3), new Point(2 + wdth, h - 3),
                            new Point(2, h - 3 - hght), new Point(2, 2 + hght)
                        };
                        g.FillPolygon(tb, points);
                        g.DrawPolygon(Pens.Gray, points);
                    }
                    // For 1bpp patterns the finished preview is redrawn through a colour remap.
                    // Black becomes the front colour and white the back colour. The gray outline
                    // is not in the remap table and keeps its colour.
                    if (data.ImageMode == PixelFormat.Format1bppIndexed)
                    {
                        Bitmap nBmp = new Bitmap(w, h);
                        using (Graphics g = Graphics.FromImage(nBmp))
                        {
                            ColorMap[] colorMap = new ColorMap[]
                            {
                            new ColorMap(){ OldColor = Color.Black, NewColor = clr_Front.Color},
                            new ColorMap(){ OldColor = Color.White, NewColor = clr_Back.Color}
                            };
                            ImageAttributes attributes = new ImageAttributes();
                            attributes.SetRemapTable(colorMap, ColorAdjustType.Bitmap);

                            g.DrawImage(t, new Rectangle(0, 0, w, h), 0, 0,
                                        w, h, GraphicsUnit.Pixel, attributes);
                        }
                        pic_preview.Image = nBmp;
                    }
                    else
                    {
                        pic_preview.Image = t;
                    }
                }
                else
                {
                    pic_preview.Image = null;
                }
            }
            catch (Exception)
            {
                pic_preview.Image = null;
            }
        }
    }
}
