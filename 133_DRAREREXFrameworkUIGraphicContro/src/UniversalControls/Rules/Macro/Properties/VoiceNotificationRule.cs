/*
 * Provides the editors of a voice notification rule, in which two speaker pickers each drive a
 * dependent combo. SpeakerNotifierPropertyView refreshes a media file list through
 * SpeakerMediaFilePropertyView.UpdateMediaSources. SpeakerOnServerNotifierPropertyView rebuilds an
 * audio source list from the tracks of the speaker plus all microphones. Both refresh on fill and
 * on every modification change, but only after a Set...View call has supplied the root container
 * and the dependent view. Each refresh keeps the previous selection if some new item carries the
 * same data, clears it otherwise, and marks the dependent view modified when its value changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Views;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro.Properties
{
    /// <summary>
    /// A plain string combo whose items are supplied from outside by
    /// SpeakerOnServerNotifierPropertyView.
    /// </summary>
    public class AudioSourcePropertyView : ComboPropertyView<string>
    {
        public AudioSourcePropertyView()
        {
            Caption = StringResources.AutomaticRule_VoiceNotification_AudioSource;
        }
    }

    public class SpeakerMediaFilePropertyView : ComboPropertyView<string>
    {
        public SpeakerMediaFilePropertyView()
        {
            Caption = StringResources.SpeakerTypeDescriptor_FilterDescription;
        }

        /// <summary>
        /// Rebuilds the media file items for the given speaker. A null or empty access point, a
        /// null root or a speaker that is not found leaves only the blank item.
        /// </summary>
        public async Task UpdateMediaSources(
            IRootContainer root,
            string? speakerAccessPoint)
        {
            await EnableNotAllowEmptyValueAsync(
                async () =>
                {
                    // The blank entry has null data, so a cleared selection still matches it.
                    var mediaItems = new List<ItemDescription>
                                     {
                                         new ItemDescription(
                                             string.Empty,
                                             null)
                                     };

                    if (!speakerAccessPoint.IsNullOrEmpty()
                        && root != null)
                    {
                        // ConfigureAwait(true) resumes on the captured context, so SetItems below
                        // runs back on the calling context. The speaker is disposed when the
                        // lambda ends.
                        using var speaker = await root.DomainService
                                                      .GetSpeakerAsync(speakerAccessPoint)
                                                      .ConfigureAwait(true);

                        if (speaker != null)
                        {
                            // Each track shows its file path and stores its audio source access
                            // point.
                            mediaItems.AddRange(
                                speaker.Tracks.Select(
                                           track => new ItemDescription(
                                               track.FilePath,
                                               track.AudioSourceAp)));
                        }
                    }

                    var oldValue = Value;
                    SetItems(mediaItems);

                    if (!mediaItems.Any(
                            item => Equals(
                                item.Data,
                                oldValue)))
                    {
                        // Example: if the old value was a track of another speaker, no item
                        // matches and Value becomes null. Because that differs from the old value,
                        // IsModified is then set.
                        Value = null;
                    }

                    if (!Equals(
                            Value,
                            oldValue))
                    {
                        IsModified = true;
                    }
                });
        }
    }

    public class SpeakerOnServerNotifierPropertyView : ComponentPropertyView
    {
        private IRootContainer? _root;

        public SpeakerOnServerNotifierPropertyView()
        {
            Caption = StringResources.AutomaticRule_VoiceNotification_SpeakerNotifierFieldName;
        }

        public AudioSourcePropertyView AudioSourceView
        {
            get;
            private set;
        }

        public void SetAudioSourceView(IRootContainer root,
            AudioSourcePropertyView audioSourceView)
        {
            AudioSourceView = audioSourceView;
            _root = root;
        }

        protected override async Task FillControls()
        {
            await base.FillControls();

            await bindAudioSourcesAsync();
        }

        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();

            await bindAudioSourcesAsync();
        }

        private async Task bindAudioSourcesAsync()
        {
            // Returns early until SetAudioSourceView has supplied both the root and the target
            // view.
            if (AudioSourceView is null
                || _root is null)
                return;

            await AudioSourceView.EnableNotAllowEmptyValueAsync(
                async () =>
                {
                    var audioSources = new List<ItemDescription>();

                    // Speaker tracks are added only when a speaker is selected. With none
                    // selected, the list holds microphones only and has no blank item.
                    if (!Value.IsNullOrEmpty())
                    {
                        using var speaker = await
                                                _root.DomainService
                                                     .GetSpeakerAsync(Value);

                        // A selected speaker that cannot be found yields one blank item with
                        // empty-string data. Otherwise each track shows its file path and stores
                        // the audio source and state control access points joined by a semicolon,
                        // for example "apA;apB".
                        audioSources.AddRange(
                            speaker == null
                                ? new[]
                                  {
                                      new ItemDescription(
                                          "",
                                          "")
                                  }
                                : speaker.Tracks.Select(
                                    track => new ItemDescription(
                                        track.FilePath,
                                        new[]
                                        {
                                            track.AudioSourceAp,
                                            track.StateControlAp
                                        }.JoinToString(";"))));
                    }

                    // Microphones are listed whether or not a speaker is selected.
                    var microphones = await _root.DomainService.GetComponentsAsync(
                        EComponentType.MicrophoneComponentType,
                        EViewMode.Unset);

                    // Microphones are sorted with FriendlyNamedObjectComparer on their named
                    // values. Each is then shown by DisplayIdWithName, with its access point as
                    // data.
                    audioSources.AddRange(
                        microphones
                            .Select(
                                microphone =>
                                {
                                    // The display id joins the object id with the last
                                    // colon-separated part of the access point id. Example: object
                                    // id 4 and access point id "x:2" give display id "4.2", shown
                                    // as "host/4.2.<microphone name>" with the sponsor host as
                                    // prefix.
                                    var objectName = ObjectName.Parse(microphone.AccessPoint);

                                    return new MacroComponentNamedValue<string>
                                           {
                                               DisplayId = new DisplayId(
                                                   new[]
                                                   {
                                                       objectName.ObjectId,
                                                       objectName.AccessPointId.SplitBySeparator(":")
                                                                 .Last()
                                                   }.JoinToString(".")
                                               ),
                                               DisplayName = StringResources.NGPObject_Microphone_DefaultDisplayName,
                                               HostName = _root.SponsorHostName,
                                               Value = microphone.AccessPoint
                                           };
                                })
                            .OrderBy(
                                m => m,
                                new FriendlyNamedObjectComparer())
                            .Select(
                                m => new ItemDescription(
                                    m.DisplayIdWithName,
                                    m.Value)));
                    
                    var oldValue = AudioSourceView.Value;
                    AudioSourceView.SetItems(audioSources);
                    
                    // As in the media file list, a selection that no longer matches any item's
                    // data is reset to null.
                    if (!audioSources.Any(
                            item => Equals(
                                item.Data,
                                oldValue)))
                    {
                        AudioSourceView.Value = null;
                    }

                    if (!Equals(
                            AudioSourceView.Value,
                            oldValue))
                    {
                        AudioSourceView.IsModified = true;
                    }
                });
        }
    }

    public class SpeakerNotifierPropertyView : ComponentPropertyView
    {
        private IRootContainer? _root;

        public SpeakerNotifierPropertyView()
        {
            Caption = StringResources.AutomaticRule_VoiceNotification_SpeakerNotifierFieldName;
        }

        public SpeakerMediaFilePropertyView MediaFileView
        {
            get;
            private set;
        }

        public void SetMediaFileView(IRootContainer root,
            SpeakerMediaFilePropertyView mediaFileView)
        {
            MediaFileView = mediaFileView;
            _root = root;
        }

        protected override async Task FillControls() 
        {
            await base.FillControls();

            await bindMediaSourcesAsync();
        }

        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();

            await bindMediaSourcesAsync();
        }

        private async Task bindMediaSourcesAsync()
        {
            // The media file view does the refresh itself, using the current speaker access point
            // of this picker.
            if (MediaFileView is null
                || _root is null)
                return;

            await MediaFileView.UpdateMediaSources(
                _root,
                Value);
        }
    }
}
