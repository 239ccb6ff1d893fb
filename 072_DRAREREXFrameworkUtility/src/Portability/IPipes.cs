namespace DRAREREX.Framework.Utility.Portability
{
    /// <summary>
    /// Names of the named pipes through which the running instances of one application talk.
    /// </summary>
    public interface IPipes
    {
        /// <summary>
        /// A new pipe name, unique to this call, that the other instances can find.
        /// </summary>
        string GetUniquePipeName();

        /// <summary>
        /// The pipe names of every running instance of this application, this one included.
        /// </summary>
        IEnumerable<string> ListAnyInstancePipes();
    }
}
