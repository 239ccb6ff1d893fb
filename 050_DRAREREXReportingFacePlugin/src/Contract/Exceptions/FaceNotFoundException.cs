namespace DRAREREX.Reporting.FacePlugin.Contract.Exceptions
{
    using System;

    /// <summary>
    /// The server found no face on the photo a search was started with.
    /// </summary>
    public class FaceNotFoundException : Exception
    {
        public FaceNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
