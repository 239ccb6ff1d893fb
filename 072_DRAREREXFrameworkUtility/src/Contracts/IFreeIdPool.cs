namespace DRAREREX.Framework.Utility.Contracts
{
    /// <summary>
    /// Hands out ids; an id given back with ReturnId may be handed out again, RefillPool starts over.
    /// </summary>
    public interface IFreeIdPool
    {
        int GetNextId();
        void ReturnId(int id);
        void RefillPool();
    }
}
