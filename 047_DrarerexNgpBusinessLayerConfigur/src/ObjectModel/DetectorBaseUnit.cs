using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Domain;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    /// <summary>
    /// A detector that lives inside another unit's configuration (an analytics detector of a video channel):
    /// its type, order number, Guid and visual elements, and the config entry they are saved in. The static
    /// members build and read the visual elements of any detector (Detector2BaseUnit uses them too).
    /// </summary>
    public abstract class DetectorBaseUnit : BaseUnit, IDetectorUnit
    {
        internal const string DETECTOR_GUID = "Guid";
        internal const string DETECTOR_ORDER_NUM = "OrderNum";

        private string _guid = System.Guid.NewGuid().ToString();
        private string _orderNum = string.Empty;

        /// <summary>
        /// With createVisualElements the element kinds of the type are offered, and each gets its minimum
        /// number of elements.
        /// </summary>
        protected DetectorBaseUnit(NgpApplicationUnit ngpApplication, UnitType unitType, bool createVisualElements)
            : base(ngpApplication, unitType)
        {
            if (createVisualElements && DetectorType != null)
            {
                ((UnitCollection<IVisualElement>)VisualElements).SupportedTypes = GetVisualElementFactories(ngpApplication, DetectorType);
                foreach (var factory in VisualElements.SupportedTypes)
                {
                    for (int i = 0; i < factory.MinimumCount; i++)
                    {
                        var element = (IVisualElement)factory.CreateInstance();
                        var baseElement = element as VisualElementBaseUnit;
                        if (baseElement != null)
                        {
                            baseElement.SetToDefault();
                        }
                        VisualElements.Add(element.GetUid(), element);
                    }
                }
            }
            VisualElements.CollectionChanged += visualElementsCollectionChanged;
        }

        private void visualElementsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            SetDirty();
        }

        protected override void dispose(bool disposing)
        {
            VisualElements.CollectionChanged -= visualElementsCollectionChanged;
            base.dispose(disposing);
        }

        [Browsable(false)]
        public DetectorType DetectorType
        {
            get { return BaseUnitType as DetectorType; }
        }

        [Browsable(false)]
        public virtual string DetectorTypeName
        {
            get { return BaseUnitType != null ? BaseUnitType.Id : string.Empty; }
        }

        [Browsable(false)]
        public virtual string DetectorEngineTypeName
        {
            get { return string.Empty; }
        }

        [Browsable(false)]
        public string OrderNum
        {
            get { return _orderNum; }
            set
            {
                if (_orderNum != value)
                {
                    _orderNum = value;
                    OnPropertyChanged("OrderNum");
                }
            }
        }

        [Browsable(false)]
        public string Guid
        {
            get { return _guid; }
        }

        [Browsable(false)]
        public IUnitCollection<IVisualElement> VisualElements
        {
            get { return Children.GetUnitCollection<IVisualElement>(); }
        }

        /// <summary>
        /// The entry is named after the detector type; the Guid and order number go in the private
        /// parameters, the browsable dynamic properties in the public ones.
        /// </summary>
        public EmbeddedDetectorConfig GetConfig()
        {
            var config = new EmbeddedDetectorConfig();
            config.Name = DetectorTypeName;
            config.Enabled = Enabled;
            config.PrivateParams = new[]
            {
                new DetectorParams(DETECTOR_GUID, DetectorParams.ConvertToEnum(typeof(string)), Guid),
                new DetectorParams(DETECTOR_ORDER_NUM, DetectorParams.ConvertToEnum(typeof(string)), OrderNum)
            };
            var detectorParams = DynamicPropertiesSerializeHelper.GetDetectorParams(this, BrowsableAttribute.Yes);
            config.Params = detectorParams;
            config.VisualElements = GetVisualElementConfig(this, detectorParams).ToArray();
            return config;
        }

        /// <summary>
        /// The reverse of GetConfig. Entries missing from the config keep their current values.
        /// </summary>
        public void Configure(EmbeddedDetectorConfig config)
        {
            GuardBl.ArgumentNotNull(config, "config");
            Enabled = config.Enabled;
            if (config.PrivateParams != null)
            {
                var guid = Array.Find(config.PrivateParams, p => p.Name == DETECTOR_GUID);
                if (guid != null)
                {
                    _guid = guid.Value;
                }
                var orderNum = Array.Find(config.PrivateParams, p => p.Name == DETECTOR_ORDER_NUM);
                if (orderNum != null)
                {
                    _orderNum = orderNum.Value;
                }
            }
            if (config.Params != null)
            {
                var properties = ComponentModel.DynamicPropertiesTypeDescription.GetDynamicProperties(this);
                foreach (var parameter in config.Params)
                {
                    DynamicPropertiesSerializeHelper.SetValue(this, SafeTypeDescriptor.Find(properties, parameter.Name), parameter);
                }
            }
            if (config.VisualElements != null)
            {
                ConfigureVisualElements(this, config.visual_elements);
            }
        }

        /// <summary>
        /// One factory for each visual element the detector type declares; the element's geometry names the
        /// unit class. Elements of an unknown geometry are left out.
        /// </summary>
        internal static IEnumerable<IUnitCollectionItemFactory> GetVisualElementFactories(NgpApplicationUnit parent, DetectorType detectorType)
        {
            GuardBl.ArgumentNotNull(detectorType, "detectorType");
            var factories = new List<IUnitCollectionItemFactory>();
            foreach (var property in detectorType.VisualElements)
            {
                foreach (var value in property.Values)
                {
                    var elementType = value.Value as VisualElementType;
                    if (elementType == null)
                    {
                        continue;
                    }
                    switch (elementType.GeometryElement)
                    {
                        case "rectangles":
                            factories.Add(new VisualElementFactory<RectangleElementUnit>(parent, elementType));
                            break;
                        case "polylines":
                            factories.Add(new VisualElementFactory<PolylineElementUnit>(parent, elementType));
                            break;
                        case "mask":
                            factories.Add(new VisualElementFactory<ImageMaskElementUnit>(parent, elementType));
                            break;
                        case "relatedzones":
                            factories.Add(new VisualElementFactory<RelatedZonesElementUnit>(parent, elementType));
                            break;
                    }
                }
            }
            return factories;
        }

        /// <summary>
        /// One config entry for each valid visual element: its uid and order number, its geometry as the
        /// value (named after the element), and its browsable dynamic properties.
        /// </summary>
        internal static IEnumerable<VisualElementConfig> GetVisualElementConfig(IDetectorUnit detector, IEnumerable<DetectorParams> detectorParams)
        {
            GuardBl.ArgumentNotNull(detector, "detector");
            foreach (var element in detector.VisualElements.OfType<VisualElementBaseUnit>())
            {
                if (!element.IsValid)
                {
                    continue;
                }
                var config = new VisualElementConfig();
                config.Uid = element.GetUid();
                config.OrderNum = element.OrderNum;
                config.Value = new DetectorParams(element.ElementName, DetectorParams.ConvertToEnum(typeof(string)), element.State);
                config.Properties = new BoostVector<DetectorParams>(
                    DynamicPropertiesSerializeHelper.GetDetectorParams(element, BrowsableAttribute.Yes));
                yield return config;
            }
        }

        /// <summary>
        /// Elements found by uid are configured in place; the others are created by the factory of their
        /// element name, with the saved uid and geometry.
        /// </summary>
        internal static void ConfigureVisualElements(IDetectorUnit detector, BoostVector<VisualElementConfig> configs)
        {
            GuardBl.ArgumentNotNull(detector, "detector");
            if (configs == null || configs.Data == null)
            {
                return;
            }
            foreach (var config in configs.Data)
            {
                var element = detector.VisualElements.Find(config.Uid) as VisualElementBaseUnit;
                if (element == null)
                {
                    var factory = detector.VisualElements.SupportedTypes.FirstOrDefault(f => f.TypeName == config.Value.Name);
                    if (factory == null)
                    {
                        continue;
                    }
                    element = (VisualElementBaseUnit)((UnitCollectionItemFactory)factory).CreateInstance(config.Value.Value);
                    element.ResetUid(config.Uid);
                    detector.VisualElements.Add(config.Uid, element);
                }
                element.OrderNum = config.OrderNum;
                element.Configure(config);
            }
        }
    }
}
