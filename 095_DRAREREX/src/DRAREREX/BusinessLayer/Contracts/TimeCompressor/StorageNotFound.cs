namespace DRAREREX.BusinessLayer.Contracts.TimeCompressor
{
    /// <summary>
	/// <see cref="TimeCompressorError"/>, that indicates that Multimedia Storage couldn't be found.
	/// </summary>
    public class StorageNotFound : TimeCompressorError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StorageNotFound"/> class.
        /// </summary>
        /// <param name="message">
        /// Description of additional details of the error.
        /// </param>
        private StorageNotFound(string message)
            : base("Couldn't find the bound Multimedia Storage: " + message)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="StorageNotFound"/> class.
        /// </summary>
        public StorageNotFound()
            : this(string.Empty)
        {
        }
    }
}
