/*
 * Base for console commands that work as prototypes. An instance built with no arguments serves
 * for help text and as the source for CloneFromPrototype. CloneFromPrototype creates a new
 * instance from the arguments and returns null unless their count matches RawArgsCount and the
 * first one equals the class name. Execute logs a start message, runs DoExecute, and turns any
 * exception into a logged error and a false result.
 */
using System;


namespace WixBuilderT4Lib.CommandLine
{
    abstract class ConsoleCommand : IConsoleCommand
    {
        protected ConsoleCommand() : this(new string[] { })
        {
        }

        protected ConsoleCommand(string[] args)
        {
            RawArgs = args;
        }

        public bool Execute()
        {
            try
            {
                Program.ConsoleLogInfo(MsgBeforeExecute);
                DoExecute();
            }
            catch (Exception ex)
            {
                Program.ConsoleLogError(ex, MsgOnErrorInExecute + " " + ex.Message);
                return false;
            }
            return true;
        }

        public IConsoleCommand CloneFromPrototype(string[] args)
        {
            ConsoleCommand command = DoClone(args);
            if (!command.IsCorrect)
                return null;
            return command;
        }

        public string GetHelp()
        {
            string argsHelp = DoGetHelpArgs();
            string argsDescription = DoGetHelpDescription();

            string argsDelimiterlimit = string.IsNullOrEmpty(argsHelp) ? string.Empty : " ";
            string descriptionNewLine = string.IsNullOrEmpty(argsDescription) ? string.Empty : Environment.NewLine + "    ";

            // For example "  StripUtf8Bom <file_path>", then a newline and four spaces before the
            // description.
            return "  " + GetType().Name + argsDelimiterlimit + argsHelp + descriptionNewLine + argsDescription;
        }

        protected virtual bool IsCorrect
        {
            get
            {
                // The length is checked first, so RawArgs[0] is only read once the count matches.
                // For example ["StripUtf8Bom", "a.txt"] passes for StripUtf8Bom, whose count is 2.
                return RawArgs.Length == RawArgsCount && RawArgs[0] == GetType().Name;
            }
        }

        protected readonly string[] RawArgs;
        protected abstract int RawArgsCount { get; }

        protected abstract string DoGetHelpArgs();
        protected abstract string DoGetHelpDescription();
        protected abstract void DoExecute();
        protected abstract ConsoleCommand DoClone(string[] args);

        protected abstract string MsgBeforeExecute { get; }
        protected abstract string MsgOnErrorInExecute { get; }
    }
}
