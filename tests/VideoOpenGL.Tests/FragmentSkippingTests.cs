using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.OpenGL.Archive;
using NUnit.Framework;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace VideoOpenGL.Tests
{
    /// <summary>Where archive playback seeks when the user skips to the next fragment while paused.</summary>
    public class FragmentSkippingTests
    {
        private static readonly DateTime Begin = new DateTime(2026, 1, 1, 12, 0, 0);
        private static readonly TimeRange Fragment = new TimeRange(Begin, Begin.AddMinutes(1));

        [Test]
        public void PausedSkipSeeksOnwardInsideStaysAtTheEdgeAndLandsOnTheFragmentFromOutside()
        {
            var strategy = new PauseFragmentSkippingStrategy(new PlaySpeed(0));

            Assert.That(strategy.GetNextFragmentPosition(Begin.AddSeconds(10), Fragment, out var inside), Is.True);
            Assert.That(inside, Is.EqualTo(SeekPosition.Next));

            Assert.That(strategy.GetNextFragmentPosition(Fragment.End.AddMilliseconds(-50), Fragment, out _), Is.False);

            Assert.That(strategy.GetNextFragmentPosition(Begin.AddMinutes(-5), Fragment, out var outside), Is.True);
            Assert.That(outside, Is.EqualTo(SeekPosition.Prev));
        }
    }
}
