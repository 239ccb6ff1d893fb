/*
 * Bundles the pieces of one voice notification: the speaker source, the microphone card info, a
 * task and a cancellation token source kept with it. All four are set only by the constructor. The
 * class does not dispose the token source, so whoever holds this object must.
 */
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.Application.Common.LayoutSwitcher
{
    public class ClientVoiceNotificationsData
    {
        public IMediaSourceSpeaker Notifier { get; private set; }

        public IAudioCardInfo Mic { get; private set; }

        public Task Task { get; private set; }

        public CancellationTokenSource CancellationTokenSource { get; private set; }

        public ClientVoiceNotificationsData(
            IMediaSourceSpeaker notifier,
            IAudioCardInfo mic,
            Task task,
            CancellationTokenSource cancellationTokenSource)
        {
            Notifier = notifier;
            Mic = mic;
            Task = task;
            CancellationTokenSource = cancellationTokenSource;
        }
    }
}
