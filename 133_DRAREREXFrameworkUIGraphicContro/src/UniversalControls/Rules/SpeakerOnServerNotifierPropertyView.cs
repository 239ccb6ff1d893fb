/*
 * A speaker picker that refreshes a linked audio-source view whenever its own controls fill or its
 * value changes. The refresh lists the selected speaker's tracks, each keyed by its audio-source
 * and state-control access points joined with ';', plus every microphone component sorted by
 * display id and name. It then reloads the audio-source items, clears that view's value if the old
 * value is not in the list, and marks it modified when the value changed. Nothing happens until
 * SetAudioSourceView supplies a root container and a view.
 */
using DRAREREX.Framework.BaseUtils.Extensions;
using garvito.ngp.Common;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class SpeakerOnServerNotifierPropertyView : ComponentPropertyView
    {
        private IRootContainer _root;

        public SpeakerOnServerNotifierPropertyView()
        {
            Caption = StringResources.AutomaticRule_VoiceNotification_SpeakerNotifierFieldName;
        }

        public AudioSourcePropertyView AudioSourceView { get; private set; }

        public void SetAudioSourceView(IRootContainer root, AudioSourcePropertyView audioSourceView)
        {
            AudioSourceView = audioSourceView;
            this._root = root;
        }

        protected override async Task FillControls()
        {
            await base.FillControls();
            await bindAudioSourcesAsync();
            UpdateValidationState();
        }

        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();
            await bindAudioSourcesAsync();
            UpdateValidationState();
        }

        private async Task bindAudioSourcesAsync()
        {
            if (AudioSourceView == null || _root == null)
                return;

            await AudioSourceView.EnableNotAllowEmptyValueAsync(async () =>
            {
                var audioSources = new global::System.Collections.Generic.List<ItemDescription>();
                if (!Value.IsNullOrEmpty())
                {
                    // A speaker that cannot be found contributes one entry with empty text and
                    // data instead of its tracks; an empty Value skips the speaker lookup
                    // entirely.
                    using (var speaker = await _root.DomainService.GetSpeakerAsync(Value))
                        audioSources.AddRange(speaker == null ? new[] { new ItemDescription("", "") } : speaker.Tracks.Select(track => new ItemDescription(track.FilePath, new[] { track.AudioSourceAp, track.StateControlAp }.JoinToString(";"))));
                }
            
                var microphones = await _root.DomainService.GetComponentsAsync(ComponentType.Microphone);
                audioSources.AddRange(
                    microphones
                        .Select(microphone =>
                                    {
                                        var objectName = ObjectName.Parse(microphone.AccessPoint);
                                        // Joins the object id with the last ':'-separated part of
                                        // the access point id; for example, object id 5 and access
                                        // point id "x:2" give "5.2".
                                        var displayId = new DisplayId(new[] { objectName.ObjectId, objectName.AccessPointId.SplitBySeparator(":").Last() }.JoinToString("."));
                                        // Every microphone gets the same default display name, so
                                        // items differ by display id and host.
                                        return
                                            new MacroComponentNamedValue<string>
                                                {
                                                    DisplayId = displayId,
                                                    DisplayName = StringResources.NGPObject_Microphone_DefaultDisplayName,
                                                    HostName = objectName.ObjectParent,
                                                    Value = microphone.AccessPoint
                                                };
                                    })
                        .OrderBy(m => (IFriendlyNamedObject)m, new FriendlyNamedObjectComparer())
                        .Select(m =>new ItemDescription(m.DisplayIdWithName, m.Value)));
                var oldValue = AudioSourceView.Value;
                try
                {
                    await AudioSourceView.UpdateItemsAsync();
                }
                catch (global::System.OperationCanceledException)
                {
                    // A cancelled reload leaves the audio-source value and its modified flag
                    // untouched.
                    return;
                }

                // The check runs against the freshly built list, so an old value missing from the
                // new tracks and microphones is cleared.
                if (audioSources.Any(item => object.Equals(item.Data, oldValue)) == false)
                    AudioSourceView.Value = null;

                if (!global::System.Object.Equals(AudioSourceView.Value, oldValue))
                {
                    AudioSourceView.IsModified = true;
                }
            });
        }
    }
}
