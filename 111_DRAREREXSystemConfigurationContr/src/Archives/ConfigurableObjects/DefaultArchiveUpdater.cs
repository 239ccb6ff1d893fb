/*
 * Keeps each camera's default archive in step with the camera-to-archive bindings being edited.
 * Update stores the bindings in a field that the private helpers share, then makes three passes.
 * First it applies bindings marked as default. Then, for every camera on the host, it clears a
 * default that no qualifying binding backs. Last, it picks the first writing binding for a camera
 * that has writing bindings but no default. The order matters, because the automatic pick only
 * runs on a camera whose default is null, which the clearing pass may just have caused.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.BaseUtils;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects
{
    public class DefaultArchiveUpdater
    {
        private readonly IHost _host;
        /// <summary>
        /// Replaced on every Update call; the helpers read this field instead of taking an
        /// argument, so they only make sense while Update is running.
        /// </summary>
        private IEnumerable<CameraToArchiveBindingConfigurableObject> _bindingConfigurableObjects;

        public DefaultArchiveUpdater(IHost host)
        {
            _host = host.ArgumentNotNull("host");
        }

        public void Update(IEnumerable<CameraToArchiveBindingConfigurableObject> bindingConfigurableObjects)
        {
            _bindingConfigurableObjects = bindingConfigurableObjects.ArgumentNotNull("bindingConfigurableObjects");
            
            Log.Debug("[DefaultArchiveUpdater]: Starting to update Default archive...");
            
            // Returning here leaves every camera untouched, including defaults that the reset pass
            // would otherwise clear.
            if (_bindingConfigurableObjects.Count() == 0)
            {
                Log.Debug("[DefaultArchiveUpdater]: Exit from updating because of emptines of binding configurable objects.");
                
                return;
            }

            setDefaultArchiveIfChanged();

            foreach (ICamera camera in _host.Cameras)
            {
                resetDefaultArchiveIfBindingAbsent(camera);

                setDefautArchiveAutomaticallyIfAbsentButHaveBinding(camera);
            }

            Log.Debug("[DefaultArchiveUpdater]: Finished to update Default archive.");
        }

        private void setDefaultArchiveIfChanged()
        {
            // When several bindings for one camera qualify, each assignment overwrites the
            // previous one, so the last one enumerated wins.
            foreach (CameraToArchiveBindingConfigurableObject configurableObject in _bindingConfigurableObjects)
            {
                CameraToArchiveBinding cameraToArchiveBinding = configurableObject.CameraToArchiveBinding;

                Log.Debug("[DefaultArchiveUpdater]: Try to set for the camera '{0}' the archive '{1}' as Default.",
                    cameraToArchiveBinding.Camera.Name, cameraToArchiveBinding.Archive.Name);

                // The reference comparison skips the assignment and the log line when the camera
                // already points at this archive.
                if (checkDefaultArchiveSelectionFor(configurableObject) &&
                    cameraToArchiveBinding.Camera.DefaultArchive != cameraToArchiveBinding.Archive)
                {

                    Log.Debug("[DefaultArchiveUpdater]: The archive '{1}' is setted as Default for the camera '{0}'.",
                        cameraToArchiveBinding.Camera.Name, cameraToArchiveBinding.Archive.Name);

                    cameraToArchiveBinding.Camera.DefaultArchive = cameraToArchiveBinding.Archive;
                }
            }
        }

        private void resetDefaultArchiveIfBindingAbsent(ICamera camera)
        {
            // All is true on an empty sequence, so a camera with no binding in the set also loses
            // its default archive here.
            if (filterCameraToArchiveConfigurableObjectBy(camera).All(
                    configurableObject => checkDefaultArchiveSelectionFor(configurableObject) == false) &&
                    camera.DefaultArchive != null)
            {

                Log.Debug("[DefaultArchiveUpdater]: Reseted default archive for the camera '{0}' was the archive '{1}'.",
                    camera.Name, camera.DefaultArchive.Name);

                camera.DefaultArchive = null;
            }
        }

        /// <summary>
        /// A binding counts as the default only if it is marked default and actually writes.
        /// Bindings that write nothing (None) never qualify.
        /// </summary>
        private static bool checkDefaultArchiveSelectionFor(CameraToArchiveBindingConfigurableObject configurableObject)
        {
            return configurableObject.GetCameraToArchiveWritingMode() != CameraToArchiveWritingMode.None &&
                   configurableObject.DefaultArchive;
        }

        
        private IEnumerable<CameraToArchiveBindingConfigurableObject> filterCameraToArchiveConfigurableObjectBy(
            ICamera camera)
        {
            // The result is lazy: every enumeration scans the whole binding set again, matching
            // cameras by reference.
            return _bindingConfigurableObjects.Where(o => o.CameraToArchiveBinding.Camera == camera);
        }
        
        private void setDefautArchiveAutomaticallyIfAbsentButHaveBinding(ICamera camera)
        {
            var cameraToArchiveList = filterCameraToArchiveConfigurableObjectBy(camera)
                .Where(co => co.GetCameraToArchiveWritingMode() != CameraToArchiveWritingMode.None);

            // Without a writing binding there is nothing to choose from, and the First call below
            // would throw on an empty sequence.
            if (cameraToArchiveList.Any() == false)
            {
                return;
            }

            // Example: bindings to archives X (None), Y (writing) and Z (writing), none flagged
            // default and no current default, so Y is chosen as the first writing binding in
            // enumeration order.
            if (cameraToArchiveList.All(co => co.DefaultArchive == false) && camera.DefaultArchive == null)
            {
                camera.DefaultArchive = filterCameraToArchiveConfigurableObjectBy(camera)
                    .Where(co => co.GetCameraToArchiveWritingMode() != CameraToArchiveWritingMode.None).First().CameraToArchiveBinding.Archive;

                Log.Debug("[DefaultArchiveUpdater]: Automatically setted the archive '{1}' for the camera '{0}' as Default.",
                    camera.Name, camera.DefaultArchive.Name);
            }
        }
    }
}
