/*
 * Property-grid descriptor for export-agent settings that orders properties with an
 * ExportAgentSettingOrderer. It checks the video and image directory properties whenever they
 * change, and attaches remote folder and file browser editors to the directory and watermark
 * properties. The file-system attributes wrap Host.RemoteFileSystem in a Lazy, so Host is read
 * when an editor first needs the file system, not when the attributes are built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors.Orderers;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Services;
using Nbl = DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;


namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public sealed class ExportAgentTypeDescriptor : SortedSettingsTypeDescriptor, IHostableTypeDescriptor
    {
        public ExportAgentTypeDescriptor(ISettings speakerSettings, IHost host)
            : base(speakerSettings, new ExportAgentSettingOrderer())
        {
            Host = host;
            // Host is assigned first. The attribute lambdas read it only later, when the Lazy is
            // evaluated.
            InitializePropertyDescriptors();
        }

        #region IHostTypeDescriptor Members

        public IHost Host { get; set; }

        #endregion

        #region Property Changed

        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            base.OnObjectPropertyChanged(args);

            // Only these two names are checked, by exact match. A relative path such as
            // "exports\video" gets an error, while a rooted path such as "C:\exports" clears it.
            // EditingStatus is then recomputed.
            if (args.PropertyName == "VideoDir" || args.PropertyName == "ImageDir")
            {
                var value = args.Value as string;
                // A null or non-string value gives a null string here, which counts as not rooted
                // and sets the error.
                if (!Path.IsPathRooted(value))
                {
                    string error = String.Format(StringResources.Global_IncorrectFilePath, value);
                    args.PropertyDescriptor.SetError(error, value);
                }
                else
                {
                    args.PropertyDescriptor.ResetError();
                }
                EditingStatus = HasChanges();
            }
        }

        #endregion

        protected override IList<Attribute> AddAdditionalAttributesTo(ISettingsProperty property)
        {
            var list = base.AddAdditionalAttributesTo(property);

            // Names are matched case-insensitively here, while the change handler compares them
            // exactly.
            if (property.Name.Equals("ImageDir", StringComparison.InvariantCultureIgnoreCase) || property.Name.Equals("VideoDir", StringComparison.InvariantCultureIgnoreCase))
            {
                list.AddRange(new Attribute[]
					                  {
                                          new Nbl.FileSystemAttribute(new Lazy<INodeRemoteFileSystem>(() => Host.RemoteFileSystem)),
						                  new Nbl.FileBrowserFilterAttribute(StringResources. FolderBrowserAttributeCreator_FilterDescription, "^$"),
                                          new EditorAttribute(typeof(Nbl.FolderBrowserEditor), typeof (UITypeEditor)),
					                  });
            }

            // The watermark property gets a remote-file converter and a file browser filtered to
            // the watermark file extensions.
            if (property.Name.Equals("WatermarkImage", StringComparison.InvariantCultureIgnoreCase))
            {
                list.AddRange(new Attribute[]
	                                  {
                                          new Nbl.FileSystemAttribute(new Lazy<INodeRemoteFileSystem>(() => Host.RemoteFileSystem)),
                                          new TypeConverterAttribute(typeof(Nbl.RemoteFileTypeConverter)),
                                          new Nbl.FileBrowserFilterAttribute(StringResources.ExportAgentTypeDescriptor_FilterDescription, FileFilterHelper.FileBrowserFilterExpression(FileSystemConsts.WATERMARK_FILE_EXTENSIONS)), 
                                          new EditorAttribute(typeof(Nbl.RemoteFileBrowserEditor), typeof (UITypeEditor))
                                      });
            }
            return list;
        }
    }
}
