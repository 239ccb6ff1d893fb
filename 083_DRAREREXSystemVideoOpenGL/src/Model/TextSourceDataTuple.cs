/*
 * Gives names to the two items of a text source and binding pair while keeping Tuple's value-based
 * equality and hashing over both items.
 */
using System;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.System.Video.OpenGL.Model
{
    internal class TextSourceDataTuple : Tuple<ITextSource, ISourceToMonitorBinding>
    {
        public ITextSource TextSource
        {
            get { return Item1; }
        }

        public ISourceToMonitorBinding Binding
        {
            get { return Item2; }
        }

        public TextSourceDataTuple(ITextSource textSource, ISourceToMonitorBinding binding) : base(textSource, binding)
        {
        }
    }
}
