using System;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using NUnit.Framework;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace Video.Contracts.Tests
{
    // The found fragments of an archive event search.
    public class SearchFragmentTests
    {
        private static readonly DateTime Start = new DateTime(2020, 1, 1, 10, 0, 0);
        private static readonly TimeRange TenMinutes = new TimeRange(Start, Start.AddMinutes(10));

        [Test]
        public void FragmentCutToRecordStartKeepsItsPlaybackEnd()
        {
            var fromBeginning = new FragmentPosition(TenMinutes, SeekPosition.SEEK_POSITION_FROM_BEGINNING);
            var fromEnd = new FragmentPosition(TenMinutes, SeekPosition.SEEK_POSITION_FROM_END);
            var record = new TimeRange(Start.AddMinutes(3), Start.AddHours(1));

            fromBeginning.AdjustToRecordStart(record);
            fromEnd.AdjustToRecordStart(record);

            Assert.That(fromBeginning.Fragment, Is.EqualTo(new TimeRange(Start.AddMinutes(3), Start.AddMinutes(10))));
            Assert.That(fromBeginning.Position, Is.EqualTo(Start.AddMinutes(3)));
            Assert.That(fromEnd.Position, Is.EqualTo(Start.AddMinutes(10)));
            Assert.That(fromEnd.GetSeekPosition(), Is.EqualTo(SeekPosition.SEEK_POSITION_FROM_END));
        }

        [Test]
        public void NearestResultIsChosenByPlaybackPoint()
        {
            var early = new SearchFragment(new FragmentPosition(TenMinutes, SeekPosition.SEEK_POSITION_FROM_BEGINNING));
            var late = new SearchFragment(new FragmentPosition(TenMinutes, SeekPosition.SEEK_POSITION_FROM_END));
            var alsoEarly = new SearchFragment(new FragmentPosition(TenMinutes, SeekPosition.SEEK_POSITION_FROM_MIDDLE));

            Assert.That(SearchFragment.Max(early, late), Is.SameAs(late));
            Assert.That(SearchFragment.Min(late, early), Is.SameAs(early));
            Assert.That(SearchFragment.Min(alsoEarly, early), Is.SameAs(alsoEarly));
            Assert.That(SearchFragment.Max(null, early), Is.SameAs(early));
        }
    }
}
