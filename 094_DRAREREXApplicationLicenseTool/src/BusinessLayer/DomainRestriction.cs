/*
 * Holds per-domain licence restriction counts keyed by licensed feature type, with one int
 * property per feature that reads and writes the shared ModuleCount dictionary. Reads go through
 * getCount, so a feature with no entry reads as 0 without adding a key, while setters add or
 * overwrite the entry. SetModuleCount copies a whole count map in, one feature from ModuleTypes at
 * a time, storing 0 for any feature the source lacks. The domain name is fixed at construction
 * from the root container, while State and NodeName stay settable.
 */
using System.Collections.Generic;
using Norvivio.Bl.License;
using DRAREREX.Application.LicenseTool.Contracts;
using static Norvivio.Bl.License.LicensedFeatureType;

namespace DRAREREX.Application.LicenseTool.BusinessLayer
{
    internal class DomainRestriction : IDomainRestriction
    {
        /// <summary>
        /// Only the domain name is read from root, and only once, so later changes in the root are
        /// not seen here. ModuleCount starts empty, so every count property reads 0, and NodeName
        /// stays null until it is set.
        /// </summary>
        public DomainRestriction(ILicenseRootContainer root, HostRestrictionState state)
        {
            this.DomainName = root.DomainName;
            this.ModuleCount = new Dictionary<LicensedFeatureType, int>();
            this.State = state;
        }

        public HostRestrictionState State { get; set; }

        public string NodeName { get; set; }

        /// <summary>
        /// The single store behind all count properties; the reference is get-only, but its
        /// contents are changed by the setters and by SetModuleCount.
        /// </summary>
        public Dictionary<LicensedFeatureType, int> ModuleCount { get; }

        public string DomainName { get; }

        /// <summary>
        /// Each count property maps to one feature key; for example, setting CameraCount to 4
        /// stores ModuleCount[Camera] = 4, and reading it back through getCount returns 4.
        /// </summary>
        public int CameraCount
        {
            get => this.getCount(Camera, this.ModuleCount);
            set => this.ModuleCount[Camera] = value;
        }

        public int TextCount
        {
            get => this.getCount(MetadataGenerator, this.ModuleCount);
            set => this.ModuleCount[MetadataGenerator] = value;
        }
        public int MomentQuestCount
        {
            get => this.getCount(GroupAnalytics, this.ModuleCount);
            set => this.ModuleCount[GroupAnalytics] = value;
        }
        public int TagTrackCount
        {
            get => this.getCount(AcfaGoods, this.ModuleCount);
            set => this.ModuleCount[AcfaGoods] = value;
        }

        public int LPRCount
        {
            get => this.getCount(LicensePlateRecognition, this.ModuleCount);
            set => this.ModuleCount[LicensePlateRecognition] = value;
        }

        public int FaceCount
        {
            get => this.getCount(FaceDetection, this.ModuleCount);
            set => this.ModuleCount[FaceDetection] = value;
        }

        public int OfflineAnalyticsCount
        {
            get => this.getCount(OfflineAnalyticsLicencing, this.ModuleCount);
            set => this.ModuleCount[OfflineAnalyticsLicencing] = value;
        }

        public int FaceRealtimeCount
        {
            get => this.getCount(FaceRecognition, this.ModuleCount);
            set => this.ModuleCount[FaceRecognition] = value;
        }

        public int LPRRealtimeCount
        {
            get => this.getCount(LicensePlateRecognitionRealtime, this.ModuleCount);
            set => this.ModuleCount[LicensePlateRecognitionRealtime] = value;
        }

        public int DeviceNVR16Count
        {
            get => this.getCount(DeviceNvr16, this.ModuleCount);
            set => this.ModuleCount[DeviceNvr16] = value;
        }

        public int NeuroCounterCount
        {
            get => this.getCount(DeviceNvr16, this.ModuleCount);
            set => this.ModuleCount[DeviceNvr16] = value;
        }

        public int NeuroTrackerCount
        {
            get => this.getCount(DeviceNvr16, this.ModuleCount);
            set => this.ModuleCount[DeviceNvr16] = value;
        }

        public int AcfaCount
        {
            get => this.getCount(Acfa, this.ModuleCount);
            set => this.ModuleCount[Acfa] = value;
        }
        public int AcfaAreaCount
        {
            get => this.getCount(AcfaRoom, this.ModuleCount);
            set => this.ModuleCount[AcfaRoom] = value;
        }
        public int AcfaControllerCount
        {
            get => this.getCount(AcfaController, this.ModuleCount);
            set => this.ModuleCount[AcfaController] = value;
        }
        public int AcfaFenceCount
        {
            get => this.getCount(AcfaFence, this.ModuleCount);
            set => this.ModuleCount[AcfaFence] = value;
        }
        public int AcfaGroupAreaCount
        {
            get => this.getCount(AcfaGroupArea, this.ModuleCount);
            set => this.ModuleCount[AcfaGroupArea] = value;
        }
        public int AcfaLockCount
        {
            get => this.getCount(AcfaLock, this.ModuleCount);
            set => this.ModuleCount[AcfaLock] = value;
        }
        public int AcfaLoopCount
        {
            get => this.getCount(AcfaLoop, this.ModuleCount);
            set => this.ModuleCount[AcfaLoop] = value;
        }
        public int AcfaReaderCount
        {
            get => this.getCount(AcfaReader, this.ModuleCount);
            set => this.ModuleCount[AcfaReader] = value;
        }
        public int AcfaRelayCount
        {
            get => this.getCount(AcfaRelay, this.ModuleCount);
            set => this.ModuleCount[AcfaRelay] = value;
        }
        public int AcfaSensorCount
        {
            get => this.getCount(AcfaSensor, this.ModuleCount);
            set => this.ModuleCount[AcfaSensor] = value;
        }


        /// <summary>
        /// The feature list SetModuleCount walks, in this order; it also holds Countroller,
        /// NeuroTracker and OfflineForensicEnvelope, which have no property of their own here but
        /// are still copied into ModuleCount.
        /// </summary>
        public static readonly LicensedFeatureType[] ModuleTypes = {
            Camera,
            MetadataGenerator,
            GroupAnalytics,
            AcfaGoods,
            LicensePlateRecognition,
            FaceDetection,
            OfflineAnalyticsLicencing,
            FaceRecognition,
            LicensePlateRecognitionRealtime,
            Countroller,
            NeuroTracker,
            DeviceNvr16,
            OfflineForensicEnvelope,
            Acfa,
            AcfaRoom,
            AcfaController,
            AcfaFence,
            AcfaGroupArea,
            AcfaLock,
            AcfaLoop,
            AcfaReader,
            AcfaRelay,
            AcfaSensor
        };

        /// <summary>
        /// After this call every feature in ModuleTypes has a key in ModuleCount. With input
        /// {Camera: 4}, Camera becomes 4 and each of the other 22 features is written as 0,
        /// replacing any earlier value. Features in the input that are not in ModuleTypes are
        /// ignored, and the input dictionary is only read, not kept.
        /// </summary>
        public void SetModuleCount(Dictionary<LicensedFeatureType, int> moduleCount)
        {
            foreach (var i in ModuleTypes)
                this.setCount(i, moduleCount);
        }

        private void setCount(LicensedFeatureType licensedFeatureType, Dictionary<LicensedFeatureType, int> moduleCount)
        {
            this.ModuleCount[licensedFeatureType] = this.getCount(licensedFeatureType, moduleCount);
        }

        /// <summary>
        /// Looks the feature up in the given dictionary, which is ModuleCount for the properties
        /// and the caller's map for setCount; a missing key yields 0 and nothing is written.
        /// </summary>
        private int getCount(LicensedFeatureType licensedFeatureType, Dictionary<LicensedFeatureType, int> moduleCount)
        {
            int count;
            return moduleCount.TryGetValue(licensedFeatureType, out count) ? count : 0;
        }
    }
}
