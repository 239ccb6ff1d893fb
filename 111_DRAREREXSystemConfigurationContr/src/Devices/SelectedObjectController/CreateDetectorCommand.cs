/*
 * Creates one detector on a camera by choosing a detector type from a list of candidates and
 * running the camera's detector factory. The chosen type is written into the factory's creation
 * parameters under "DetectorType". The uid the factory assigns is kept in DetectorUid, so callers
 * can recognise the new detector when it appears. When no candidate maps to a supported type,
 * nothing is created and DetectorUid stays null.
 */
using System.Threading.Tasks;
using System.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class CreateDetectorCommand : ICommandWithResultNotification
        {
            private readonly ICamera _camera;
            private readonly string[] _possibleDetectorTypes;

            public event EventHandler Completed;
            public event DataEventHandler<string> Error;
            public event DataEventHandler<string> FatalError;

            public CreateDetectorCommand(
                ICamera camera, 
                string[] possibleDetectorTypes
                )
            {
                _camera = camera.ArgumentNotNull("camera");
                _possibleDetectorTypes = possibleDetectorTypes;
            }

            /// <summary>
            /// Null until the creation callback runs; AddedDeviceSetup matches detector names
            /// against it.
            /// </summary>
            public string DetectorUid { get; private set; }
            public bool EnableTransaction { get { return true; } }

            public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

            public void Execute()
            {
                var factoryMethod = _camera.Detectors.CreateFactoryMethod();
                var builderSetting = factoryMethod.CreateParameters;
                // The supported types come from this camera's own factory parameters, so the
                // choice depends on what the camera offers.
                var detectorTypeCollection = builderSetting.GetDetectorTypeCollection();
                Log.Debug("The list of requested detectors: " + String.Join(", ", _possibleDetectorTypes));
                Log.Debug("The list of supported detectors:");
                detectorTypeCollection.ForEach(dtw => Log.Info("    " + dtw.DisplayValue + " with id:<" + dtw.Value.Id + ">"));
                var detectorTypeWrapper = getDetectorTypeWrapper(detectorTypeCollection);
                // With no usable candidate the method returns normally without creating anything.
                if (detectorTypeWrapper != null)
                {
                    Log.Debug("The chosen detector is " + detectorTypeWrapper.DisplayValue + " with id:<" + detectorTypeWrapper.Value.Id + ">");
                    var detectorType = builderSetting.GetPropertyByName("DetectorType");
                    builderSetting.PropertiesValue[detectorType].Value = detectorTypeWrapper.Value;
                    factoryMethod.Create(new ComponentCreationParameters(creationParameters =>
                    {
                        // Assigned from the creation parameters when Create invokes this callback.
                        DetectorUid = creationParameters.Uid;
                    }));
                }
                
            }

            public void OnComplete()
            {
                Completed.Call(this);
            }

            public void OnError(string errorMessage = null)
            {
                Error.Call(this, errorMessage);
            }

            public void OnFatalError(string errorMessage)
            {
                FatalError.Call(this, errorMessage);
            }
            private UnitTypeWrapper getDetectorTypeWrapper(IEnumerable<UnitTypeWrapper> typeWrappers)
            {
                // Each candidate maps to the supported type whose id matches, or else to the first
                // that belongs to the "MotionDetector" group, so any motion-group type can stand in for
                // any requested id without an exact match. Candidates are tried in array order.
                var detectorTypes = _possibleDetectorTypes.Select(detectorType => typeWrappers.FirstOrDefault(wrapper => wrapper.Value.Id == detectorType) ?? typeWrappers.FirstOrDefault(wrapper => wrapper.Value.Properties.Any(prp =>
                    prp.Value.LocalizationKey.Equals("detectorsGroup") &&
                    prp.Value.DefaultValue.Equals("MotionDetector")))).ToList();
                // The first non-null mapping wins, in candidate order. For example, with
                // candidates "motion_detection" then "MotionDetection" and no type with id
                // "motion_detection", the first candidate maps to the first motion-group type in
                // the supported list. That type wins even if a different type matches
                // "MotionDetection" exactly.
                return detectorTypes.FirstOrDefault(unitTypeWrapper => unitTypeWrapper != null);
            }
        }
}
