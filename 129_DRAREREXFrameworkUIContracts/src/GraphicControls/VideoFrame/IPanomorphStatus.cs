/*
 * Declares a disposable holder of panomorph state: three flags, a dewarp controller and settings,
 * a settings-changed event, and calls that reinitialize or update the settings.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IPanomorphStatus: IDisposable
    {
        event EventHandler PanomorphSettingsChanged;

        #region No modifiable state

        /// <summary>
        /// These three flags have public setters, whatever the region title says; the two objects
        /// after them are read-only.
        /// </summary>
        bool IsPanomorphModeActive { set; get; }

        bool IsPanomorphModeAllowed { set; get; }

        bool IsPanomorphUnsupported { set; get; }

        IDewarpController PanomorphWrapper { get; }

        IImmervisionPanomorphSettings PanomorphSettings { get; }

        #endregion

        #region Methods

        void ReinitSettings(bool isResetFlags = false);

        void UpdatePanomorphSettings();

        #endregion
    }
}
