namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The system journal's messages as the older system message service serves them: read in portions.
    /// </summary>
    public interface ISystemMessageService
    {
        /// <summary>
        /// Reads the messages the filter accepts, portionSize at a time.
        /// </summary>
        ISystemMessageEnumerator GetMessageEnumerator(SystemMessageFilter filter, int portionSize);

        /// <summary>
        /// Tells of each new message as the journal gets it.
        /// </summary>
        event System.EventHandler<MessageReceivedEventArgs> MessageReceived;
    }
}
