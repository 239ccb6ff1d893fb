using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using PlaySpeed = DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl.PlaySpeed;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using System;

namespace DRAREREX.System.Video.OpenGL.Archive
{
    internal abstract partial class FragmentSkippingStrategy
    {
        private readonly PlaySpeed _currentPlaySpeed;

        protected FragmentSkippingStrategy(PlaySpeed currentPlaySpeed)
        {
            _currentPlaySpeed = currentPlaySpeed;
        }

        public abstract bool GetNextFragmentPosition(
            DateTime currentDateTime,
            TimeRange nextFragment,
            out SeekPosition position);

        public abstract bool GetPreviousFragmentPosition(
            DateTime currentDateTime,
            TimeRange previousFragment,
            out SeekPosition position);
    }
}
