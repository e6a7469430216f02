/*
 * Hands out one InfoPage per table file path, building it on first request and reusing it
 * afterwards. RefreshControl drops the whole cache, and RefreshDictionary asks each cached page to
 * update its dictionary.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MiInfoEx.Properties;
using RalveVio;

namespace MiInfoEx
{
    internal class InfoControl : IInfoControl
    {
        #region Constructor
        internal InfoControl()
            : base()
        {
        }
        #endregion

        #region Methods
        internal void InitControl(MiInfoBar menuBar)
        {

        }
        /// <summary>
        /// Looks the page up by the table's FilePath. On a miss it creates a page from the table
        /// info and stores it under that path.
        /// </summary>
        public IInfoLayoutController GetLayoutController(LayoutFormData fData)
        {
            if (sheets.ContainsKey(fData.TableInfo.FilePath))
                return sheets[fData.TableInfo.FilePath];
            InfoPage sheet = new InfoPage(fData.TableInfo);
            sheets.Add(fData.TableInfo.FilePath, sheet);
            return sheet;
        }

        public void RefreshControl()
        {
            // Empties the cache, so every later GetLayoutController call builds a fresh page.
            sheets.Clear();
        }
        public void RefreshDictionary()
        {
            try
            {
                // The first page that throws ends the loop, so later pages are skipped and a
                // single error box is shown.
                foreach (KeyValuePair<string, InfoPage> kvp in sheets)
                {
                    kvp.Value.UpdateDictionary();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Resources.ErrorRefresh + Environment.NewLine + ex.Message, Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Keyed by table file path, one page per key.
        /// </summary>
        private SortedList<string, InfoPage> sheets = new SortedList<string, InfoPage>();
        #endregion
    }
}
