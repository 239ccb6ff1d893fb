using System;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    /// <summary>
    /// Whether the objects of a domain are activated, by access point, as the server reports it.
    /// </summary>
    public interface IObjectActivatedServiceProxy
    {
        /// <summary>
        /// The activated state of the object and its changes; initActivated seeds a state not known yet.
        /// </summary>
        IObservable<bool> Watch(string accessPoint, bool? initActivated = null);

        bool IsActivated(string accessPoint);
    }
}
