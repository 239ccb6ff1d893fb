using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector
{
    public class ApplyLayoutArgs : EventArgs
    {
        /// <summary>
        /// Fixed at construction; the id is passed on as given, without checks.
        /// </summary>
        public Guid LayoutId { get; private set; }

        public ApplyLayoutArgs(Guid layoutId)
        {
            LayoutId = layoutId;
        }
    }
}
