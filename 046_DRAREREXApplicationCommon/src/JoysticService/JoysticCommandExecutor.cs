/*
 * Holds the two parts that joystick commands use: the telemetry service proxy, taken as given, and
 * a desktop USB command executor built from the video monitor view, archive controller, layout
 * selector view, business layer provider and monitor controller. Both are set once in the
 * constructor and exposed through properties whose setters are private.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers.Archive;

namespace DRAREREX.Application.Common.JoysticService
{
    /// <summary>
    /// Представляет класс, обеспечивающий выполнение комманд контроллера управления джойстиком.
    /// </summary>
    public class JoysticCommandExecutor : IJoysticCommandExecutor
    {
        /// <summary>
        /// Инициализирует экземпляр класса <see cref="JoysticCommandExecutor"/>.
        /// </summary>
        public JoysticCommandExecutor(ITelemetryServiceProxy telemetryController, IVideoMonitorView view, IArchiveController archiveController,
            ILayoutSelectorView layoutSelectorView, IBusinessLayerProvider businessLayerProvider, IMonitorController monitorController)
        {
            TelemetryServiceProxy = telemetryController;
            // The USB executor is created here rather than passed in, so each instance of this
            // class gets its own executor over the views and controllers given to the constructor.
            DesktopUsbCommandExecutor = new DesktopUsbCommandExecutor(view, archiveController, layoutSelectorView, businessLayerProvider, monitorController);
        }

        /// <summary>
        /// Получает прокси сервиса телеметрии.
        /// </summary>
        public ITelemetryServiceProxy TelemetryServiceProxy { get; private set; }

        /// <summary>
        /// Получает исполнитель команд настольного USB-джойстика.
        /// </summary>
        public IDesktopUSBCommandExecutor DesktopUsbCommandExecutor { get; private set; }
    }
}
