/*
 * Configures a rule that names a client speaker and a media file, with role, execute-on-initiator
 * and stop-after timeout parameters. FillProperties registers five controls, and
 * CreateRequiredParameters fills them from the rule and links the speaker control to the media
 * file control. GetChildDataSource gives the role, speaker and media file controls their item
 * sources, and the media list depends on the speaker currently chosen. OnModifiedChanged copies
 * all five values back, while GetStatus reports only the role and the timeout.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading;
    using global::System.Threading.Tasks;

    using Norvivio.Bl.Domain;

    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.Utility;

    [Caption(nameof(StringResources.MacroRulesView_StartVoiceOnClientRuleView))]
    public class VoiceOnClientStartRuleView : ActionRuleView<GuiVoiceOnClientStartRule>
    {
        protected override void FillProperties()
        {
            base.FillProperties();

            AddProperty<SpeakerNotifierPropertyView>(1, 1);
            AddProperty<SpeakerMediaFilePropertyView>(1, 1);
            AddProperty<RolePropertyView>(1, 1);
            AddProperty<ExecuteOnInitiatorPropertyView>(1, 1);
            AddProperty<TimeoutPropertyView>(1, 1);
        }

        protected override void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();

            if (Source != null)
            {
                // The media file control is filled first and then passed to SetMediaFileView on
                // the speaker control.
                var mediaFileView = PropertyControls<SpeakerMediaFilePropertyView>().First();
                // An empty media file is accepted, whereas an empty speaker is not.
                mediaFileView.IsEmptyValueAllowed = true;
                SetPropertyViewValue(mediaFileView, ref Rule.MediaFile);

                var speakerView = PropertyControls<SpeakerNotifierPropertyView>().First();
                speakerView.IsEmptyValueAllowed = false;
                speakerView.SetMediaFileView(Source.Root, mediaFileView);
                SetPropertyViewValue(speakerView, ref Rule.ClientSpeaker);

                var rolePropertyView = PropertyControls<RolePropertyView>().First();
                SetPropertyViewValue(rolePropertyView, ref Rule.Role);

                // ExecuteOnInitiator is set through the control's own SetValue rather than
                // SetPropertyViewValue.
                PropertyControls<ExecuteOnInitiatorPropertyView>().First().SetValue(ref Rule.ExecuteOnInitiator);

                var timeoutPropertyView = PropertyControls<TimeoutPropertyView>().First();
                // The timeout control is shown under the stop-after caption, and CancelTimeout is
                // assigned to it directly.
                timeoutPropertyView.Caption = StringResources.Rules_StopAfter;
                timeoutPropertyView.Value = Rule.CancelTimeout;
            }
        }

        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();

            // All five fields are overwritten from their controls on every change.
            Rule.ClientSpeaker = PropertyControls<SpeakerNotifierPropertyView>().First().Value;
            Rule.MediaFile = PropertyControls<SpeakerMediaFilePropertyView>().First().Value;
            Rule.Role = PropertyControls<RolePropertyView>().First().Value;
            Rule.ExecuteOnInitiator = PropertyControls<ExecuteOnInitiatorPropertyView>().First().Value;
            Rule.CancelTimeout = PropertyControls<TimeoutPropertyView>().First().Value;
        }

        /// <summary>
        /// Lists the tracks of the speaker chosen in the speaker control. It looks the speaker up
        /// by name through the domain service and maps each track to a named value whose display
        /// name is the file path and whose value is AudioSourceAp. An empty speaker name or a
        /// missing root gives an empty list, and so do a token cancelled after the lookup and a
        /// speaker that is not found.
        /// </summary>
        private async Task<IEnumerable<MacroComponentNamedValue<string>>> GetMediaSourcesAsync(CancellationToken token = default)
        {
            var serverName = PropertyControls<SpeakerNotifierPropertyView>().First().Value;
            if (string.IsNullOrEmpty(serverName) || Source?.Root == null)
            {
                return Enumerable.Empty<MacroComponentNamedValue<string>>();
            }

            using (var hwSpeaker = await Source.Root.DomainService.GetSpeakerAsync(serverName, string.Empty, token))
            {
                if (token.IsCancellationRequested)
                {
                    return Array.Empty<MacroComponentNamedValue<string>>();
                }

                if (hwSpeaker == null)
                {
                    return Enumerable.Empty<MacroComponentNamedValue<string>>();
                }

                return hwSpeaker.Tracks.Select(track => new MacroComponentNamedValue<string> { DisplayName = track.FilePath, Value = track.AudioSourceAp });
            }
        }

        protected override object GetChildDataSource(ViewWithProperties view)
        {
            if (Source == null)
            {
                return base.GetChildDataSource(view);
            }

            switch (view)
            {
                case RolePropertyView _:
                    // Roles come from GetRolesAsync with the control's token.
                    return new ComponentPropertyView.ComponentDataSource { SelectAsync = token => GetRolesAsync(token) };

                // Speakers are requested with false and PlayMode.ByQueue, whereas the from-client
                // views pass true and no play mode.
                case SpeakerNotifierPropertyView _:
                    return new ComponentPropertyView.ComponentDataSource
                    {
                        SelectAsync = token => GetSpeakersAsync(false, token, PlayMode.ByQueue)
                    };

                case SpeakerMediaFilePropertyView _:
                    // The media file control's items are produced by GetMediaSourcesAsync, so they
                    // follow the current speaker selection.
                    return new ComponentPropertyView.ComponentDataSource
                    {
                        SelectAsync = token => GetMediaSourcesAsync(token)
                    };
            }

            return base.GetChildDataSource(view);
        }

        public override string GetStatus()
        {
            var parameters = new List<string>();

            // Before the status is built, the speaker and media file values are copied from their
            // controls into the rule.
            Rule.ClientSpeaker = PropertyControls<SpeakerNotifierPropertyView>().First().Value;
            Rule.MediaFile = PropertyControls<SpeakerMediaFilePropertyView>().First().Value;

            // Only the role and timeout statuses are joined, with " | ".
            parameters.Add(PropertyControls<RolePropertyView>().First().GetStatus());
            parameters.Add(PropertyControls<TimeoutPropertyView>().First().GetStatus());

            return parameters.JoinToString(" | ", false);
        }
    }
}
