/*
 * Detail about a barcode decoding: the decoding time converted to local time, plus the decoded
 * hypotheses.
 */
using System;
using System.Collections.Generic;
using static Norvivio.Bl.Events.DetectorEvent.Types;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer.DetectorEventDetails;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails
{
    public class EBarcodeInfo : Detail
    {
        public DateTime DecodingLocalTime {get;}

        public IEnumerable<BarcodeHypotheses> Hypotheses { get; }

        public EBarcodeInfo()
        {
        }

        public EBarcodeInfo(string decodingTime, IEnumerable<BarcodeHypotheses> hypotheses)
        {
            var decodingUtcMsTimestamp = Convert.ToDouble(decodingTime);
            DecodingLocalTime = MathHelper.FromUnixTimeMilliseconds(decodingUtcMsTimestamp).ToLocalTime();
            Hypotheses = hypotheses;
        }
    }
}
