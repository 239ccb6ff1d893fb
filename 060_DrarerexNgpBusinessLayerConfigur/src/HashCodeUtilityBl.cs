/// <summary>
/// Combines hash codes by adding each value's hash to a zero seed.
/// </summary>
public class HashCodeUtilityBl
{
    public static int SEED
    {
        get { return 0; }
    }

    public static int Hash<T>(int h, T t)
    {
        return h + t.GetHashCode();
    }
}
