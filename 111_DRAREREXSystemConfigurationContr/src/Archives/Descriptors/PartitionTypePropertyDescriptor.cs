/*
 * Exposes an archive file type as a property-grid value and raises PropertyChanged each time a
 * value is set, so listeners can react to the change.
 */
using System;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public class PartitionTypePropertyDescriptor : ValuePropertyDescriptor
    {
        public PartitionTypePropertyDescriptor(string name, ArchiveFileType archiveFileType, Attribute[] attributes)
            : base(name, archiveFileType, attributes)
        {
        }

        public ArchiveFileType FileType
        {
            // Casts the stored value back to ArchiveFileType, so a value of any other type would
            // throw InvalidCastException here.
            get { return (ArchiveFileType)GetValue(null); }
        }

        /// <summary>Raised after the file type is set (111's older VolumePropertyDescriptor follows it).</summary>
        public event EventHandler PropertyChanged;

        public override void SetValue(object component, object value)
        {
            base.SetValue(component, value);
            // Raised only after base.SetValue returns, so handlers run after the base store.
            PropertyChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
