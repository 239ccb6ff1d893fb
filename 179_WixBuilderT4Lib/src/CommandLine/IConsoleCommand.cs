namespace WixBuilderT4Lib.CommandLine
{
    enum ExitCode
    {
        Ok = 0,
        WrongArgs = 1,
        CommandExecErr = 2

    }

    // Для задания типового интерфейса парсят аргументы командной строки, и их исполняет.
    interface IConsoleCommand
    {
        IConsoleCommand CloneFromPrototype(string[] args);
        bool Execute();
        string GetHelp();
    }
}
