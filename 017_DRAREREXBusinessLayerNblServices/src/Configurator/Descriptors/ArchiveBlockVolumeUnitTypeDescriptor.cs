/*
 * Describes a block-storage archive volume. It fixes the volume's schema and file system type at
 * construction, and it exposes a flag that is copied onto the unit when the volume is removed. It
 * adds the configuration unit's destruction arguments to the editable properties, and it builds
 * the volume file info from the display id and the stored credentials.
 */
using Norvivio.Bl.Config;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System.Linq;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class ArchiveBlockVolumeUnitTypeDescriptor : BaseArchiveVolumeUnitTypeDescriptor, IArchiveBlockVolumeUnitTypeDescriptor
    {
        private readonly IList<PropertyDescriptor> _destructionArgs;

        public ArchiveBlockVolumeUnitTypeDescriptor(IConfigUnit configUnit,
                                                    string domain,
                                                    EUnitDisplayMode displayMode,
                                                    IUnitTypeDescriptor parent)
                : base(configUnit, domain, displayMode, parent)
        {
            // The schema is derived only from the display id: a display id that IsSmbSharePath
            // accepts yields Remote, and any other yields Local.
            Schema = FileInfo.IsSmbSharePath(configUnit.DisplayId)
                         ? ArchiveVolumeSchema.Remote
                         : ArchiveVolumeSchema.Local;

            FileSystemType = EArchiveFileSystemType.Block;

            // The destruction arguments are copied into a new list here, so changes made to the
            // configuration unit's sequence after construction do not reach BuildExtraProperties.
            _destructionArgs = configUnit.DestructionArgs.ToList();
        }

        public bool RemoveVolumeFile
        {
            get => GetPropertyValue<bool>(PropertyName.RemoveVolumeFile);
            set => SetPropertyValue(PropertyName.RemoveVolumeFile, value);
        }

        protected override void BuildExtraProperties(List<global::System.ComponentModel.PropertyDescriptor> properties)
        {
            base.BuildExtraProperties(properties);
            // The base extra properties come first, and the destruction arguments are appended
            // after them, each wrapped with a null second argument.
            properties.AddRange(_destructionArgs.Select(property =>
                        CreatePropertyDescriptor(property, null)));
        }

        protected override void PrepareUnitRemoving(Norvivio.Bl.Config.Unit removed)
        {
            // The current flag value is attached to the removed unit, so the removal carries
            // whatever the user last set.
            removed.Properties.Add(new Property { Id = PropertyName.RemoveVolumeFile, Value = RemoveVolumeFile });
        }

        protected override IArchiveDomesticVolumeFileInfo GetVolumeFileInfo()
        {
            // The display id is used as the volume path, and the user and password come from the
            // descriptor's own properties.
            return new ArchiveDomesticVolumeFileInfo
            {
                Path = (string)DisplayId,
                User = GetPropertyValue<string>(PropertyName.User),
                Password = GetPropertyValue<string>(PropertyName.Password),
            };
        }
    }
}
