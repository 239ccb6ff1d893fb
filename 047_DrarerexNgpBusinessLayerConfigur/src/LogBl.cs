/*
 * Static logging calls by severity, each taking a format string followed by its arguments as a
 * params array.
 */
using System.Diagnostics;

public class LogBl
{
    public static void Error(params object[] o)
    {
    }

    public static void Debug(params object[] o)
    { 
    }

    public static void Warn(params object[] o)
    {
    }

    public static void Info(params object[] o)
    {
    }
}
