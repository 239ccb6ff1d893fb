/*
 * Extends the camera child descriptor for a speaker attached to a camera. It keeps the speaker's
 * host, and it gives the "AudioFile" property a remote file browser over that host's file system,
 * filtered to audio extensions. Its camera property appears whenever a parent camera is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.Utility;

    using Drarerex.Ngp.BusinessLayer.Configuration;

    using garvito.ngp.BusinessLayer;
    using DRAREREX.BusinessLayer.Contracts.Services;
    using Nbl = DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;

    public sealed class SpeakerOfCameraTypeDescriptor : ChildComponentOfCameraTypeDescriptor, IHostableTypeDescriptor
    {
        public IHost Host { get; private set; }

        public SpeakerOfCameraTypeDescriptor(ISettings speakerSettings, IHost speakerHost, IDeviceComponent camera)
            : base(speakerSettings, camera)
        {
            // Host is assigned before InitializePropertyDescriptors runs, so any code that reads
            // Host while the descriptors are being built already sees it.
            Host = Guard.ArgumentNotNull(speakerHost, "speakerHost");
            InitializePropertyDescriptors();
        }

        #region Overrides of SettingsTypeDescriptor
        protected override IList<Attribute> AddAdditionalAttributesTo(ISettingsProperty property)
        {
            var attributeCollection = base.AddAdditionalAttributesTo(property);
            // Matched case-insensitively. The file system is taken lazily from Host, so it is only
            // read when the browser first uses it.
            if (property.Name.Equals("AudioFile", StringComparison.InvariantCultureIgnoreCase))
            {
                attributeCollection.AddRange(new Attribute[]
                {
                    new Nbl.FileSystemAttribute(new Lazy<INodeRemoteFileSystem>(() => Host.RemoteFileSystem)), new TypeConverterAttribute(typeof(Nbl.RemoteFileTypeConverter)),
                    new Nbl.FileBrowserFilterAttribute(StringResources.FilterName_AudioFile, FileFilterHelper.FileBrowserFilterExpression(FileSystemConsts.AUDIO_FILE_EXTENSIONS)),
                    new EditorAttribute(typeof(Nbl.RemoteFileBrowserEditor), typeof(UITypeEditor))
                });
            }
            return attributeCollection;
        }

        /// <summary>
        /// Replaces the base rule of an ICamera on an IP server: any non-null parent is enough. The
        /// camera list is then built from ParentCamera.Host.
        /// </summary>
        protected override bool CameraPropertyNeeded()
        {
            return ParentCamera != null;
        }
        #endregion
    }
}
