/*
 * Sets up a default archive on a host. Under a configuration critical section, it creates one
 * archive through the host's archive factory and fills in a name if none was set. Then, for each
 * storage part creator, it attaches the created volume file, formats it when the disk settings
 * call for it, and links each host camera not yet linked to the archive. Newly linked cameras get
 * this archive as their default and a binding with permanent writing. Most failures are registered
 * through Guard.RegisterException rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Logging;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.BusinessLayer.Model
{
    public class ArchiveCreator : IArchiveCreator
    {
        /// <summary>
        /// Host whose archive collection supplies the factory and whose cameras are linked to the
        /// new archive; the constructor rejects a null host.
        /// </summary>
        private readonly IHost _host;

        public ArchiveCreator(IHost host)
        {
            _host = Guard.ArgumentNotNull(host, "host");
        }

        /// <summary>
        /// Does nothing when no business layer provider is registered or the part creator list is
        /// empty, so no archive is created in either case. Otherwise the whole creation runs inside
        /// the provider's configuration critical section, which the using block releases even if
        /// creation throws.
        /// </summary>
        public void CreateDefault(IEnumerable<IArchiveStoragePartCreator> archiveStoragePartCreators)
        {
            var bll = ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>();
            if (bll == null || archiveStoragePartCreators.Count() == 0)
            {
                return;
            }

            using (bll.CreateConfigCriticalSection())
            {
                createDefault(archiveStoragePartCreators);
            }
        }

        private void createDefault(IEnumerable<IArchiveStoragePartCreator> archiveStoragePartCreators)
        {
            // A failed archive creation yields null and aborts, so no volumes or cameras are
            // touched.
            IArchive archive = createDefaultArchive();

            if (archive == null)
            {
                return;
            }

            foreach (IArchiveStoragePartCreator partCreator in archiveStoragePartCreators)
            {
                // Each part is handled in its own try block, so one failing part creator does not
                // stop the remaining ones.
                try
                {
                    IDiskInformation diskInformation = partCreator.DiskInformation;
                    // For a raw disk, the volume is formatted only when IsUseExistingVolume is
                    // set. Otherwise it is formatted unless an existing volume is to be reused:
                    // exists=true with useExisting=true gives false, exists=true with
                    // useExisting=false gives true, and exists=false gives true.
                    var formatVolume = diskInformation.IsRawDisk ?
                                            diskInformation.IsUseExistingVolume :
                                            (diskInformation.ArchiveVolumeExists && !diskInformation.IsUseExistingVolume || !diskInformation.ArchiveVolumeExists);

                    attachVolumeFileTo(archive, partCreator.Create(), formatVolume);
                    // Runs once per part; cameras linked in an earlier pass are skipped by
                    // IsLinkedTo, so later passes only pick up cameras not yet linked.
                    attachCamerasTo(archive);
                }
                catch (Exception e)
                {
                    Guard.RegisterException(e, "[ArchiveCreator] Can't create archive");
                }
            }
        }

        private void attachCamerasTo(IArchive archive)
        {
            foreach (var camera in _host.Cameras)
            {
                try
                {
                    // The adapter is built only to test the link and is disposed right after; the
                    // camera itself is what gets added.
                    using (ICameraAdapter cameraAdapter = new CameraAdapter(camera, (IRootContainer)null))
                    {
                        // Already linked cameras keep their current settings; only newly added
                        // ones get the default archive and binding setup.
                        if (!archive.IsLinkedTo(cameraAdapter))
                        {
                            Log.Info("[ArchiveCreator]: Attach camera '{0}' to archive", cameraAdapter.Name);
                            archive.AddCamera(camera);
                            initializeArchiveSettingsTo(archive, camera);
                        }
                    }
                }
                catch (Exception e)
                {
                    Guard.RegisterException(e, "[ArchiveCreator] Can't create archive");
                }
            }
        }

        private IArchive createDefaultArchive()
        {
            try
            {
                Log.Info("[ArchiveCreator]: Create default archive");
                var factory = (IConfigurableFactoryMethod<IArchive>)_host.Archives.CreateFactoryMethod();
                // Parameters are adjusted before Create so the new archive gets a non-empty name.
                checkArchiveCreateParameters(factory.CreateParameters);
                return factory.Create();
            }
            catch (Exception e)
            {
                Guard.RegisterException(e, "[ArchiveCreator]: Can't create archive");
                return null;
            }
        }

        private void checkArchiveCreateParameters(Drarerex.Ngp.BusinessLayer.Configuration.ISettings settings)
        {
            // A null or empty Name is replaced by a display name built from an empty template and
            // the archive's Color setting; a non-empty name is left as it is.
            var nameProperty = settings.SettingsDescriptor.Properties["Name"];
            if (string.IsNullOrEmpty((string)settings.PropertiesValue[nameProperty].Value))
            {
                var colorProperty = settings.SettingsDescriptor.Properties["Color"];
                settings.PropertiesValue[nameProperty].Value =
                    NGP.ObjectNamingService.GetArchiveDisplayNameForTemplate(string.Empty,
                                                                             (global::System.Drawing.Color)settings.PropertiesValue[colorProperty].Value);
            }
        }

        private static void attachVolumeFileTo(IArchive archive, RemoteFile file, bool isFormatValue)
        {
            // A file already in the archive is neither added again nor formatted, so repeated runs
            // do not reformat attached volumes.
            if (!archive.VolumeFiles.Contains(file))
            {
                Log.Info("[ArchiveCreator]: attach volume '{0}'", file.GetName());
                archive.VolumeFiles.Add(file);
                if (isFormatValue)
                {
                    Log.Info("[ArchiveCreator]: formatting volume '{0}'", file.GetName());
                    archive.FormatVolume(file);
                }
            }
        }

        private static void initializeArchiveSettingsTo(IArchive archive, ICamera camera)
        {
            Log.Info(
                    "[ArchiveCreator]: Start initialization archive settings for camera '{0}'", camera.Name);

            // The default archive is set even when no binding exists. With a binding,
            // MaximumFramerate becomes 0, PermanentWrite becomes true, and Save persists both.
            camera.DefaultArchive = archive;
            IArchiveBinding binding = camera.GetArchiveBinding(archive);
            if (binding != null)
            {
                binding.MaximumFramerate = 0;
                binding.PermanentWrite = true;
                binding.Save();
            }

            Log.Info(
                    "[ArchiveCreator]: Finish initialization archive settings for camera '{0}'", camera.Name);
        }
    }
}
