/*
 * Hands out viewport ids by atomic increment, starting at 1 after construction or RefillPool. It
 * never takes ids back, so ids repeat only after a refill or a wrap.
 */
using System.Threading;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    public class FreeNgpViewportIdPool : IFreeIdPool
    {
        private int _currentId;

        private const int MIN_VIEWPORT_ID = 1;
        private const int MAX_VIEWPORT_ID = int.MaxValue;

        public int GetNextId()
        {
            int newId;
            while (true)
            {
                newId = Interlocked.Increment(ref _currentId);
                if (newId > 0 && newId <= MAX_VIEWPORT_ID)
                    break;

                // Past int.MaxValue the increment wraps negative; the counter is reset to 1 if no
                // other thread moved it, and the loop retries, so the next id is 2.
                Interlocked.CompareExchange(ref _currentId, MIN_VIEWPORT_ID, newId);
            }

            return newId;
        }

        public void ReturnId(int id)
        {
            //not supported
        }

        public void RefillPool()
        {
            Interlocked.Exchange(ref _currentId, 0);
        }

        public bool IsValidViewportId(int viewportId)
        {
            return viewportId is >= MIN_VIEWPORT_ID and <= MAX_VIEWPORT_ID;
        }
    }
}
