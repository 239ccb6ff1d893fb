/*
 * A detector embedded in a camera unit. The factory differs from its base only in which property
 * names the detector type. The descriptor uses its parent's access point as the camera reference
 * and reports VMDA metadata as its media type. Once children are to be loaded, it watches the
 * editing status of its visual element children, so its own status and Save include theirs.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DynamicData.Binding;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// Builds embedded detector units, reading the detector type from the EmbeddedDetectorTypeName
    /// property.
    /// </summary>
    public class EmbeddedDetectorUnitFactory : BaseDetectorUnitFactory
    {
        public EmbeddedDetectorUnitFactory(IConfigUnit configUnit, IUnitTypeDescriptor parent) :
            base(configUnit, parent) { }

        protected override string TypePropertyName =>
            (string)PropertyName.EmbeddedDetectorTypeName;
    }


    public class EmbeddedDetectorUnitTypeDescriptor : BaseDetectorUnitTypeDescriptor
    {
        public EmbeddedDetectorUnitTypeDescriptor(IConfigUnit configUnit, string domain, 
            EUnitDisplayMode displayMode, IUnitTypeDescriptor parent) :
            base(configUnit, domain, displayMode, parent)
        {
            // TypeName is getter-only, so it keeps the value read here even if the property
            // changes later.
            TypeName = configUnit.GetPropertyValue<string>((string)PropertyName.EmbeddedDetectorTypeName);

            // Embedded detector should return VMDA_METADATA type by default.
            MediaType = DetectorMediaType.VmdaMetadata;

            CameraRef = parent.AccessPoint; // For embedded detectors, CameraRef and AccessPoint are the same thing.

            // The handler runs only when ShouldLoadChildren becomes true. The subscription is kept
            // in Cleanup so it is disposed with the descriptor.
            Cleanup.Add(this.WhenValueChanged(x => x.ShouldLoadChildren)
                            .Where(value => value)
                            .Subscribe(_ =>
                            {
                                subscribeToVisualElements();
                            }));
        }

        void subscribeToVisualElements()
        {
            // For each visual element child, a change to its EditingStatus makes this unit
            // recompute its own status. SubscribeMany ends a child's inner subscription when that
            // child leaves the set.
            Cleanup.Add(WhenUnitsChanged(child => child.Type == UnitType.VisualElement)
                        .SubscribeMany(child => child.WhenPropertyChanged(x => x.EditingStatus)
                                                     .Subscribe(_ => UpdateEditingStatus()))
                        .Subscribe());

        }

        protected override EditingStatus HasChanges()
        {
            var status = base.HasChanges();
            // Invalid from the base check is returned at once, so children cannot hide it.
            if (status == EditingStatus.Invalid)
            {
                return status;
            }

            // Combines the base status with each visual element child's status by bitwise OR, so
            // any flag set on a child shows on this unit.
            return Units.OfType<IVisualElementUnitTypeDescriptor>().Aggregate(status, (current, unit) => current | unit.EditingStatus);
        }
        public override string CameraRef { get; }

        /// <summary>
        /// Returns an empty string when there are no config properties or no StreamingId property.
        /// </summary>
        public override string StreamingId => ConfigProperties?.FirstOrDefault(p => (PropertyName)p.Id == PropertyName.StreamingId)?.ValueString ?? "";
        public override string TypeName { get; }

        public override DetectorMediaType MediaType { get; }

        /// <summary>
        /// Every property of this unit gets an empty display id.
        /// </summary>
        protected override string GetDisplayIdOrDefault(Norvivio.Bl.Config.PropertyDescriptor property)
        {
            return string.Empty;
        }

        public override void Save()
        {
            base.Save();
            // Visual element children are saved only after the detector itself.
            Units.OfType<IVisualElementUnitTypeDescriptor>().ForEach(unit => ((IUnitTypeDescriptor)unit).Save());
        }
    }
}
