/*
 * Parses a text-source system event from its JSON body. It reads the text source reference and the
 * camera id. It then turns each child of the body's data entry into a pair of local time, parsed
 * from a POSIX timestamp, and text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using Newtonsoft.Json.Linq;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    public sealed class TextSourceSystemEvent : SystemEvent
    {
        private static Tuple<DateTime, string> getTextTuple(JToken token)
        {
            return new Tuple<DateTime, string>(Utils.ParsePosixTime(token.Value<string>("timestamp")).ToLocalTime(), token.Value<string>("text"));
        }

        public TextSourceSystemEvent(JObject jsonEvent, DateTime eventTime, IDomain domain)
            : base(jsonEvent, EEventType.TextSource, eventTime, domain)
        {
            TextSource = GetComponentRef("textSource");
            CameraId = GetCameraId("camera");

            // Data is null when the body has no data entry. Each item needs timestamp and text
            // fields.
            Data = EventBody["data"]?.Children().Select(getTextTuple).ToArray();
        }

        public ComponentRef TextSource { get; }

        public IEnumerable<Tuple<DateTime, string>> Data { get; }
    }
}
