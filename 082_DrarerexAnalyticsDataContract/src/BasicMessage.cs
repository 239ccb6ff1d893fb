/*
 * Base types for JSON messages. Each message writes its concrete class name as Type, which
 * TypeNameConvertor reads back to choose the subclass, and carries a timestamp. Sample messages
 * also carry the Guid of the source they came from.
 */
using Drarerex.Analytics.DataContract.Code;
using Drarerex.Analytics.DataContract.HeatMap;
using Newtonsoft.Json;
using System;

namespace Drarerex.Analytics.DataContract
{
    [JsonConverter(typeof(TypeNameConvertor<BasicMessage>))]
    public abstract class BasicMessage
    {
        private static readonly DateTime _basetime = new DateTime(2013, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private const string MessageTypeSuffix = "Message";

        [JsonProperty(Order = 0, Required = Required.Always)]
        public String Type
        {
            get { return GetType().Name; }
        }

        [JsonProperty(Order = 1, Required = Required.Always)]
        public DateTimeOffset Time { get; set; }

        /// <summary>
        /// Example: a ZoneMessage at 01:30 UTC on the base day prints as "Zone" padded to 13
        /// columns, then "00090(min)". Non-sample messages show Guid.Empty as the source.
        /// </summary>
        public override string ToString()
        {
            var msg=this as BasicSampleMessage;
            var typeName = GetType().Name;
            return String.Format("{0,-13}; {1:00000}(min); src:{2}",
                typeName.Remove(typeName.Length- MessageTypeSuffix.Length, MessageTypeSuffix.Length),
                (Time-_basetime).TotalMinutes,
                msg==null? Guid.Empty: msg.SourceUid);
        }
    }

    public abstract class BasicSampleMessage : BasicMessage
    {
        [JsonProperty(Order = 10, Required = Required.Always)]
        public Guid SourceUid { get; set; }
    }
}
