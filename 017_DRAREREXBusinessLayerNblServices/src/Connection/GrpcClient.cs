/*
 * Pairs a generated gRPC client with the deadline that callers pass to each call made through it.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Connection;
namespace DRAREREX.BusinessLayer.NblServices.Connection;

internal class GrpcClient<TClient> : IGrpcClient<TClient>
{
	public TClient Client { get; }

	public DateTime Deadline { get; }

	public GrpcClient(TClient client, DateTime deadline)
	{
		Client = client;
		Deadline = deadline;
	}
}
