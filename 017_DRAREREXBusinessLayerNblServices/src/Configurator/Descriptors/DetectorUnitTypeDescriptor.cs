/*
 * Describes a detector configuration unit for a property grid. The constructor reads the type
 * name, media type and camera reference from the config unit once. Once ShouldLoadChildren becomes
 * true, it starts watching child visual elements so that their editing-status changes refresh this
 * unit's own status. HasChanges and Save both extend the base to cover those children.
 * CreatePropertyDescriptor adds editor attributes for HSV color ranges, folder paths and file
 * paths. File paths get an all-files filter whose description is built in the static constructor.
 */
using Norvivio.Bl.Config;
using DynamicData;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reactive.Linq;
using PropertyDescriptor = Norvivio.Bl.Config.PropertyDescriptor;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class DetectorUnitTypeDescriptor : BaseDetectorUnitTypeDescriptor
    {
        /// <summary>
        /// Assigned only in the static constructor, which runs before any instance exists, so the
        /// nested file browser creator always finds it set.
        /// </summary>
        private static readonly string _allFilesFilterDescription;
        private readonly DetectorFileBrowserAttributeCreator _fileBrowserAttributeCreator;

        private readonly DetectorFolderBrowserAttributeCreator _folderBrowserAttributeCreator;

        public DetectorUnitTypeDescriptor(IConfigUnit    configUnit, string domain, EUnitDisplayMode displayMode,
                                          IUnitTypeDescriptor? parent)
            : base(configUnit, domain, displayMode, parent)
        {
            TypeName = configUnit.GetPropertyValue<string>(PropertyName.DetectorTypeName);
            var inputTypeProperty = configUnit.Traits.FirstOrDefault(p => p.Id == PropertyName.InputType);
            // Audio only when the InputType trait's value equals "Audio", ignoring case; a missing
            // trait, a null value or any other text gives Video.
            MediaType = string.Equals(inputTypeProperty?.ValueString, "Audio",
                                      StringComparison.OrdinalIgnoreCase)
                ? DetectorMediaType.Audio
                : DetectorMediaType.Video;
            // A missing CameraRef trait or a null value yields an empty string, never null.
            CameraRef = configUnit.Traits.FirstOrDefault(p => p.Id  == PropertyName.CameraRef)?.ValueString
                     ?? string.Empty;
            // The Where drops false values, so visual-element tracking starts only when
            // ShouldLoadChildren changes to true. The subscription is held in Cleanup so it is
            // disposed with the descriptor.
            Cleanup.Add(this.WhenValueChanged(x => x.ShouldLoadChildren)
                       .Where(value => value)
                       .Subscribe(_ => { subscribeToVisualElements(); }));
            _fileBrowserAttributeCreator = new DetectorFileBrowserAttributeCreator(this);
            _folderBrowserAttributeCreator = new DetectorFolderBrowserAttributeCreator(this);
            Extend(new StringEmptyPropertyValidator(PropertyName.DisplayName));
        }

        protected override string[] LoadPropertyNames => new string[]
                                                         {
                                                             PropertyName.StreamingId, PropertyName.DetectUnattendedObjects,
                                                             PropertyName.RecognitionEnable
                                                         };

        private void subscribeToVisualElements()
        {
            // SubscribeMany gives each VisualElement child its own subscription to EditingStatus
            // changes, and DynamicData disposes it when that child leaves the set. Any child's
            // status change makes this unit recompute its own status.
            Cleanup.Add(WhenUnitsChanged(child => child.Type == UnitType.VisualElement)
                       .SubscribeMany(child =>
                                          child.WhenPropertyChanged(x => x.EditingStatus)
                                               .Subscribe(_ => { UpdateEditingStatus(); }))
                       .Subscribe());
        }

        /// <summary>
        /// An Invalid result from the base wins outright. Otherwise each visual-element child's
        /// status is bitwise-ORed into the base result, so a change in any child shows on the
        /// detector.
        /// </summary>
        protected override EditingStatus HasChanges()
        {
            var childEditingStatus = base.HasChanges();
            if (childEditingStatus == EditingStatus.Invalid)
                return childEditingStatus;
            return Units.OfType<IVisualElementUnitTypeDescriptor>()
                        .Aggregate(childEditingStatus, (current, unit) => current | unit.EditingStatus);
        }

        public override string CameraRef { get; }

        public override string StreamingId => GetPropertyValue<string>(PropertyName.StreamingId);

        public override string TypeName { get; }

        public override DetectorMediaType MediaType { get; }

        protected override string GetDisplayNameOrDefault(PropertyDescriptor property)
        {
            // A null base name becomes an empty string, so the Replace below never runs on null.
            var baseName = base.GetDisplayNameOrDefault(property) ?? string.Empty;
            var displayIdOrDefault = GetDisplayIdOrDefault();
            if (string.IsNullOrEmpty(displayIdOrDefault))
                return baseName;
            // Removes every occurrence of the display id plus a dot from the name. For example,
            // display id "3" turns "3.Threshold" into "Threshold". With no display id, the base
            // name is returned unchanged.
            return baseName.Replace(displayIdOrDefault + ".", "");
        }

        /// <summary>
        /// The attribute list is created only when one of the three matched property types needs
        /// it; for other types the caller's list, possibly null, goes to the base unchanged.
        /// </summary>
        public override global::System.ComponentModel.PropertyDescriptor CreatePropertyDescriptor(PropertyDescriptor property,
                                                                    List<Attribute>? attributes = null)
        {
            if (property.Type == PropertyType.HsvColorRange)
            {
                attributes ??= new List<Attribute>();
                attributes.AddRange(new Attribute[]
                                    {
                                        new EditorAttribute(typeof(HsvColorTypeEditor), typeof(UITypeEditor)),
                                        new TypeConverterAttribute(typeof(HsvColorTypeConverter))
                                    });
            }

            if (property.Type == PropertyType.DirectoryPathType)
            {
                attributes ??= new List<Attribute>();
                _folderBrowserAttributeCreator.AddAttributes(attributes);
            }

            if (property.Type == PropertyType.FilePathType)
            {
                attributes ??= new List<Attribute>();
                _fileBrowserAttributeCreator.AddAttributes(attributes);
            }

            return base.CreatePropertyDescriptor(property, attributes);
        }

        public override void Save()
        {
            // The base saves this unit's own properties first, then each visual-element child
            // saves itself.
            base.Save();
            Units.OfType<IVisualElementUnitTypeDescriptor>()
                 .ForEach(unit => unit.Save());
        }

        /// <summary>
        /// Builds the all-files description from the localized "all files" name with the single
        /// pattern "*".
        /// </summary>
        static DetectorUnitTypeDescriptor()
        {
            var allFilesExpression = new Dictionary<string, string[]> { { StringResources.FilterName_AllFiles, new[] { "*" } } };
            _allFilesFilterDescription = FileFilterHelper.GetFilterDescription(allFilesExpression);
        }

        /// <summary>
        /// Left empty, so detector properties never receive the read-only attribute that the base
        /// would add.
        /// </summary>
        protected override void AddReadonlyAttribute(List<Attribute> attributes) { }

        /// <summary>
        /// Adds file browser attributes that use the shared all-files description and the regex
        /// "^.*$", which matches any file name.
        /// </summary>
        private class DetectorFileBrowserAttributeCreator : FileSystemExtender
        {
            #region Constructors

            public DetectorFileBrowserAttributeCreator(IDetectorUnitTypeDescriptor unit)
                : base(unit) { }

            #endregion

            #region Public Members

            public void AddAttributes(List<Attribute> attributes)
            {
                attributes.AddRange(CreateFileBrowserAttributes(_allFilesFilterDescription, "^.*$"));
            }

            #endregion
        }

        /// <summary>
        /// Adds the folder browser attributes from FileSystemExtender to a directory-path
        /// property's attribute list.
        /// </summary>
        private class DetectorFolderBrowserAttributeCreator : FileSystemExtender
        {
            #region Constructors

            public DetectorFolderBrowserAttributeCreator(IDetectorUnitTypeDescriptor unit)
                : base(unit) { }

            #endregion

            #region Public Members

            public void AddAttributes(List<Attribute> attributes)
            {
                attributes.AddRange(CreateFolderBrowserAttributes());
            }

            #endregion
        }
    }
}
