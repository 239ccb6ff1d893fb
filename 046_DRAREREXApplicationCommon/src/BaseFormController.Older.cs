using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.Application.Common
{
    /// <summary>
    /// The current form-controller contract's members, on this generation's own ShowForm(arrangement) and map
    /// controller.
    /// </summary>
    public abstract partial class BaseFormController
    {
        /// <summary>
        /// Places the form by the arrangement and shows it, as ShowForm(arrangement) does; this generation always
        /// shows the form.
        /// </summary>
        public void InitForm(IFormArrangement arrangement, bool showForm)
        {
            ShowForm(arrangement);
        }

        public void OpenMapIfRequired()
        {
            MapController.OpenMapIfRequired();
        }
    }
}
