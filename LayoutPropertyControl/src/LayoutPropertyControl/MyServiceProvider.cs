/*
 * Supplies a PropertyGrid with a minimal IUIService through an IServiceProvider. MyServiceProvider
 * builds one MyUIService bound to the grid and hands it out only when IUIService is requested,
 * returning null for every other service type. MyUIService parents dialogs to the grid. When it is
 * asked to show the grid's own error dialog, it shows a message box in its place, captioned with
 * the name of the property selected in the grid. The two classes share no state beyond the grid
 * reference given at construction.
 */
using System;

namespace LayoutPropertyControl
{
    class MyUIService : System.Windows.Forms.Design.IUIService
    {
        /// <summary>
        /// Owner window for every dialog and message box, and the source of the selected property
        /// used to caption error messages.
        /// </summary>
        private System.Windows.Forms.PropertyGrid propertyGrid;
        /// <summary>
        /// Hashtable returned by Styles; it starts empty and nothing here adds entries.
        /// </summary>
        private System.Collections.IDictionary styles; 

        internal MyUIService(System.Windows.Forms.PropertyGrid grid)
        {
            propertyGrid = grid;
            styles = new System.Collections.Hashtable();
        }

        #region IUIService Members

        public bool CanShowComponentEditor(object component)
        {
            // Reports that no component editor is available, whatever component is passed.
            return false;
        }

        public System.Windows.Forms.IWin32Window GetDialogOwnerWindow()
        {
            return propertyGrid;
        }

        public void SetUIDirty()
        {
            throw new System.NotImplementedException();
        }

        public bool ShowComponentEditor(object component, System.Windows.Forms.IWin32Window parent)
        {
            throw new System.NotImplementedException();
        }

        public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.Form form)
        {
            if (form != null)
            {
                // The dialog is recognised by its full type name, compared ignoring case under the
                // invariant culture. Any other form is shown modally over the grid.
                if (string.Compare(form.GetType().FullName,
                    "System.Windows.Forms.PropertyGridInternal.GridErrorDlg", true,
                    System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    // Read before the box is shown so its name can serve as the caption. A grid
                    // item must be selected and must have a property descriptor, or this line or
                    // the caption line throws.
                    System.ComponentModel.PropertyDescriptor pd = propertyGrid.SelectedGridItem.PropertyDescriptor;

                    System.Reflection.FieldInfo fi = form.GetType().GetField("details",
                        System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    fi.GetValue(form);

                    // The user's OK or Cancel choice is returned as the dialog result in place of
                    // the replaced dialog's result.
                    System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(propertyGrid,
                        MiInfoEx.Properties.Resources.ErrorIncorrectValue,
                      pd.Name.Trim(), System.Windows.Forms.MessageBoxButtons.OKCancel,
                        System.Windows.Forms.MessageBoxIcon.Exclamation);

                    return result;
                }

                return form.ShowDialog(propertyGrid);
            }

            // A null form yields Cancel without showing anything.
            return System.Windows.Forms.DialogResult.Cancel;
        }

        public void ShowError(Exception ex, string message)
        {
            throw new System.NotImplementedException();
        }

        public void ShowError(Exception ex)
        {
            throw new System.NotImplementedException();
        }

        public void ShowError(string message)
        {
            throw new System.NotImplementedException();
        }

        public System.Windows.Forms.DialogResult ShowMessage(string message, string caption,
            System.Windows.Forms.MessageBoxButtons buttons)
        {
            throw new System.NotImplementedException();
        }

        public void ShowMessage(string message, string caption)
        {
            throw new System.NotImplementedException();
        }

        public void ShowMessage(string message)
        {
            throw new System.NotImplementedException();
        }

        public bool ShowToolWindow(Guid toolWindow)
        {
            throw new System.NotImplementedException();
        }

        public System.Collections.IDictionary Styles
        {
            get { return styles; }
        } 

        #endregion
    }

    class MyServiceProvider : IServiceProvider
    {
        private MyUIService service;

        internal MyServiceProvider(System.Windows.Forms.PropertyGrid grid)
        {
            service = new MyUIService(grid);
        }

        #region IServiceProvider Members

        public object GetService(Type serviceType)
        {
            // Uses an exact type comparison, so a request for any other type, related or not, gets
            // null.
            if (serviceType == typeof(System.Windows.Forms.Design.IUIService))
            {
                return service;
            }

            return null;
        }

        #endregion
    }
}
