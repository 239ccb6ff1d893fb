/*
 * Works out the display name, type name and occasional-event name of whatever raised a detector
 * event on a camera. The constructor settles which camera adapter to query. When the event's
 * detector id is a detector component, it also finds the matching domain detector. The getters
 * fall back from that detector to component lookups, first by detector id and then by origin, and
 * cache what they find.
 */
using System;
using System.Linq;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Класс для вычисления детальной информации об инициаторе со стороны камеры
    /// </summary>
    public class DetectorEventArgsResolver
    {
        /// <summary>
        /// May be replaced in the constructor by the adapter of the event's origin camera.
        /// </summary>
        private readonly ICameraAdapter _cameraAdapter;
        private readonly DetectorEventArgs _detectorEventArgs;
        private readonly Norvivio.Bl.Domain.Detector _detector;
        /// <summary>
        /// Cached results. An empty result is not cached, so later calls retry the lookups.
        /// </summary>
        private string _initiatorName;
        private string _initiatorTypeName;

        public DetectorEventArgsResolver(ICameraAdapter cameraAdapter, DetectorEventArgs detectorEventArgs)
        {
            _cameraAdapter = Guard.ArgumentNotNull(cameraAdapter, nameof(cameraAdapter));
            _detectorEventArgs = Guard.ArgumentNotNull(detectorEventArgs, nameof(detectorEventArgs));
            // обработка случая, когда камера виртуальная и не может вернуть компонент детектора по его идентификатору
            if (!string.Equals(_cameraAdapter.Name, _detectorEventArgs.Origin, StringComparison.InvariantCultureIgnoreCase))
            {
                // The origin camera is looked up in the root's camera collection by the event's
                // origin. If the collections are null or the name is unknown, the adapter passed
                // in is kept. Names are compared ignoring case, so "Cam1" and "cam1" count as the
                // same camera.
                var originCameraAdapter =
                    cameraAdapter.Root.DomainComponentCollections?.Cameras.Lookup(_detectorEventArgs.Origin) ??
                    Optional<ICameraAdapter>.None;
                if (originCameraAdapter.HasValue)
                {
                    _cameraAdapter = originCameraAdapter.Value;
                }
            }

            // Если детектор найден как дочерний, то установить его в качестве инициатора события
            if (_cameraAdapter.Camera.GetComponentType(_detectorEventArgs.Detector) ==
                Norvivio.Bl.Domain.EComponentType.CtDetector)
            {
                // Picks the first detector whose access point equals the event's detector id. It
                // stays null when none match or when the id is not a detector component.
                _detector = cameraAdapter.Camera.NblDetectors
                    .FirstOrDefault(nblDetector => nblDetector.IsInitiatorOfEvent(_detectorEventArgs));
            }
        }

        public string GetInitiatorType()
        {
            if (!_initiatorTypeName.IsNullOrEmpty())
            {
                return _initiatorTypeName;
            }

            if (_detector != null)
            {
                _initiatorTypeName = _detector.TypeName;
            }

            // Fallback order: the resolved detector's type name, then the type name of the
            // component with the event's detector id, then that of the origin component.
            if (_initiatorTypeName.IsNullOrEmpty() && _cameraAdapter != null)
            {
                if (!_detectorEventArgs.Detector.IsNullOrEmpty())
                {
                    _initiatorTypeName = _cameraAdapter.Camera.GetComponentTypeName(_detectorEventArgs.Detector);
                }

                if (_initiatorTypeName.IsNullOrEmpty() && !_detectorEventArgs.Origin.IsNullOrEmpty())
                {
                    _initiatorTypeName = _cameraAdapter.Camera.GetComponentTypeName(_detectorEventArgs.Origin);
                }
            }

            return _initiatorTypeName;
        }

        public string GetInitiatorName()
        {
            if (_initiatorName.IsNullOrEmpty())
            {
                if (_detector != null)
                {
                    _initiatorName = _detector.DisplayName;
                }

                if (_initiatorName.IsNullOrEmpty() && _cameraAdapter != null)
                {
                    // Face-list and LPR-list events get a fixed localized list name. Other types
                    // look up the component display name by detector id, then by origin.
                    switch (_detectorEventArgs.Type)
                    {
                        case DetectorType.FaceList:
                            _initiatorName = Framework.UI.LocalizableResources.StringResources.FaceLists_Text;
                            break;
                        case DetectorType.LPRList:
                            _initiatorName = Framework.UI.LocalizableResources.StringResources.LPRLists_Text;
                            break;
                        default:
                        {
                            if (!_detectorEventArgs.Detector.IsNullOrEmpty())
                            {
                                _initiatorName =
                                    _cameraAdapter.Camera.GetComponentDisplayName(_detectorEventArgs.Detector);
                            }

                            if (_initiatorName.IsNullOrEmpty() && !_detectorEventArgs.Origin.IsNullOrEmpty())
                            {
                                _initiatorName =
                                    _cameraAdapter.Camera.GetComponentDisplayName(_detectorEventArgs.Origin);
                            }

                            break;
                        }
                    }
                }
            }

            return _initiatorName;
        }

        /// <summary>
        /// Возвращает локализованное представление имени внезапного события
        /// </summary>
        public string GetOccasionalEventDisplayName()
        {
            var eventName = _detectorEventArgs.EventName;
            // Without an event name or a resolved detector there is nothing to match, so an empty
            // string is returned.
            if (eventName.IsNullOrEmpty() || _detector == null)
            {
                return string.Empty;
            }

            // Only the detector's Internal and Regular events are searched, and the id match is
            // case-sensitive. A missing event or a null name gives an empty string.
            return _detector.GetOccasionalEvents().FirstOrDefault(e => 
                    string.Equals(e.Id, eventName))?.Name ?? string.Empty;
        }
    }
}
