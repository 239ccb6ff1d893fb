/*
 * Records an ordered list of start, stop and restart operations for each service name and reduces
 * those lists to the work still pending. AddOperation appends to a service's list.
 * TryGetServiceStatus reads the latest start or stop to report the expected state. GetOperations
 * runs Consolidate on each list and sorts the service names into start, stop and restart lists.
 * Clear drops every recorded operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvito.ru.InfraServer;

namespace GuiClient
{
    class ExecMgrOperationQuene
    {

        Dictionary<string, List<ExecManagerOperation>> _servicesStatus = new Dictionary<string, List<ExecManagerOperation>>();

        public void AddOperation(string serviceName, ExecManagerOperation status)
        {
            List<ExecManagerOperation> operations;
            // A service's list is created the first time an operation is added for it.
            if (!_servicesStatus.TryGetValue(serviceName, out operations))
            {
                operations = new List<ExecManagerOperation>();
                _servicesStatus.Add(serviceName, operations);
            }
            operations.Add(status);
        }


        public bool TryGetServiceStatus(string name, out ServiceStatus status)
        {
            status = ServiceStatus.SS_UNKNOWN;
            List<ExecManagerOperation> operations;
            if (!_servicesStatus.TryGetValue(name, out operations))
            {
                return false;
            }
            // Restarts are ignored, and the last remaining start or stop decides the status. Stop,
            // Restart, Start gives SS_STARTED. A list holding only restarts returns false and
            // leaves SS_UNKNOWN.
            List<ExecManagerOperation> res = operations.Where(x => x != ExecManagerOperation.Restart).ToList();
            if (res.Count == 0)
            {
                return false;
            }
            status = res.LastOrDefault() == ExecManagerOperation.Start ? ServiceStatus.SS_STARTED : ServiceStatus.SS_STOPPED;
            return true;
        }

        /// <summary>
        /// Collapses runs of the same operation into one, keeps only the part from the last Stop
        /// onward, then removes repeats. For example, Start, Stop, Start, Restart, Restart becomes
        /// Stop, Start, Restart.
        /// </summary>
        public static List<ExecManagerOperation> Consolidate(List<ExecManagerOperation> input)
        {
            List<ExecManagerOperation> result = new List<ExecManagerOperation>();
            foreach (var op in input)
            {
                if (result.Count == 0 || result.Last() != op)
                    result.Add(op);
            }
            int stopPos = result.LastIndexOf(ExecManagerOperation.Stop);
            // No Stop was found, because LastIndexOf returned -1, so the whole collapsed list is
            // kept from index 0.
            if (stopPos < 0)
            {
                stopPos = 0;
            }
            return result.GetRange(stopPos, result.Count - stopPos).Distinct().ToList();

        }
        /// <summary>
        /// A service name can land in several lists. For example, Stop, Restart, Start puts it in
        /// all three.
        /// </summary>
        public Result GetOperations()
        {
            Result res = new Result();
            foreach (var item in _servicesStatus)
            {
                var operations = Consolidate(item.Value);
                foreach (var operation in operations)
                {
                    if (operation == ExecManagerOperation.Start)
                    {
                        res.StartOperations.Add(item.Key);
                    }
                    else if (operation == ExecManagerOperation.Stop)
                    {
                        res.StopOperations.Add(item.Key);
                    }
                    else if (operation == ExecManagerOperation.Restart)
                    {
                        res.RestartOperations.Add(item.Key);
                    }
                }
            }
            return res;
        }

        public void Clear()
        {
            _servicesStatus.Clear();
        }

        public class Result
        {
            public List<string> StartOperations = new List<string>();
            public List<string> StopOperations = new List<string>();
            public List<string> RestartOperations = new List<string>();
        }
    }
}
