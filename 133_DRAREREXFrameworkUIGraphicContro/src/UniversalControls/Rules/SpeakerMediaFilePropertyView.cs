/*
 * Lists a speaker's audio tracks as media file choices, with an audio-file filter description as
 * the caption. UpdateMediaSources gathers the speaker's tracks and reloads the items. It then
 * clears the selection if the earlier value is no longer among the tracks, and marks the view
 * modified when the value changed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class SpeakerMediaFilePropertyView : ComponentPropertyView
    {
        private static readonly string _mediaFilesFilterDescription = FileFilterHelper.GetFilterDescription(new Dictionary<string, string[]>
        {
            { StringResources.FilterName_AudioFile, FileSystemConsts.AUDIO_FILE_EXTENSIONS }
        });

        public SpeakerMediaFilePropertyView()
        {
            Caption = _mediaFilesFilterDescription;
        }

        public async Task UpdateMediaSources(IRootContainer root, string speakerAccessPoint)
        {
            // Starts with an empty entry whose data is null, so a null selection still counts as
            // present.
            var mediaItems = new List<ItemDescription>
                             {
                                 new ItemDescription(string.Empty,null)
                             };

            if (!speakerAccessPoint.IsNullOrEmpty() & root != null)
            {
                using (var speaker = await root.DomainService.GetSpeakerAsync(speakerAccessPoint))
                {
                    if (speaker != null)
                        mediaItems.AddRange(speaker.Tracks.Select(track => new ItemDescription(track.FilePath, track.AudioSourceAp)));
                }
            }
            // Captured before the reload so it can be compared with the value afterwards.
            var oldValue = this.Value;

            try
            {
                await UpdateItemsAsync();
            }
            catch (global::System.OperationCanceledException)
            {
                return;
            }

            // Example: if the old value was a track's audio source and that track is gone, Value
            // becomes null, which differs from the old value and sets IsModified.
            if (mediaItems.Any(item => object.Equals(item.Data, oldValue)) == false)
                this.Value = null;

            if (!object.Equals(Value, oldValue))
                IsModified = true;

            this.UpdateValidationState();
        }
    }
}
