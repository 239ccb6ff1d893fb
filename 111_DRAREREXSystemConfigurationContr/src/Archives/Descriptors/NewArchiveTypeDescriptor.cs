/*
 * Builds a new, not yet saved archive from the properties its unit factory supplies, and saves it
 * by adding the archive unit through the configuration service and then adding the chosen volumes
 * under it. The factory's properties are copied into the property cache. The color property is
 * watched so that the display name follows color changes. Save suspends volume updates for the
 * whole operation and turns them back on even when a step throws. The editing status stays invalid
 * while the volume collection is empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.NGP;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public sealed class NewArchiveTypeDescriptor : BaseArchiveDescriptor, INewArchiveTypeDescriptor
    {
        private readonly IArchiveUnitFactory _factory;
        private readonly bool _isStorageTypeReadOnly;

        /// <summary>
        /// Holds the subscription to the color property's changes. Assigning a new subscription
        /// disposes the old one, so rebuilding the properties leaves only one handler attached.
        /// </summary>
        private readonly SerialDisposable _colorChanged = new SerialDisposable();

        public NewArchiveTypeDescriptor(IArchiveUnitFactory factory,
                                        IArchiveVolumeUnitFactory volumeFactory,
                                        IUnitTypeDescriptor nodeUnit,
                                        EArchiveFileSystemType fileSystemType,
                                        bool isStorageTypeReadOnly,
                                        ArchiveVolumeSchema schema) : base(true, factory, nodeUnit)
        {
            _factory = factory;

            VolumeFactory = volumeFactory;
            FileSystemType = fileSystemType;
            Schema = schema;
            _isStorageTypeReadOnly = isStorageTypeReadOnly;
        }

        public override Color ArchiveColor
        {
            get => GetPropertyValue<Color>(PropertyName.Color);
            set => SetPropertyValue(PropertyName.Color, value);
        }

        public override IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory) => winFormsControlsFactory.CreateNewArchiveEditor();

        public async Task<IArchiveUnitTypeDescriptor> Save(CancellationToken token)
        {
            // Volume updates stay suspended until the archive and all its volumes are added; the
            // finally block turns them back on even after a failure or cancellation.
            SuspendVolumesUpdate = true;

            try
            {
                // WARNING: Order is important. Archive must be added first.
                IUnitTypeDescriptor archiveType = await addArchiveUnitAsync(token).ConfigureAwait(false);

                // A result that is null or not an archive unit stops the save with null, and no
                // volumes are added.
                if (!(archiveType is IArchiveUnitTypeDescriptor archiveUnit))
                {
                    return null;
                }

                // Volumes need the saved archive unit as their parent, so they come after it. Only
                // unused domestic volumes and cloud volumes still being created are added, and
                // they are added concurrently.
                await Task.WhenAll(VolumeCollection
                                   .Where((v) => v is IUnusedArchiveDomesticVolume || (v is IArchiveCloudVolume && v.IsCreating))
                                   .Select((volume) => AddArchiveVolumeUnitAsync(volume, archiveUnit, token)));

                return archiveUnit;
            }
            finally
            {
                SuspendVolumesUpdate = false;
            }
        }

        private async Task<IUnitTypeDescriptor> addArchiveUnitAsync(CancellationToken token)
        {
            Unit unitToCreate = _factory.Create(DisplayName, getColorName(), StorageType);
            return await Root.ConfigurationService.AddUnitAsync(unitToCreate,
                                                                NodeUnit,
                                                                token: token).ConfigureAwait(false);
        }

        private string getColorName()
        {
            Color color = ArchiveColor;
            // Named colors pass by name. Other colors are written as hex of the full ARGB value,
            // so Color.FromArgb(255, 16, 32, 48) becomes "0xFF102030"; X6 only sets a minimum of
            // six digits, and the alpha byte makes eight.
            return color.IsNamedColor ? color.Name : string.Format("0x{0:X6}", color.ToArgb());
        }

        protected override void CreateProperties(DynamicData.SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            cache.Edit((updater) =>
            {
                _factory.Properties.ForEach((property) =>
                {
                    if (property.Id == PropertyName.StorageType)
                    {
                        // The storage type is read-only when the constructor's flag says so.
                        AddStorageTypeProperty(updater, property.Id, property.Name, _isStorageTypeReadOnly);
                    }
                    else if (property.Id == PropertyName.Color)
                    {
                        // The color starts as Color.Empty whatever the factory holds, so the first
                        // change reports an empty previous color and leaves the display name
                        // alone.
                        ValuePropertyDescriptor colorProperty = ValuePropertyDescriptor.Create<Color>(property.Id, Color.Empty, new Attribute[] { new DisplayNameAttribute(property.Name) });
                        _colorChanged.Disposable = colorProperty.ValueChanged.Subscribe(onColorPropertyChanged);
                        AddObjectProperty(updater, colorProperty);
                    }
                    else if (property.Id == PropertyName.DisplayName)
                    {
                        // Caps the display name at 1024 characters.
                        AddObjectProperty(updater, ValuePropertyDescriptor.Create<string>(property.Id, property.ValueString, new Attribute[] { new DisplayNameAttribute(property.Name), new MaximumStringLengthAttribute(1024) }));
                    }
                    else
                    {
                        AddObjectProperty(updater, ValuePropertyDescriptor.Create(property.Id, property.Value, property.PropertyType, new Attribute[] { new DisplayNameAttribute(property.Name) }));
                    }
                });

                // The schema property joins the factory properties in the same cache edit.
                AddSchemaProperty(updater);
            });

            RaisePropertiesInitialized();
        }

        private void onColorPropertyChanged(ValueChange change)
        {
            // An empty name gets a generated archive name. After the first color pick, the old
            // color's name in the text is replaced by the new one, so "Red archive" turns into
            // "Blue archive" when Red changes to Blue.
            DisplayName = DisplayName.IsNullOrEmpty() ? ObjectNamingService.GetNewArchiveDisplayName(string.Empty, ArchiveName)
                                                      : ((Color)change.Previous).IsEmpty ? DisplayName
                                                      : DisplayName.Replace(((Color)change.Previous).Name, ((Color)change.Current).Name);
        }

        protected override EditingStatus HasChanges()
        {
            EditingStatus status = base.HasChanges();

            // Base validity errors and an empty volume list both make the new archive invalid.
            if (status == EditingStatus.Invalid || !VolumeCollection.Any())
            {
                return EditingStatus.Invalid;
            }

            return status;
        }
    }
}
