using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Hands out ids from 1 up; an id given back is handed out again before any new one, the smallest first.
    /// Safe to use from several threads.
    /// </summary>
    public class FreeIdPool : IFreeIdPool
    {
        private readonly SortedSet<int> _returnedIds = new SortedSet<int>();
        private int _nextId = 1;

        public int GetNextId()
        {
            lock (_returnedIds)
            {
                if (_returnedIds.Count == 0)
                    return _nextId++;

                var id = _returnedIds.Min;
                _returnedIds.Remove(id);
                return id;
            }
        }

        public void ReturnId(int id)
        {
            lock (_returnedIds)
            {
                if (id > 0 && id < _nextId)
                    _returnedIds.Add(id);
            }
        }

        public void RefillPool()
        {
            lock (_returnedIds)
            {
                _returnedIds.Clear();
                _nextId = 1;
            }
        }
    }
}
