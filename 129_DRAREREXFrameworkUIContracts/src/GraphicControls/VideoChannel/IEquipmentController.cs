
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents equipment controller.
    /// </summary>
    public interface IEquipmentController
    {
        /// <summary>
        /// Gets equipment view.
        /// </summary>
        IMovableGraphicControl View { get; }

        /// <summary>
        /// Gets equipment name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Starts to display equipment information.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops to display equipment information.
        /// </summary>
        void Stop();
    }
}
