/*
 * Builds a text description of what started an alert. For alerts raised by a macro, it returns the
 * name of the detector behind the alert's detector event, resolved through the camera adapter. For
 * alerts raised by a user, it returns the initiator string stored on the alert. Both dependencies
 * are checked for null at construction.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using garvito.ngp.BusinessLayer;
using System.Text;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Model
{
    public class AlertInitiatorInfo : IAlertInitiatorInfo
    {
        private readonly IAlert _alert;
        private readonly ICameraAdapter _cameraAdapter;

        public AlertInitiatorInfo( IAlert alert, ICameraAdapter cameraAdapter)
        {
            _cameraAdapter = Guard.ArgumentNotNull( cameraAdapter, "cameraAdapter" );
            _alert = Guard.ArgumentNotNull( alert, "alert" );
        }

        public string GetInformation()
        {
            string initiatorAboutInfo = string.Empty;

            // The initiator type picks the text source. Any type other than macro or user goes to
            // Guard.ThrowValueNotSupported; if that call returns, the empty string is returned.
            switch ( _alert.InitiatorType )
            {
                case Alert.Types.EInitiatorType.AitMacro:
                {
                    initiatorAboutInfo = getInformationAboutRule();
                }
                break;

                case Alert.Types.EInitiatorType.AitUser:
                {
                    initiatorAboutInfo = getInformationAboutUser();
                }
                break;

                default:
                {
                    Guard.ThrowValueNotSupported( _alert.InitiatorType, "InitiatorType" );
                }
                break;
            }

            return initiatorAboutInfo;
        }

        private string getInformationAboutRule()
        {
            var sb = new StringBuilder();

            // The rule description is the name of the detector behind the alert's detector event,
            // resolved through the camera adapter.
            sb.Append( _alert.DetectorEvent.GetDetectorName( _cameraAdapter ) );

            return sb.ToString();
        }

        private string getInformationAboutUser()
        { 
            // The alert's initiator string is returned as the alert gives it, with nothing
            // appended.
            return _alert.GetInitiator();
        }
    }
}
