/*
 * Shows the settings of a speaker that belongs directly to a host. The "AudioFiles" list is
 * displayed as semicolon-separated text. Every time that list changes, each path is checked to see
 * whether it is rooted, and an error is set on the grid property for the first path that is not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
    using DRAREREX.Framework.Utility;

    using Drarerex.Ngp.BusinessLayer.Configuration;

    using garvito.ngp.BusinessLayer;

    public sealed class SpeakerOfHostTypeDescriptor : SettingsTypeDescriptor, IHostableTypeDescriptor
    {
        public IHost Host { get; private set; }

        public SpeakerOfHostTypeDescriptor(ISettings speakerSettings, IHost speakerHost)
            : base(speakerSettings)
        {
            Host = Guard.ArgumentNotNull(speakerHost, "speakerHost");
            InitializePropertyDescriptors();
        }

        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            // The base handler runs first, and the path check and status update follow it.
            base.OnObjectPropertyChanged(args);
            if (args.PropertyName == "AudioFiles")
            {
                var audioFilePathCollection = args.Value as string[];
                // audioFilePathCollection is null when the value is not a string[]. The first path
                // that is not rooted sets the error and ends the check, so later paths cannot clear it.
                foreach (var audioFilePath in audioFilePathCollection ?? new string[0])
                {
                    // Example: for ["C:\a.wav", "b.wav"], the first path resets the error and the
                    // second sets it with "b.wav" in the message.
                    if (!Path.IsPathRooted(audioFilePath))
                    {
                        args.PropertyDescriptor.SetError(string.Format(StringResources.Global_IncorrectFilePath, audioFilePath),
                            audioFilePathCollection);
                        break;
                    }
                    else
                    {
                        args.PropertyDescriptor.ResetError();
                    }
                }
                // The editing status is recomputed after the error state for the new list has been
                // updated.
                EditingStatus = HasChanges();
            }
        }

        protected override IList<Attribute> AddAdditionalAttributesTo(ISettingsProperty property)
        {
            var attributeCollection = base.AddAdditionalAttributesTo(property);
            // Matched case-insensitively, so the array is shown as one semicolon-joined line by
            // FileListTypeConverter.
            if (property.Name.Equals("AudioFiles", StringComparison.InvariantCultureIgnoreCase))
            {
                attributeCollection.AddRange(new Attribute[] { new TypeConverterAttribute(typeof(FileListTypeConverter)) });
            }
            return attributeCollection;
        }
    }
}
