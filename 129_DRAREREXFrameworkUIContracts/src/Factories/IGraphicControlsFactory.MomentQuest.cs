using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;

namespace DRAREREX.Framework.UI.Contracts.Factories {

    /// <summary>
    /// The older MomentQuest editor's views (013 CriterionControllerBuilder, ParameterControllerFactory): a
    /// criterion's header and one view per kind of parameter; the running client calls none of them.
    /// </summary>
    public partial interface IGraphicControlsFactory {

        ICriterionView CreateCriterionView(string headerSkinId, string headerText, string headerToolTipText);

        ITwoPickerParameterView CreateTwoPickerParameterView();

        IOnePickerParameterView CreateOnePickerParameterView();

        ITwoRadioButtonView CreateTwoRadioButtonView();

        IDirectionParameterView CreateDirectionParameterView();

        IColorRangeParameterView CreateColorRangeParameterView();

        IObjectTypeParameterView CreateObjectTypeParameterView(bool isAbandonedObjectAvailable);
    }
}
