/*
 * Describes an object-file-system archive volume for the property grid. The constructor reads the
 * volume schema from the nested ConnectionParams property, sets the file system type to Object and
 * takes a copy of the unit's destruction arguments, which later appear as extra grid properties.
 * CreateAttributes hides, locks or masks certain properties, and PrepareUnitRemoving stamps the
 * erase-data choice onto a unit being removed. GetVolumeFileInfo supplies the path and credentials
 * that the base class loads lazily in UpdateVolumeFileAsync, but only for local and SMB schemas.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Norvivio.Bl.Archive;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.Contracts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.NblServices.Configurator.PropertySorters;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility.DependencyInjector;
using PropertyDescriptor = Norvivio.Bl.Config.PropertyDescriptor;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class ArchiveObjectVolumeUnitTypeDescriptor : BaseArchiveVolumeUnitTypeDescriptor, IArchiveObjectVolumeUnitTypeDescriptor
    {
	    private readonly IList<PropertyDescriptor> _destructionArgs;

	    public ArchiveObjectVolumeUnitTypeDescriptor(IConfigUnit configUnit, string domain,
            EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
            : base (configUnit, domain, displayMode, parent)
        {
            // A missing ConnectionParams property, value unit or Schema child makes this null at
            // any level. The next line then falls back to ArchiveVolumeSchema.Undefined through
            // its string conversion.
            var schemaProperty = configUnit.Properties.FirstOrDefault(p => p.Id == PropertyName.ConnectionParams)
                ?.ValueProperties?.Properties.FirstOrDefault(p => p.Id == PropertyName.Schema);
            Schema = (ArchiveVolumeSchema)(schemaProperty?.ValueString ?? (string)ArchiveVolumeSchema.Undefined);
            FileSystemType = EArchiveFileSystemType.Object;
            // The destruction arguments are copied to a list once, here. BuildExtraProperties
            // reuses the copy every time the grid properties are built.
            _destructionArgs = configUnit.DestructionArgs.ToList();

            Extenders.Add(new DefaultPropertySorter());
        }

        public string Label => GetPropertyValue<string>(PropertyName.Label);
        /// <summary>
        /// The value is stored as a grid property rather than in a field, so PrepareUnitRemoving
        /// reads whatever the user last set.
        /// </summary>
        public bool EraseVolumeData
        {
            get => GetPropertyValue<bool>(PropertyName.EraseVolumeData);
            set => SetPropertyValue(PropertyName.EraseVolumeData, value);
        }

        protected override void CreateAttributes(PropertyDescriptor property, List<Attribute> attributes)
        {
	        base.CreateAttributes(property, attributes);
	        var id = (PropertyName)property.Id;
	        // ConnectionParams is shown read-only, ReadOnly and Schema are hidden, the four
	        // credential fields are masked, and VolumeSize is displayed through the
	        // bytes-to-gigabytes converter.
	        if (id == PropertyName.ConnectionParams)
	        {
		        attributes.Add(new ReadOnlyAttribute(true));
	        }
	        else if (id == PropertyName.ReadOnly)
	        {
		        attributes.Add(new BrowsableAttribute(false));
	        }
	        else if (id == PropertyName.Schema)
	        {
		        attributes.Add(new BrowsableAttribute(false));
	        }
	        else if (id == PropertyName.Password)
	        {
		        attributes.Add(PasswordPropertyTextAttribute.Yes);
	        }
	        else if (id == PropertyName.AccessKeyId)
	        {
		        attributes.Add(PasswordPropertyTextAttribute.Yes);
	        }
	        else if (id == PropertyName.AccessKey)
	        {
		        attributes.Add(PasswordPropertyTextAttribute.Yes);
	        }
	        else if (id == PropertyName.SecretAccessKey)
	        {
		        attributes.Add(PasswordPropertyTextAttribute.Yes);
	        }
	        else if (id == PropertyName.VolumeSize)
	        {
		        attributes.Add(new TypeConverterAttribute(typeof(BytesToGigabytesTypeConverter)));
	        }
        }

        protected override void BuildExtraProperties(List<global::System.ComponentModel.PropertyDescriptor> properties)
        {
	        base.BuildExtraProperties(properties);
	        properties.AddRange(_destructionArgs.Select(property => CreatePropertyDescriptor(property)));
        }

        protected override void PrepareUnitRemoving(Unit removed)
        {
	        // The removed unit gets an EraseVolumeData property with the current choice, so the
	        // removal request itself says whether the volume's data should be erased.
	        removed.Properties.Add(new Norvivio.Bl.Config.Property
	        {
		        Id = PropertyName.EraseVolumeData, Value = EraseVolumeData
	        });
        }

		protected override IArchiveDomesticVolumeFileInfo GetVolumeFileInfo()
        {
            // Any other schema takes the base implementation, which returns null. With null,
            // UpdateVolumeFileAsync does not look for a volume file.
            if (!Schema.IsLocal && !Schema.IsSmbShare)
            {
                return base.GetVolumeFileInfo();
            }

            var volumeFileInfo = new ArchiveDomesticVolumeFileInfo();
            // Path, user and password are read from the descriptor of the expandable
            // ConnectionParams property, not from this unit's own properties.
            var connectionParamsUnitDescriptor = this[PropertyName.ConnectionParams]
                .Value.WrappedProperty.As<IUnitPropertyDescriptor>().ExpandableTypeDescriptor;

            volumeFileInfo.Path = connectionParamsUnitDescriptor.GetPropertyValue<string>(PropertyName.Path);
            volumeFileInfo.User = connectionParamsUnitDescriptor.GetPropertyValue<string>(PropertyName.User);
            volumeFileInfo.Password = connectionParamsUnitDescriptor.GetPropertyValue<string>(PropertyName.Password);

            // Any schema other than Samba returns path and credentials exactly as configured.
            if (Schema != ArchiveVolumeSchema.Samba)
            {
                return volumeFileInfo;
            }

            var host = connectionParamsUnitDescriptor.GetPropertyValue<string>(PropertyName.Host);
            var shareFolder = connectionParamsUnitDescriptor.GetPropertyValue<string>(PropertyName.SmbShare);
            var domain = connectionParamsUnitDescriptor.GetPropertyValue<string>(PropertyName.SmbDomain);

            if (!domain.IsNullOrEmpty())
            {
                volumeFileInfo.User = $"{domain}\\{volumeFileInfo.User}";
            }

            var shareNameUncPath = $@"\\{host}\{shareFolder}";
            // The UNC root is built from host and share, and the configured path is appended when
            // present. For example, host "h", share "s" and path "a" give \\h\s\a, and an empty
            // path gives \\h\s.
            volumeFileInfo.Path = !volumeFileInfo.Path.IsNullOrEmpty()
                ? $@"{shareNameUncPath}\{volumeFileInfo.Path}"
                : shareNameUncPath;

            return volumeFileInfo;
        }
    }
}
