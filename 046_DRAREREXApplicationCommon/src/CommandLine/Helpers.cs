/*
 * Parses command-line arguments with the CommandLine library and passes the parsed object to a
 * caller-supplied handler, returning that handler's int as the result. The public ParseArgsAndRun
 * overloads all funnel into the three-type version, filling unused verb slots with a dummy
 * handler. A first argument not starting with "-" selects verb parsing; otherwise options are
 * parsed. On failure, help or error text goes to both the log and the console through Print, and 1
 * is returned. Every parse uses silentParser, a freshly built case-insensitive parser whose own
 * help output is switched off.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using CommandLine;
using CL = CommandLine;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;

namespace DRAREREX.Application.Common.CommandLine
{
    public static class Helpers
    {
        /// <summary>
        /// Set by each ParseArgsAndRun call and null before the first; error output appends it so
        /// the failing arguments are shown.
        /// </summary>
        public static string CmdLine { get; private set; }

        /// <summary>
        /// Reads command line parameter with no verbs (=parameters directly)
        /// </summary>
        public static int ParseArgsAndRun<TOptions>(string[] args, Func<TOptions, int> optionsFunc)
        {
            // The object-typed dummy fills the verb slot; it is reached only through the verb
            // branch, when the first argument does not start with "-".
            return ParseArgsAndRun<TOptions, object>(args, optionsFunc, verbFunc1:verbFuncDummy<object>);
        }

        /// <summary>
        /// Reads command line parameter with one verb (double description)
        /// </summary>
        public static int ParseArgsAndRun<TOptions, TVerb1>(string[] args, Func<TOptions, int> optionsFunc, Func<TVerb1, int> verbFunc1)
        {
            return ParseArgsAndRun<TOptions, TVerb1, object>(args, optionsFunc, verbFunc1, verbFunc2:verbFuncDummy<object>);
        }

        /// <summary>
        /// Reads command line parameter with one or two verbs (triple description)
        /// </summary>
        public static int ParseArgsAndRun<TOptions, TVerb1, TVerb2>(string[] args, Func<TOptions, int> optionsFunc, Func<TVerb1, int> verbFunc1, Func<TVerb2, int> verbFunc2)
        {
            // Arguments containing a space are wrapped in quotes, e.g. ["-f", "my file"] becomes
            // -f "my file".
            CmdLine = string.Join(" ", args.Select(a => a.Contains(" ") ? "\"" + a + "\"" : a));
            int result;
            // An empty array takes the options branch; "run -x" is treated as a verb, "-x run" as
            // options.
            bool isVerb = args.Length > 0 && !args[0].StartsWith("-");
            if (isVerb)
            {
                var res = parseVerbs<TVerb1, TVerb2>(args);
                // MapResult calls verbFunc1 or verbFunc2 depending on which verb type was matched;
                // a parse failure yields 1 after help or errors are printed.
                result = res.MapResult(verbFunc1, verbFunc2, errs => displayHelpAndReturnErrCode<object, TOptions, TVerb1, TVerb2>(res, errs));
            }
            else
            {
                var res = parseOptions<TOptions>(args);
                result = res.MapResult(optionsFunc, errs => displayHelpAndReturnErrCode<TOptions, TOptions, TVerb1, TVerb2>(res, errs));
            }

            return result;
        }

        public static string ToString(object options)
        {
            // SkipDefault leaves out options whose values equal their defaults, so only set values
            // appear in the produced command line.
            return silentParser.FormatCommandLine(options, settings => settings.SkipDefault = true);
        }

        //dummy verb func
        private static int verbFuncDummy<TVerb>(TVerb opts) 
        {
            // Returns -1 if ever invoked, which differs from the error code 1.
            return -1;
        }

        private static int displayHelpAndReturnErrCode<TResult, TOptions, TVerb1, TVerb2>(CL.ParserResult<TResult> result, IEnumerable<CL.Error> errs)
        {
            displayHelp<TResult, TOptions, TVerb1, TVerb2>(result, errs);
            return 1; //1 -> error
        }

        private static void displayHelp<TResult, TOptions, TVerb1, TVerb2>(CL.ParserResult<TResult> result, IEnumerable<CL.Error> errs)
        {
            // Help and version requests are logged at debug level, not as errors. If a help verb
            // was matched (e.g. "help run"), help for that result is printed; otherwise the
            // combined verb and option help from getCommandLineHelp is printed.
            if (CL.HelpTextExtensions.IsHelp(errs) || CL.HelpTextExtensions.IsVersion(errs))
            {
                var help = errs.OfType<CL.HelpVerbRequestedError>().FirstOrDefault();
                LogDebug(help != null && help.Matched
                             ? CL.Text.HelpText.AutoBuild(result, h =>
                                 {
                                     h.AdditionalNewLineAfterOption = false;
                                     h.AutoHelp = false;
                                     h.AutoVersion = false;
                                     return CL.Text.HelpText.DefaultParsingErrorsHandler(result, h);
                                 }, 80)
                             : getCommandLineHelp<TOptions, TVerb1, TVerb2>());
                return;
            }

            // Real parse errors are turned into text by the default error handler, with no
            // automatic help or version entries, wrapped at 80 columns and trimmed before logging
            // as an error.
            var errText = CL.Text.HelpText.AutoBuild(
                result, 
                h => {
                    h.AdditionalNewLineAfterOption = false;
                    h.AutoHelp = false;
                    h.AutoVersion = false;
                    return CL.Text.HelpText.DefaultParsingErrorsHandler(result, h);
                }, e => e, false, 80)
                .ToString().TrimEnd();

            LogError(errText + Environment.NewLine + Environment.NewLine +
                "Command line arguments:" + Environment.NewLine + 
                "  " + CmdLine);
        }

        private static string getCommandLineHelp<TOptions, TVerb1, TVerb2>()
        {
            // Converts the help text to a string and deletes every match of the pattern, with ^
            // and $ matching at each line.
            Func<CL.Text.HelpText, string, string> RemoveRegex = (helpText, regex) => Regex.Replace(helpText.ToString(), regex, string.Empty, RegexOptions.Multiline);
            
			var help = new StringBuilder();
			// CommandLine.CommandLine help
            var vh = CL.Text.HelpText.AutoBuild<object>(parseVerbs<TVerb1, TVerb2>(new string[] { "help" }), 80);
            // Removes runs of blank lines from the verb list.
            help.AppendLine(RemoveRegex(vh, @"^\s*$[\r\n]+^\s*$[\r\n]*"));

			// command help
            var oh = CL.Text.HelpText.AutoBuild<TOptions>(parseOptions<TOptions>(new[] { "--help" }), h => h, e => null);
            oh.Heading = string.Empty;
            oh.Copyright = string.Empty;
            // Removes every blank line from the options help.
            help.AppendLine(RemoveRegex(oh, @"^\s*$[\r\n]*"));

            return help.ToString();
        }

        private static CL.ParserResult<object> parseVerbs<TVerb1, TVerb2>(string[] args)
        {
            return silentParser.ParseArguments<TVerb1, TVerb2, object>(args);
        }

        private static CL.ParserResult<TOptions> parseOptions<TOptions>(string[] args)
        {
            return silentParser.ParseArguments<TOptions>(args);
        }

        private static CL.Parser silentParser {
            get {
                // A new parser is built on each access, so no state carries over between parses.
                // With HelpWriter null the library writes nothing itself, leaving all output to
                // Print.
                return new CL.Parser(configuration => 
                {
                    configuration.HelpWriter = null;
                    configuration.CaseSensitive = false;
                    configuration.CaseInsensitiveEnumValues = true;
                });
            }
        }

        public static void LogError(string text)
        {
            Print(text, "Error:", DRAREREX.Framework.BaseUtils.Logging.Log.Error);
        }

        public static void LogInfo(string text)
        {
            Print(text, string.Empty, DRAREREX.Framework.BaseUtils.Logging.Log.Info);
        }

        public static void LogDebug(string text)
        {
            Print(text, string.Empty, DRAREREX.Framework.BaseUtils.Logging.Log.Debug);
        }

        public static void Print(string text, string stdoutPrefix, Action<string> LogAction)
        {
            // The log entry gets a header line; the console line gets the prefix, e.g. "Error:
            // ..." for LogError and no prefix for info or debug.
            LogAction("Command line log:" + Environment.NewLine + text + Environment.NewLine);
            Console.WriteLine((string.IsNullOrEmpty(stdoutPrefix) ? text : stdoutPrefix + " " + text));
        }
    }
}
