/*
 * Creates telemetry controllers. All telemetry controllers made here share one business layer
 * provider, which is checked for null when the factory is constructed.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Telemetry;
using DRAREREX.System.Video.Controllers.Telemetry;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Video.Factories
{
    public class VideoControllersFactory : IVideoControllersFactory
    {
        #region Private Members

        private readonly IBusinessLayerProvider _businessLayerProvider;

        #endregion Private Members

        #region Constructors

        public VideoControllersFactory(IBusinessLayerProvider businessLayerProvider)
        {
            _businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, nameof(businessLayerProvider));
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Each call returns a new TelemetryController, exposed through the ITelemetryServiceProxy
        /// interface, bound to the given panel.
        /// </summary>
        public ITelemetryServiceProxy CreateTelemetryServiceProxy(ITelemetryPanel telemetryPanel)
        {
            return new TelemetryController(_businessLayerProvider, telemetryPanel);
        }

        /// <summary>
        /// The toolbar manager is optional; its null default is passed on unchanged to the new
        /// controller.
        /// </summary>
        public IVideoFramePTZController CreateVideoFramePTZController(ITelemetryController telemetryController, ISideToolbarManager sideToolbarManager = null)
        {
            return new VideoFramePTZController(telemetryController, sideToolbarManager);
        }

        #endregion Methods
    }
}
