/*
 * Configures a rule that names a server speaker, a client microphone and a sensitivity.
 * FillProperties registers the three controls, and GetChildDataSource gives the speaker and
 * microphone controls their item sources. CreateRequiredParameters loads the speaker items and
 * then copies the rule's values into the controls. OnModifiedChanged copies the control values
 * back into the rule, and GetStatus joins the three controls' statuses with " | ".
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

    [Caption(nameof(StringResources.AutomaticRule_VoiceFromClientNotification))]
    public class VoiceFromClientStartRuleView : ActionRuleView<GuiVoiceFromClientStartRule>
    {
        protected override void FillProperties()
        {
            base.FillProperties();

            AddProperty<SpeakerNotifierPropertyView>(1, 1);
            AddProperty<AudioCardPropertyView>(1, 1);
            AddProperty<SensitivityPropertyView>(1, 1);
        }

        protected override async void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();

            // Without a Source, only the base setup runs and no control is filled from the rule.
            if (Source != null)
            {
                var notifier = PropertyControls<SpeakerNotifierPropertyView>().First();
                notifier.IsEmptyValueAllowed = false;

                // Speaker items are loaded before the rule's speaker is set into the control. A
                // cancelled load ends the method and leaves the microphone and sensitivity
                // controls unfilled.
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
                // A stored microphone is shown in the control. When none is stored, whatever the
                // control already holds is written into the rule, so a new rule can get a
                // microphone without user input.
                if (Rule.ClientMic != null)
                {
                    par.SetValue(ref Rule.ClientMic);
                }
                else if (par.Value != null)
                {
                    Rule.ClientMic = par.Value;
                }

                // Sensitivity is passed by ref like the microphone.
                PropertyControls<SensitivityPropertyView>().First().SetValue(ref Rule.Sensivity);
            }
        }

        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();

            // All three values are read back on every change, overwriting the rule's fields with
            // whatever the controls hold.
            Rule.ServerSpeaker = PropertyControls<SpeakerNotifierPropertyView>().First().Value;
            Rule.ClientMic = PropertyControls<AudioCardPropertyView>().First().Value;
            Rule.Sensivity = PropertyControls<SensitivityPropertyView>().First().Value;
        }

        protected override object GetChildDataSource(ViewWithProperties view)
        {
            if (Source == null)
            {
                return base.GetChildDataSource(view);
            }

            switch (view)
            {
                // Speakers are listed through GetSpeakersAsync with true as the first argument.
                case SpeakerNotifierPropertyView _:
                    return new ComponentPropertyView.ComponentDataSource
                    {
                        SelectAsync = token => GetSpeakersAsync(true, token)
                    };

                case AudioCardPropertyView _:
                    // The microphone list is built from the Source root when the control asks for
                    // it, and Provider is passed along from the Source.
                    return new AudioCardPropertyView.ComponentDataSource
                    {
                        SelectAsync = () => selectMicrophones(Source.Root),
                        Provider = Source.Provider
                    };
            }

            return base.GetChildDataSource(view);
        }

        private IEnumerable<ClientMicrophone> selectMicrophones(IRootContainer root)
        {
            // Builds one ClientMicrophone per audio input device of the root. The rule's stored
            // microphone is appended when it belongs to another host and is not already in the
            // list, so a remote client's microphone stays selectable. For example, two local
            // devices plus a stored microphone from another machine give three items, which are
            // then sorted with ClientMicrophone's default ordering.
            var microphones = root.Root.AudioInputDevices.Select(m => new ClientMicrophone(m)).ToList();
            if (Rule.ClientMic != null && Rule.ClientMic.HostName != Environment.MachineName && !microphones.Contains(Rule.ClientMic))
            {
                microphones.Add(Rule.ClientMic);
            }

            return microphones.OrderBy(o => o).ToList();
        }

        /// <summary>
        /// Each First() assumes FillProperties registered that control, and throws otherwise.
        /// </summary>
        public override string GetStatus()
        {
            return new List<string>
            {
                PropertyControls<SpeakerNotifierPropertyView>().First().GetStatus(),
                PropertyControls<AudioCardPropertyView>().First().GetStatus(),
                PropertyControls<SensitivityPropertyView>().First().GetStatus()
            }.JoinToString(" | ", false);
        }
    }
}
