/*
 * Exception for a path that is not a directory; it keeps the path and prints it in ToString.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
    using System;

    public class NotDirectoryException : Exception
    {
        public NotDirectoryException(string message, string path) : base(message)
        {
            Path = path;
        }

        public override string Message => base.Message ?? (Path != null ? "Cannot get space info for the path '" + Path + "'. It's not a directory." : base.Message);

        /// <summary>
        /// Private, so the path is visible only through ToString.
        /// </summary>
        private string Path { get; }

        /// <summary>
        /// Builds the type name and message, then the path on its own line if it is non-empty, then
        /// " ---&gt; " with the inner exception, then the stack trace.
        /// </summary>
        public override string ToString()
        {
            string str = GetType().FullName + ": " + Message;
            if (!string.IsNullOrEmpty(Path))
                str = str + Environment.NewLine + "Path: " + Path;
            if (InnerException != null)
                str = str + " ---> " + InnerException.ToString();
            if (StackTrace != null)
                str = str + Environment.NewLine + StackTrace;
            return str;
        }
    }
}
