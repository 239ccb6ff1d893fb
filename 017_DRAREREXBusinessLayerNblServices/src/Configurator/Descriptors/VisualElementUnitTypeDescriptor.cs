/*
 * Describes a visual-element configuration unit, adding a Details map of its trait values and its
 * own rules for updates, naming and change capture. DisplayName reads and writes the ElementName
 * property. While the unit is being created, CaptureChanges adds a new child Unit under its parent
 * to the request's Added list. That unit holds the ElementType property at top level and the other
 * properties nested under it; in every other case the base class captures the changes. The
 * IDynamicProperties members forward to inherited ones.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public sealed class VisualElementUnitTypeDescriptor : UnitTypeDescriptor, IVisualElementUnitTypeDescriptor
    {
        public IDictionary<string, object> Details { get; private set; }

        public VisualElementUnitTypeDescriptor(IConfigUnit configUnit, string domain,
            Norvivio.Bl.Config.EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
            : base(configUnit, domain, displayMode, parent)
        {
            Details = new Dictionary<string, object>();
            // Built once from the unit passed to the constructor; a repeated trait Id keeps the
            // last value because the indexer overwrites.
            configUnit.Traits.ForEach(t => Details[t.Id] = t.Value);
        }

        public override void Update(IConfigUnit configUnit, Norvivio.Bl.Config.EUnitDisplayMode displayMode = 0)
        {
            // An already initialised descriptor that still holds properties resets them, and skips
            // the base update, when it receives no unit or a unit without properties.
            if (IsPropertyCollectionInitialized)
            {
                if ((configUnit?.Properties == null || !configUnit.Properties.Any()))
                {
                    if (ConfigProperties != null && ConfigProperties.Any())
                    {
                        ResetProperties();

                        return;
                    }
                }
            }

            base.Update(configUnit, displayMode);
        }

        protected override IList<Norvivio.Bl.Config.PropertyDescriptor> CreateConfigProperties(IConfigUnit configUnit)
        {
            // An empty property list is returned as is; only a missing unit or property collection
            // falls back to the base.
            var result = configUnit?.Properties?.ToList();

            return result ?? base.CreateConfigProperties(configUnit);
        }

        public override string DisplayName
        {
            get
            {
                var elementName = GetPropertyValue<string>(Framework.UI.Utility.PropertyName.ElementName);

                // Falls back to GetDisplayNameOrDefault while ElementName is null or empty.
                return elementName.IsNullOrEmpty() ? GetDisplayNameOrDefault() : elementName;
            }
            set => SetPropertyValue(Framework.UI.Utility.PropertyName.ElementName, value);
        }

        protected override void CaptureChanges(Norvivio.Bl.Config.ChangeConfigRequest request)
        {
            if (!IsCreating)
            {
                base.CaptureChanges(request);
                return;
            }

            // Reuses a parent entry already in the request, so several new elements under one
            // parent share that entry.
            var parent = request.Added.FirstOrDefault(addItem => addItem.Uid == Parent.Value.Uid);

            if (parent == null)
            {
                parent = new Norvivio.Bl.Config.Unit { Uid = Parent.Value.Uid, Type = Parent.Value.Type };
                request.Added.Add(parent);
            }

            var unit = new Norvivio.Bl.Config.Unit
            {
                Type = Type
            };

            parent.Units.Add(unit);

            // Single throws unless exactly one property is ElementType.
            var elementType = Properties.Single(prop => (Framework.UI.Utility.PropertyName)prop.Name == Framework.UI.Utility.PropertyName.ElementType);

            var elementTypeUnit = new Norvivio.Bl.Config.Property
            {
                Id = elementType.Name,
                Value = elementType.Value,
                Readonly = elementType.IsReadOnly
            };

            unit.Properties.Add(elementTypeUnit);

            // FrontEdgeNumber and ElementName are copied to the unit's top level after
            // ElementType, and only when present.
            foreach (var name in new[] { 
                Framework.UI.Utility.PropertyName.FrontEdgeNumber, 
                Framework.UI.Utility.PropertyName.ElementName })
            {
                var property = Properties.FirstOrDefault(p => (Framework.UI.Utility.PropertyName)p.Name == name);

                if (property != null)
                {
                    unit.Properties.Add(
                        new Norvivio.Bl.Config.Property
                        {
                            Id = property.Name,
                            Value = property.Value,
                            Readonly = property.IsReadOnly
                        });
                }
            }

            // Every other property, including those two, is also nested under the ElementType
            // entry.
            Properties.Where(property => !Equals(property, elementType)).ForEach(property =>
            {
                elementTypeUnit.Properties.Add(new Norvivio.Bl.Config.Property
                {
                    Id = property.Name,
                    Value = property.Value,
                    Readonly = property.IsReadOnly
                });
            });


            // Copies current values into the ConfigProperties with a matching Id, so the stored
            // properties agree with what was sent.
            Properties.ForEach(p =>
            {
                var configProperty = ConfigProperties.FirstOrDefault(cp => cp.Id == p.Name);

                if (configProperty != null && configProperty.Value != p.Value)
                {
                    configProperty.Value = p.Value;
                }
            });
        }

        #region Dynamic Properties Support

        /// <summary>
        /// These explicit members expose the inherited dynamic-property state, events and calls
        /// through the interface.
        /// </summary>
        bool IDynamicProperties.IsAcquiringDynamicProperties => IsAcquiringDynamicProperties;

        event global::System.EventHandler IDynamicProperties.AcquiringDynamicPropertiesStarted
        {
            add => AcquiringDynamicPropertiesStarted += value;
            remove => AcquiringDynamicPropertiesStarted -= value;
        }

        event global::System.EventHandler IDynamicProperties.AcquiringDynamicPropertiesEnded
        {
            add => AcquiringDynamicPropertiesEnded += value;
            remove => AcquiringDynamicPropertiesEnded -= value;
        }

        void IDynamicProperties.BeginAcquiringDynamicProperties() => BeginAcquiringDynamicProperties();
        void IDynamicProperties.EndAcquiringDynamicProperties() => EndAcquiringDynamicProperties();
        #endregion
    }
}
