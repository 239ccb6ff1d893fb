/*
 * Exposes, as a property-grid entry, whether an archive volume should be formatted, and keeps a
 * linked archive-size descriptor in step with it. The constructor subscribes to the volume
 * descriptor's PropertyChanged event. Each change works out the flag and read-only state from the
 * volume's file type, file and existing size, then goes through SetValue. SetValue stores the flag
 * and calls updateArchiveSizeProperty, which pushes the result on to the size descriptor.
 */
using System;
using System.ComponentModel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public class VolumeShouldBeFormattedPropertyDescriptor : ValuePropertyDescriptor, IVolumeShouldBeFormattedPropertyDescriptor
    {
        private readonly ArchiveSizePropertyDescriptor _archiveSizePropertyDescriptor;
        private readonly VolumePropertyDescriptor _volumePropertyDescriptor;

        /// <summary>
        /// Set only by the volume change handler. It is true when the volume is a file whose
        /// existing size is 0, which locks the flag to true.
        /// </summary>
        private bool _isReadOnly;

        public VolumeShouldBeFormattedPropertyDescriptor(string name, bool shouldBeFormatted,
                                                            ArchiveSizePropertyDescriptor archiveSizePropertyDescriptor,
                                                            VolumePropertyDescriptor volumePropertyDescriptor,
                                                            Attribute[] attributes)
            : base(name, shouldBeFormatted, attributes)
        {
            ShouldBeFormatted = shouldBeFormatted;

            _archiveSizePropertyDescriptor = Guard.ArgumentNotNull(archiveSizePropertyDescriptor, "archivePropertyDescriptor");
            _volumePropertyDescriptor = Guard.ArgumentNotNull(volumePropertyDescriptor, "volumePropertyDescriptor");

            _volumePropertyDescriptor.PropertyChanged += volumePropertyDescriptor_PropertyChanged;
            // Runs once up front so the archive-size descriptor matches the initial flag before
            // any volume change arrives.
            updateArchiveSizeProperty();
        }

        #region PropertyDescriptor implementation

        public override object GetValue(object component)
        {
            return ShouldBeFormatted;
        }

        public override bool IsReadOnly
        {
            get { return _isReadOnly; }
        }

        public override void SetValue(object component, object value)
        {
            ShouldBeFormatted = (bool)value;
            updateArchiveSizeProperty();
        }

        #endregion

        #region IVolumeShouldBeFormattedPropertyDescriptor implementation

        public bool ShouldBeFormatted { get; set; }

        public IVolumePropertyDescriptor AssociatedVolumeDescriptor
        {
            get { return _volumePropertyDescriptor; }
        }

        #endregion

        private void updateArchiveSizeProperty()
        {
            if (ShouldBeFormatted)
            {
                _archiveSizePropertyDescriptor.DontFormatAchive = false;
                return;
            }

            _archiveSizePropertyDescriptor.DontFormatAchive = true;
            // When formatting is off, the archive size is taken from the existing file. Its byte
            // count is converted to gigabytes and overwrites the size descriptor's value.
            _archiveSizePropertyDescriptor.SetValue(null, UnitsConverter.ConvertBytesToGigabytes((ulong)_volumePropertyDescriptor.ExistingFileSize));
        }

        private void volumePropertyDescriptor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a file-type volume can force formatting: either no file is chosen, or the file
            // has size 0, which also makes the flag read-only. Every other case, including a
            // non-empty file, resets the flag to false.
            bool value = false;
            _isReadOnly = false;

            if (_volumePropertyDescriptor.FileType == ArchiveFileType.File)
            {
                if (_volumePropertyDescriptor.File == null)
                    value = true;
                else if (_volumePropertyDescriptor.ExistingFileSize == 0)
                {
                    _isReadOnly = true;
                    value = true;
                }
            }             

            SetValue(null, value);
        }
    }
}
