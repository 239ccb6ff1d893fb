using System;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A new message of the system journal (ISystemMessageService.MessageReceived).
    /// </summary>
    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(ISystemMessage message)
        {
            Message = message;
        }

        public ISystemMessage Message { get; }
    }
}
