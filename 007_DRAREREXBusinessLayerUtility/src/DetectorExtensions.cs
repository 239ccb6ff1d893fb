using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Utility
{
    public static class DetectorExtensions
    {
        /// <summary>
        /// A detector counts as a situation detector when it has at least one scene description;
        /// this throws if SceneDescriptions is null.
        /// </summary>
        public static bool IsSituationDetector(this Norvivio.Bl.Domain.Detector detector)
        {
            return detector.SceneDescriptions.Any();
        }

        public static bool IsInitiatorOfAlert(this Norvivio.Bl.Domain.Detector detector, IAlert alert)
        {
            if (detector == null || alert == null)
            {
                return false;
            }

            // An alert without a detector event is never attributed to any detector.
            return alert.DetectorEvent != null && detector.IsInitiatorOfEvent(alert.DetectorEvent);
        }

        public static bool IsInitiatorOfEvent(this Norvivio.Bl.Domain.Detector detector, DetectorEventArgs detectorEventArgs)
        {
            if (detector == null || detectorEventArgs == null)
            {
                return false;
            }

            // The match is by ordinal string equality between the event's detector identifier and
            // the access point, so case differences do not match.
            return detectorEventArgs.Detector == detector.AccessPoint;
        }

        /// <summary>
        /// Depth-first walk that yields each detector before its children. The stack reverses
        /// sibling order, so for [A, B] B comes first. A detector reachable twice is yielded twice,
        /// and a cycle never ends.
        /// </summary>
        public static IEnumerable<IDetector> Traverse(this IEnumerable<IDetector> detectors)
        {
            var stack = new Stack<IDetector>(detectors);

            while (stack.Any())
            {
                var next = stack.Pop();

                yield return next;

                if (next.Detectors == null)
                {
                    continue;
                }

                foreach (var subtask in next.Detectors)
                {
                    stack.Push(subtask);
                }
            }
        }

        /// <summary>
        /// Проверка на то, что детектор - след
        /// </summary>
        public static bool IsTrackerDetector(this IDetector detector)
        {
            // Same test as IsSituationDetector, scene descriptions present, applied to the
            // interface type.
            return detector.SceneDescriptions.Any();
        }

        /// <summary>
        /// Проверка на то, что детектор - детектор лиц
        /// </summary>
        public static bool IsFaceRecognitionDetector(this IDetector detector)
        {
            // Checks the event Name here, while the domain-detector overloads check event Id.
            return detector.Events.Count(e => e.Name == "faceAppeared") > 0;
        }

        /// <summary>
        /// Проверка на то, что детектор - детектор распознавания номеров
        /// </summary>
        public static bool IsLPRDetector(this IDetector detector)
        {
            return detector.Events.Count(e => e.Name == "plateRecognized") > 0;
        }

        /// <summary>
        /// Проверка на то, что детектор - детектор распознавания номеров
        /// </summary>
        public static bool IsLPRDetector(this Norvivio.Bl.Domain.Detector detector)
        {
            return detector.Events.Any(ec => ec.Id == "plateRecognized");
        }

        /// <summary>
        /// Проверка на то, что детектор - детектор распознавания номеров с включенным параметром распознавания в реальном времени
        /// </summary>
        public static bool IsLPRDetectorWithRealtimeRecognition(this Norvivio.Bl.Domain.Detector detector)
        {
            return detector.IsRealtimeRecognitionEnabled && detector.IsLPRDetector();
        }


        /// <summary>
        /// Проверка на то, что детектор - детектор распознавания транспорта
        /// </summary>
        public static bool IsVehicleDetector(this Norvivio.Bl.Domain.Detector detector)
        {
            return detector.Events.Any(ec => ec.Id == "VehicleRecognized");
        }

        /// <summary>
        /// Возвращает внезапные события детектора
        /// </summary>
        public static IEnumerable<Norvivio.Bl.Domain.DetectorEventInfo> GetOccasionalEvents(this Norvivio.Bl.Domain.Detector detector)
        {
            // For domain detectors, "occasional" means the event type is Internal or Regular.
            return detector.Events.Where(ev => ev.EventType.In(
                Norvivio.Bl.Domain.DetectorEventInfo.Types.EventType.Internal,
                Norvivio.Bl.Domain.DetectorEventInfo.Types.EventType.Regular));
        }

        /// <summary>
        /// Возвращает внезапные события детектора
        /// </summary>
        public static IEnumerable<IDetectorEvent> GetOccasionalEvents(this IDetector detector)
        {
            // For interface detectors, events with no phase or the Occasional phase count as
            // occasional.
            return detector.Events.Where(ev => 
                ev.PhaseType.In(NotificationPhaseType.None, NotificationPhaseType.Occasional));
        }

        /// <summary>
        /// Проверка на то, что детектор - детектор движения
        /// </summary>
        public static bool IsMotionDetector(this IDetector detector)
        {
            return (DetectorTypes)detector.TypeName == DetectorTypes.MotionDetected;
        }

        /// <summary>
        /// Проверка на то, что детектор - детектор лиц
        /// </summary>
        public static bool IsFaceDetector(this IDetector detector)
        {
            return detector.Events.Any(detectorEvent => detectorEvent.Name == "faceAppeared");
        }

        /// <summary>
        /// Обнаружение дескрипторов объектов
        /// </summary>
        public static bool IsObjectDescriptor(this IDetector detector)
        {
            return detector.Events.Any(detectorEvent => detectorEvent.Name == "ObjectDescriptorEvent");
        }

        /// <summary>
        /// Проверка на то, что детектор - детектор лиц
        /// </summary>
        public static bool IsFaceDetector(this Norvivio.Bl.Domain.Detector detector)
        {
            return detector.Events.Any(detectorEvent => detectorEvent.Id == "faceAppeared");
        }

        /// <summary>
        /// Проверка на то, что детектор - нейросетевой детектор
        /// </summary>
        public static bool IsNeuroDetector(this Norvivio.Bl.Domain.Detector detector)
        {
            return (DetectorTypes)detector.Type == DetectorTypes.NeuroTracker;
        }

        /// <summary>
        /// Проверка на то, что детектор - нейросетевой детектор
        /// </summary>
        public static bool IsNeuroDetector(this IDetector detector)
        {
            // A null detector casts a null type name rather than throwing.
            return (DetectorTypes)detector?.TypeName == DetectorTypes.NeuroTracker;
        }

        /// <summary>
        /// Проверка на то, что детектор - детектор разных типов объектов
        /// </summary>
        public static bool IsBlipDetector(this Norvivio.Bl.Domain.Detector detector)
        {
            return (DetectorTypes)detector.Type == DetectorTypes.BlipDetector;
        }

        /// <summary>
        /// Проверка на то, что детектор - детектор лиц
        /// </summary>
        public static bool IsFaceDetectorWithRealtimeRecognition(this Norvivio.Bl.Domain.Detector detector)
        {
            return detector.IsRealtimeRecognitionEnabled && detector.IsFaceDetector();
        }

        public static bool IsSensorDetector(this IDetector detector)
        {
            if (detector == null)
            {
                return false;
            }

            // Queue detectors are excluded first, even if they also belong to the sensor group.
            return (DetectorTypes)detector.TypeName != DetectorTypes.QueueDetector && (
                (DetectorTypes)detector.TypeName == DetectorTypes.WaterLevelDetector ||
                (DetectorTypes)detector.TypeName == DetectorTypes.NeuroCounter ||
                detector.DetectorGroups.Contains(Norvivio.Bl.Events.EDetectorsGroup.EvaneosGroup3));
        }
    }
}
