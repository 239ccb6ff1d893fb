/*
 * Edits a rule that cancels an alert: it adds a camera picker and a resolution combo to the base
 * action view, binds them to the rule's Zone and Resolution, and copies both back into the rule
 * whenever the modified state changes. The rule's macro conditions are exposed directly through
 * Conditions and ConditionsString. GetStatus joins the status of every property control with '|'.
 */
using System.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Logic;
using DRAREREX.Framework.UI;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption("MacroRulesView_CancelAlertRuleView")]
    public class CancelAlertRuleView : ActionRuleView<GuiCancelAlertRule>, IMacroConditions
    {
    #region Properties

        protected override void FillProperties()
        {
            base.FillProperties();
            // CreateRequiredParameters and OnModifiedChanged later find these views by type with
            // First(), which needs at least one of each to be added here.
            AddProperty<CameraPropertyView>(1, 1);
            AddProperty<ResolutionPropertyView>(1, 1);
        }

        protected override void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();

            // Nothing is bound while there is no source.
            if (Source == null)
                return;

            var cameraView = this.PropertyControls<CameraPropertyView>().First();
            cameraView.Caption = StringResources.Rules_Camera;
            SetPropertyViewValue(cameraView, ref Rule.Zone);
            cameraView.ShowCheckBoxes = true;

            // ArNone is not among the combo's items, so it is replaced with ArAlarm, the first
            // offered item, before the view is bound.
            if (Rule.Resolution == CloseAlertAction.Types.Resolution.ArNone)
                Rule.Resolution = CloseAlertAction.Types.Resolution.ArAlarm;

            var resolutionView = this.PropertyControls<ResolutionPropertyView>().First();
            resolutionView.SetValue(ref Rule.Resolution);
        }

        #endregion

        public global::System.Collections.Generic.List<MacroCondition> Conditions
        {
            get { return Rule.Conditions; }
        }

        public string ConditionsString
        {
            set { Rule.ConditionsString = value; }
        }

        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();

            // Copies the current camera and resolution selections back into the rule after the
            // base handling has run.
            Rule.Zone = this.PropertyControls<CameraPropertyView>().First().Value;
            Rule.Resolution =
                this.PropertyControls<ResolutionPropertyView>().First().Value;
        }

        protected override object GetChildDataSource(ViewWithProperties view)
        {
            // Only the camera view gets a custom source, built with all six boolean arguments
            // false; any other view, or any view while there is no source, falls back to the base.
            if ((Source != null) && (view is CameraPropertyView))
                return GetCameraDataSource(false, false, false, false, false, false);

            return base.GetChildDataSource(view);
        }

        public override string GetStatus()
        {
            // Example: two controls with statuses "a" and "b" give "a|b".
            return PropertyControls().Select(c => c.GetStatus()).JoinToString("|", false);
        }

        /// <summary>
        /// Resolution choices for closing the alert, alarm, warning or false, each labelled with
        /// the matching alert text.
        /// </summary>
        [Caption("HotKeyCommandGroup_AlertResolution")]
        private class ResolutionPropertyView : ComboPropertyView<CloseAlertAction.Types.Resolution>
        {
            public ResolutionPropertyView()
            {
                Caption = StringResources.HotKeyCommandGroup_AlertResolution;
                SetItems(new[]
                {
                    new ItemDescription
                    {
                        Data = CloseAlertAction.Types.Resolution.ArAlarm,
                        Text = StringResources.AlertTimeoutSettingsEditor_AlarmAlert
                    },
                    new ItemDescription
                    {
                        Data = CloseAlertAction.Types.Resolution.ArWarning,
                        Text = StringResources.AlertTimeoutSettingsEditor_WarningAlert
                    },
                    new ItemDescription
                    {
                        Data = CloseAlertAction.Types.Resolution.ArFalse,
                        Text = StringResources.AlertTimeoutSettingsEditor_FalseAlert
                    }
                });
                FillControls();
            }
        }

    }
}
