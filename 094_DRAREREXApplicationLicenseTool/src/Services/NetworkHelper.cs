/*
 * Checks whether the sale service can be reached by making a test call to it; any exception is
 * logged and counts as not connected.
 */
using System;
using System.Net;
using DRAREREX.Application.LicenseTool.Services.Client;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Application.LicenseTool.Services
{
    internal static class NetworkHelper
    {
        private static readonly ILogger Log;

        static NetworkHelper()
        {
            Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(typeof(NetworkHelper));
            // Runs once before first use and sets the process-wide default web proxy to the system
            // proxy with the current user's credentials, which affects every later WebRequest in
            // the process.
            WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
            WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
        }

        public static bool IsNetConnected()
        {
            try
            {
                SaleSoapServiceClientFactory.MakeNew().TestService("SaleServiceSoap");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Test sale service failed");
                return false;
            }

            return true;
        }
    }
}
