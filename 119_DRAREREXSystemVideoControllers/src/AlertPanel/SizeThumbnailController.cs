/*
 * Keeps an alert panel's number of thumbnails per line equal to the discrete value of the
 * container's size control. The value is copied once on construction and again on every
 * DiscreteValueChanged, until Dispose unhooks the handler.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AlertView;
using DRAREREX.System.Video.Contracts.Controls.AlertPanel;

namespace DRAREREX.System.Video.Controllers.AlertPanel
{
    public class SizeThumbnailController : IDisposable
    {
        private readonly IAlertPanel _alertPanel;
        private readonly IAlertPanelContainer _panelContainer;

        public SizeThumbnailController(IAlertPanelContainer panelContainer, IAlertPanel alertPanel)
        {
            _panelContainer = Guard.ArgumentNotNull(panelContainer, "viewContainer");
            _alertPanel = Guard.ArgumentNotNull(alertPanel, "alertPanel");

            _panelContainer.SizeControl.DiscreteValueChanged += this.sizeControl_DiscreteValueChanged;
            setControlCountInLine();
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
            // Only unhooks the handler; the panel keeps the last count it was given.
            _panelContainer.SizeControl.DiscreteValueChanged -= this.sizeControl_DiscreteValueChanged;
        }

        #endregion

        private void setControlCountInLine()
        {
            // Example: a size control at discrete value 4 gives the panel 4 thumbnails per line.
            _alertPanel.ControlCountInLine = _panelContainer.SizeControl.DiscreteValue;
        }

        private void sizeControl_DiscreteValueChanged(object sender, EventArgs e)
        {
            setControlCountInLine();
        }
    }
}
