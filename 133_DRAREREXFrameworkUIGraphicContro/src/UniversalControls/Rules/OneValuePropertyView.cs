/*
 * Lays out a label showing the caption from this class's Caption attribute, followed by a spin
 * editor. The editor is not kept in a field, so nothing here reads or sets its value.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Impl;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption("ParameterView_MaxObjectSizeParameter")]
    public class OneValuePropertyView : BaseRulePropertyView
    {
        public OneValuePropertyView()
        {
            var lt = new BoxLayout();
            var label = new Label(null)
            {
                Text = CaptionAttribute.GetCaption(GetType())
            };
            lt.Items.Add(label);
            var spin = new SpinEdit(66);
            lt.Items.Add(spin);
            Layout = lt;
        }
    }
}
