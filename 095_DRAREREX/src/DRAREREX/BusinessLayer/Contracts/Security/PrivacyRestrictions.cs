/*
 * Works out which kinds of personal-data recognition results the current user may not see, with
 * true meaning restricted. Create queries the security manager once per flag, and GetFor then
 * answers for a given detected object type.
 */
using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public readonly struct PrivacyRestrictions
    {
        public bool FaceRestriction { get; }
        public bool LprRestriction { get; }
        public bool VehicleRestriction { get; }

        /// <summary>
        /// A default(PrivacyRestrictions) skips this constructor and has every flag false, which
        /// GetFor reads as unrestricted; Create is how true flags are set.
        /// </summary>
        private PrivacyRestrictions(bool faceRestriction = true, bool lprRestriction = true, bool vehicleRestriction = true)
        {
            FaceRestriction = faceRestriction;
            LprRestriction = lprRestriction;
            VehicleRestriction = vehicleRestriction;
        }

        public static PrivacyRestrictions Create(ISecurityManager securityManager)
        {
            // Without a security manager, all three kinds are restricted.
            return securityManager is null
                ? new PrivacyRestrictions(true, true, true)
                : new PrivacyRestrictions(
                    faceRestriction: !securityManager.CheckAccessToFaceRecognitionPersonalData(),
                    lprRestriction: !securityManager.CheckAccessToLicensePlateRecognitionPersonalData(),
                    vehicleRestriction: !securityManager.CheckAccessToVehicleRecognitionPersonalData()
                );
        }

        /// <summary>
        /// The five vehicle types share one flag. Any type not listed gets false, meaning no
        /// restriction.
        /// </summary>
        public bool GetFor(VmdaObjectType objectType)
        {
            return objectType switch
            {
                VmdaObjectType.Face => FaceRestriction,
                VmdaObjectType.Lpr => LprRestriction,
                VmdaObjectType.Car or VmdaObjectType.ClassicCar or VmdaObjectType.Motorcycle or VmdaObjectType.Bus or VmdaObjectType.Bicyclist => VehicleRestriction,
                _ => false
            };
        }

        /// <summary>
        /// Lists the same seven types that GetFor maps to a flag.
        /// </summary>
        public static bool IsPersonalDataObjectType(VmdaObjectType objectType) =>
            objectType switch
            {
                VmdaObjectType.Face
                or VmdaObjectType.Car
                or VmdaObjectType.Lpr
                or VmdaObjectType.ClassicCar
                or VmdaObjectType.Motorcycle
                or VmdaObjectType.Bus
                or VmdaObjectType.Bicyclist => true,
                _ => false,
            };
    }
}
