using System;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    /// <summary>
    /// The state of the state controls of a domain, by access point, as the server reports it.
    /// </summary>
    public interface IStateControlStateChangedServiceProxy
    {
        /// <summary>
        /// The current state of the control and its changes.
        /// </summary>
        IObservable<StateControlState> Watch(string accessPoint);
    }
}
