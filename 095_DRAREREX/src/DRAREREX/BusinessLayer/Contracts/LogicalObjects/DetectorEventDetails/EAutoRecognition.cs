/*
 * Immutable detail carrying an automatic recognition result: its direction, its candidate
 * hypotheses and the time span. The parameterless constructor leaves Hypotheses null and both
 * times at DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using static Norvivio.Bl.Events.DetectorEvent.Types;
using garvito.ngp.BusinessLayer.DetectorEventDetails;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails
{
    public class EAutoRecognition : Detail
    {
        public AutoRecognitionResultEx.Types.Direction Direction { get; }

        public IEnumerable<EAutoRecognitionHypothesis> Hypotheses { get; }

        public DateTime TimeBegin { get; }

        public DateTime TimeEnd { get; }

        public EAutoRecognition()
        {
        }

        public EAutoRecognition(AutoRecognitionResultEx.Types.Direction direction, IEnumerable<EAutoRecognitionHypothesis> hypotheses, DateTime timeBegin, DateTime timeEnd)
        {
            Direction = direction;
            // Stores the given sequence reference, so a lazily evaluated enumerable is evaluated
            // again on each enumeration.
            Hypotheses = hypotheses;
            TimeBegin = timeBegin;
            TimeEnd = timeEnd;
        }
    }
}
