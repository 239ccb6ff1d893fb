using System;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// The listed plates: a plate's number, null when no list holds it.
    /// </summary>
    public interface ILPRSearcher : IOnlineSearcher
    {
        string GetListedPlate(Guid plateId);
    }
}
