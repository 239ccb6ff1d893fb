/*
 * Controls an export session and its download separately, each with start, stop and a state query,
 * plus an error handler that takes a message.
 */
using Norvivio.Bl.Mmexport;
using System;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IExportSessionController : IDisposable
	{
		void Start();
		void Stop();
		State GetSessionState();
		void StartDownload();
		void StopDownload();
		DownloadState GetDownloadState();
	}

	public interface IExportSessionErrorHandler
	{
		void OnError(String message);
	}
}
