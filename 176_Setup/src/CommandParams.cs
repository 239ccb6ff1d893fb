/*
 * Parses the setup program's command-line switches on demand. The constructor keeps the raw
 * argument array, and each property scans it from the start on every read, so nothing is cached
 * and the order of reads does not matter. Named switches are found by lowercasing each argument
 * and testing it against a lowercase prefix from ParamNames; the text after the prefix keeps its
 * original case. Most properties take the first matching argument, while LaunchProduct and
 * PromptRestart let the last one decide. The static Get goes the other way and builds a command
 * line from Program's current language, install type and flags.
 */
using System;
using static Setup.Constants;

namespace Setup
{
    public class CommandParams
    {
        /// <summary>
        /// Every prefix must stay entirely lowercase, because only the argument is lowercased
        /// before StartsWith; an uppercase letter here would mean the switch never matches.
        /// Prefixes ending in '=' carry a value, and the rest are bare flags.
        /// </summary>
        public class ParamNames
        {
            public const string Lang = "/lang=";
            public const string NoRestart = "/norestart";
            public const string Debug = "/debug";            
            public const string NoOsCheck = "/nooscheck";
            public const string Installtype = "/installtype=";
            public const string Cmd = "/cmd=";
            public const string Add = "/add=";
            public const string Remove = "/remove=";
            /// <summary>
            /// Because of the '=', /removeall does not begin with /remove=, so neither switch is
            /// mistaken for the other.
            /// </summary>
            public const string RemoveAll = "/removeall";
            public const string PostgresInstallDir = "/postgresinstalldir=";
            public const string launchProduct = "/launchproduct=";
            public const string promptRestart = "/promptrestart=";
        }

        /// <summary>
        /// This holds a reference to the caller's array, so each property sees whatever the array
        /// contains at the moment it is read.
        /// </summary>
        private readonly string[] _arguments;
        public CommandParams(string[] args)
        {
            _arguments = args;
        }

        public string LANG
        {
            get
            {
                // Returns the first /lang= value, so /LANG=ru gives "ru". When the switch is
                // missing it returns null, not the empty string the string properties below
                // return.
                foreach (string arg in _arguments)
                    if (arg.ToLower().StartsWith(ParamNames.Lang))
                        return arg.Substring(ParamNames.Lang.Length);

                return null;
            }
        }

        public bool LaunchProduct
        {
            get
            {
                int param = 0;
                // Every matching argument is parsed and overwrites param, and TryParse sets it to
                // 0 on failure, so the last occurrence decides. For example, /launchproduct=1
                // /launchproduct=x yields false. Only a value of exactly 1 gives true.
                foreach (string arg in _arguments)
                    if (arg.ToLower().StartsWith(ParamNames.launchProduct))
                        Int32.TryParse(arg.Substring(ParamNames.launchProduct.Length), out param);
                return param == 1;
            }
        }

        public bool PromptRestart
        {
            get
            {
                int param = 0;
                // Uses the same last-wins parsing as LaunchProduct.
                foreach (string arg in _arguments)
                    if (arg.ToLower().StartsWith(ParamNames.promptRestart))
                        Int32.TryParse(arg.Substring(ParamNames.promptRestart.Length), out param);
                return param == 1;
            }
        }

        public bool NoRestart
        {
            get
            {
                // Matching is by prefix, so any argument that begins with /norestart, in any case,
                // turns this on. The same holds for Debug, noOSCheck and IsToRemoveAll.
                foreach (string arg in _arguments)
                    if (arg.ToLower().StartsWith(ParamNames.NoRestart))
                        return true;

                return false;
            }
        }

        public bool Debug
        {
            get
            {
                foreach (string arg in _arguments)
                    if (arg.ToLower().StartsWith(ParamNames.Debug))
                        return true;

                return false;
            }
        }

        public bool noOSCheck
        {
            get
            {
                foreach (string arg in _arguments)
                    if (arg.ToLower().StartsWith(ParamNames.NoOsCheck))
                        return true;

                return false;
            }
        }

        public InstallType INSTALLTYPE
        {
            get
            {
                // An unrecognized value does not stop the search. With /installtype=server
                // /installtype=client, the first is skipped and Client is returned.
                foreach (string arg in _arguments)
                {
                    if (arg.ToLower().StartsWith(ParamNames.Installtype))
                    {
                        switch (arg.Substring(ParamNames.Installtype.Length).ToLower())
                        {
                            case "serverclient":
                                return InstallType.ServerClient;
                            case "client":
                                return InstallType.Client;
                            case "raftserver":
                                return InstallType.RaftServer;
                        }
                    }
                }

                // No is returned both when the switch is absent and when no argument has a
                // recognized value.
                return InstallType.No;
            }
        }

        public string CMD
        {
            get
            {
                foreach (string arg in _arguments)
                {
                    // Single quotes become double quotes, so /cmd='a b' returns "a b" wrapped in
                    // double quotes. This lets a quoted inner command pass through the outer
                    // command line.
                    if (arg.ToLower().StartsWith(ParamNames.Cmd))
                        return arg.Substring(ParamNames.Cmd.Length).Replace('\'', '"');
                }

                return "";
            }
        }

        public string AddList
        {
            get
            {
                foreach (string arg in _arguments)
                {
                    if (arg.ToLower().StartsWith(ParamNames.Add))
                        return arg.Substring(ParamNames.Add.Length);
                }

                return "";
            }
        }

        public string RemoveList
        {
            get
            {
                foreach (string arg in _arguments)
                {
                    if (arg.ToLower().StartsWith(ParamNames.Remove))
                        return arg.Substring(ParamNames.Remove.Length);
                }

                return "";
            }
        }

        public string PostgresInstallDir
        {
            get
            {
                foreach (string arg in _arguments)
                {
                    if (arg.ToLower().StartsWith(ParamNames.PostgresInstallDir))
                        return arg.Substring(ParamNames.PostgresInstallDir.Length);
                }

                return "";
            }
        }

        public bool IsToRemoveAll
        {
            get
            {
                foreach (string arg in _arguments)
                    if (arg.ToLower().StartsWith(ParamNames.RemoveAll))
                        return true;
                return false;
            }
        }

        public InstallationAction Action
        {
            get
            {
                // Unlike the named switches, these compare the whole lowercased argument, so
                // /quiet=1 matches nothing. The first recognized action in argument order wins, so
                // /x /r gives Delete.
                foreach (string arg in _arguments)
                {
                    switch (arg.ToLower())
                    {
                        case "/x":
                        case "/uninstall":
                            return InstallationAction.Delete;

                        case "/r":
                        case "/repair":
                            return InstallationAction.Repair;

                        // /quiet maps to Install, so a command line built by Get for a silent
                        // install reads back with Install as its action.
                        case "/qn":
                        case "/quiet":
                            return InstallationAction.Install;

                        case "/?":
                        case "/help":
                            return InstallationAction.Help;
                    }
                }

                return InstallationAction.No;
            }
        }

        /// <summary>
        /// Builds the line from Program state rather than from this instance's arguments: the
        /// quoted executable path, then /lang= and /installtype= with quoted values. With standard
        /// Windows argument splitting those quotes are removed, so /installtype="ServerClient"
        /// reads back as ServerClient and INSTALLTYPE matches it case-insensitively. Switches such
        /// as /debug or /norestart are not carried over.
        /// </summary>
        internal static string Get()
        {
            var strCommand =
                "\"" + System.Windows.Forms.Application.ExecutablePath + "\""
                + " " + ParamNames.Lang + "\"" + Program.CurrentLanguage + "\""
                + " " + ParamNames.Installtype + "\"" + Program.CurrentInstallType + "\"";

            if (Program.IsSilentInstall)
                strCommand += " /quiet";

            // Reads the flag from Program.CmdParams, so that instance must exist before Get is
            // called.
            if (Program.CmdParams.noOSCheck)
                strCommand += " " + ParamNames.NoOsCheck;
            return strCommand;
        }
    }
}
