using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    /// <summary>
    /// Typed base that binds a panel to one kind of search parameter.
    /// </summary>
    public class ArchiveSearchPropertyView<TParameter> : ArchiveSearchPropertyView
        where TParameter : SerializableParameter
    {
        protected TParameter Parameter;

        #region Overrides of BasePropertyView
        protected override void OnBeforeRemoved(bool byRemoveButton)
        {
            // Only removal through the remove button disables and hides the parameter; other
            // removals leave it as it is.
            if (Parameter != null && byRemoveButton)
            {
                Parameter.Enabled = Parameter.IsVisible = false;
            }
        }
        #endregion

        private void onParameterChanged(object sender, PropertyChangedEventArgs e)
        {
            RefillControls();
        }
    }
}
