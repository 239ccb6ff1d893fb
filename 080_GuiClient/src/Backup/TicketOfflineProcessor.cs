/*
 * Runs an ngpsh tickets command chosen by the runtime type of the given parameters. It keeps the
 * command's output and error text for the caller to read after Exec returns.
 */
using garvito.ngp.Common;
using garvito.ngp.Common.Backup;

namespace GuiClient.Backup
{
    public class TicketOfflineProcessor : ShellExecuter, ITicketOfflineProcessor
    {
        TicketParameters _parameters;

        public TicketOfflineProcessor(TicketParameters parameters)
        {
            _parameters = parameters;
        }

        public string Error { get; private set; }
        public string Output { get; private set; }

        public bool Exec()
        {
            string args = "";
            // The type tests run in order and the first match wins. Parameters of any other type
            // leave args empty, and ngpsh is still run with that empty string.
            if (_parameters is CleanupTicketParameters)
            {
                args = string.Format("tickets \"{0}\" cleanup", _parameters.Path.Replace("\\", "/"));
            }
            else if (_parameters is AddTicketParameters)
            {
                var p = _parameters as AddTicketParameters;
                args = string.Format("tickets \"{0}\" add {1} {2} {3}", p.Path.Replace("\\", "/"), p.Domain, p.Node, p.Endpoints);
            }
            else if (_parameters is RemoveTicketParameters)
            {
                var p = _parameters as RemoveTicketParameters;
                args = string.Format("tickets \"{0}\" remove {1}", p.Path.Replace("\\", "/"), p.Node);
            }
            else if (_parameters is ListTicketParameters)
            {
                var p = _parameters as ListTicketParameters;
                args = string.Format("tickets \"{0}\" list", p.Path.Replace("\\", "/"));
            }


            string error, output;
            // RunCommand's boolean result becomes Exec's result. Its two out strings are stored in
            // Output and Error, replacing any from an earlier call.
            var result = RunCommand("ngpsh", args, out output, out error, _parameters.Node);
            Output = output;
            Error = error;
            return result;
        }
    }
}
