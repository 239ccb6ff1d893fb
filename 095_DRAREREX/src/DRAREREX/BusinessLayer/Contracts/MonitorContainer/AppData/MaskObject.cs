/*
 * Mask buffer with its Width, Height, optional Timestamp and extra Data; passing Type to
 * GetBufferFormat gives its channel count and metadata byte count.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData
{
    public struct MaskObject
    {
        public VmdaMaskType Type { get; set; }
        public Byte[] Mask { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public DateTime? Timestamp { get; set; }

        public IDictionary<String, Object> Data { get; set; }
    }
}
