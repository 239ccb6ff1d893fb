/*
 * Holds per-node license restriction counts and mirrors each change into the restrictions of the
 * node's domain. The constructor resolves that domain once from the host container by its display
 * name. Every public count setter then stores its backing field and, through SetReadWrite, writes
 * one or more LicensedFeatureType keys of the domain's restrictions. SetModuleCount loads counts
 * from a licensed-feature array straight into the fields, so loading never writes back to the
 * domain. NodeName is a plain property that labels the node in the restriction text the facade
 * builds.
 */
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using garvito.ngp.BusinessLayer;
using System;

namespace DRAREREX.Application.LicenseTool.BusinessLayer
{
    /// <summary>
    /// Each count starts at zero until it is set through a property or SetModuleCount; values are
    /// stored and forwarded as given, with no range check, so zero or negative counts reach the
    /// domain restrictions unchanged.
    /// </summary>
    public class DomainRestriction : IDomainRestriction
    {
        /// <summary>
        /// Backing fields for the count properties; writing them directly, as SetModuleCount does,
        /// is the only way to change a count without also calling SetReadWrite on the domain.
        /// </summary>
        private int _deviceNVR16Count;
        private int _cameraCount;
        private int _textCount;
        private int _momentQuestCount;
        private int _offlineAnalyticsCount;
        private int _faceRealtimeCount;
        private int _lPRRealtimeCount;

        private int _triggerActionCount;
        private int _eventHandlerCount;
        private int _acfaCount;
        private int _acfaAreaCount;
        private int _acfaControllerCount;
        private int _acfaFenceCount;
        private int _acfaGroupAreaCount;
        private int _acfaLockCount;
        private int _acfaLoopCount;
        private int _acfaSensorCount;
        private int _acfaReaderCount;
        private int _acfaRelayCount;

        /// <summary>
        /// _nblDomain is readonly and resolved only in the constructor, so a later change of the
        /// container's display name does not change which domain the setters write to.
        /// </summary>
        private readonly IRootContainer _hostContainer;
        private readonly INblDomain _nblDomain;
        private HostRestrictionState _hostState;

        public DomainRestriction(
            IRootContainer hostContainer,
            HostRestrictionState hostState)
        {
            _hostContainer = hostContainer;
            _hostContainer = hostContainer;
            _hostState = hostState;
            // DomainName reads _hostContainer.DomainDisplayName, so this lookup has to come after
            // _hostContainer is assigned.
            _nblDomain = _hostContainer.DomainComponentCollections.GetDomain(DomainName);
        }

        public int AcfaCount
        {
            get => _acfaCount;
            // Stores the count, then passes it to SetReadWrite under the ACFA feature key; each
            // ACFA setter below follows this pattern with its own key.
            set
            {
                _acfaCount = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.ACFA, value);
            }
        }

        public int AcfaAreaCount
        {
            get => _acfaAreaCount;
            set
            {
                _acfaAreaCount = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.ACFA_AREA, value);
            }
        }

        public int AcfaControllerCount
        {
            get => _acfaControllerCount;
            set
            {
                _acfaControllerCount = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.ACFA_CONTROLLER, value);
            }
        }

        public int AcfaFenceCount
        {
            get => _acfaFenceCount;
            set
            {
                _acfaFenceCount = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.ACFA_FENCE, value);
            }
        }

        public int AcfaGroupAreaCount
        {
            get => _acfaGroupAreaCount;
            set
            {
                _acfaGroupAreaCount = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.ACFA_GROUP_AREA, value);
            }
        }

        public int AcfaLockCount
        {
            get => _acfaLockCount;
            set
            {
                _acfaLockCount = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.ACFA_LOCK, value);
            }
        }

        public int AcfaLoopCount
        {
            get => _acfaLoopCount;
            set
            {
                _acfaLoopCount = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.ACFA_LOOP, value);
            }
        }

        public int AcfaSensorCount
        {
            get => _acfaSensorCount;
            set
            {
                _acfaSensorCount = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.ACFA_SENSOR, value);
            }
        }

        public int AcfaReaderCount
        {
            get => _acfaReaderCount;
            set
            {
                _acfaReaderCount = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.ACFA_READER, value);
            }
        }

        public int AcfaRelayCount
        {
            get => _acfaRelayCount;
            set
            {
                _acfaRelayCount = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.ACFA_RELAY, value);
            }
        }

        public int EventHandlerCount
        {
            get => _eventHandlerCount;
            // Maps to MAX_EVENT_HANDLERS; TriggerActionCount below maps to MAX_TRIGGER_ACTIONS in
            // the same way.
            set
            {
                _eventHandlerCount = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.MAX_EVENT_HANDLERS, value);
            }
        }

        public int TriggerActionCount
        {
            get => _triggerActionCount;
            set
            {
                _triggerActionCount = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.MAX_TRIGGER_ACTIONS, value);
            }
        }

        public int DeviceNVR16Count
        {
            get => _deviceNVR16Count;
            // Writes only DEVICE_NVR_16; the DEVICE_NVR total of cameras plus NVR16 devices is
            // computed only when the facade builds the request text, not here.
            set
            {
                _deviceNVR16Count = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.DEVICE_NVR_16, value);
            }
        }

        public int CameraCount
        {
            get => _cameraCount;
            set
            {
                _cameraCount = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.CAMERA, value);
            }
        }

        public int TextCount
        {
            get => _textCount;
            // This count is kept under the ABANDONED_DEVICE feature key, the same key the facade
            // uses for TextCount in the request text.
            set
            {
                _textCount = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.ABANDONED_DEVICE, value);
            }
        }

        public int MomentQuestCount
        {
            get => _momentQuestCount;
            // One value fans out to eight feature keys: DEVICE_NVR, the face video key, four LPR
            // region keys, SMART_DETECTION and OFFLINE_ANALYTICS, so setting 3 writes 3 under all
            // eight. It leaves OFFLINE_ANALYTICS_VIDEO_FILES_PROCESSING alone;
            // OfflineAnalyticsCount owns that key.
            set
            {
                _momentQuestCount = value;
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.DEVICE_NVR, value);
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.FACE_RECOGNITION_FACEVIDEOTRUCK, value);
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.LPR_US8STATE, value);
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.LPR_RUSSIA, value);
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.LPR_RUSSIA_DEV, value);
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.LPR_EUROPE, value);
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.SMART_DETECTION, value);
                _nblDomain.Restrictions.SetReadWrite((int)LicensedFeatureType.OFFLINE_ANALYTICS, value);
            }
        }

        public int OfflineAnalyticsCount
        {
            get => _offlineAnalyticsCount;
            // Writes only the video-file-processing key, which is separate from the
            // OFFLINE_ANALYTICS key that MomentQuestCount sets.
            set
            {
                _offlineAnalyticsCount = value;
                _nblDomain.Restrictions.SetReadWrite(
                    (int)LicensedFeatureType.OFFLINE_ANALYTICS_VIDEO_FILES_PROCESSING,
                    value);
            }
        }

        public int FaceRealtimeCount
        {
            get => _faceRealtimeCount;
            // The face and LPR realtime counts each map to a single per-count feature key, the
            // same keys SetModuleCount reads them back from.
            set
            {
                _faceRealtimeCount = value;
                _nblDomain.Restrictions.SetReadWrite(
                    (int)LicensedFeatureType.FACE_RECOGNITION_FACE_COUNT,
                    value);
            }
        }

        public int LPRRealtimeCount
        {
            get => _lPRRealtimeCount;
            set
            {
                _lPRRealtimeCount = value;
                _nblDomain.Restrictions.SetReadWrite(
                    (int)LicensedFeatureType.LPR_RECOGNITION_NUMBER_COUNT,
                    value);
            }
        }

        /// <summary>
        /// Not tied to the domain; the facade sets it to the host name and uses it as the host
        /// label in the restriction string.
        /// </summary>
        public string NodeName { get; set; }

        /// <summary>
        /// Read from the container on every access, so it always shows the container's current
        /// display name.
        /// </summary>
        public string DomainName => _hostContainer.DomainDisplayName;

        /// <summary>
        /// Copies each feature's Restriction into the matching field by casting its Type to
        /// LicensedFeatureType, bypassing the setters, so loading makes no SetReadWrite calls. If a
        /// type appears twice the later entry wins. No case sets _textCount or _momentQuestCount,
        /// so those keep their previous values, and a null array throws when the loop starts.
        /// </summary>
        public void SetModuleCount(
            Norvivio.Bl.License.ILicensedFeature[] licensedFeatures)
        {
            foreach (var lic in licensedFeatures)
            {
                // An enum cast does not validate, so an unknown numeric Type just matches no case
                // and is skipped.
                var type = (LicensedFeatureType)lic.Type;
                var restr = lic.Restriction;

                switch (type)
                {
                    case LicensedFeatureType.CAMERA:
                        _cameraCount = restr;
                        break;
                    case LicensedFeatureType.DEVICE_NVR_16:
                        _deviceNVR16Count = restr;
                        break;
                    // These types match a case but change nothing, exactly like a type with no
                    // case at all.
                    case LicensedFeatureType.TARGIN_SMART_CAM:
                        break;
                    case LicensedFeatureType.FACE_RECOGNITION_NODE:
                        break;
                    case LicensedFeatureType.FACE_RECOGNITION_CAMERA:
                        break;
                    case LicensedFeatureType.FACE_AUTHENTICATION:
                        break;
                    case LicensedFeatureType.FACE_RECOGNITION_FACE_COUNT:
                        _faceRealtimeCount = restr;
                        break;
                    case LicensedFeatureType.LPR_RECOGNITION_NUMBER_COUNT:
                        _lPRRealtimeCount = restr;
                        break;
                    case LicensedFeatureType.OFFLINE_ANALYTICS_VIDEO_FILES_PROCESSING:
                        _offlineAnalyticsCount = restr;
                        break;
                    case LicensedFeatureType.ACFA:
                        _acfaCount = restr;
                        break;
                    case LicensedFeatureType.ACFA_AREA:
                        _acfaAreaCount = restr;
                        break;
                    case LicensedFeatureType.ACFA_CONTROLLER:
                        _acfaControllerCount = restr;
                        break;
                    case LicensedFeatureType.ACFA_FENCE:
                        _acfaFenceCount = restr;
                        break;
                    case LicensedFeatureType.ACFA_GROUP_AREA:
                        _acfaGroupAreaCount = restr;
                        break;
                    case LicensedFeatureType.ACFA_LOCK:
                        _acfaLockCount = restr;
                        break;
                    case LicensedFeatureType.ACFA_LOOP:
                        _acfaLoopCount = restr;
                        break;
                    case LicensedFeatureType.ACFA_READER:
                        _acfaReaderCount = restr;
                        break;
                    case LicensedFeatureType.ACFA_RELAY:
                        _acfaRelayCount = restr;
                        break;
                    case LicensedFeatureType.ACFA_SENSOR:
                        _acfaSensorCount = restr;
                        break;
                    case LicensedFeatureType.MAX_EVENT_HANDLERS:
                        _eventHandlerCount = restr;
                        break;
                    case LicensedFeatureType.MAX_TRIGGER_ACTIONS:
                        _triggerActionCount = restr;
                        break;
                }
            }
        }
    }
}
