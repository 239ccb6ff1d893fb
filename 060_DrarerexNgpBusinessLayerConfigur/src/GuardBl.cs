/// <summary>
/// Static guard helpers that take any argument list: each void method returns without acting on its
/// arguments, and the two generic methods return their first argument as passed, leaving the name
/// string unused.
/// </summary>
public class GuardBl {
    public static void Verify (params object [] o)
    {
    }

    public static void Fail (params object [] o)
    {
    }

    public static void Assert (params object [] o)
    {
    }

    public static void LogAndAssert (params object [] o)
    {
    }

    public static void LogAndFail (params object [] o)
    {
    }

    public static void RegisterException (params object [] o)
    {
    }

    public static void ThrowValueNotSupported (params object [] o)
    {
    }

    public static T ArgumentNotNull<T> (T t, string n)
    {
        return t;
    }

    public static T ArgumentNotNullOrEmpty<T> (T t, string n)
    {
        return t;
    }
}
