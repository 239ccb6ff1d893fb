using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// One path of RemoteFileListEditorView's list. Its FilePath is chosen in the remote file browser
    /// (RemoteFileBrowserEditor) on the file system and filter that the edited list property carries
    /// (the parent context's attributes), so the item's property grid browses the same node's files.
    /// </summary>
    public class RemoteFileListItem : CustomTypeDescriptor, IRemoteFileListItem
    {
        private readonly ITypeDescriptorContext _parent;
        private string _filePath;

        public RemoteFileListItem(string filePath, ITypeDescriptorContext parent)
            : base(TypeDescriptor.GetProvider(typeof(object)).GetTypeDescriptor(typeof(object)))
        {
            _filePath = filePath ?? string.Empty;
            _parent = parent;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string FilePath
        {
            get => _filePath;
            set
            {
                _filePath = value ?? string.Empty;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FilePath)));
            }
        }

        /// <summary>
        /// The last part of the path as the node names it, after a '\\' or a '/'.
        /// </summary>
        public string FileName => FilePath.Substring(FilePath.LastIndexOfAny(new[] { '\\', '/' }) + 1);

        public string Extension => Path.GetExtension(FileName);

        /// <summary>
        /// Not known for a path of another node: empty.
        /// </summary>
        public string SizeBytes => string.Empty;

        /// <summary>
        /// The filter the browser offers: the list property's own, unless a derived item names one.
        /// </summary>
        protected virtual Attribute FilterAttribute => null;

        public override string ToString() => FilePath;

        public override object GetPropertyOwner(PropertyDescriptor pd) => this;

        public override PropertyDescriptorCollection GetProperties() => GetProperties(null);

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            var inherited = _parent?.PropertyDescriptor?.Attributes.Cast<Attribute>()
                .Where(a => !(a is EditorAttribute) && !(a is TypeConverterAttribute) && !(FilterAttribute != null && a is IFileBrowserFilterAttribute))
                ?? Enumerable.Empty<Attribute>();
            var extra = new Attribute[] { new EditorAttribute(typeof(RemoteFileBrowserEditor), typeof(UITypeEditor)), FilterAttribute };
            var filePath = TypeDescriptor.CreateProperty(GetType(), nameof(FilePath), typeof(string),
                inherited.Concat(extra.Where(a => a != null)).ToArray());
            return new PropertyDescriptorCollection(new PropertyDescriptor[] { new PropertyDescriptorWrapper(filePath) });
        }
    }

    /// <summary>
    /// A sound file of the list: the browser shows audio files.
    /// </summary>
    public class AudioRemoteFileListItem : RemoteFileListItem
    {
        public AudioRemoteFileListItem(string filePath, ITypeDescriptorContext parent)
            : base(filePath, parent)
        {
        }

        protected override Attribute FilterAttribute =>
            new ComputationalFileBrowserFilterAttribute(StringResources.FilterName_AudioFile, FileBrowserFilterType.Audio);
    }
}
