/*
 * Skeleton of one object Id at one Timestamp, given as a sequence of Segment lines.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData
{
    public struct HumanBoneObject
    {
        public int Id { get; set; }

        public IEnumerable<Segment> Segments { get; set; }
        
        public DateTime Timestamp { get; set; }
    }
}
