/*
 * Selects one console command from a fixed set of prototypes and runs it, then turns the result
 * into the process exit code. Each prototype is asked to clone itself from the command-line
 * arguments. It also holds the logging helpers, which write info lines and error lines that begin
 * with a source location taken from a stack frame.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WixBuilderT4Lib.CommandLine;

namespace WixBuilderT4Lib
{
    internal class Program
    {
        private static readonly IConsoleCommand[] KnownCommandPrototypes =
        {
            new StripUtf8Bom(),
            new GenerateNgpWxs(),
            new GenerateNgpIntegrity()
        };

        private static int Main(string[] args)
        {
            // A prototype that does not recognise the arguments yields null and is dropped, so
            // commands holds only the matching candidates.
            var commands = KnownCommandPrototypes
                .Select(c => c.CloneFromPrototype(args))
                .Where(cp => cp != null).ToArray();

            // Exit code 1 covers both argument problems, several matches or none. 2 means the
            // chosen command ran and reported failure, and 0 is success.
            if (commands.Length >= 2)
            {
                ConsoleLogError(
                    "Ambiguous command. Candidates:" + Environment.NewLine +
                    GetHelp(commands));
                return 1;
            }

            if (commands.Length == 0)
            {
                ConsoleLogError(
                    "Provide one of the following commands:" + Environment.NewLine +
                    GetHelp(KnownCommandPrototypes));
                return 1;
            }

            var command = commands[0];
            var isSuccess = command.Execute();
            if (!isSuccess)
                return 2;

            return 0;
        }

        public static void ConsoleLogInfo(string msg)
        {
            Console.WriteLine($"WixBuilderT4Lib: {msg}");
        }

        public static void ConsoleLogError(Exception ex, string msg)
        {
            var stackTrace = new StackTrace(ex, true);
            var fullMsg = $"{msg}{Environment.NewLine}" +
                          $"Exception Message: {ex.Message}{Environment.NewLine}" +
                          "---- Exception Stack: begin ----" +
                          $"{ex.StackTrace}{Environment.NewLine}" +
                          "---- Exception Stack: end ----";
            // Frame 0 of a trace built from the exception is where it was thrown, so the error
            // points at the throw site.
            ConsoleLogError(stackTrace.GetFrame(0), fullMsg);
        }

        public static void ConsoleLogError(string msg)
        {
            var stackTrace = new StackTrace();
            // Frame 1 skips this method and names its caller.
            ConsoleLogError(stackTrace.GetFrame(1), msg);
        }

        private static void ConsoleLogError(StackFrame frame, string msg)
        {
            // Writes text in the form file(line,column): error : message, the location-prefixed
            // form that build tools recognise as an error.
            Console.WriteLine($"{frame.GetFileName()}({frame.GetFileLineNumber()},{frame.GetFileColumnNumber()}): error : WixBuilderT4Lib : {msg}");
        }

        private static string GetHelp(IEnumerable<IConsoleCommand> commands)
        {
            return Environment.NewLine +
                   string.Join(Environment.NewLine + Environment.NewLine, commands.Select(c => c.GetHelp()))
                   + Environment.NewLine;
        }
    }
}
