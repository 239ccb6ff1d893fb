/*
 * Describes who raised an event and which events a search keeps. InitiatorDescriptor is a value
 * type whose Type says which group of its properties is meaningful: the detector strings, a
 * searcher list id, or a ray access point, each filled by its own factory. EventFilterParameter
 * keeps one flag mask split by EventMask and InitiatorMask, plus a comment, a legacy initiator
 * string and a descriptor array. Any write of descriptors clears the legacy string, and
 * SetInitiatorDescriptors changes the initiator bits and the descriptors together with a single
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Describes a single event initiator.
    /// </summary>
    [Serializable]
    public struct InitiatorDescriptor
    {
        /// <summary>
        /// Descriptor type.
        /// </summary>
        public InitiatorDescriptorType Type { get; set; }

        /// <summary>
        /// Raw searcher type.
        /// </summary>
        public SearcherType SearcherType { get; set; }

        /// <summary>
        /// Raw detector type.
        /// </summary>
        public string DetectorType { get; set; }

        /// <summary>
        /// Raw detector access point.
        /// </summary>
        public string DetectorAccessPoint { get; set; }

        /// <summary>
        /// Raw detector event id.
        /// </summary>
        public string DetectorEventId { get; set; }

        /// <summary>
        /// List ID associated to current searcher.
        /// </summary>
        public Guid? SearcherListId { get; set; }

        /// <summary>
        /// Raw ray access point.
        /// </summary>
        public string RayAccessPoint { get; set; }

        /// <summary>
        /// Null strings become empty, so detector descriptors never carry null text; SearcherListId
        /// and RayAccessPoint stay at their defaults.
        /// </summary>
        public static InitiatorDescriptor CreateDetectorDescriptor(SearcherType searcher, string detectorType, string detectorAccessPoint, string eventId)
        {
            return new InitiatorDescriptor
            {
                Type = InitiatorDescriptorType.Detector,
                SearcherType = searcher,
                DetectorType = detectorType ?? string.Empty,
                DetectorAccessPoint = detectorAccessPoint ?? string.Empty,
                DetectorEventId = eventId ?? string.Empty,
            };
        }

        /// <summary>
        /// Only the type, searcher and list id are set; the detector and ray strings stay null
        /// here, not empty.
        /// </summary>
        public static InitiatorDescriptor CreateSearcherDescriptor(SearcherType searcher, Guid? listId)
        {
            return new InitiatorDescriptor
            {
                Type = InitiatorDescriptorType.Searcher,
                SearcherType = searcher,
                SearcherListId = listId,
            };
        }

        /// <summary>
        /// A null access point becomes empty; SearcherType keeps the enum's default value.
        /// </summary>
        public static InitiatorDescriptor CreateRayDescriptor(string accessPoint)
        {
            return new InitiatorDescriptor
            {
                Type = InitiatorDescriptorType.Ray,
                RayAccessPoint = accessPoint ?? string.Empty,
            };
        }
    }

    /// <summary>
    /// Represents parameter of event by filter search criterion.
    /// </summary>
    [Serializable]
    public class EventFilterParameter : SerializableParameter
    {
        public EventFilterParameter()
        {
            if (_descriptors == null)
            {
                _descriptors = Array.Empty<InitiatorDescriptor>();
            }
        }

        /// <summary>
        /// Constructor is used for deserilization
        /// </summary>
        public EventFilterParameter(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // If the base call leaves the array null, it becomes empty, so the getter and
            // SequenceEqual start from a non-null array.
            if (_descriptors == null)
            {
                _descriptors = Array.Empty<InitiatorDescriptor>();
            }
        }

        #region Serializable fields

        /// <summary>
        /// Stored as an int through Type = typeof(int); the starting mask combines the Type,
        /// Detector and Searcher flags.
        /// </summary>
        [Serialize("Filter", Type = typeof(int))]
        private EventFilter _filter = EventFilter.Type | EventFilter.Detector | EventFilter.Searcher;

        /// <summary>
        /// Returned by GetSerializationVersion; Comment declares MinVersion 1 and
        /// InitiatorDescriptors declares MinVersion 2.
        /// </summary>
        private const int SERIALIZATION_VERSION = 2;

        [Serialize("Initiator")]
        private string _initiator = string.Empty;

        [Serialize("Comment", MinVersion = 1)]
        private string _comment = string.Empty;

        [Serialize("InitiatorDescriptors", MinVersion = 2)]
        private InitiatorDescriptor[] _descriptors = Array.Empty<InitiatorDescriptor>();

        #endregion // /Serializable fields

        #region Public properties

        /// <summary>
        /// Event filter
        /// </summary>
        public EventFilter Filter
        {
            get { return _filter; }
            set
            {
                if (_filter == value)
                {
                    return;
                }

                _filter = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Event type mask
        /// </summary>
        public EventFilter EventType
        {
            get { return (Filter & EventFilter.EventMask); }
            // Keeps every bit outside EventMask and replaces only the bits inside it, so bits of
            // value outside the mask are dropped. For example, with Filter = T1 | D, where T1 is
            // an event bit and D an initiator bit, assigning T2 gives T2 | D. Because this goes
            // through Filter, no notification is raised when the mask comes out the same.
            set { Filter = (Filter & ~EventFilter.EventMask) | (value & EventFilter.EventMask); }
        }

        /// <summary>
        /// Event initiator mask
        /// </summary>
        public EventFilter Initiator
        {
            get { return Filter & EventFilter.InitiatorMask; }
        }

        /// <summary>
        /// Event comment to filter
        /// </summary>
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment == value)
                {
                    return;
                }

                _comment = value;
                OnPropertyChanged();
            }
        }

        public InitiatorDescriptor[] InitiatorDescriptors
        {
            get
            {
                // Returns the stored array itself, so editing its elements bypasses the setter and
                // raises no change call.
                return _descriptors ?? (_descriptors = Array.Empty<InitiatorDescriptor>());
            }
            set
            {
                // Null becomes an empty array, and ToArray copies the input, so later changes to
                // the caller's sequence do not reach this object.
                var normalized = (value ?? Enumerable.Empty<InitiatorDescriptor>()).ToArray();

                // SequenceEqual compares the structs element by element with their default
                // equality. An equal sequence returns early and keeps the legacy initiator string.
                if (_descriptors != null && _descriptors.SequenceEqual(normalized))
                {
                    return;
                }

                _descriptors = normalized;
                // Any new descriptor list replaces the legacy string, so LegacyInitiator then
                // reads empty.
                _initiator = string.Empty;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Raw legacy initiator string kept for backwards compatibility.
        /// </summary>
        public string LegacyInitiator
        {
            // Returns the trimmed legacy text, or empty when IsNullOrEmpty reports the field
            // empty.
            get { return !_initiator.IsNullOrEmpty() ? _initiator.Trim() : string.Empty; }
        }

        public void SetInitiatorDescriptors(EventFilter initiatorScopeMask, IEnumerable<InitiatorDescriptor> descriptors)
        {
            // Keeps the event-type bits of Filter and takes only the InitiatorMask bits of
            // initiatorScopeMask.
            var normalizedFilter = (Filter & ~EventFilter.InitiatorMask) | (initiatorScopeMask & EventFilter.InitiatorMask);
            var normalizedDescriptors = (descriptors ?? Enumerable.Empty<InitiatorDescriptor>()).ToArray();

            // Nothing is written or raised when both the combined mask and the descriptors match
            // what is stored.
            if (normalizedFilter == _filter &&
                _descriptors != null &&
                _descriptors.SequenceEqual(normalizedDescriptors))
            {
                return;
            }

            // Writes _filter directly instead of through Filter, so a single OnPropertyChanged
            // call covers both the mask and the descriptor change.
            _filter = normalizedFilter;
            _descriptors = normalizedDescriptors;
            _initiator = string.Empty;

            OnPropertyChanged();
        }

        #endregion // /Public properties

        #region Overrides

        protected override int GetSerializationVersion()
        {
            return SERIALIZATION_VERSION;
        }
        #endregion // /Overrides
    }
}
