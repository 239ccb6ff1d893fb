/*
 * Restores a JSON backup by running ngpsh with a command line built from RestoreParameters.
 */
using garvito.ngp.Common;
using garvito.ngp.Common.Backup;
using System;

namespace GuiClient.Backup
{
    public class RestoreProcessor : ProcessorBase<RestoreParameters>, IRestoreProcessor
    {
        public RestoreProcessor(RestoreParameters parameters, string sponsorEndpoints) : base(parameters, sponsorEndpoints)
        {
        }

        public string DoWork()
        {
            // Each set flag appends a space and its keyword, so WorkLocal plus WorkTickets gives "
            // local tickets". With no flags set, the string stays empty.
            string workTypes = string.Empty;
            if (Parameters.WorkLocal)
                workTypes += " local";

            if (Parameters.WorkShared)
                workTypes += " shared";

            if (Parameters.WorkLicense)
                workTypes += " license";

            if (Parameters.WorkTickets)
                workTypes += " tickets";

            if (Parameters.DeleteLocal)
                workTypes += " deleteLocal";

            if (Parameters.DeleteShared)
                workTypes += " deleteShared";

            // Backslashes in the file path become forward slashes, so C:\bk\cfg.json is passed as
            // C:/bk/cfg.json. The sponsor endpoints follow corbaloc: in the ORB initial reference.
            string args = string.Format("-ORBDefaultInitRef corbaloc:{0} backup restoreJson \"{1}\" {2} {3}",
                _sponsorEndpoints, Parameters.File.Replace("\\", "/"), Parameters.Host, workTypes
            );
            
            var output = RunCommand("ngpsh", args, true, null);
            return output;
        }
    }
}
