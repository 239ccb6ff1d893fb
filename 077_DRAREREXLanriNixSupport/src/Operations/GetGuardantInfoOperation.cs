/*
 * Lists the Guardant dongles visible through GrdApi and writes one line per dongle, then a total
 * line or a not-found line, to guardants.txt in the report folder. The API is started, a read
 * handle is created, and the dongles are walked with GRD_FIRST and then GRD_NEXT until a non-OK
 * code comes back. Nested finally blocks close the handle and clean up the API on every path.
 * Errors are logged rather than thrown, and the operation reports false on an exception or when no
 * handle can be created.
 */
using System;
using System.IO;
using Guardant;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class GetGuardantInfoOperation : AbstractOperation
    {
        private const string GUARDANT_OUT_FILE_NAME = "guardants.txt";

        public GetGuardantInfoOperation()
        {
            Description = StringResources.GetGuardantInfoOperation_Desc;            
        }

        protected override bool ExecuteOperation()
        {
            var operationResult = false;
            try
            {
                var nRet = GrdApi.GrdStartup(GrdFMR.GRD_FM_ADAPTIVE);
                try
                {
                    var fi = new FindInfo();

                    var handle = GrdApi.GrdCreateHandle(GrdCHM.GRD_READ);
                    if (handle.Address == IntPtr.Zero)
                    {
                        this.GuardantErrorHandling(GrdE.GRD_NOT_INIT);
                        // The outer finally still calls GrdCleanup on this early return, so the
                        // startup is paired with a cleanup here too.
                        return operationResult;
                    }
                    try
                    {
                        uint nCount;
                        nRet = GrdApi.GrdFind(handle, GrdF.GRD_FIRST, out nCount, out fi);
                        // FileMode.Create replaces any report left from an earlier run.
                        using (var fs = new FileStream(Path.Combine(Locations.ReportFolder, GUARDANT_OUT_FILE_NAME), FileMode.Create))
                        {
                            using (TextWriter tw = new StreamWriter(fs))
                            {
                                var count = 0;
                                while (nRet == GrdE.GRD_OK)
                                {
                                    count++;
                                    var producerName = fi.dwPublicCode.ToString();
                                    // Two known public codes are shown as producer names; any
                                    // other code is written as its decimal number.
                                    switch (fi.dwPublicCode)
                                    {
                                        case 619738363:
                                            producerName = "TALNODEX";
                                            break;

                                        case 1083744119:
                                            producerName = "DRAREREX";
                                            break;

                                    }

                                    var desc = StringResources.GetGuardantInfoOperation_DongleInfoFormat(count, fi.dwID, nCount, producerName);
                                    tw.WriteLine(desc);

                                    nRet = GrdApi.GrdFind(handle, GrdF.GRD_NEXT, out nCount, out fi);
                                    // The total line is written only when the search ends with
                                    // GRD_END_OF_LIST; any other non-OK code leaves the loop
                                    // without it.
                                    if (nRet == GrdE.GRD_END_OF_LIST)
                                    {
                                        tw.WriteLine(StringResources.GetGuardantInfoOperation_AllDonglesFoundFormat(count));
                                    }
                                }

                                if (count == 0)
                                {
                                    tw.WriteLine(StringResources.GetGuardantInfoOperation_DonglesNotFound);
                                }
                            }
                        }

                        // Any final code other than end-of-list, including a failed first search,
                        // is logged through GuardantErrorHandling after the report file is already
                        // written.
                        if (nRet != GrdE.GRD_END_OF_LIST || handle.Address == IntPtr.Zero)
                        {
                            GuardantErrorHandling(nRet);
                        }
                    }
                    finally
                    {
                        nRet = GrdApi.GrdCloseHandle(handle);
                    }

                    // Reached once the handle is closed, so a search that ended with an error code
                    // still counts as success.
                    operationResult = true;
                }
                finally
                {
                    nRet = GrdApi.GrdCleanup();

                }
            }
            catch(Exception ex)
            {
                this.Log.Error(ex, "GetGuardantInfoOperation fail");
            }
            
            return operationResult;
        }

        /// <summary>
        /// Only logs the API's text for the code and hands the code back; the callers here ignore
        /// the returned value.
        /// </summary>
        private GrdE GuardantErrorHandling(GrdE nRet)
        {
            this.Log.Error("Handling message: " + GrdApi.PrintResult(nRet));
            return nRet;
        }
    }
}
