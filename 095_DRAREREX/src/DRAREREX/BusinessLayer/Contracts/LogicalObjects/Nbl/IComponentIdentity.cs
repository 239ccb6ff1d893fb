using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component
{
    /// <summary>
    /// Component identity.
    /// </summary>
    public interface IComponentIdentity : IIdentity, IEquatable<IComponentIdentity>
    {
        /// <summary>
        /// Gets the component identifier.
        /// </summary>
        DisplayId DisplayId { get; }

        /// <summary>
        /// Gets the display name of the component.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the display name and id of the component.
        /// </summary>
        string DisplayIdWithName { get; }
    }
}
