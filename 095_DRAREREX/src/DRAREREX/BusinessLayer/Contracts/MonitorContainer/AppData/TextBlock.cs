/*
 * One timestamped text fragment with its own font and color; TextObject collects these in
 * Fragments.
 */
using Google.Protobuf;
using System;
using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData
{
    public struct TextBlock
    {
        public DateTime Timestamp { get; set; }
        public string Text { get; set; }
        public Font Font { get; set; }
        public Color Color { get; set; }
    }
}
