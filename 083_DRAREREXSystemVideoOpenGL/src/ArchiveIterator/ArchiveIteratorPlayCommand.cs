/*
 * A play command carrying a playback speed that a command queue can treat as removable; its
 * execution makes no call on the iterator.
 */
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.ArchiveIterator
{
    public class ArchiveIteratorPlayCommand : IRemovableCommand
    {
        private readonly IArchiveIterator _archiveIterator;
        private readonly PlaySpeed _playSpeed;

        public bool IsRemoved { get; set; }

        public ArchiveIteratorPlayCommand(IArchiveIterator iterator, PlaySpeed playSpeed)
        {
            _archiveIterator = Guard.ArgumentNotNull(iterator, nameof(iterator));
            _playSpeed = playSpeed;
        }

        public virtual bool CanRemove(ICommand substitute)
        {
            // Only another play command with an equal speed counts as a substitute. A null,
            // another command type or a different speed returns false.
            var c = substitute as ArchiveIteratorPlayCommand; 
            return c != null && c._playSpeed == _playSpeed;
        }

        public async Task ExecuteAsync(CancellationToken token = default(CancellationToken))
        {
        }
    }
}
