/*
 * Declares a disposable manager of audio switchers, which callers add and remove. It can also
 * start speaker listening on a channel.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    public interface IAudioSwitcherManager : IDisposable
    {
        void Remove(IAudioSwitcher audioSwitcher);
        void Add(IAudioSwitcher audioSwitcher);
        void BeginSpeakerListen(int channelId);
    }
}
