/*
 * Configures the stop-voice-on-client rule, which carries a client speaker and a cancel timeout.
 * FillProperties registers the two controls, and GetChildDataSource supplies the speaker list.
 * CreateRequiredParameters loads the speakers and then fills both controls from the rule,
 * OnModifiedChanged copies both values back, and GetStatus joins their statuses with " | ".
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;

    using Norvivio.Bl.Domain;

    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.Utility;

    [Caption(nameof(StringResources.MacroRulesView_StopVoiceOnClientRuleView))]
    public class VoiceOnClientStopRuleView : ActionRuleView<GuiVoiceOnClientStopRule>
    {
        protected override void FillProperties()
        {
            base.FillProperties();

            AddProperty<SpeakerNotifierPropertyView>(1, 1);
            AddProperty<TimeoutPropertyView>(1, 1);
        }

        protected override async void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();
            if (Source != null)
            {
                var speakerView = PropertyControls<SpeakerNotifierPropertyView>().First();
                // An empty speaker is not accepted in this rule.
                speakerView.IsEmptyValueAllowed = false;

                try
                {
                    // Speaker items are loaded before the rule's speaker is set into the control.
                    // A cancelled load returns early, so the timeout control is not filled from
                    // the rule either.
                    await speakerView.UpdateItemsAsync();
                }
                catch (OperationCanceledException)
                {
                    return;
                }

                SetPropertyViewValue(speakerView, ref Rule.ClientSpeaker);

                var timeoutPropertyView = PropertyControls<TimeoutPropertyView>().First();
                // The timeout control uses the stop-after caption, and CancelTimeout is assigned
                // to it directly.
                timeoutPropertyView.Caption = StringResources.Rules_StopAfter;
                timeoutPropertyView.Value = Rule.CancelTimeout;
            }
        }

        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();

            // Both fields are overwritten from the controls on every change.
            Rule.ClientSpeaker = PropertyControls<SpeakerNotifierPropertyView>().First().Value;
            Rule.CancelTimeout = PropertyControls<TimeoutPropertyView>().First().Value;
        }

        protected override object GetChildDataSource(ViewWithProperties view)
        {
            if (Source == null)
            {
                return base.GetChildDataSource(view);
            }

            switch (view)
            {
                // This is the same speaker source as the start-on-client view: false with
                // PlayMode.ByQueue.
                case SpeakerNotifierPropertyView _:
                    return new ComponentPropertyView.ComponentDataSource
                    {
                        SelectAsync = token => GetSpeakersAsync(false, token, PlayMode.ByQueue)
                    };
            }

            return base.GetChildDataSource(view);
        }

        /// <summary>
        /// The status reads "speaker | timeout", and each First() throws if its control was not
        /// registered.
        /// </summary>
        public override string GetStatus()
        {
            return new List<string>
            {
                PropertyControls<SpeakerNotifierPropertyView>().First().GetStatus(),
                PropertyControls<TimeoutPropertyView>().First().GetStatus()
            }.JoinToString(" | ", false);
        }
    }
}
