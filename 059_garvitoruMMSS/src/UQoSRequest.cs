/*
 * Models the IDL union of QoS requests: one struct holds a field for every variant, plus an
 * EQoSRequest discriminator and an initialized flag. A Set method stores its variant and moves the
 * discriminator to it. The matching Get method returns the variant only while the union is
 * initialized and the discriminator matches, and throws BAD_OPERATION otherwise. Reflection
 * helpers map discriminator values to variant fields by name. GetObjectData and the private
 * constructor save and restore only the flag, the discriminator and the active variant. A default
 * instance is uninitialized, so every getter throws until a setter runs.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS {
    #region UQoSRequest
    [Serializable]
    [StructLayout(LayoutKind.Auto)]
    [IdlUnion]
    [RepositoryID("IDL:garvito.ru/MMSS/UQoSRequest:1.0")]
    public struct UQoSRequest
        : IIdlEntity,
            System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Type used by GetFieldForDiscriminator to look up the private variant fields by name.
        /// </summary>
        public static System.Type s_type = typeof(UQoSRequest);
        /// <summary>
        /// False in a default struct. Setters, SetDefault and deserialization set it, and every
        /// getter checks it before anything else.
        /// </summary>
        private bool m_initalized;
        public bool IsInitalized { get { return m_initalized; } }

        /// <summary>
        /// Holds 0, QOS_OnlyKeyFrames, in a new struct. Discriminator reports that value even while
        /// uninitialized, so check IsInitalized before trusting it.
        /// </summary>
        private EQoSRequest m_discriminator;
        public EQoSRequest Discriminator { get { return m_discriminator; } }
        #region Cover methods
        /// <summary>
        /// Builds an array with one slot per EQoSRequest member (7) and puts each member at the
        /// index of its own int value, for example QOS_Buffer (3) at index 3. This relies on the
        /// values running 0 to 6 without gaps; otherwise an index would fall outside the array.
        /// </summary>
        private static object[] GetCoveredDiscrValues() {
            object[] discrValues = new object[(int)Enum.GetValues(typeof(EQoSRequest)).GetLength(0)];
            discrValues[(int)EQoSRequest.QOS_OnlyKeyFrames] = EQoSRequest.QOS_OnlyKeyFrames;
            discrValues[(int)EQoSRequest.QOS_FrameRate] = EQoSRequest.QOS_FrameRate;
            discrValues[(int)EQoSRequest.QOS_FrameGeometry] = EQoSRequest.QOS_FrameGeometry;
            discrValues[(int)EQoSRequest.QOS_Buffer] = EQoSRequest.QOS_Buffer;
            discrValues[(int)EQoSRequest.QOS_StartFrom] = EQoSRequest.QOS_StartFrom;
            discrValues[(int)EQoSRequest.QOS_DecoderRequirements] = EQoSRequest.QOS_DecoderRequirements;
            discrValues[(int)EQoSRequest.QOS_PlaybackDepth] = EQoSRequest.QOS_PlaybackDepth;
            return discrValues;
        }
        #endregion
        #region Cover methods
        /// <summary>
        /// Returns the key-frames variant. It throws BAD_OPERATION with Completed_MayBe if the
        /// union was never set or now holds another variant, for example after SetframeRate.
        /// </summary>
        public QoSRequest.OnlyKeyFrames GetonlyKeyFrames() {
            if (m_initalized != true) {
                throw new BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
            }
            if (m_discriminator != EQoSRequest.QOS_OnlyKeyFrames) {
                throw new BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
            }
            return m_onlyKeyFrames;
        }

        /// <summary>
        /// Marks the union initialized, stores the value and switches the discriminator. The other
        /// variant fields keep their old contents, but getters guard them by discriminator and
        /// GetObjectData writes only the active one.
        /// </summary>
        public void SetonlyKeyFrames(QoSRequest.OnlyKeyFrames val) {
            m_initalized = true;
            this.m_onlyKeyFrames = val;
            m_discriminator = EQoSRequest.QOS_OnlyKeyFrames;
        }
        #endregion
        #region Cover methods
        /// <summary>
        /// Uses the same two guards as GetonlyKeyFrames; the current discriminator must be
        /// QOS_FrameRate.
        /// </summary>
        public QoSRequest.FrameRate GetframeRate() {
            if (m_initalized != true) {
                throw new BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
            }
            if (m_discriminator != EQoSRequest.QOS_FrameRate) {
                throw new BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
            }
            return m_frameRate;
        }

        /// <summary>
        /// Replaces any earlier active variant. For example, after SetframeGeometry and then
        /// SetframeRate, GetframeGeometry throws.
        /// </summary>
        public void SetframeRate(QoSRequest.FrameRate val) {
            m_initalized = true;
            this.m_frameRate = val;
            m_discriminator = EQoSRequest.QOS_FrameRate;
        }
        #endregion
        #region Cover methods
        /// <summary>
        /// Returns the geometry only while initialized with discriminator QOS_FrameGeometry;
        /// otherwise it throws BAD_OPERATION.
        /// </summary>
        public QoSRequest.FrameGeometry GetframeGeometry() {
            if (m_initalized != true) {
                throw new BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
            }
            if (m_discriminator != EQoSRequest.QOS_FrameGeometry) {
                throw new BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
            }
            return m_frameGeometry;
        }

        /// <summary>
        /// Stores the geometry and makes QOS_FrameGeometry the active discriminator.
        /// </summary>
        public void SetframeGeometry(QoSRequest.FrameGeometry val) {
            m_initalized = true;
            this.m_frameGeometry = val;
            m_discriminator = EQoSRequest.QOS_FrameGeometry;
        }
        #endregion
        #region Cover methods
        /// <summary>
        /// Returns the buffer variant. It fails with BAD_OPERATION for an unset union or for any
        /// discriminator other than QOS_Buffer.
        /// </summary>
        public QoSRequest.Buffer Getbuffer() {
            if (m_initalized != true) {
                throw new BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
            }
            if (m_discriminator != EQoSRequest.QOS_Buffer) {
                throw new BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
            }
            return m_buffer;
        }

        /// <summary>
        /// Stores the buffer struct and activates QOS_Buffer.
        /// </summary>
        public void Setbuffer(QoSRequest.Buffer val) {
            m_initalized = true;
            this.m_buffer = val;
            m_discriminator = EQoSRequest.QOS_Buffer;
        }
        #endregion
        #region Cover methods
        /// <summary>
        /// Returns the start-from variant only when QOS_StartFrom is the active discriminator of an
        /// initialized union.
        /// </summary>
        public QoSRequest.StartFrom GetstartFrom() {
            if (m_initalized != true) {
                throw new BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
            }
            if (m_discriminator != EQoSRequest.QOS_StartFrom) {
                throw new BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
            }
            return m_startFrom;
        }

        /// <summary>
        /// Stores the start point and makes QOS_StartFrom active.
        /// </summary>
        public void SetstartFrom(QoSRequest.StartFrom val) {
            m_initalized = true;
            this.m_startFrom = val;
            m_discriminator = EQoSRequest.QOS_StartFrom;
        }
        #endregion
        #region Cover methods
        /// <summary>
        /// Returns the decoder requirements only when QOS_DecoderRequirements is active; otherwise
        /// it throws BAD_OPERATION.
        /// </summary>
        public QoSRequest.DecoderRequirements GetdecoderRequirements() {
            if (m_initalized != true) {
                throw new BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
            }
            if (m_discriminator != EQoSRequest.QOS_DecoderRequirements) {
                throw new BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
            }
            return m_decoderRequirements;
        }

        /// <summary>
        /// Stores the four masks and ids as one struct and activates QOS_DecoderRequirements.
        /// </summary>
        public void SetdecoderRequirements(QoSRequest.DecoderRequirements val) {
            m_initalized = true;
            this.m_decoderRequirements = val;
            m_discriminator = EQoSRequest.QOS_DecoderRequirements;
        }
        #endregion
        #region Cover methods
        /// <summary>
        /// Returns the playback depth only when the union is initialized and its discriminator is
        /// QOS_PlaybackDepth.
        /// </summary>
        public QoSRequest.PlaybackDepth GetplaybackDepth() {
            if (m_initalized != true) {
                throw new BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
            }
            if (m_discriminator != EQoSRequest.QOS_PlaybackDepth) {
                throw new BAD_OPERATION(34, CompletionStatus.Completed_MayBe);
            }
            return m_playbackDepth;
        }

        /// <summary>
        /// Stores the depth and makes QOS_PlaybackDepth the active discriminator.
        /// </summary>
        public void SetplaybackDepth(QoSRequest.PlaybackDepth val) {
            m_initalized = true;
            this.m_playbackDepth = val;
            m_discriminator = EQoSRequest.QOS_PlaybackDepth;
        }
        #endregion
        #region Cover method
        /// <summary>
        /// Sets the flag and the discriminator before the switch, then throws BAD_PARAM for every
        /// declared EQoSRequest member. Only a value cast from outside 0 to 6, for example
        /// (EQoSRequest)7, returns normally, leaving an initialized union with no variant. When it
        /// throws, the flag and the discriminator have already changed.
        /// </summary>
        public void SetDefault(EQoSRequest discrVal) {
            m_initalized = true;
            m_discriminator = discrVal;
            switch (discrVal) {
                case EQoSRequest.QOS_OnlyKeyFrames:
                case EQoSRequest.QOS_FrameRate:
                case EQoSRequest.QOS_FrameGeometry:
                case EQoSRequest.QOS_Buffer:
                case EQoSRequest.QOS_StartFrom:
                case EQoSRequest.QOS_DecoderRequirements:
                case EQoSRequest.QOS_PlaybackDepth:
                    throw new BAD_PARAM(34, CompletionStatus.Completed_MayBe);
                default:
                    break;
            }
        }
        /// <summary>
        /// Maps each discriminator to the private instance field that holds its variant, using
        /// reflection on s_type. A value outside the seven members returns null.
        /// </summary>
        private static System.Reflection.FieldInfo GetFieldForDiscriminator(EQoSRequest discrVal) {
            switch (discrVal) {
                case EQoSRequest.QOS_OnlyKeyFrames:
                    // The name strings must match the declared field names exactly; if a field is
                    // renamed, GetField returns null for it.
                    return s_type.GetField("m_onlyKeyFrames", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                case EQoSRequest.QOS_FrameRate:
                    return s_type.GetField("m_frameRate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                case EQoSRequest.QOS_FrameGeometry:
                    return s_type.GetField("m_frameGeometry", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                case EQoSRequest.QOS_Buffer:
                    return s_type.GetField("m_buffer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                case EQoSRequest.QOS_StartFrom:
                    return s_type.GetField("m_startFrom", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                case EQoSRequest.QOS_DecoderRequirements:
                    return s_type.GetField("m_decoderRequirements", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                case EQoSRequest.QOS_PlaybackDepth:
                    return s_type.GetField("m_playbackDepth", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                default:
                    return null;
            }
        }
        /// <summary>
        /// Always returns null; no field in this struct is used as a default variant.
        /// </summary>
        private static System.Reflection.FieldInfo GetDefaultField() {
            return null;
        }

        #endregion
        #region Variants
        /// <summary>
        /// Storage for every variant side by side. Only the field named by m_discriminator is
        /// meaningful at any time.
        /// </summary>
        private QoSRequest.OnlyKeyFrames m_onlyKeyFrames;
        private QoSRequest.FrameRate m_frameRate;
        private QoSRequest.FrameGeometry m_frameGeometry;
        private QoSRequest.Buffer m_buffer;
        private QoSRequest.StartFrom m_startFrom;
        private QoSRequest.DecoderRequirements m_decoderRequirements;
        private QoSRequest.PlaybackDepth m_playbackDepth;
        #endregion
        /// <summary>
        /// Writes the union into a SerializationInfo. The flag is always written, and the
        /// discriminator and active variant only when the flag is set.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            info.AddValue("m_initalized", m_initalized, typeof(bool));
            if (m_initalized) {
                info.AddValue("m_discriminator", m_discriminator, typeof(EQoSRequest));
                // Only the active variant is stored. A discriminator outside the seven members
                // matches no case, so no variant value is written for it.
                switch (m_discriminator) {
                    case EQoSRequest.QOS_OnlyKeyFrames: {
                        // The key names here must stay identical to the ones the private
                        // constructor reads.
                        info.AddValue("m_onlyKeyFrames", m_onlyKeyFrames, typeof(QoSRequest.OnlyKeyFrames));
                        break;
                    }
                    case EQoSRequest.QOS_FrameRate: {
                        info.AddValue("m_frameRate", m_frameRate, typeof(QoSRequest.FrameRate));
                        break;
                    }
                    case EQoSRequest.QOS_FrameGeometry: {
                        info.AddValue("m_frameGeometry", m_frameGeometry, typeof(QoSRequest.FrameGeometry));
                        break;
                    }
                    case EQoSRequest.QOS_Buffer: {
                        info.AddValue("m_buffer", m_buffer, typeof(QoSRequest.Buffer));
                        break;
                    }
                    case EQoSRequest.QOS_StartFrom: {
                        info.AddValue("m_startFrom", m_startFrom, typeof(QoSRequest.StartFrom));
                        break;
                    }
                    case EQoSRequest.QOS_DecoderRequirements: {
                        info.AddValue("m_decoderRequirements", m_decoderRequirements, typeof(QoSRequest.DecoderRequirements));
                        break;
                    }
                    case EQoSRequest.QOS_PlaybackDepth: {
                        info.AddValue("m_playbackDepth", m_playbackDepth, typeof(QoSRequest.PlaybackDepth));
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Deserialization constructor for ISerializable. this() zeroes every field first, so
        /// variants not read stay at their defaults.
        /// </summary>
        private UQoSRequest(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : this() {
            // Reads the same keys GetObjectData writes; if a key is missing, GetValue throws.
            m_initalized = (bool)info.GetValue("m_initalized", typeof(bool));
            if (m_initalized) {
                m_discriminator = (EQoSRequest)info.GetValue("m_discriminator", typeof(EQoSRequest));
                // Mirrors the write side: only the variant chosen by the restored discriminator is
                // read, and an unmatched value reads none.
                switch (m_discriminator) {
                    case EQoSRequest.QOS_OnlyKeyFrames: {
                        m_onlyKeyFrames = (QoSRequest.OnlyKeyFrames)info.GetValue("m_onlyKeyFrames", typeof(QoSRequest.OnlyKeyFrames));
                        break;
                    }
                    case EQoSRequest.QOS_FrameRate: {
                        m_frameRate = (QoSRequest.FrameRate)info.GetValue("m_frameRate", typeof(QoSRequest.FrameRate));
                        break;
                    }
                    case EQoSRequest.QOS_FrameGeometry: {
                        m_frameGeometry = (QoSRequest.FrameGeometry)info.GetValue("m_frameGeometry", typeof(QoSRequest.FrameGeometry));
                        break;
                    }
                    case EQoSRequest.QOS_Buffer: {
                        m_buffer = (QoSRequest.Buffer)info.GetValue("m_buffer", typeof(QoSRequest.Buffer));
                        break;
                    }
                    case EQoSRequest.QOS_StartFrom: {
                        m_startFrom = (QoSRequest.StartFrom)info.GetValue("m_startFrom", typeof(QoSRequest.StartFrom));
                        break;
                    }
                    case EQoSRequest.QOS_DecoderRequirements: {
                        m_decoderRequirements = (QoSRequest.DecoderRequirements)info.GetValue("m_decoderRequirements", typeof(QoSRequest.DecoderRequirements));
                        break;
                    }
                    case EQoSRequest.QOS_PlaybackDepth: {
                        m_playbackDepth = (QoSRequest.PlaybackDepth)info.GetValue("m_playbackDepth", typeof(QoSRequest.PlaybackDepth));
                        break;
                    }
                }
            }
        }
    }
    #endregion
}
