using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;

namespace DRAREREX.Framework.UI.Factories
{
    /// <summary>
    /// The older MomentQuest editor's views of 133 that IGraphicControlsFactory.MomentQuest asks for.
    /// </summary>
    public partial class UIControlsFactory
    {
        public ICriterionView CreateCriterionView(string headerSkinId, string headerText, string headerToolTipText)
        {
            return new GraphicControls.ArchivePanel.SearchFragments.MomentQuest.CriterionView(headerSkinId, headerText, headerToolTipText, this, CreateGraphicControlRenderer(), LayerFactory);
        }

        public ITwoPickerParameterView CreateTwoPickerParameterView()
        {
            return new GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView.TwoPickerParameterView(this, CreateGraphicControlRenderer());
        }

        public IOnePickerParameterView CreateOnePickerParameterView()
        {
            return new GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView.OnePickerParameterView(this, CreateGraphicControlRenderer());
        }

        public ITwoRadioButtonView CreateTwoRadioButtonView()
        {
            return new GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView.TwoRadioButtonView(this, CreateGraphicControlRenderer());
        }

        public IDirectionParameterView CreateDirectionParameterView()
        {
            return new GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView.DirectionParameterView(this, CreateGraphicControlRenderer());
        }

        public IColorRangeParameterView CreateColorRangeParameterView()
        {
            return new GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView.ColorRangeParameterView(this, CreateGraphicControlRenderer());
        }

        public IObjectTypeParameterView CreateObjectTypeParameterView(bool isAbandonedObjectAvailable)
        {
            return new GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView.ObjectTypeParameterView(this, CreateGraphicControlRenderer(), isAbandonedObjectAvailable);
        }
    }
}
