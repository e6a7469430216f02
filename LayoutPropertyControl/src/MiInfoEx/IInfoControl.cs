using System.Windows.Forms;
using DevExpress.XtraLayout;
using LayoutPropertyControl;

namespace MiInfoEx
{
    /// <summary>
    /// Representing an object for informing all controls on a page.
    /// </summary>
    public interface IInfoControl
    {
        /// <summary>
        /// Returns the object to coordinate page info.
        /// </summary>
        /// <param name="fData"></param>
        /// <returns>IInfoLayoutController.</returns>
        IInfoLayoutController GetLayoutController(LayoutFormData fData);
    }
}
