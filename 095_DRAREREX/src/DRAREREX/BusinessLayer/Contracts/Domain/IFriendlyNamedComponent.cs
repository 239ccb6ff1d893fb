using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Domain
{
    /// <summary>
    /// A named component with the number and name a user sees for it.
    /// </summary>
    public interface IFriendlyNamedComponent : INamedComponent
    {
        string DisplayName { get; }

        DisplayId DisplayId { get; }

        /// <summary>
        /// The display id and the display name joined, e.g. "5.Door".
        /// </summary>
        string DisplayIdWithName { get; }

        /// <summary>
        /// Raised when the component's display id or display name changes, or its settings holding them are saved.
        /// </summary>
        event System.EventHandler DisplayNameChanged;
    }
}
