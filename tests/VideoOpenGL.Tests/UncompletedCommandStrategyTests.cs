using System;
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand;
using NUnit.Framework;

namespace VideoOpenGL.Tests
{
    /// <summary>A fragment move waiting for track data is dropped by the next move and ends when it completes.</summary>
    public class UncompletedCommandStrategyTests
    {
        private class PendingMove : IUncompletedCommand
        {
            public bool CompletesAtOnce;
            public int Resets;

            public event DataEventHandler<KeyValuePair<Guid, TimeRange>> TrackUpdateRequired;
            public event EventHandler CommandCompleted;

            public bool Move(Guid trackId, out DateTime newPosition)
            {
                newPosition = DateTime.MinValue;
                if (CompletesAtOnce)
                    CommandCompleted?.Invoke(this, EventArgs.Empty);
                return CompletesAtOnce;
            }

            public void ProcessDownloadedRange(Guid trackId, TimeRange downloadDataRange) =>
                TrackUpdateRequired?.Invoke(this, new DataEventArgs<KeyValuePair<Guid, TimeRange>>(new KeyValuePair<Guid, TimeRange>(trackId, downloadDataRange)));

            public void ResetUncompletedCommand() => Resets++;
        }

        [Test]
        public void NewMoveResetsAndMutesThePendingOneAndACompletedMoveLeavesNothingPending()
        {
            var strategy = new UncompletedCommandStrategy();
            var relayed = 0;
            strategy.TrackUpdateRequired += (sender, e) => relayed++;
            var first = new PendingMove();
            var track = Guid.NewGuid();

            Assert.That(strategy.Move(first, track, out _), Is.False);
            Assert.That(strategy.IsUncompletedCommandInProgress(), Is.True);

            Assert.That(strategy.Move(new PendingMove { CompletesAtOnce = true }, track, out _), Is.True);
            Assert.That(first.Resets, Is.EqualTo(1));
            Assert.That(strategy.IsUncompletedCommandInProgress(), Is.False);

            first.ProcessDownloadedRange(track, TimeRange.Empty);
            Assert.That(relayed, Is.EqualTo(0));
        }
    }
}
