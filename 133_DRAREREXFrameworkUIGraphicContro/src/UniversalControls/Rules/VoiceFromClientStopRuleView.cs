/*
 * Configures the stop counterpart of the voice-from-client rule, with a server speaker and a
 * client microphone parameter. The flow is the start view's without sensitivity.
 * GetChildDataSource supplies item sources, CreateRequiredParameters loads the speakers before
 * pushing the rule's values into the controls, OnModifiedChanged reads both values back, and
 * GetStatus joins both statuses with " | ".
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;

    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.Utility;

    [Caption(nameof(StringResources.AutomaticRule_StopVoiceFromClientNotification))]
    public class VoiceFromClientStopRuleView : ActionRuleView<GuiVoiceFromClientStopRule>
    {
        protected override void FillProperties()
        {
            base.FillProperties();

            AddProperty<SpeakerNotifierPropertyView>(1, 1);
            AddProperty<AudioCardPropertyView>(1, 1);
        }

        protected override async void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();

            // Without a Source, only the base setup runs.
            if (Source != null)
            {
                var notifier = PropertyControls<SpeakerNotifierPropertyView>().First();
                notifier.IsEmptyValueAllowed = false;

                // Speaker items are loaded first. If loading is cancelled, the method returns
                // before either control receives the rule's values.
                try
                {
                    await notifier.UpdateItemsAsync();
                }
                catch (OperationCanceledException)
                {
                    return;
                }

                SetPropertyViewValue(notifier, ref Rule.ServerSpeaker);

                var par = PropertyControls<AudioCardPropertyView>().First();
                par.Caption = StringResources.AutomaticRule_VoiceFromClientNotification_MicName;
                par.IsEmptyValueAllowed = false;
                // A stored microphone goes into the control. Otherwise the control's current
                // value, if any, is written into the rule.
                if (Rule.ClientMic != null)
                {
                    par.SetValue(ref Rule.ClientMic);
                }
                else if (par.Value != null)
                {
                    Rule.ClientMic = par.Value;
                }
            }
        }

        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();

            // Both values are copied back on every change, replacing the rule's fields with the
            // controls' current values.
            Rule.ServerSpeaker = PropertyControls<SpeakerNotifierPropertyView>().First().Value;
            Rule.ClientMic = PropertyControls<AudioCardPropertyView>().First().Value;
        }

        protected override object GetChildDataSource(ViewWithProperties view)
        {
            if (Source == null)
            {
                return base.GetChildDataSource(view);
            }

            switch (view)
            {
                case SpeakerNotifierPropertyView _:
                    return new ComponentPropertyView.ComponentDataSource
                    {
                        SelectAsync = (token) => GetSpeakersAsync(true, token)
                    };

                // Unlike the start view, this source also sets Name, so each microphone is
                // displayed by its DisplayName.
                case AudioCardPropertyView _:
                    return new AudioCardPropertyView.ComponentDataSource
                    {
                        SelectAsync = () => selectMicrophones(Source.Root),
                        Name = obj => obj.DisplayName,
                        Provider = Source.Provider
                    };
            }

            return base.GetChildDataSource(view);
        }

        private IEnumerable<ClientMicrophone> selectMicrophones(IRootContainer root)
        {
            // Lists the root's audio input devices, plus the stored microphone when it belongs to
            // another host and is missing from the list. Unlike the start view, the result is not
            // sorted: devices stay in root order, with any appended microphone last.
            var microphones = root.Root.AudioInputDevices.Select(m => new ClientMicrophone(m)).ToList();
            if (Rule.ClientMic != null && Rule.ClientMic.HostName != Environment.MachineName && !microphones.Contains(Rule.ClientMic))
            {
                microphones.Add(Rule.ClientMic);
            }

            return microphones;
        }

        /// <summary>
        /// Only two statuses are joined, so the result reads "speaker | microphone".
        /// </summary>
        public override string GetStatus()
        {
            return new List<string>
            {
                PropertyControls<SpeakerNotifierPropertyView>().First().GetStatus(),
                PropertyControls<AudioCardPropertyView>().First().GetStatus()
            }.JoinToString(" | ", false);
        }
    }
}
