/*
 * Moves privacy masks held in each domain's local camera storage onto the server as overlay
 * privacy-mask units. For each configuration manager (one per domain) it finds the root's cameras
 * and opens a change scope on the configuration service. For each camera, it creates units for the
 * local mask IDs that the server camera does not have yet. It commits once per domain, and only if
 * any mask was created, then saves the camera storage. Errors are caught and logged separately for
 * each mask, each camera and each commit. Only an error that escapes a whole domain makes the
 * overall result false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using Norvivio.Bl.Primitive;
using static Norvivio.Bl.Settings.GDPRSettings.Types;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using SimplePolygon = Norvivio.Bl.Primitive.SimplePolygon;
using Point = Norvivio.Bl.Primitive.Point;

namespace DRAREREX.BusinessLayer.Configuration
{
    public class PrivacyMaskMigrationService
    {
        private readonly ICameraConfigurationRepository _cameraConfigurationRepository;
        private readonly IBusinessLayerProvider _blProvider;

        private static ILogger Log => Framework.BaseUtils.Logging.Log.WithContext<PrivacyMaskMigrationService>();

        public PrivacyMaskMigrationService(ICameraConfigurationRepository cameraConfigurationRepository, IBusinessLayerProvider blProvider)
        {
            _cameraConfigurationRepository = Guard.ArgumentNotNull(cameraConfigurationRepository, nameof(cameraConfigurationRepository));
            _blProvider = Guard.ArgumentNotNull(blProvider, nameof(blProvider));
        }

        /// <summary>
        /// Returns true when every domain was walked, even if some cameras or commits failed and
        /// were only logged. An exception thrown while reading a domain's root, storage or cameras
        /// stops the run and returns false.
        /// </summary>
        public async Task<bool> MigratePrivacyMasksAsync()
        {
            Log.Debug("Starting privacy mask migration");
            try
            {
                var totalDomains = 0;
                var totalCameras = 0;
                var totalMasks = 0;

                // Domains are processed one after another. Each has its own change scope and
                // commit.
                foreach (var configurationManager in _cameraConfigurationRepository.CameraConfigurationManagers)
                {
                    totalDomains++;
                    var (cameras, masks) = await migrateDomainAsync(configurationManager).ConfigureAwait(false);
                    totalCameras += cameras;
                    totalMasks += masks;
                }

                if (totalMasks > 0)
                {
                    Log.Info($"Privacy mask migration completed: {totalCameras} cameras, {totalMasks} masks migrated across {totalDomains} domain(s)");
                }
                return true;
            }
            catch (Exception e)
            {
                Log.Error(e, "Privacy mask migration failed");
                return false;
            }
            finally 
            {
                Log.Debug("Privacy mask migration finished");
            }
        }

        /// <summary>
        /// Returns the number of cameras with at least one new mask and the total number of masks
        /// created. It returns (0, 0) when the root, its cameras or its configuration service is
        /// missing.
        /// </summary>
        private async Task<(int CamerasCount, int MasksCount)> migrateDomainAsync(ICameraConfigurationManager configurationManager)
        {
            var domain = configurationManager.Domain;
            var root = _blProvider.RootCollection?.GetRoot(domain);
            var cameraStorage = configurationManager.GetCameraStorage();
            var cameras = root?.DomainComponentCollections?.Cameras?.Items;
            var configurationService = root?.ConfigurationService;
            
            // The comparison with true covers both a null camera list and an empty one.
            if (root is null || cameras?.Any() != true || configurationService is null)
            {
                return (0, 0);
            }
            
            var migratedCamerasCount = 0;
            var totalMasksCount = 0;
            
            // Units created for all cameras of the domain go into this one change scope, which is
            // committed once below.
            using (configurationService.BeginChanges(false))
            {
                foreach (var cameraAdapter in cameras)
                {
                    var masksCount = await migrateCameraAsync(cameraAdapter, cameraStorage, root).ConfigureAwait(false);
                    // A camera is counted only when at least one mask was created for it. For
                    // example, cameras with 2, 0 and 1 new masks give (2, 3).
                    if (masksCount > 0)
                    {
                        migratedCamerasCount++;
                        totalMasksCount += masksCount;
                    }
                }

                // With nothing created, no commit is made and the storage is not saved.
                if (totalMasksCount > 0)
                {
                    try
                    {
                        await configurationService.CommitChanges().ConfigureAwait(false);
                        // Runs only after CommitChanges returned without error. If the commit
                        // throws, the storage is not saved, but the counts below are still
                        // returned.
                        configurationManager.SaveCameraStorageAsync();
                    }
                    catch (Exception e)
                    {
                        Log.Error(e,
                            $"Failed to commit privacy mask migration for domain '{domain}'. Migrated {migratedCamerasCount} cameras with {totalMasksCount} masks");
                    }
                }
            }

            return (migratedCamerasCount, totalMasksCount);
        }
        
        /// <summary>
        /// Returns how many masks were created for one camera. It returns 0 when the adapter has no
        /// camera, when there is nothing new, or when an exception occurs.
        /// </summary>
        private async Task<int> migrateCameraAsync(ICameraAdapter cameraAdapter, ICameraConfigurationStorage cameraStorage, IRootContainer root)
        {
            try
            {
                var camera = cameraAdapter.Camera;
                if (camera is null)
                {
                    return 0;
                }

                var cameraName = cameraAdapter.Name;
                var localMaskSettings = cameraStorage.GetPrivacyMaskSettings(cameraName);
                // Local masks are compared with the masks the server already reports for the
                // camera, so masks migrated on an earlier run are not created again.
                var masksToMigrate = getMasksToMigrate(localMaskSettings, camera.PrivacyMaskSettings);
                
                if (!masksToMigrate.Any())
                {
                    return 0;
                }

                var migratedMaskIds = await migratePrivacyMasksForCameraAsync(cameraAdapter, masksToMigrate, root).ConfigureAwait(false);
                return migratedMaskIds.Count;
            }
            catch (Exception e)
            {
                Log.Error(e, $"Failed to migrate privacy masks for camera '{cameraAdapter?.Name}'");
                return 0;
            }
        }

        /// <summary>
        /// Set difference keyed by mask ID. With local masks {A, B} and server masks {B, C}, only A
        /// is returned. Null server settings mean every local mask is returned. Null local settings
        /// give an empty result.
        /// </summary>
        private Dictionary<string, IList<PointF>> getMasksToMigrate(IPrivacyMaskSettings localMaskSettings, IPrivacyMaskSettings serverMaskSettings)
        {
            var masksToMigrate = new Dictionary<string, IList<PointF>>();
            var serverMaskIds = new HashSet<string>();
            
            // Add server mask IDs to set
            serverMaskSettings?.Masks?.Keys?.ForEach(maskId => serverMaskIds.Add(maskId));
            
            // Find local masks that don't exist on server
            localMaskSettings?.Masks?.ForEach(mask =>
            {
                if (!serverMaskIds.Contains(mask.Key))
                {
                    masksToMigrate[mask.Key] = mask.Value;
                }
            });
            
            return masksToMigrate;
        }

        /// <summary>
        /// Returns the IDs of masks whose units were created and attached. After an exception part
        /// way through, it returns the IDs collected before the failure.
        /// </summary>
        private async Task<IList<string>> migratePrivacyMasksForCameraAsync(
            ICameraAdapter cameraAdapter, 
            Dictionary<string, IList<PointF>> masksToMigrate, 
            IRootContainer root)
        {
            var migratedMaskIds = new List<string>();
            
            try
            {
                var cameraName = cameraAdapter.Name;
                
                // Get configuration service
                var configurationService = root.ConfigurationService;
                if (configurationService is null)
                {
                    return migratedMaskIds;
                }

                // Find the video channel unit for this camera
                var videoChannelUnit = await configurationService.GetUnitByAccessPointAsync(cameraName).ConfigureAwait(false);
                if (videoChannelUnit is null)
                {
                    return migratedMaskIds;
                }

                // Get privacy mask factory
                var factory = await configurationService.GetUnitFactoryAsync<IPrivacyMaskUnitFactory>(UnitType.PrivacyMask, videoChannelUnit).ConfigureAwait(false);
                if (factory is null)
                {
                    return migratedMaskIds;
                }

                // Create and add privacy mask units
                masksToMigrate.ForEach(maskEntry =>
                {
                    // Each mask is tried on its own. One failure is logged in tryCreatePrivacyMask
                    // and does not stop the rest.
                    if (tryCreatePrivacyMask(maskEntry, factory, configurationService, videoChannelUnit))
                    {
                        migratedMaskIds.Add(maskEntry.Key);
                    }
                });

                // Save explicitly before GC starts
                if (migratedMaskIds.Any() && videoChannelUnit is IVideoSourceUnitTypeDescriptor videoSourceUnit)
                {   
                    videoSourceUnit.Save();
                }
                
                return migratedMaskIds;
            }
            catch (Exception e)
            {
                Log.Error(e, $"Failed to migrate privacy masks for camera '{cameraAdapter?.Name}'");
                return migratedMaskIds;
            }
        }

        /// <summary>
        /// Returns true only when a unit was created and the channel is an
        /// IVideoSourceUnitTypeDescriptor that it can be added to. Otherwise it returns false.
        /// </summary>
        private bool tryCreatePrivacyMask(
            KeyValuePair<string, IList<PointF>> maskEntry, 
            IPrivacyMaskUnitFactory factory,
            IConfigurationServiceProxy configurationService,
            IUnitTypeDescriptor videoChannelUnit)
        {
            try
            {
                var privacyMaskDescriptor = createPrivacyMaskDescriptor(maskEntry, factory, configurationService, videoChannelUnit);
                if (privacyMaskDescriptor is null)
                {
                    return false;
                }

                // Add privacy mask as child to video channel
                if (videoChannelUnit is IVideoSourceUnitTypeDescriptor videoSourceUnit)
                {
                    videoSourceUnit.AddPrivacyMask(privacyMaskDescriptor);
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                Log.Error(e, $"Failed to create privacy mask '{maskEntry.Key}' for video channel '{videoChannelUnit?.AccessPoint}'");
                return false;
            }
        }

        private IUnitTypeDescriptor createPrivacyMaskDescriptor(
            KeyValuePair<string, IList<PointF>> maskEntry, 
            IPrivacyMaskUnitFactory factory,
            IConfigurationServiceProxy configurationService,
            IUnitTypeDescriptor videoChannelUnit)
        {
            // A mask with no points is skipped, and the caller counts it as not migrated.
            if (maskEntry.Value is null || !maskEntry.Value.Any())
            {
                return null;
            }

            // Create new privacy mask unit
            var privacyMaskUnit = factory.Create(EPrivacyMaskType.Overlay);

            // Convert privacy mask points to SimplePolygon
            var simplePolygon = createSimplePolygon(maskEntry.Value);
        
            // Convert unit properties to PropertyDescriptor
            var properties = privacyMaskUnit.Properties.Select(convertToPropertyDescriptor).ToList();
        
            // Set the privacy mask polygon value
            var maskProperty = properties.First(p => 
                (PropertyName)p.Id == PropertyName.PrivacyMask);
            maskProperty.ValueSimplePolygon = simplePolygon;
        
            // Create ConfigUnit for NBL service
            var configUnit = new ConfigUnit
            {
                Uid = Guid.NewGuid().ToString(),
                Type = privacyMaskUnit.Type,
                Properties = properties
            };

            // Create the privacy mask unit via proxy
            return configurationService.CreateUnit(configUnit, videoChannelUnit);
        }

        private SimplePolygon createSimplePolygon(IList<PointF> points)
        {
            var simplePolygon = new SimplePolygon();
            // Copies each X and Y in list order, so the polygon keeps the vertex order of the
            // local mask.
            var polygonPoints = points.Select(p => new Point { X = p.X, Y = p.Y }).ToList();
            simplePolygon.Points.AddRange(polygonPoints);
            return simplePolygon;
        }

        private PropertyDescriptor convertToPropertyDescriptor(Property property)
        {
            // Only Id, Value and Readonly are copied to the descriptor.
            return new PropertyDescriptor
            {
                Id = property.Id,
                Value = property.Value,
                Readonly = property.Readonly,
            };
        }
    }
}
