/*
 * Builds the list of detector types a user may choose when creating a new detector, and holds the
 * chosen type and its display name as bindable properties. The constructor reads detector types
 * from the repository's unit type registry, then appends types offered by device detector
 * factories. Each candidate is filtered by a per-type maximum count checked against ids already
 * created, and by a creation bit mask. The first accepted type becomes DetectorType, which also
 * sets DisplayName from localized text. Every property change raises PropertyChanged, and the
 * attributes give a property grid localized labels and point the type editor at TypeNameEnum.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.Terms;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class Detector2FactoryParams : INotifyPropertyChanged
    {
        /// <summary>
        /// Candidate types shown to the user through TypeNameEnum, in insertion order: registry
        /// types first, then embedded factory types.
        /// </summary>
        private readonly List<UnitTypeWrapper> _types = new List<UnitTypeWrapper>();

        private DetectorType _detectorType;
        private string _displayName = String.Empty;
        private string _displayNameShort;

        /// <summary>
        /// A NullReferenceException during the registry lookup is only logged, which leaves types
        /// null so the guard below throws instead. passTypes must run before
        /// passEmbeddedDetectorsSupportedTypes, because the first accepted registry type takes the
        /// initial selection.
        /// </summary>
        public Detector2FactoryParams(IEnumerable<IUnitCollectionItemFactory> embeddedDetectorsSupportedTypes,
                                      int creationMask, List<string> typesOfAlreadyCreated)
        {
            IEnumerable<DetectorType> types = null;
            try
            {
                types = RepositoryManager.Get().UnitTypeRegistry.DetectorTypes;
            }
            catch (NullReferenceException)
            {
                Log.Error("Detector2FactoryParams::ctor: types is null!");
            }
            GuardBl.ArgumentNotNull(types, "types");
            GuardBl.ArgumentNotNull(embeddedDetectorsSupportedTypes, "embeddedDetectorsSupportedTypes");
            GuardBl.ArgumentNotNull(typesOfAlreadyCreated, "typesOfAlreadyCreated");
            passTypes(typesOfAlreadyCreated, creationMask, types);
            passEmbeddedDetectorsSupportedTypes(embeddedDetectorsSupportedTypes, creationMask, typesOfAlreadyCreated);
        }

        /// <summary>
        /// Passes an empty already-created list, so every type whose MaxCount is above zero passes
        /// the count check.
        /// </summary>
        public Detector2FactoryParams(IEnumerable<IUnitCollectionItemFactory> embeddedDetectorsSupportedTypes,
                                      int creationMask) : this(embeddedDetectorsSupportedTypes, creationMask,
                                                               new List<string>())
        {
        }


        [LocalizedCategory("Category_NewDetector2")]
        [LocalizedDisplayName("Detector2BaseUnit_DisplayName")]
        [LocalizedDescription("Detector2BaseUnit_DisplayNameDescription")]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                // Raises no event when the value is unchanged, so assigning the same name causes
                // no redundant grid refresh.
                if (_displayName != value)
                {
                    _displayName = value;
                    onPropertyChanged("DisplayName");
                }
            }
        }

        [Browsable(false)]
        public string DisplayNameShort
        {
            get { return _displayNameShort; }
            set
            {
                if (_displayNameShort != value)
                {
                    _displayNameShort = value;
                    onPropertyChanged("DisplayNameShort");
                }
            }
        }

        [LocalizedCategory("Category_NewDetector2")]
        [VariableValueEnum("TypeNameEnum")]
        [LocalizedDisplayName("Detector2BaseUnit_TypeDisplayName")]
        [LocalizedDescription("Detector2BaseUnit_TypeDisplayNameDescription")]
        public DetectorType DetectorType
        {
            get { return _detectorType; }
            set
            {
                // On a real change this raises DetectorType and then replaces DisplayName with the
                // driver's localized text for the type. That assignment raises DisplayName as well
                // and overwrites any name the user typed earlier.
                if (_detectorType != value)
                {
                    _detectorType = value;
                    onPropertyChanged("DetectorType");
                    DisplayName = DynamicLocalizationManager.Instance.GetLocalizationText(_detectorType.Driver,
                        _detectorType.LocalizationKey);
                }
            }
        }

        [Browsable(false)]
        public string AddonModuleName
        {
            get
            {
                // Falls back to "Unknown" while no type has been selected.
                return _detectorType == null ? "Unknown" : _detectorType.Driver.Name;
            }
        }

        [Browsable(false)]
        public Version AddonModuleVersion
        {
            get
            {
                // With no selected type this reports an empty Version, which is 0.0.
                return _detectorType == null ? new Version() : _detectorType.Driver.Version;
            }
        }

        [Browsable(false)]
        public ICollection<UnitTypeWrapper> TypeNameEnum
        {
            get { return _types; }
        }

        /// <summary>
        /// Tests the rules in order and returns true on the first one that matches; no match
        /// returns false. An ArgumentException raised while evaluating the type is logged with its
        /// parameter name and also yields false. Id checks are case-insensitive because of ToLower.
        /// </summary>
        private bool isCreationAvailable(DetectorType type, Int32 creationMask)
        {
            try
            {
                if ((creationMask & (int)DetectorCreationTypes.CreateAsEmbedded) != 0)
                {
                    if (type.Id.ToLower().Contains("comeinzone") ||
                         type.Id.ToLower().Contains("longinzone") ||
                         type.Id.ToLower().Contains("faceevasiondetector") || 
                         type.Id.ToLower().Contains("crossoneline"))
                        return true;
                }
                // Audio-video detectors need both the Video and Audio bits. With only the Video
                // bit set, the next rule decides using IsVideoDetector.
                if ((((((creationMask & (int)DetectorCreationTypes.CreateAsVideo) != 0) && ((creationMask & (int)DetectorCreationTypes.CreateAsAudio) != 0) && DetectorHelpers.IsAVDetector(type)))))
                    return true;
                if ((((((creationMask & (int)DetectorCreationTypes.CreateAsVideo) != 0) && DetectorHelpers.IsVideoDetector(type)))))
                    return true;
                if ((((((creationMask & (int)DetectorCreationTypes.CreateAsAudio) != 0) && DetectorHelpers.IsAudioDetector(type)))))
                    return true;
                // Example: if the mask holds only CreateAsVideoRGB, a non-AV type with VideoRGB
                // input is accepted here.
                if (((((((((((creationMask & (int)DetectorCreationTypes.CreateAsVideoRGB) != 0) && !DetectorHelpers.IsAVDetector(type))
                            && type.Input == DetectorType.InputType.VideoRGB))))))))
                    return true;
                if (((((((((((creationMask & (int)DetectorCreationTypes.CreateAsVideoIR) != 0) && !DetectorHelpers.IsAVDetector(type))
                            && type.Input == DetectorType.InputType.VideoIR))))))))
                    return true;
                if (((((((((((creationMask & (int)DetectorCreationTypes.CreateAsVideoThermo) != 0) && !DetectorHelpers.IsAVDetector(type))
                            && type.Input == DetectorType.InputType.VideoThermo))))))))
                    return true;
                // The "other" rule covers non-AV types whose input is none of the three video
                // kinds, and it excludes the face evasion detector, which only the embedded rule
                // above can admit.
                if (((((((((((((creationMask & (int)DetectorCreationTypes.CreateAsOther) != 0) && !DetectorHelpers.IsAVDetector(type))
                            && (type.Input != DetectorType.InputType.VideoRGB))
                            && (type.Input != DetectorType.InputType.VideoIR))
                            && (type.Input != DetectorType.InputType.VideoThermo))
                            && (!type.Id.ToLower().Contains("faceevasiondetector")))))))))
                {
                    // Inside the "other" group, mask segment and lost object detectors also need
                    // their own bits. Example: a mask with CreateAsOther but without
                    // CreateMaskSegmentsDetector rejects a type whose id contains
                    // "masksegmentsdetector".
                    if (type.Id.ToLower().Contains("masksegmentsdetector"))
                    {
                        return ((creationMask & (int)DetectorCreationTypes.CreateMaskSegmentsDetector) != 0);
                    }
                    if (type.Id.ToLower().Contains("lostobject"))
                    {
                        return ((creationMask & (int)DetectorCreationTypes.CreateAsLostObject) != 0);
                    }
                    
                    return true;
                }
            }
            catch (ArgumentException e)
            {
                Log.Warn("isCreationAvailable: Unknown detector event type - {0}", e.ParamName);
            }
            return false;
        }

        private void passTypes(List<string> typesOfAlreadyCreated, Int32 creationMask,
                               IEnumerable<DetectorType> types)
        {
            // Obsolete types are skipped. A type is kept only while its id appears fewer than
            // MaxCount times among already created ids. Example: with MaxCount 2 and the id listed
            // twice, 2 < 2 is false, so the type is left out.
            foreach (DetectorType type in types)
            {
                if (!type.IsObsolete)
                {
                    if (typesOfAlreadyCreated.FindAll((item) => { return item == type.Id; }).Count <
                        type.MaxCount)
                    {
                        if (isCreationAvailable(type, creationMask))
                        {
                            // The first accepted registry type becomes the initial selection.
                            if (_types.Count == 0)
                            {
                                DetectorType = type;
                            }
                            _types.Add(new UnitTypeWrapper(type));
                        }
                    }
                }
            }
        }

        private void passEmbeddedDetectorsSupportedTypes(IEnumerable<IUnitCollectionItemFactory> embeddedDetectorsSupportedTypes, 
            Int32 creationMask, List<string> typesOfAlreadyCreated)
        {
            foreach (var factory in embeddedDetectorsSupportedTypes)
            {
                // A null entry casts to null and is rejected by the guard. An entry of any other
                // factory class throws on the cast. Unlike registry types, these types are not
                // checked for IsObsolete.
                var deviceFactory = (DeviceDetectorFactory)factory;
                GuardBl.ArgumentNotNull(deviceFactory, "factory");
                if (typesOfAlreadyCreated.FindAll((item) => { return item == deviceFactory.DetectorUnitType.Id; }).Count <
                     deviceFactory.DetectorUnitType.MaxCount)
                {
                    if (isCreationAvailable(deviceFactory.DetectorUnitType, creationMask))
                    {
                        // Checks the selected type rather than the list size, so an embedded type
                        // is selected only when no registry type was accepted.
                        if (_detectorType == null)
                        {
                            DetectorType = deviceFactory.DetectorUnitType;
                        }
                        _types.Add(new UnitTypeWrapper(deviceFactory.DetectorUnitType));
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when there are subscribers.
        /// </summary>
        protected void onPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
