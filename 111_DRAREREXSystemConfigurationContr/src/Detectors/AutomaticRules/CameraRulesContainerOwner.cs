/*
 * Specializes the rules container owner for a camera, passing the camera name as the owner access
 * point and otherwise reusing the base behavior unchanged.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using Norvivio.Bl.Domain;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules
{
    public partial class CameraRulesContainerOwner : RulesContainerOwner
    {
        public CameraRulesContainerOwner(string ownerDisplayName, string cameraName, IUnitTypeDescriptor source, List<DetectorEventInfo> events)
            : base(ownerDisplayName, cameraName, source, events)
        {
        }
    }
}
