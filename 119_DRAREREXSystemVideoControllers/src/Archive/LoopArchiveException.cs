/*
 * Exception for invalid loop settings; its Message joins one sentence for a non-positive duration
 * and one for a non-positive iteration count, so it is empty when both are positive.
 */
namespace DRAREREX.System.Video.Controllers.Archive
{
    public class LoopArchiveException : global::System.Exception
    {
        private readonly int _duration;

        private readonly int _count;

        public LoopArchiveException(int duration, int count)
        {
            _duration = duration;
            _count = count;
        }

        public override string Message => (_duration <= 0 ? string.Format("Loop duration can't be {0}! ", _duration) : "") + (_count <= 0 ? string.Format("Loop iterations count can't be {0}!", _count) : "");
    }
}
