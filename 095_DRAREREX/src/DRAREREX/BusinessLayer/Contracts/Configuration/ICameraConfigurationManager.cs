/*
 * Hands out the camera storage and the client storage and saves them in synchronous or
 * asynchronous form. It raises ConfigurationChanged with the settings group that changed.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface ICameraConfigurationManager : IDisposable
    {
        event DataEventHandler<ConfigurationSettingsGroup> ConfigurationChanged;
        string Domain { get; }
        ICameraConfigurationStorage GetCameraStorage();
        ICameraClientConfigurationStorage GetClientStorage();
        void SaveCameraStorageAsync();
        void SaveCameraStorage();
        /// <summary>
        /// The client save is given its storage and user explicitly, and saveSync defaults to
        /// false.
        /// </summary>
        void SaveCameraClientStorage(ICameraClientConfigurationStorage criteriaStorage, IUser user, bool saveSync = false);
        void SaveCameraClientStorageAsync();

        void SaveAsync();
    }
}
