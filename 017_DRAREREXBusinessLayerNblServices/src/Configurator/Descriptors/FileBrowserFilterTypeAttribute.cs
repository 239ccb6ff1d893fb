/*
 * Tags a member with a FileBrowserFilterType. The type is fixed in the constructor, and the
 * private setter stops outside code from changing it.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class FileBrowserFilterTypeAttribute : Attribute
    {
        public FileBrowserFilterTypeAttribute(FileBrowserFilterType fileFilterType)
        {
            FileFilterType = fileFilterType;
        }

        public FileBrowserFilterType FileFilterType { get; private set; }
    }
}
