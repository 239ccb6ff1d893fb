using DRAREREX.Application.Common.JoysticService;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using System.Windows.Forms;

namespace DRAREREX.Application.Common
{
    /// <summary>
    /// Defines base interface for form login strategy.
    /// </summary>
    public interface IBaseFormController
    {
        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether this instance is active application window.
        /// </summary>
        bool IsActive { get; set; } 

        /// <summary>
        /// Gets the layout monitor controller.
        /// </summary>
        /// <value>The layout monitor controller.</value>
        ILayoutMonitorController LayoutMonitorController { get; }

        /// <summary>
        /// Gets the joystick's service manager.
        /// </summary>
        /// <value>The joystick's service manager.</value>
        JoysticServiceManager JoysticServiceManager { get; }

        /// <summary>
        /// Gets the form.
        /// </summary>
        /// <value>The form.</value>
        TemplateForm Form { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Shows initial form.
        /// </summary>
        void FormShow();

        /// <summary>
        /// Gets the form arrangement.
        /// </summary>
        IFormArrangement GetFormArrangement();

        /// <summary>
        /// Sets the form arrangement to the form and its components (panels, controls etc).
        /// </summary>
        /// <param name="formArrangement">The form arrangement.</param>
        void SetFormArrangement(IFormArrangement formArrangement);

        /// <summary>
        /// Corrects the map view mode before the form controller is getting saved. Needed for correction of map viewMode to Normal, so when its loaded
        /// we could determine whether it was minimized and how it should be loaded.
        /// </summary>
        void CorrectMapViewModeBeforeSaving();
        /// <summary>
        /// Moves form to specified screen.
        /// </summary>
        /// <param name="screen">The screen.</param>
        void MoveToScreen(Screen screen);
        #endregion  
    }
}
