/*
 * A base class for helpers that build property grid attributes for browsing files and folders on
 * the remote file system of a unit's node. The file system is looked up only when first needed.
 * Every attribute set begins with a FileSystemAttribute that holds the same Lazy.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.Utility.DependencyInjector;
using DynamicData.Kernel;
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public abstract class FileSystemExtender
    {
        /// <summary>
        /// The lookup runs at most once per instance, and a null result is cached just like a real
        /// one.
        /// </summary>
        private readonly Lazy<INodeRemoteFileSystem> _fileSystem;

        protected FileSystemExtender(IUnitTypeDescriptor unit)
        {
            _fileSystem = new Lazy<INodeRemoteFileSystem>(() => getFileSystemByUnit(unit));
        }

        protected Attribute[] CreateFolderBrowserAttributes()
        {
            return new Attribute[]
                   {
                       CreateFileSystemAttribute(),
                       new EditorAttribute(typeof(FolderBrowserEditor), typeof(UITypeEditor)),
                   };
        }

        /// <summary>
        /// Unlike the plain file variant, this one also adds a type converter for remote file
        /// values.
        /// </summary>
        protected Attribute[] CreateRemoteFileBrowserAttributes(string filterDescription, string filterExpression)
        {
            return new Attribute[]
                   {
                       CreateFileSystemAttribute(),
                       new TypeConverterAttribute(typeof(RemoteFileTypeConverter)),
                       new FileBrowserFilterAttribute(filterDescription, filterExpression),
                       new EditorAttribute(typeof(RemoteFileBrowserEditor), typeof(UITypeEditor)),
                   };
        }

        protected Attribute[] CreateFileBrowserAttributes(string filterDescription, string filterExpression)
        {
            return new Attribute[]
                   {
                       CreateFileSystemAttribute(),
                       new FileBrowserFilterAttribute(filterDescription, filterExpression),
                       new EditorAttribute(typeof(FileBrowserEditor), typeof(UITypeEditor)),
                   };
        }

        /// <summary>
        /// Finds the root collection for the unit's domain, then the unit's Node ancestor, then
        /// looks up that node by display id. It returns null if there is no Node ancestor or if the
        /// lookup misses.
        /// </summary>
        private static INodeRemoteFileSystem getFileSystemByUnit(IUnitTypeDescriptor unit)
        {
            var rootContainer = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(unit.Domain);
            var node = unit.GetParentOfType(UnitType.Node);
            if (node == null)
            {
                return null;
            }

            var optional = rootContainer.DomainComponentCollections.Nodes.Lookup(node.DisplayId);
            return optional.ValueOrDefault()?.RemoteFileSystem;
        }

        /// <summary>
        /// Passes the Lazy itself, not its value, so building attributes does not trigger the
        /// lookup.
        /// </summary>
        protected FileSystemAttribute CreateFileSystemAttribute()
        {
            return new FileSystemAttribute(_fileSystem);
        }
    }
}
