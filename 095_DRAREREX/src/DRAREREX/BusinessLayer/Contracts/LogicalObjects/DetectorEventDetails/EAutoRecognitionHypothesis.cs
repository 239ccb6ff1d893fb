/*
 * Wraps one AutoRecognitionHypotheses message and exposes its fields as read-only properties. The
 * plate rectangle is copied at construction, while TimeBest is parsed on first read and cached.
 * With the parameterless constructor the wrapped message is null, so only PlateRectangle can be
 * read without a null dereference.
 */
using System;
using System.Drawing;
using static Norvivio.Bl.Events.DetectorEvent.Types;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer.DetectorEventDetails;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails
{
    public class EAutoRecognitionHypothesis : Detail
    {
        private readonly AutoRecognitionHypotheses _hypothese;
        private readonly RectangleF _plateRectangle;

        private DateTime _timeBest;

        public int OcrQuality => _hypothese.OcrQuality;

        public string PlateFull => _hypothese.PlateFull;

        public RectangleF PlateRectangle => _plateRectangle;

        public DateTime TimeBest => getTimeBest();

        public string PlateCountry => _hypothese.Country;

        public string PlateState => _hypothese.PlateState;

        public EAutoRecognitionHypothesis()
        {
        }

        public EAutoRecognitionHypothesis(AutoRecognitionHypotheses hypothese)
        {
            _hypothese = hypothese;
            _plateRectangle = _hypothese.PlateRectangle;
        }

        /// <summary>
        /// DateTime.MinValue means not yet parsed; an empty TimeBest text keeps returning MinValue
        /// and is checked again on every read.
        /// </summary>
        private DateTime getTimeBest()
        {
            if (_timeBest == DateTime.MinValue && !_hypothese.TimeBest.IsNullOrEmpty())
                _timeBest = _hypothese.TimeBest.ParseTimestamp();
            return _timeBest;
        }
    }
}
