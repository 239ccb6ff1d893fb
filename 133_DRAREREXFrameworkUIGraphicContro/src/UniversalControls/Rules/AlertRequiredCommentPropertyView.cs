/*
 * Lets the user tick any combination of three alert severities (alarm, warning, false) in a
 * multi-select combo box, each shown with its localized severity text. RequiredComment reads and
 * writes the ticked set directly through the combo box and strips the unclassified severity on
 * read.
 */
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption("AlertTimeoutSettingsEditor_RequiredComment")]
    public class AlertRequiredCommentPropertyView : ComboPropertyView<AlertState.Types.ESeverity>
    {
        public AlertRequiredCommentPropertyView()
        {
            Caption = StringResources.AlertTimeoutSettingsEditor_RequiredComment;
            SetItems(new[]
            {
                new ItemDescription
                {
                    Data = AlertState.Types.ESeverity.SvAlarm,
                    Text = AlertState.Types.ESeverity.SvAlarm.GetLocalizedSeverityText(),
                    Checkable = true
                },
                new ItemDescription
                {
                    Data = AlertState.Types.ESeverity.Warning,
                    Text = AlertState.Types.ESeverity.Warning.GetLocalizedSeverityText(),
                    Checkable = true
                },
                new ItemDescription
                {
                    Data = AlertState.Types.ESeverity.False,
                    Text = AlertState.Types.ESeverity.False.GetLocalizedSeverityText(),
                    Checkable = true
                }
            });
            // Turns on multiple selection so that several ticked severities can be read back
            // together through MultipleSelectedData.
            ComboBox.Items.MultiSelect = true;
            FillControls();
        }

        public List<AlertState.Types.ESeverity> RequiredComment
        {
            // OfType drops any ticked data that is not a severity and SvUnclassified is removed,
            // so a list set with unclassified in it reads back without it.
            get { return ComboBox.MultipleSelectedData.OfType<AlertState.Types.ESeverity>().Where(s => s != AlertState.Types.ESeverity.SvUnclassified).ToList(); }
            // The assignment runs inside ComboBox.Update, and each severity is boxed to object to
            // match MultipleSelectedData's element type.
            set { ComboBox.Update(() => ComboBox.MultipleSelectedData = value.OfType<object>()); }
        }
    }
}
