/*
 * Holds the state of one gRPC connection: the channel and call invoker for a target, its identity,
 * per-channel request and error metrics, and an observable connection state that starts as Idle.
 */
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.Framework.Utility;
namespace DRAREREX.BusinessLayer.NblServices.Connection;

public class GrpcChannel
{
	public GrpcChannelMetrics Metrics { get; } = new GrpcChannelMetrics();

	public GrpcChannelIdentity Id { get; set; }

	public Channel Channel { get; set; }

	public CallInvoker Invoker { get; set; }

	public string Target { get; set; }

	public ObservableValue<GrpcChannelState> State { get; set; } = new ObservableValue<GrpcChannelState>(GrpcChannelState.Idle);

	public override string ToString()
	{
		return $"channel={Id}, target={Target}";
	}
}
