/*
 * Serves management commands over HTTP streams. Each command deserializes its parameters from the
 * request stream with HttpApi, calls the IManagementApi resolved from ServiceLocator, and writes
 * back a status object: OK, ERROR with a description, or ALREADY REPORTED. Commands other than
 * Authenticate and Ping go through executeSafeAction, which runs them synchronously on the UI
 * thread when required and turns any exception into a logged ERROR response.
 */
using System;
using System.IO;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Application.Common
{
	public class HttApiV2 : IHttApiV2
	{
		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext("ManagementApi");

		#region IHttApiV2

		public Stream Authenticate(Stream stream)
		{
			// This stays false on any exception, so a thrown error and a rejected login both end
			// in responseError.
			var result = false;
			string errorMessage;

			try
			{
				var management = ServiceLocator.GetInstance<IManagementApi>();

				// Only the Uninitialized and Unlogged states accept a login. In any other state
				// the stream is not read and ALREADY REPORTED is returned.
				if (management.State != ApplicationState.Uninitialized && management.State != ApplicationState.Unlogged)
					return HttpApi.ToStream(new { Status = "ALREADY REPORTED" });

				var credentials = HttpApi.FromStream<AuthenticateParams>(stream);
				var authResult = management.Authenticate(credentials);
				result = authResult.IsAuthenticated;
				errorMessage = authResult.AuthenticateError;
			}
			catch (Exception e)
			{
				errorMessage = e.Message;
			}

			return result ? responseOK() : responseError(errorMessage);
		}

		public Stream MonitorSetup(Stream stream)
		{
			return executeSafeAction(() =>
				{
					var param = HttpApi.FromStream<MonitorSetupParams>(stream);
					ServiceLocator.GetInstance<IManagementApi>().MonitorSetup(param);
				}
			);
		}

		public Stream MonitorActivate(Stream stream)
		{
			return executeSafeAction(() =>
				{
					var param = HttpApi.FromStream<MonitorActivateParams>(stream);
					ServiceLocator.GetInstance<IManagementApi>().MonitorActivate(param);
				}
			);
		}

		public Stream MonitorCamAction(Stream stream)
		{
			return executeSafeAction(() =>
					{
						var actionParam = HttpApi.FromStream<MonitorCamActionParams>(stream);
						ServiceLocator.GetInstance<IManagementApi>().MonitorCamAction(actionParam);
					}
			);
		}

		public Stream Shutdown(Stream stream)
		{
			return executeSafeAction(() => { ServiceLocator.GetInstance<IManagementApi>().Shutdown(); });
		}

		/// <summary>
		/// This call is not wrapped in executeSafeAction, so an exception here leaves the method
		/// instead of becoming an ERROR response.
		/// </summary>
		public Stream Ping(Stream stream)
		{
			return HttpApi.ToStream(new { Status = ServiceLocator.GetInstance<IManagementApi>().State });
		}
		#endregion

		/// <summary>
		/// Deserialization happens inside the action, so malformed input also yields ERROR. OK is
		/// returned only after the action has finished without throwing.
		/// </summary>
		private Stream executeSafeAction(Action action)
		{
			try
			{
				// Mono's WCF calls on a pool thread, not on the user interface thread whose context opened the host.
				CallHelper.SyncMarshalToUiIfRequired(action);
			}
			catch (Exception e)
			{
				return responseError(e.Message);
			}
			return responseOK();
		}

		private Stream responseOK()
		{
			return HttpApi.ToStream(new { Status = "OK" });
		}

		private Stream responseError(string error)
		{
			// Every error response is logged before it is serialized.
			Log.Error(error);
			return HttpApi.ToStream(
					new
					{
						Status = "ERROR",
						Description = error
					});
		}
	}
}
