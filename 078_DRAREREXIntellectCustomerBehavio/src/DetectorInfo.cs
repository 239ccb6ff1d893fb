/*
 * Associates a source Guid with a string value.
 */
using System;

namespace DRAREREX.Intellect.CustomerBehavior.Models
{

    public class DetectorInfo
    {
		public Guid SourceUid { get; set; }
		
		public string Value { get; set; }

    }
}
