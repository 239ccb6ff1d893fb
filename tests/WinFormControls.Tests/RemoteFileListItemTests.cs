using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls;
using Moq;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// A path of the remote file list editor is chosen in the remote file browser on the file system of the list
    /// property being edited: the item's FilePath carries that property's FileSystemAttribute where
    /// FileBrowserEditor.GetFileSystem reads it (a PropertyDescriptorWrapper's wrapped property), and a sound file's
    /// item offers the audio filter.
    /// </summary>
    [TestFixture]
    public class RemoteFileListItemTests
    {
        [Test]
        public void ItemsPathIsBrowsedOnTheListsFileSystemAndASoundFileGetsTheAudioFilter()
        {
            var fileSystem = new FileSystemAttribute(new Lazy<INodeRemoteFileSystem>(() => Mock.Of<INodeRemoteFileSystem>()));
            var listProperty = TypeDescriptor.CreateProperty(typeof(Holder), nameof(Holder.Files), typeof(string[]),
                fileSystem, new EditorAttribute(typeof(StringListValueEditor), typeof(UITypeEditor)));
            var context = Mock.Of<ITypeDescriptorContext>(c => c.PropertyDescriptor == new PropertyDescriptorWrapper(listProperty));

            var item = new AudioRemoteFileListItem(@"\\node\sounds\a.wav", context);
            var filePath = TypeDescriptor.GetProperties(item)[nameof(RemoteFileListItem.FilePath)];

            var wrapped = ((PropertyDescriptorWrapper)filePath).WrappedProperty;
            Assert.That(wrapped.Attributes.OfType<FileSystemAttribute>().Single(), Is.SameAs(fileSystem));
            Assert.That(filePath.GetEditor(typeof(UITypeEditor)), Is.InstanceOf<RemoteFileBrowserEditor>());
            Assert.That(filePath.Attributes.OfType<IFileBrowserFilterAttribute>().Single(), Is.InstanceOf<ComputationalFileBrowserFilterAttribute>());

            string changed = null;
            item.PropertyChanged += (s, e) => changed = e.PropertyName;
            filePath.SetValue(item, @"\\node\sounds\b.wav");
            Assert.That(item.FilePath, Is.EqualTo(@"\\node\sounds\b.wav"));
            Assert.That(item.FileName, Is.EqualTo("b.wav"));
            Assert.That(changed, Is.EqualTo(nameof(RemoteFileListItem.FilePath)));
        }

        private class Holder
        {
            public string[] Files { get; set; }
        }
    }
}
