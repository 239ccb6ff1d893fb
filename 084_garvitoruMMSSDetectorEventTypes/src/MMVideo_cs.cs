/*
 * Maps CORBA IDL declarations to .NET types for IIOP.NET: five classes that each hold one detector
 * event type name as a string constant, a Rectangle struct, and a DetectorEvent struct that
 * carries an array of those rectangles. Each RepositoryID attribute ties a type to its IDL name,
 * which must match on both ends of a call. ExplicitSerializationOrderNr numbers, not declaration
 * order, set the order in which fields go on the wire. Changing a number or an ID changes the wire
 * format.
 */
namespace garvito.ru.MMSS.DetectorEventTypes {

    using System;
    using Ch.Elca.Iiop.Idl;
    
    
    /// <summary>
    /// Holds a single narrow-string constant; the other DET_ classes below follow the same pattern
    /// with their own ConstVal.
    /// </summary>
    [RepositoryIDAttribute("IDL:garvito.ru/MMSS/DetectorEventTypes/DET_Unknown:1.0")]
    public sealed class DET_Unknown : IIdlEntity {
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        public const string ConstVal = "Unknown";
        
        /// <summary>
        /// The private constructor keeps code outside the class from creating instances, so callers
        /// read ConstVal directly.
        /// </summary>
        private DET_Unknown() {
        }
    }
    
    [RepositoryIDAttribute("IDL:garvito.ru/MMSS/DetectorEventTypes/DET_QualityDegraded:1.0")]
    public sealed class DET_QualityDegraded : IIdlEntity {
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        public const string ConstVal = "QualityDegraded";
        
        private DET_QualityDegraded() {
        }
    }
    
    [RepositoryIDAttribute("IDL:garvito.ru/MMSS/DetectorEventTypes/DET_AudioNull:1.0")]
    public sealed class DET_AudioNull : IIdlEntity {
        
        [StringValueAttribute()]
        [WideCharAttribute(false)]
        public const string ConstVal = "AudioNull";
        
        private DET_AudioNull() {
        }
    }
    
    [RepositoryIDAttribute("IDL:garvito.ru/MMSS/DetectorEventTypes/DET_AudioNoise:1.0")]
    public sealed class DET_AudioNoise : IIdlEntity {
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        public const string ConstVal = "AudioNoise";
        
        private DET_AudioNoise() {
        }
    }
    
    [RepositoryIDAttribute("IDL:garvito.ru/MMSS/DetectorEventTypes/DET_AudioSignal:1.0")]
    public sealed class DET_AudioSignal : IIdlEntity {
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        public const string ConstVal = "AudioSignal";
        
        private DET_AudioSignal() {
        }
    }
}

namespace garvito.ru.MMSS.DetectorEventDetails {

    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;
    
    
    /// <summary>
    /// LayoutKind.Auto lets the runtime choose the in-memory field layout; marshalling order comes
    /// only from the order-number attributes below.
    /// </summary>
    [IdlStructAttribute()]
    [RepositoryIDAttribute("IDL:garvito.ru/MMSS/DetectorEventDetails/Rectangle:1.0")]
    [ExplicitSerializationOrderedAttribute()]
    [StructLayout(LayoutKind.Auto)]
    [Serializable()]
    public struct Rectangle : IIdlEntity {
        
        /// <summary>
        /// Numbers 0 through 4 fix the wire order: the index first, then left, top, right and
        /// bottom as IDL doubles.
        /// </summary>
        [ExplicitSerializationOrderNrAttribute(0)]
        public short rectangleIndex;
        
        [ExplicitSerializationOrderNrAttribute(1)]
        public double left;
        
        [ExplicitSerializationOrderNrAttribute(2)]
        public double top;
        
        [ExplicitSerializationOrderNrAttribute(3)]
        public double right;
        
        [ExplicitSerializationOrderNrAttribute(4)]
        public double bottom;
        
        /// <summary>
        /// Copies each argument unchanged; nothing checks that left is less than right or that top
        /// and bottom are ordered.
        /// </summary>
        public Rectangle(short rectangleIndex, double left, double top, double right, double bottom) {
            this.rectangleIndex = rectangleIndex;
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
    }
}

namespace garvito.ru.MMSS {

    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;
    using garvito.ru.MMSS.DetectorEventDetails;


    /// <summary>
    /// Fields marshal in order 0 to 7, from Id through TimeStamp.
    /// </summary>
    [IdlStructAttribute()]
    [RepositoryIDAttribute("IDL:garvito.ru/MMSS/DetectorEvent:1.0")]
    [ExplicitSerializationOrderedAttribute()]
    [StructLayout(LayoutKind.Auto)]
    [Serializable()]
    public struct DetectorEvent : IIdlEntity {
        
        [ExplicitSerializationOrderNrAttribute(0)]
        public garvito.ru.Notification.Guid Id;
        
        /// <summary>
        /// WideChar(false) maps the field to IDL string rather than wstring, so it is sent as
        /// narrow characters.
        /// </summary>
        [WideCharAttribute(false)]
        [ExplicitSerializationOrderNrAttribute(1)]
        [StringValueAttribute()]
        public string SourceId;
        
        [WideCharAttribute(false)]
        [ExplicitSerializationOrderNrAttribute(2)]
        [StringValueAttribute()]
        public string OriginId;
        
        [ExplicitSerializationOrderNrAttribute(3)]
        public short DetectorId;
        
        [StringValueAttribute()]
        [ExplicitSerializationOrderNrAttribute(4)]
        [WideCharAttribute(false)]
        public string Type;
        
        [ExplicitSerializationOrderNrAttribute(5)]
        public EAlertState Alert;
        
        /// <summary>
        /// A sequence bound of 0 declares an unbounded IDL sequence, so the array may hold any
        /// number of rectangles.
        /// </summary>
        [IdlSequenceAttribute(0L)]
        [ExplicitSerializationOrderNrAttribute(6)]
        public Rectangle[] Rectangles;
        
        [ExplicitSerializationOrderNrAttribute(7)]
        public garvito.ru.Notification.DateTime TimeStamp;
        
        public DetectorEvent(garvito.ru.Notification.Guid Id, string SourceId, string OriginId, short DetectorId, string Type, EAlertState Alert, garvito.ru.MMSS.DetectorEventDetails.Rectangle[] Rectangles, garvito.ru.Notification.DateTime TimeStamp) {
            this.Id = Id;
            this.SourceId = SourceId;
            this.OriginId = OriginId;
            this.DetectorId = DetectorId;
            this.Type = Type;
            this.Alert = Alert;
            // Stores the caller's array reference, so later changes to that array show through
            // this struct; a null array is accepted without a check.
            this.Rectangles = Rectangles;
            this.TimeStamp = TimeStamp;
        }
    }
}
