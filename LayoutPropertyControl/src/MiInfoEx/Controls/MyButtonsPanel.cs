/*
 * Extends the layout customization buttons panel. Init swaps the icons of the inherited load and
 * save buttons and hooks the host form's Load event. On load, the buttons get tooltips, a native
 * check may disable them, and a tab-order button is appended. The inherited load button saves
 * layout metadata and the save button refreshes the table layout. Both act through the InfoPage
 * given to SetInfoSheet, so clicks do nothing until it is set.
 */
using System;
using DevExpress.XtraLayout.Customization.Controls;
using System.Runtime.InteropServices;
using DevExpress.XtraEditors;
using RalveVio;
using DevExpress.XtraLayout;
using System.Windows.Forms;
using DevExpress.XtraLayout.Utils;

namespace MiInfoEx.Controls
{
    class MyButtonsPanel : ButtonsPanel
    {
        /// <summary>
        /// Native export; when it returns true, both inherited layout buttons are disabled as the
        /// form loads.
        /// </summary>
        [DllImport(@"SmartPanelsLib.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool LimitedMode();

        InfoPage ish;
        ToolTip tt;
        SimpleButton btn_SetTabs;
        #region Init

        protected override void Init()
        {
            base.Init();
            loadLayoutButtonCore.Image = Properties.Resources.import;
            saveLayoutButtonCore.Image = Properties.Resources.refresh;
            // FindForm must already return the hosting form here, so the panel has to be parented
            // before Init runs; the rest of the setup waits for the form's Load event.
            FindForm().Load += new EventHandler(MyButtonsPanel_Load);
        }

        internal void SetInfoSheet(InfoPage ish)
        {
            this.ish = ish;
        }
        void MyButtonsPanel_Load(object sender, EventArgs e)
        {
            if (LimitedMode())
            {
                this.loadLayoutButtonCore.Enabled = false;
                this.saveLayoutButtonCore.Enabled = false;
            }
            // A single ToolTip, owned by the base class hint manager, serves every button, so
            // ToolTip_Popup switches the title to match the control being hovered.
            tt = hintManager.Owner;
            tt.Popup += new PopupEventHandler(ToolTip_Popup);
            tt.SetToolTip(this.loadLayoutButtonCore, Properties.Resources.TipSaveFormMeta);
            tt.SetToolTip(this.saveLayoutButtonCore, Properties.Resources.TipTableFieldsRefresh);
            btn_SetTabs = new SimpleButton();
            btn_SetTabs.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            btn_SetTabs.Image = Properties.Resources.taborder;
            btn_SetTabs.AllowFocus = false;
            btn_SetTabs.Click += new EventHandler(btn_SetTabs_Click);
            // An empty spacer is added to the right of the current last item, and the new button
            // to the right of the spacer, which places it at the far end of the command bar group.
            var item = this.commandBarGroup.AddItem("", new EmptySpaceItem(), this.commandBarGroup.Items[this.commandBarGroup.Items.Count - 1], InsertType.Right);
            var lcbi = this.commandBarGroup.AddItem("", btn_SetTabs, item, InsertType.Right);
            lcbi.TextVisible = false;
            lcbi.SizeConstraintsType = SizeConstraintsType.Custom;
            // Setting both min and max to the first item's max size fixes the new button at the
            // same size as the existing buttons.
            lcbi.MaxSize = lcbi.MinSize = this.commandBarGroup.Items[0].MaxSize;
            lcbi.Padding = new DevExpress.XtraLayout.Utils.Padding(1);
            lcbi.Name = "lci_SetTabs";
            tt.SetToolTip(btn_SetTabs, Properties.Resources.TipAutoSetTabs);
        }


        void btn_SetTabs_Click(object sender, EventArgs e)
        {
            try
            {
                // If SetInfoSheet was never called, or SetTabOrder throws, the exception is caught
                // and the user sees nothing.
                this.ish.SetTabOrder();
            }
            catch (Exception)
            {
            }
        }

        void ToolTip_Popup(object sender, PopupEventArgs ea)
        {
            if(ea.AssociatedControl == LoadLayoutButton)
            {
                tt.ToolTipTitle = Properties.Resources.TipSave;
            }
            else if(ea.AssociatedControl == SaveLayoutButton)
            {
                tt.ToolTipTitle = Properties.Resources.TipRefresh;
            }
            else if(ea.AssociatedControl == btn_SetTabs)
            {
                tt.ToolTipTitle = Properties.Resources.TipSetTabs;
            }
        }
 

        #region Base Class Method Overrides
        protected override void OnLoadLayoutButtonClick(object sender, EventArgs e)
        {
            try
            {
                if(ish != null)
                {
                    // A click before SetInfoSheet does nothing; exceptions from saving are shown
                    // in an error message box owned by this panel instead of propagating.
                    ish.SaveLayoutMeta();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.ErrorFormFill + Environment.NewLine + ex.Message, Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        protected override void OnSaveLayoutButtonClick(object sender, EventArgs e)
        {
            try
            {
                if (ish != null)
                {
                    ish.UpdateTableLayoutControl();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.ErrorRefresh + Environment.NewLine + ex.Message, Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        #endregion

           
    }
}
