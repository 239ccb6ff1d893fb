/*
 * Text overlay made of one common TextFormat and its TextBlock fragments.
 */
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData
{
    public struct TextObject
    {
        public TextFormat CommonFormat { get; set; }

        public IEnumerable<TextBlock> Fragments { get; set; }
    }
}
