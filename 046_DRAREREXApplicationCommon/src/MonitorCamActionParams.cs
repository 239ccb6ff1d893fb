/*
 * Settable description of a camera action: target Id, duration, count, timestamp text, camera list
 * and the MonitorAction to perform.
 */
using System;

namespace DRAREREX.Application.Common
{
    public class MonitorCamActionParams
    {
        public string Id { get; set; }
        public int Duration { get; set; }
        public int Count { get; set; }
        public string Timestamp { get; set; }
        public string[] Cameras { get; set; }
        public MonitorAction Action { get; set; }
    }
}
