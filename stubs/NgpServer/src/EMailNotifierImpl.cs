// Stand-in for the server's e-mail notifier (the devices tab's test of an e-mail module): there is no mail server here,
// so sending a message fails with that error and queues nothing.
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Notifications;

namespace NgpServer
{
    internal class EMailNotifierImpl : EMailNotifier.EMailNotifierBase
    {
        public override Task<SendEMailResponse> SendEMail(SendEMailRequest request, ServerCallContext context)
        {
            throw new RpcException(new Status(StatusCode.FailedPrecondition, "No mail server here: the e-mail to " + string.Join(", ", request.Recipients) + " can't be sent"));
        }
    }
}
