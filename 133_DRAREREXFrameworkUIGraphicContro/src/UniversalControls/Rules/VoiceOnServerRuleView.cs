/*
 * Edits a GuiVoiceOnServerRule action of a macro through three views: a speaker-on-server
 * notifier, an audio source and a cancel-after timeout. CreateRequiredParameters pushes the rule's
 * values into these views and links the notifier view to the audio source view. Every later
 * modification copies all four values from the views back into the rule. The choices offered by
 * the two pickers come from GetChildDataSource. The audio source list combines the tracks of the
 * selected speaker with the root's microphones.
 */
using DRAREREX.Framework.BaseUtils.Extensions;
using System;
using garvito.ngp.Common;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.MacroRulesView_VoiceOnServerRuleView))]
    public class VoiceOnServerRuleView: ActionRuleView<GuiVoiceOnServerRule>, IMacroConditions
    {
        /// <summary>
        /// Conditions and ConditionsString pass straight through to the rule; ConditionsString can
        /// only be written here, not read.
        /// </summary>
        public List<MacroCondition> Conditions => Rule.Conditions;

        public string ConditionsString
        {
            set => Rule.ConditionsString = value;
        }

        protected override bool AddButtonVisible => false;

        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<SpeakerOnServerNotifierPropertyView>(1, 1);
            AddProperty<AudioSourcePropertyView>(1, 1);
            AddProperty<CancelAfterPropertyView>(1, 1);
        }

        /// <summary>
        /// Separator used to take the last segment of a microphone's access point id when building
        /// its display id.
        /// </summary>
        private const string STRING_SEPARATOR = ":";

        protected override void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();
            // Without a Source the views are not set up at all.
            if (Source == null) return;

            var audioSource = PropertyControls<AudioSourcePropertyView>().First();
            audioSource.IsEmptyValueAllowed = false;
            // The rule wins when it has an audio source. Otherwise a value the view already shows
            // is copied into the rule, so neither side starts empty while the other has a value.
            if (Rule.AudioSource != null)
                audioSource.SetValue(ref Rule.AudioSource);
            else if (audioSource.Value != null)
                Rule.AudioSource = audioSource.Value;

            var notifier = PropertyControls<SpeakerOnServerNotifierPropertyView>().First();
            notifier.IsEmptyValueAllowed = false;
            // The audio source view is fetched first because the notifier view is linked to it
            // here.
            notifier.SetAudioSourceView(Source.Root, audioSource);
            SetPropertyViewValue(notifier, ref Rule.Notifier);

            var cancelAfter = PropertyControls<CancelAfterPropertyView>().First();
            cancelAfter.Caption = StringResources.Rules_StopAfter;
            // The duration and the timeout-or-condition choice come straight from the rule, and
            // the caption is replaced by the stop-after text.
            cancelAfter.Duration = Rule.CancelTimeout;
            cancelAfter.TimeoutOrCondition = Rule.TimeoutOrCondition;
        }

        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();

            // After the base handling, all four view values overwrite the rule, so the rule
            // mirrors the views after each edit.
            Rule.Notifier = PropertyControls<SpeakerOnServerNotifierPropertyView>().First().Value;
            Rule.AudioSource = PropertyControls<AudioSourcePropertyView>().First().Value;
            Rule.CancelTimeout = PropertyControls<CancelAfterPropertyView>().First().Duration;
            Rule.TimeoutOrCondition = PropertyControls<CancelAfterPropertyView>().First().TimeoutOrCondition;
        }

        /// <summary>
        /// Builds the audio source choices: the tracks of the speaker selected in the notifier view
        /// come first, then every microphone of the root. It returns an empty list when there is no
        /// root. It returns an empty array when cancellation is seen after either lookup.
        /// </summary>
        private async Task<IEnumerable<MacroComponentNamedValue<string>>> GetAudioSourcesAsync(CancellationToken token = new CancellationToken())
        {
            var audioSources = new List<MacroComponentNamedValue<string>>();
            if (Source?.Root == null)
                return audioSources;

            // The notifier value is read at call time, so the track list follows whichever speaker
            // is chosen when the picker asks for items.
            var speakerAccessPoint = PropertyControls<SpeakerOnServerNotifierPropertyView>().First().Value;

            if (!string.IsNullOrEmpty(speakerAccessPoint))
            {
                // The speaker is disposed at the end of the if block, after its tracks have been
                // copied into the list.
                using var speaker = await Source.Root.DomainService.GetSpeakerAsync(speakerAccessPoint, "", token);
                if (token.IsCancellationRequested)
                {
                    return Array.Empty<MacroComponentNamedValue<string>>();
                }
                if (speaker != null)
                {
                    // Each track shows its file path and carries both its audio source and its
                    // state control access points, joined by ';'.
                    audioSources.AddRange(speaker.Tracks.Select(track => new MacroComponentNamedValue<string>
                    {
                        DisplayName = track.FilePath,
                        Value = new[] {track.AudioSourceAp, track.StateControlAp}.JoinToString(";")
                    }));
                }
            }

            var microphones = await Source.Root.DomainService.GetComponentsAsync(ComponentType.Microphone, EViewMode.ViewModeNoChildObjects, token);
            if (token.IsCancellationRequested)
            {
                return Array.Empty<MacroComponentNamedValue<string>>();
            }
            audioSources.AddRange(microphones.Select(microphone =>
            {
                var objectName = ObjectName.Parse(microphone.AccessPoint);
                // Example: ObjectId 12 and AccessPointId x:y:2 give display id 12.2, which is the
                // object id plus the last ':' segment.
                var displayId = new DisplayId($"{objectName.ObjectId}.{objectName.AccessPointId.SplitBySeparator(STRING_SEPARATOR).Last()}");
                return new MacroComponentNamedValue<string>
                {
                    DisplayId = displayId,
                    DisplayName = StringResources.NGPObject_Microphone_DefaultDisplayName,
                    HostName = objectName.ObjectParent,
                    Value = microphone.AccessPoint
                };
            }));
            return audioSources;
        }

        protected override object GetChildDataSource(ViewWithProperties view)
        {
            if (Source == null)
                return base.GetChildDataSource(view);

            if (view is SpeakerOnServerNotifierPropertyView)
            {
                // The speaker picker queries speakers through GetSpeakersAsync with
                // PlayMode.OnlyAudio.
                return new ComponentPropertyView.ComponentDataSource
                {
                    SelectAsync = token => GetSpeakersAsync(true, token,  PlayMode.OnlyAudio)
                };
            }

            if (view is AudioSourcePropertyView)
            {
                // The audio source picker uses GetAudioSourcesAsync, so its items depend on the
                // notifier's current value.
                return new ComponentPropertyView.ComponentDataSource
                {
                    SelectAsync = GetAudioSourcesAsync
                };
            }
            return base.GetChildDataSource(view);
        }
    }
}
