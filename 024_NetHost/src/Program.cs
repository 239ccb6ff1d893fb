/*
 * Entry point of the .NET host process. Command-line options are parsed into a host id, a list of
 * services to create and two flags; --help and --list print and exit instead. Main splits the id
 * into host type and object id, opens a log named after them and connects to CORBA. It can ask a
 * previous process with the same id to shut down, then builds HostProcessImpl with the requested
 * services. It reports the start to the ExecutionManager when one is found and blocks in Run until
 * the host is disposed.
 */
using System;
using System.Collections.Generic;
using garvito.ru.Lifecycle;
using garvito.ngp.Application;
using garvito.ngp.Common;
using omg.org.CosNaming;
using omg.org.CORBA;
using System.Reflection;
using garvito.ru.InfraServer;

namespace NetHost {
    class Program {
        /// <summary>
        /// Prints each application name declared by a type that carries NgpApplicationAttribute and
        /// implements IApplicationFactory, and notes when such an attribute has no name, which
        /// marks a default factory.
        /// </summary>
        static void InspectAsm(String path) {
            Assembly asm;

            try {
                asm = Assembly.LoadFrom(path);
            }
            catch (Exception ex) {
                // A path that cannot be loaded prints the exception and lists nothing.
                Console.WriteLine(ex.ToString());
                return;
            }

            bool hasDefaultAppFactory = false;
            foreach (Type t in asm.GetTypes()) {
                object[] attrs = t.GetCustomAttributes(typeof(NgpApplicationAttribute), false);
                if (attrs.Length > 0) {
                    foreach (Type t2 in t.GetInterfaces()) {
                        if (t2.Equals(typeof(IApplicationFactory))) {
                            foreach (NgpApplicationAttribute attr in attrs) {
                                if (attr.ApplicationName == null) {
                                    hasDefaultAppFactory = true;
                                } else {
                                    Console.WriteLine("* {0}", attr.ApplicationName);
                                }
                            }
                            // Interface scanning stops once IApplicationFactory matches, so each
                            // type's attributes are printed once.
                            break;
                        }
                    }
                }
            }

            if (hasDefaultAppFactory) {
                Console.WriteLine("+ Has default application factory");
            }

        }

        // аргументы запуска:
        // --create=OBJECT.ID@ASSEMBLE,arg1,arg2
        // --list=ASSEMBLE
        private static bool ParseArgs(String[] args,
            out String objectId,
            out ModuleInstanceParams[] instances,
            out bool incapsulated,
            out bool deactivate
            ) {
            List<ModuleInstanceParams> modules = new List<ModuleInstanceParams>();
            // Starts empty so the out parameter is set even when no option is given.
            instances = modules.ToArray();
            objectId = null;
            incapsulated = false;
            deactivate = false;

            foreach (String arg in args) {
                // Arguments without a leading "--" are ignored.
                if (arg.StartsWith("--")) {

                    String value = null;
                    String option = arg.Substring(2);

                    // Splits "name=value" at the first '='; an option without '=' leaves value
                    // null.
                    int p = option.IndexOf('=');
                    if (p != -1) {
                        value = option.Substring(p + 1);
                        option = option.Substring(0, p);
                    }
                    
                    switch (option) {
                        case "help":
                            Console.WriteLine("Usage:\r\n\tNetHost.exe --object-id=NET_HOST.ID [--create=OBJECT.ID@ASSEMBLE,arg1,arg2,...] [--list=ASSEMBLE] [--incapsulate] [--deactivate]");
                            // Returning true tells Main to exit without starting a host.
                            return true;
                        case "object-id":
                            objectId = value;
                            break;
                        case "create":
                            {
                                // Example: "Svc.7@lib/app.dll,a,b" gives name "Svc", instance id
                                // "7", path "lib/app.dll" and args {"a","b"}. Without '@' the
                                // option is ignored.
                                int p2 = value.IndexOf('@');

                                if (p2 == -1) {
                                    break;
                                }

                                ModuleInstanceParams instance = new ModuleInstanceParams();
                                String valuePart1 = value.Substring(0, p2);
                                String valuePart2 = value.Substring(p2 + 1);
                                p2 = valuePart1.IndexOf('.');
                                // Only the first dot splits, so "A.B.C" gives name "A" and id
                                // "B.C"; with no dot the instance id is null.
                                if (p2 == -1) {
                                    instance.applicationName = valuePart1;
                                    instance.applicationInstanceId = null;
                                } else {
                                    instance.applicationInstanceId = valuePart1.Substring(p2 + 1);
                                    instance.applicationName = valuePart1.Substring(0, p2);
                                }

                                // The path ends at the first comma, so it cannot contain one; with
                                // no comma the argument list is empty.
                                p2 = valuePart2.IndexOf(',');
                                if (p2 == -1) {
                                    instance.assemplyPath = valuePart2;
                                    instance.args = new string[0];
                                } else {
                                    instance.assemplyPath = valuePart2.Substring(0, p2);
                                    instance.args = valuePart2.Substring(p2 + 1).Split(',');
                                }

                                modules.Add(instance);
                            }
                            break;
                        case "list":
                            InspectAsm(value);
                            return true;
                        case "incapsulate":
                            incapsulated = true;
                            break;
                        case "deactivate":
                            deactivate = true;
                            break;
                        default:
                            break;
                    }
                    // Refreshed after every option so the out value holds all services parsed so
                    // far, even when a later --help or --list returns early.
                    instances = modules.ToArray();
                }
            }

            return false;
        }


        static void Main(String[] args)
        {
            bool incapsulated;
            bool deactivate;
            String host;
            String objId;
            ModuleInstanceParams[] instances;
            // True means --help or --list was handled and nothing else runs.
            if (ParseArgs(args, out objId, out instances, out incapsulated, out deactivate)) {
                return;
            }

            int p;

            if (objId != null) {
                // "NET_HOST.5" gives host "NET_HOST" and object id "5"; an id with no dot is kept
                // whole and the host becomes "NET_HOST".
                p = objId.IndexOf('.');
                if (p == -1) {
                    host = "NET_HOST";
                } else {
                    host = objId.Substring(0, p);
                    objId = objId.Substring(p + 1);
                }
            } else {
                // Without --object-id the object id is a fresh 32-digit hex GUID, so no earlier
                // instance can share it.
                objId = Guid.NewGuid().ToString("N");
                host = "NET_HOST";
            }
            // The log file is named after the full id, e.g. "NET_HOST.5.log", and starts at
            // warning level until TraversalChangeLogLevel changes it.
            Utils.InitLogger(host + "." + objId + ".log", Utils.ELogLevel.LOG_LEVEL_WARNING);
            Utils.Log("New run");

            IContainer theRootContainer = CorbaUtils.InitCorba("localhost", (int)Utils.TaoMainPort);
            // Without a CORBA connection the process exits before creating any host.
            if (theRootContainer == null) {
                return;
            }

            if (deactivate) {
                try {
                    // Looks up a process still registered under the same id, which HostProcessImpl
                    // names "<host>.<objId>/HostProcess", before this process registers its own
                    // host under that name. Passing the host's own id makes that instance dispose
                    // itself rather than one service. Any failure here is ignored and startup
                    // continues.
                    HostProcess lastInstance = (HostProcess)theRootContainer.FindExternalObject(host + '.' + objId + "/HostProcess");
                    if (lastInstance != null) {
                        lastInstance.DeactivateService(host, objId);
                        Utils.Log("Last instance of '{0}.{1}' deactivated", host, objId);
                    }
                } catch {
                }
            }

            HostProcessImpl theHostProcess = new HostProcessImpl(
                theRootContainer,
                host,
                objId,
                instances,
                incapsulated);

            ExecutionManager em = (ExecutionManager)theRootContainer.FindExternalObject("ExecutionManager/ExecutionManager");
            if (em != null) {
                try {
                    String fullId = host + '.' + objId;
                    // The notification carries the full "host.objId" id; a failure is logged and
                    // the host still runs.
                    em.OnProcessStarted(fullId);
                } catch (Exception ex) {
                    Utils.Log(ex);
                }
            }

            try {
                // Logs the host's stringified object reference, then blocks until Shutdown or
                // self-deactivation disposes the host.
                Utils.Log("HostProcess started: {0}", OrbServices.GetSingleton().object_to_string(theHostProcess));
                theHostProcess.Run();
                Utils.Log("Exiting gracefully");
            } catch {
            } finally {
                // Runs however Run ends; exceptions from Run are swallowed.
                Utils.ShutdownLogger();
            }
        }
    }
}
