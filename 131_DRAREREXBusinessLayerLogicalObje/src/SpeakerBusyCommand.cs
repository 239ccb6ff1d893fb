/*
 * Reports a speaker's busy state as a command result: both execute paths read IsBusy when called
 * and pass it to CommandCompleted subscribers through CallHelper.Call, so listeners must subscribe
 * before executing.
 */
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    public class SpeakerBusyCommand : ICommand
    {
        private readonly ISpeaker _speaker;

        public SpeakerBusyCommand(ISpeaker speaker)
        {
            // The guarded value is stored, so the speaker is required at construction.
            _speaker = Guard.ArgumentNotNull(speaker, $"[{nameof(SpeakerBusyCommand)}] {nameof(speaker)} is null");
        }

        public event DataEventHandler<bool> CommandCompleted;
        public void Execute()
        {
            CallHelper.Call(CommandCompleted, this, _speaker.IsBusy);
        }

        public Task ExecuteAsync(CancellationToken token = default(CancellationToken))
        {
            // Runs synchronously, raising the event before the already-completed task is returned.
            CallHelper.Call(CommandCompleted, this, _speaker.IsBusy);
            return Task.CompletedTask;
        }
    }
}
