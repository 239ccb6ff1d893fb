/*
 * Attribute that records a file-browser filter as a display description and a filter expression;
 * the constructor stores both as given, and they can't be changed afterwards.
 */
namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    using global::System;

    public class FileBrowserFilterAttribute : Attribute
    {
        public FileBrowserFilterAttribute(string filterDescription, string filterExpression)
        {
            FilterDescription = filterDescription;
            FilterExpression = filterExpression;
        }

        public string FilterExpression { get; private set; }
        public string FilterDescription { get; private set; }
    }
}
