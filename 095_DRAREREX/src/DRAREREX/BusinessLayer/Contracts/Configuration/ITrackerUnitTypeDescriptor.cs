namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.Utility;
    using Norvivio.Bl.Primitive;

    /// <summary>
    /// Descriptor of tracker.
    /// </summary>
    public interface ITrackerUnitTypeDescriptor : IUnitTypeDescriptor
    {
        /// <summary>
        /// Camera.
        /// </summary>
        IObservableValue<ICameraAdapter> Camera { get; }

        /// <summary>
        /// Set linked camera.
        /// </summary>
        /// <param name="camera">Camera.</param>
        void SetCamera(string camera);

        /// <summary>
        /// Gets or sets calibration info.
        /// </summary>
        CalibrationInfo CalibrationInfo { get; set; }

        /// <summary>
        /// Shows is calibration completed.
        /// </summary>
        bool IsCalibrationCompleted { get; }

        /// <summary>
        /// Gets data source.
        /// </summary>
        string DataSource { get; }

        /// <summary>
        /// Gets category.
        /// </summary>
        string Category { get; }
    }
}
