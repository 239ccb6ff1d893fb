/*
 * A speaker picker that keeps a linked media-file view in step. After its own controls fill or its
 * value changes, it asks that view to reload the selected speaker's tracks, then refreshes
 * validation. The link is made through SetMediaFileView; until both the root container and the
 * view are set, the refresh does nothing.
 */
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class SpeakerNotifierPropertyView : ComponentPropertyView
    {
        private IRootContainer _root;

        public SpeakerNotifierPropertyView()
        {
            Caption = StringResources.AutomaticRule_VoiceNotification_SpeakerNotifierFieldName;
        }

        public SpeakerMediaFilePropertyView MediaFileView { get; private set; }

        public void SetMediaFileView(IRootContainer root, SpeakerMediaFilePropertyView mediaFileView)
        {
            MediaFileView = mediaFileView;
            this._root = root;
        }

        protected override async Task FillControls()
        {
            await base.FillControls();
            await bindMediaSourcesAsync();
            UpdateValidationState();
        }

        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();
            await bindMediaSourcesAsync();
            UpdateValidationState();
        }

        private async Task bindMediaSourcesAsync()
        {
            if (MediaFileView == null || _root == null)
                return;

            // The selected value is passed as the speaker's access point.
            await MediaFileView.UpdateMediaSources(_root, Value);
        }
    }
}
