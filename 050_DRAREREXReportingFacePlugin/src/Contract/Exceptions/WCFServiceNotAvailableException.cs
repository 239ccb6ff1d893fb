namespace DRAREREX.Reporting.FacePlugin.Contract.Exceptions
{
    using System;

    /// <summary>
    /// A face server (named by its client endpoint) cannot be reached.
    /// </summary>
    public class WCFServiceNotAvailableException : Exception
    {
        public WCFServiceNotAvailableException(string endPointName, string message)
            : base(message)
        {
            EndPointName = endPointName;
        }

        public string EndPointName { get; private set; }
    }
}
