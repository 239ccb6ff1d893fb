/*
 * Answers camera access through observables: the access level for a camera name, or whether a
 * given access is held.
 */
using System;
using Norvivio.Bl.Security;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IPermissionChecker : IObjectDescriptorExtender
    {
        IObservable<ECameraAccess> GetCameraAccess(string camera);

        IObservable<bool> CheckCameraAccess(string camera, ECameraAccess access);
    }
}
