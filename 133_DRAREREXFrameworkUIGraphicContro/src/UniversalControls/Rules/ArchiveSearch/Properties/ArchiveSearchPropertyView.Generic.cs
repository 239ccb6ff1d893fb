using System.ComponentModel;
using System.Linq;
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
        /// <summary>
        /// A view edits the parameter of its type in the selected query's criterion that sits at its own place among
        /// the views of that type. A shown parameter is on; the controls follow its changes.
        /// </summary>
        protected override void OnSetDataSource()
        {
            base.OnSetDataSource();
            if (Parameter != null)
                Parameter.PropertyChanged -= onParameterChanged;

            Parameter = Source?.SelectedCriterion?.Parameters.OfType<TParameter>().ElementAtOrDefault(SameTypeIndex);
            if (Parameter == null)
                return;

            Parameter.Enabled = Parameter.IsVisible = true;
            Parameter.PropertyChanged += onParameterChanged;
            RefillControls();
        }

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
