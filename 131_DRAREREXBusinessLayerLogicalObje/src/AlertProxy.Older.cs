using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using OlderAlert = garvito.ngp.BusinessLayer.Impl.IAlert;
using OlderAlertState = garvito.ngp.BusinessLayer.Impl.AlertState;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    /// <summary>
    /// An alert of the older zone (garvito.ngp.BusinessLayer.IZone, 131 GetActiveAlertsCommand) as the current alert: the
    /// server's alert message is made from it (its id, raise time, initiator, camera and one state with its reviewer and
    /// severity; the older detector event is not carried), and its zone is the camera adapter's.
    /// </summary>
    public partial class AlertProxy
    {
        public AlertProxy(ICamera camera, OlderAlert alert)
            : this(toAlert(camera, alert), DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().GetCameraAdapter(camera.Name)?.Zone)
        {
        }

        private static Alert toAlert(ICamera camera, OlderAlert alert)
        {
            var isMacro = alert.InitiatorType == "Macro";
            var original = new Alert
            {
                Guid = alert.Id.ToString(),
                Timestamp = alert.RaisedAt.ToUniversalTime().ToPosixString(),
                Camera = new ComponentRef { AccessPoint = camera.Name },
                Initiator = alert.Initiator ?? string.Empty,
                InitiatorType = isMacro ? Alert.Types.EInitiatorType.Macro : Alert.Types.EInitiatorType.AccessPoint,
            };
            if (isMacro)
                original.Macro = new MacroEvent { Macro = new MacroRef { FriendlyName = alert.Initiator ?? string.Empty } };
            original.States.Add(new AlertState
            {
                Guid = original.Guid,
                Timestamp = (alert.State == OlderAlertState.Complete ? alert.ClassifiedAt : alert.RaisedAt).ToUniversalTime().ToPosixString(),
                State = alert.State == OlderAlertState.New ? AlertState.Types.EState.StWantReaction
                    : alert.State == OlderAlertState.UnderReview ? AlertState.Types.EState.StWantProcessing
                    : AlertState.Types.EState.StClosed,
                // The older severities keep the server's numbering.
                Severity = (AlertState.Types.ESeverity)(int)alert.Severity,
                Reviewer = alert.Reviewer ?? string.Empty,
            });
            return original;
        }
    }
}
