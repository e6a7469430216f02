using System.Windows.Forms;

namespace MiInfoEx
{
    /// <summary>
    /// Defines members of the class that coordinates the appearance of all controls on the page.
    /// Must be implemented by all pages.
    /// </summary>
    public interface IInfoLayoutController
    {
        /// <summary>
        /// Sets required visibility and other properties for page controls (through Interface Form) when a page is shown in the Form.
        /// </summary>
        void ShowPage();

        /// <summary>
        /// Sets required visibility and other properties for page controls (through Interface Form) when a page is hidden.
        /// </summary>
        void HidePage();

        /// <summary>
        /// Returns the title of the page.
        /// </summary>
        /// <returns>Page title string.</returns>
        string GetPageTitle();

        /// <summary>
        /// Fills the page controls from the given form data.
        /// </summary>
        void SetData(LayoutFormData fData);
        /// <summary>
        /// Checks the page's input against the given form data.
        /// </summary>
        void OnValidate(LayoutFormData fData);
        /// <summary>
        /// Returns the container the host panel places on screen for this page.
        /// </summary>
        ContainerControl GetLayout();

        /// <summary>
        /// Locks or unlocks editing on the page; true makes it read-only.
        /// </summary>
        void DoReadOnly(bool bReadOnly);
    }
}
