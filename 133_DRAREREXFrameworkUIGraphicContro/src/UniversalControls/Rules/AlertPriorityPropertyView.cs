/*
 * Offers a fixed drop-down of five alert priority levels, from the enum's minimum through low,
 * normal and high to its maximum, each labelled with that value's localized text. The constructor
 * loads the items first, then sets the default value, then pushes that value into the controls.
 */
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption("Rules_AlertPriority")]
    internal class AlertPriorityPropertyView : ComboPropertyView<EAlertPriority>
    {
        public AlertPriorityPropertyView()
        {
            Caption = StringResources.Rules_AlertPriority;
            SetItems(new []
            {
                new ItemDescription
                {
                    Data = EAlertPriority.ApMinimum,
                    Text = EAlertPriority.ApMinimum.GetLocalizedText()
                },
                new ItemDescription
                {
                    Data = EAlertPriority.Low,
                    Text = EAlertPriority.Low.GetLocalizedText()
                },
                new ItemDescription
                {
                    Data = EAlertPriority.Normal,
                    Text = EAlertPriority.Normal.GetLocalizedText()
                },
                new ItemDescription
                {
                    Data = EAlertPriority.High,
                    Text = EAlertPriority.High.GetLocalizedText()
                },
                new ItemDescription
                {
                    Data = EAlertPriority.ApMaximum,
                    Text = EAlertPriority.ApMaximum.GetLocalizedText()
                }
            });
            // Default selection for a fresh view; FillControls on the next line copies it into the
            // combo box, so the default must be set before that call.
            Value = EAlertPriority.Normal;
            FillControls();
        }
    }
}
