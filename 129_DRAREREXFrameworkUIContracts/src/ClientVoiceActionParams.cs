/*
 * Carries voice action settings as XML text, built from a ClientMicrophone or parsed back with
 * Deserialize. The host travels as the ClientHost element. HostName reads it with a fallback to
 * the local machine name, so a missing host means this machine.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml.Serialization;
using DRAREREX.Framework.BaseUtils.Logging;
namespace DRAREREX.Framework.UI.Contracts
{
    public class ClientVoiceActionParams
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<ClientVoiceActionParams>();

        public string Speaker { get; set; }

        public int MicId { get; set; }

        public string MicName { get; set; }

        public byte Sensivity { get; set; }

        public long CancelTimeoutTotalSeconds { get; set; }

        public string RoleName { get; set; }

        public bool ExecuteOnInitiator { get; set; }

        public string MediaFile { get; set; }

        [XmlElement("ClientHost")]
        public string XmlClientHost { get; set; }

        /// <summary>
        /// Excluded from XML so the host is written only once, as ClientHost. A null or empty
        /// stored host reads back as Environment.MachineName.
        /// </summary>
        [XmlIgnore]
        public string HostName
        {
            get
            {
                if (!string.IsNullOrEmpty(XmlClientHost))
                {
                    return XmlClientHost;
                }

                return System.Environment.MachineName;
            }

            set
            {
                XmlClientHost = value;
            }
        }

        public ClientVoiceActionParams()
        {
        }

        /// <summary>
        /// With no microphone, MicId becomes -1 and MicName and the host stay null, so HostName
        /// then reports the local machine.
        /// </summary>
        public ClientVoiceActionParams(string speaker, ClientMicrophone mic, byte sensitivity, TimeSpan cancelTimeout, string roleName, string file)
        {
            Speaker = speaker;
            if (mic != null)
            {
                MicId = mic.DeviceId;
                MicName = mic.Name;
                XmlClientHost = mic.HostName;
            }
            else
            {
                MicId = -1;
            }
            Sensivity = sensitivity;
            // The cast truncates toward zero, so a timeout of 90.7 seconds is stored as 90.
            CancelTimeoutTotalSeconds = (long)cancelTimeout.TotalSeconds;
            RoleName = roleName;
            MediaFile = file;
        }

        /// <summary>
        /// Null, empty or unparsable text yields a fresh default instance (MicId 0, all strings
        /// null) instead of an exception. Parse failures, including those from building the
        /// serializer, are logged.
        /// </summary>
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        public static ClientVoiceActionParams Deserialize(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return new ClientVoiceActionParams();
            }

            try
            {
                var serializer = new XmlSerializer(typeof(ClientVoiceActionParams));
                return (ClientVoiceActionParams)serializer.Deserialize(new StringReader(source));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can't deserialize object");
            }

            return new ClientVoiceActionParams();
        }

        /// <summary>
        /// Writes the public read/write properties except the ignored HostName, in the same
        /// XmlSerializer format that Deserialize reads.
        /// </summary>
        public string Serialize()
        {
            using (var textWriter = new StringWriter())
            {
                var serializer = new XmlSerializer(typeof(ClientVoiceActionParams));
                serializer.Serialize(textWriter, this);
                return textWriter.ToString();
            }
        }
    }
}
