using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    /// <summary>
    /// Controls the automatic detection procedure of available camera streams
    /// </summary>
    public interface IAutoDetectController
    {
        /// <summary>
        /// Occurs when the automatic detection of streams is finished
        /// </summary>
        event DRAREREX.Framework.Utility.DataEventHandler<IConfigurableObject> AutoDetectFinished;

        /// <summary>
        /// Determines whether the specified object has started auto detect procedure
        /// </summary>
        /// <param name="configObject">The config object.</param>
        /// <returns> true if auto detect procedure is running; otherwise false</returns>
        bool IsAutoDetectStarted(IConfigurableObject configObject);

        /// <summary>
        /// Replaces the older parameters set with the new detected set.
        /// </summary>
        /// <param name="configObject">The config object.</param>
        void ResetAutoDetect(IConfigurableObject configObject);

        /// <summary>
        /// Starts the monitoring.
        /// </summary>
        void Start();

        /// <summary>
        /// Starts the auto detect procedure for the specified object.
        /// </summary>
        void StartAutoDetect(IConfigurableObject objectToStartAutoDetect);

        /// <summary>
        /// Stops the monitoring.
        /// </summary>
        void Stop();

        /// <summary>
        /// Cancels the auto detect procedure for specified Video Device
        /// </summary>
        /// <param name="configObject">The config object.</param>
        void CancelAutoDetect(IConfigurableObject configObject);
    }
}
