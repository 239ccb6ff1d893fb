using System;

namespace DRAREREX.BusinessLayer.Contracts.TimeCompressor
{
	/// <summary>
	/// Defines the errors that can occur in communication with Time Compressor service.
	/// </summary>
    public class TimeCompressorError : ApplicationException
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="TimeCompressorError"/> class.
		/// </summary>
		/// <param name="error">The error description to be handled.</param>
        protected TimeCompressorError(string error) : base(error)
        {
        }
    }
}
