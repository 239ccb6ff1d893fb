using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.OpenGL.ArchiveIterator;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using NUnit.Framework;

namespace VideoOpenGL.Tests
{
    /// <summary>Which frame a seek or a frame step in archive playback asks the engine for.</summary>
    public class ArchiveIterationTests
    {
        private class Iterator : IArchiveIterator
        {
            public readonly List<string> Calls = new List<string>();
            public DateTime CurrentPosition => DateTime.MinValue;
            public TimeRange Position => default;
            public TimeRange Range { get; set; }
            public ArchiveIteratorState State => default;
            public bool IsGroupwise => false;
            public bool KeepTimestamp => false;
            public bool IsDisposed => false;
            public void Play(int velocityMul, uint velocityDiv) { }
            public void Pause() { }
            public void AdvanceOne() { }
            public void AdvanceFrame(FrameStartPosition frameStartPosition) => Calls.Add("step " + frameStartPosition);
            public void Seek(SeekPosition seekPosition, TimeSpan timeSpan, FrameStartPosition frameStartPosition) =>
                Calls.Add($"seek {(seekPosition == SeekPosition.SeekAbsolute ? "absolute" : "relative")} {timeSpan.TotalSeconds} {frameStartPosition}");
            public void SetCookie(int cookie) => Calls.Add("cookie " + cookie);
            public void Dispose() { }
        }

        [Test]
        public void SeeksAreAbsoluteAndLandByDirectionAndPrecisionStepsBackLandOnThePreviousFrame()
        {
            var iterator = new Iterator();
            var offset = TimeSpan.FromSeconds(30);

            new ArchiveIteratorSeekCommand(iterator, offset, SeekPosition.SeekToTimeReverse, 7, true).Execute();
            new ArchiveIteratorSeekCommand(iterator, offset, SeekPosition.SeekAbsolute, 8, true).Execute();
            new ArchiveIteratorSeekCommand(iterator, offset, SeekPosition.SeekAbsolute, 9, false).Execute();
            new ArchiveIteratorAdvanceFrameCommand(iterator, true).ExecuteAsync().Wait();
            new ArchiveIteratorAdvanceFrameCommand(iterator, false).ExecuteAsync().Wait();

            Assert.That(iterator.Calls, Is.EqualTo(new[]
            {
                "cookie 7", "seek absolute 30 EndOfPreviousFrame",
                "cookie 8", "seek absolute 30 StartOfCurrentFrame",
                "cookie 9", "seek absolute 30 PositionTolerance",
                "step EndOfPreviousFrame", "step StartOfCurrentFrame",
            }));
        }
    }
}
