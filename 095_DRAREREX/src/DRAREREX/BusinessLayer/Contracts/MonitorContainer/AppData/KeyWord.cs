/*
 * Describes a word to highlight in overlay text: its text and colors, whether the background color
 * is used, and whether matching is case-sensitive or must cover the full string.
 */
using Google.Protobuf;
using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData
{
    public struct KeyWord
    {
        public string Text { get; set; }
        public Color Color { get; set; }
        public Color ColorBackground { get; set; }
        public bool ColorBackgroundEnabled { get; set; }
        public bool IsCaseSensitive { get; set; }
        public bool IsForFullString { get; set; }
    }
}
