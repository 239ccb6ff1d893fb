using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DiscreteLever
{
    /// <summary>
    /// DiscreteLever directions.
    /// </summary>
    public enum DiscreteLeverDirection
    {
        /// <summary>
        /// No direction.
        /// </summary>
        None = 0,

        /// <summary>
        /// Up direction.
        /// </summary>
        Up = 1,

        /// <summary>
        /// Down direction.
        /// </summary>
        Down = 2,
    }

    /// <summary>
    /// Represents discrete lever button that requests up and down position changes.
    /// NOTE : Using <see cref="IUIAProviderSupport.SupportedPattern"/> you can set one of "InvokePattern", "ButtonPattern" or "GridItemPattern" patterns.
    /// NOTE : Using <see cref="IUIAProviderSupport.UIAProviderLocation"/> you can define if provider is container (<see cref="ControlUtility.UIAProviderLocation.CONTAINER"/>) or not (<see cref="ControlUtility.UIAProviderLocation.CONTAINED"/>)
    /// </summary>
    public interface IDiscreteLever : ISimpleButton, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
    {
        /// <summary>
        /// Sets the steps
        /// </summary>
        int Step { set; }

        ///<summary> 
        /// Raised when user request to change direction.
        /// </summary>
        event DataEventHandler<double> PositionChangeRequested;

        /// <summary>
        /// Sets the lever position.
        /// </summary>
        /// <param name="leverPosition">
        /// The lever position.
        /// </param>
        void SetLeverPosition(double leverPosition);
    }
}
