namespace DRAREREX.Reporting.FacePlugin.Contract
{
    using System;

    /// <summary>
    /// Some of the requests to delete are still running; they were kept, the others deleted.
    /// </summary>
    public class DeleteInProgressRequestException : Exception
    {
        public DeleteInProgressRequestException()
            : base("Requests in progress cannot be deleted.")
        {
        }

        /// <summary>
        /// The message shown to the user.
        /// </summary>
        public string LocalizedMessage
        {
            get { return Resources.DeleteInProgressRequestWarning; }
        }
    }
}
