/*
 * An attribute that holds a file-dialog filter description and expression. FileBrowserEditor finds
 * it through IFileBrowserFilterAttribute and passes both strings to FileBrowserController.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class FileBrowserFilterAttribute : Attribute, IFileBrowserFilterAttribute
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
