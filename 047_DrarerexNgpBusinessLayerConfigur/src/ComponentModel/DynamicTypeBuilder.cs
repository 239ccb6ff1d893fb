/*
 * Turns a parsed unit type tree into a collection of dynamic property descriptors plus triggers
 * that rewrite them as selector values change. Build first walks the tree, merging every
 * declaration of a name into one UnitPropertyMerger and recording which properties sit under each
 * value of a multi-valued selector. It then emits one descriptor per merged name with hidden
 * control properties for its variable state, and only then builds trigger actions, which find
 * those descriptors by name in _properties. The walk must finish before descriptors exist, and
 * descriptors must exist before triggers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.Terms;
using garvito.ngp.Common;
using Range = Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo.Range;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
    internal class DynamicTypeBuilder
    {
        /// <summary>
        /// Created by Build. buildProperty and every action builder add to it or search it, so it
        /// is null until Build runs.
        /// </summary>
        private DynamicPropertyDescriptorCollection _properties;

        /// <summary>
        /// Keyed by property name, so every declaration of one name across all branches ends up in
        /// a single merger.
        /// </summary>
        private readonly Dictionary<string, UnitPropertyMerger> _propertyMergers = new Dictionary<string, UnitPropertyMerger>();

        /// <summary>
        /// Filled as branches close, so a nested branch is listed before the branch that encloses
        /// it.
        /// </summary>
        private readonly List<TriggerParameters> _triggerParametersList = new List<TriggerParameters>();

        /// <summary>
        /// Collects properties reached while every selector value on the path is a default one. It
        /// becomes the null-condition trigger built last in Build.
        /// </summary>
        private readonly TriggerParameters _defaultTriggerBuilder = new TriggerParameters(null, null);

        /// <summary>
        /// The top is the innermost open branch. processUnitProperty adds only to the top, so a
        /// property belongs to its nearest branch and not to outer ones.
        /// </summary>
        private readonly Stack<TriggerParameters> _stack = new Stack<TriggerParameters>();

        private readonly Type _componentType;

        /// <summary>
        /// Keyed by localization key rather than property name. Its attributes replace same-family
        /// attributes on the matching property.
        /// </summary>
        private readonly IDictionary<string, IEnumerable<Attribute>> _additionalAttributes;

        public DynamicTypeBuilder(Type componentType, IDictionary<string, IEnumerable<Attribute>> additionalAttributes)
        {
            _componentType = componentType;
            _additionalAttributes = additionalAttributes;
        }

        private void buildDynamicProperty(UnitPropertyMerger propertyMerger, Driver driver)
        {
            var attributes = new List<Attribute>();

            attributes.AddRange(getDynamicLocalizationAttributes(propertyMerger.LocalizationKey, driver));

            string controlPropertyName;
            // Both the variable and the fixed enum case get the same hidden array-typed control
            // property, seeded with the merged values, and the same VariableValueEnumAttribute.
            // Triggers can therefore rewrite the list in either case.
            if (propertyMerger.NeedVariableValueEnum || propertyMerger.NeedValueEnum)
            {
                controlPropertyName = PropertyNameBuilder.MakeValueEnumName(propertyMerger.Name);
                buildControlProperty(controlPropertyName, propertyMerger.PropertyType.MakeArrayType(), propertyMerger.LocalizedValues);
                attributes.Add(new VariableValueEnumAttribute(controlPropertyName));
            }

            if (propertyMerger.IsDirectoryPath)
            {
                attributes.Add(new ValueDirectoryPathAttribute());
            }

            if (propertyMerger.IsFilePath)
            {
                attributes.Add(new ValueFilePathAttribute());
            }

            // A variable default moves into a control property that triggers can overwrite.
            // Otherwise a fixed DefaultValueAttribute is added only if the default declaration has
            // a default.
            if (propertyMerger.NeedVariableDefaultValue)
            {
                controlPropertyName = PropertyNameBuilder.MakeDefaultValueName(propertyMerger.Name);
                buildControlProperty(controlPropertyName, propertyMerger.PropertyType, propertyMerger.DefaultValue);
                attributes.Add(new VariableDefaultValueAttribute(controlPropertyName));
            }
            else if (propertyMerger.NeedDefaultValue)
            {
                attributes.Add(new DefaultValueAttribute(propertyMerger.DefaultValue));
            }

            // Hidden when ancillary, or when fixed read-only with no enum to choose from.
            if (propertyMerger.IsAncillary || (propertyMerger.NeedReadOnly && !propertyMerger.HasValueEnum))
            {
                attributes.Add(BrowsableAttribute.No);
            }

            if (propertyMerger.IsGeneric)
            {
                attributes.Add(new GenericPropertyAttribute(true));
            }

            // Names that are "fps" or contain a slash get a visibility control seeded with
            // IsDefaultEnabled. A name declared only off the default path therefore starts with it
            // false.
            if (propertyMerger.NeedVariableVisible)
            {
                controlPropertyName = PropertyNameBuilder.MakeVisibleName(propertyMerger.Name);
                buildControlProperty(controlPropertyName, typeof(Boolean), propertyMerger.IsDefaultEnabled);
                attributes.Add(new VariableBrowsableAttribute(controlPropertyName));
            }

            // NeedReadOnly implies IsReadOnly, so this attribute always carries true.
            if (propertyMerger.NeedReadOnly)
            {
                attributes.Add(new ReadOnlyAttribute(propertyMerger.IsReadOnly));
            }

            // For a variable range, the minimum and maximum each become a control property typed
            // like the property. The attribute keeps their names so IntRangeSaverAction can read
            // them back.
            if (propertyMerger.NeedVariableValueRange)
            {
                string propertyNameOfMinimumValue = PropertyNameBuilder.MakeMinimumValueRangeName(propertyMerger.Name);
                buildControlProperty(propertyNameOfMinimumValue, propertyMerger.PropertyType, propertyMerger.Range.Minimum);

                string propertyNameOfMaximumValue = PropertyNameBuilder.MakeMaximumValueRangeName(propertyMerger.Name);
                buildControlProperty(propertyNameOfMaximumValue, propertyMerger.PropertyType, propertyMerger.Range.Maximum);

                attributes.Add(new VariableValueRangeAttribute(propertyNameOfMinimumValue, propertyNameOfMaximumValue, propertyMerger.PropertyType));
            }
            else if (propertyMerger.NeedValueRange)
            {
                attributes.Add(new ValueRangeAttribute(propertyMerger.Range.Minimum, propertyMerger.Range.Maximum));
            }

            if (propertyMerger.IsRequiredReboot)
            {
                attributes.Add(new NeedEquipmentRestartAttribute(true));
            }

            // Every property gets a read-only control whatever NeedVariableReadOnly says. It
            // starts true when no declaration lies on the default path, so such a property stays
            // locked until a trigger's enter action unlocks it.
            controlPropertyName = PropertyNameBuilder.MakeReadOnlyName(propertyMerger.Name);
            buildControlProperty(controlPropertyName, typeof(Boolean), !propertyMerger.IsDefaultEnabled);
            attributes.Add(new VariableReadOnlyAttribute(controlPropertyName));

            attributes.Add(DynamicPropertyAttribute.Yes);
            attributes.Add(RefreshPropertiesAttribute.All);

            // Runs after all other attributes are added, so configured extras can replace any of
            // them.
            applyAdditionalAttributes(attributes, propertyMerger);

            // The control properties were added first, so they precede this descriptor in
            // _properties.
            buildProperty(propertyMerger.Name, propertyMerger.PropertyType, attributes.ToArray());
        }

        private void applyAdditionalAttributes(List<Attribute> attributes, UnitPropertyMerger propertyMerger)
        {
            if (_additionalAttributes == null || !_additionalAttributes.ContainsKey(propertyMerger.LocalizationKey))
            {
                return;
            }

            // Each current attribute that shares a family with any extra is collected first and
            // removed afterwards. For example, an extra VariableBrowsableAttribute also removes
            // the VariableReadOnlyAttribute, since both derive from VariableAttribute.
            var oldAttributes = new List<Attribute>();
            foreach (Attribute attribute in attributes)
            {
                foreach (Attribute newAttribute in _additionalAttributes[propertyMerger.LocalizationKey])
                {
                    if (checkHasSameParentType(attribute.GetType(), newAttribute.GetType(), typeof(Attribute)))
                    {
                        oldAttributes.Add(attribute);
                    }
                }
            }

            foreach (Attribute attribute in oldAttributes)
            {
                attributes.Remove(attribute);
            }

            attributes.AddRange(_additionalAttributes[propertyMerger.LocalizationKey]);
        }

        private static bool checkHasSameParentType(Type first, Type second, Type deepestType)
        {
            if (first == null || second == null)
            {
                return false;
            }

            // Walks second's base chain, stopping before deepestType, and looks for first. If
            // first is not found, it retries with first's base type and stops once that base is
            // deepestType. The result is true only when the two types share an ancestor strictly
            // below deepestType: DefaultValueAttribute matches itself at once, while
            // DefaultValueAttribute and ReadOnlyAttribute fail because their only shared ancestor
            // is Attribute.
            Type tmp = second;
            while (tmp != deepestType)
            {
                if (first == tmp)
                {
                    return true;
                }

                tmp = tmp.BaseType;
            }

            return (first = first.BaseType) != deepestType && checkHasSameParentType(first, second, deepestType);
        }

        private static IEnumerable<Attribute> getDynamicLocalizationAttributes(string localizationKey, Driver driver)
        {
            var res = new List<Attribute>
                      {
                          new DynamicLocalizedDisplayNameAttribute(driver, localizationKey),
                          new DynamicLocalizedDescriptionAttribute(driver, localizationKey)
                      };

            return res;
        }

        public DynamicPropertyDescriptorCollection Build(UnitType unitType)
        {
            // The walk starts on the default path. It fills the mergers, the branch list and the
            // default builder before any descriptor exists.
            processUnitType(unitType, true);

            // Only this collection is replaced. The mergers and branch lists are not cleared, so
            // they carry over into any later Build on the same instance.
            _properties = new DynamicPropertyDescriptorCollection();

            foreach (var propertyMerger in _propertyMergers.Values)
            {
                buildDynamicProperty(propertyMerger, unitType.Driver);
            }

            foreach (TriggerParameters parameters in _triggerParametersList)
            {
                // Branches that declared no properties produce no trigger. The condition property
                // is looked up among the descriptors just built, and actions for the branch's
                // children toggle both enabling and visibility.
                if (!parameters.IsEmpty)
                {
                    var trigger = new Trigger(_properties.Find(parameters.PropertyName),
                                              parameters.Value);

                    foreach (UnitProperty property in parameters.Children)
                    {
                        buildTriggerActions(trigger, property, true, true);
                    }

                    _properties.Add(trigger);
                }
            }

            // The default trigger has a null property and a null value. Its actions restore each
            // default-path declaration's value, range, enum and read-only flag, but never touch
            // visibility or the enter/exit locking pair.
            var defaultPropertyTrigger = new Trigger(null, null);
            foreach (UnitProperty property in _defaultTriggerBuilder.Children)
            {
                buildTriggerActions(defaultPropertyTrigger, property, false, false);
            }

            _properties.Add(defaultPropertyTrigger);

            return _properties;
        }

        private void buildTriggerActions(Trigger t, UnitProperty up, bool supportEnabling, bool supportVisibility)
        {
            // pd is the merged descriptor for the name, shared by every branch that declares it;
            // up supplies this branch's own values.
            PropertyDescriptor pd = _properties.Find(up.Name);

            // Entering the branch unlocks the property and leaving locks it again; visibility is
            // shown on enter and hidden on exit. Each action is dropped when the descriptor lacks
            // the matching control attribute.
            if (supportEnabling)
            {
                addTriggerEnterAction(t, buildTriggerAction<VariableReadOnlyAttribute>(pd, false));

                addTriggerExitAction(t, buildTriggerAction<VariableReadOnlyAttribute>(pd, true));
            }

            if (supportVisibility)
            {
                addTriggerEnterAction(t, buildTriggerAction<VariableBrowsableAttribute>(pd, true));

                addTriggerExitAction(t, buildTriggerAction<VariableBrowsableAttribute>(pd, false));
            }

            // A branch without an enum sets the enum control to null.
            object enums = null;
            if (up.HasValueEnum)
            {
                enums = up.LocalizedValues;
            }

            ITriggerAction enumAction = buildTriggerAction<VariableValueEnumAttribute>(pd, enums);

            ITriggerAction setDefaulValueAction = buildSetValueTriggerAction(pd, up.DefaultValue);

            // These actions are wrapped around the write of the branch default.
            // IntRangeSaverAction first applies the new bounds and keeps the current int value if
            // it still fits. When an enum control exists, EnumValueSaverAction first swaps the
            // list and maps the current choice by display text.
            IEnumerable<ITriggerAction> intRangeActions = buildRangeTriggerActions(t.EnterActions, pd, up.Range);

            ITriggerAction actionWithBounds = new IntRangeSaverAction(setDefaulValueAction,
                                                                        intRangeActions);

            if (enumAction != null)
            {
                actionWithBounds = new EnumValueSaverAction(actionWithBounds, enumAction);
            }

            addTriggerEnterAction(t, actionWithBounds);

            // Also stores the branch default in the default-value control, when one exists, so
            // later default lookups through that control see it.
            addTriggerEnterAction(t, buildTriggerAction<VariableDefaultValueAttribute>(pd, up.DefaultValue));

            // Only the default trigger copies the declared read-only flag into the read-only
            // control.
            if (!supportEnabling)
            {
                addTriggerEnterAction(t, buildTriggerAction<VariableReadOnlyAttribute>(pd, up.IsReadOnly));
            }
        }

        private void addTriggerEnterAction(Trigger trigger, ITriggerAction action)
        {
            // Null actions, which buildTriggerAction returns when an attribute is absent, are
            // skipped.
            if (trigger != null && action != null)
            {
                trigger.EnterActions.Add(action);
            }
        }

        private void addTriggerExitAction(Trigger trigger, ITriggerAction action)
        {
            if (trigger != null && action != null)
            {
                trigger.ExitActions.Add(action);
            }
        }

        private ITriggerAction buildTriggerAction<T>(PropertyDescriptor propertyDesc, object value) where T : VariableAttribute
        {
            // Targets the control property named by the attribute. Returns null when the
            // descriptor has no such attribute.
            var attr = propertyDesc.Attributes[typeof(T)] as T;
            if (attr != null)
            {
                return new SetValueTriggerAction(_properties.Find(attr.PropertyName), value);
            }

            return null;
        }

        private IEnumerable<ITriggerAction> buildRangeTriggerActions(ICollection<ITriggerAction> triggerActions, PropertyDescriptor propertyDesc, Range range)
        {
            var actions = new List<ITriggerAction>();

            var attr = propertyDesc.Attributes[typeof(VariableValueRangeAttribute)] as VariableValueRangeAttribute;
            // Empty when the property has no variable range or this branch declares no range,
            // which leaves IntRangeSaverAction nothing to run.
            if (attr != null && range != null)
            {
                actions.Add(new SetValueTriggerAction(_properties.Find(attr.PropertyNameOfMinimumValue),
                                                      range.Minimum));
                actions.Add(new SetValueTriggerAction(_properties.Find(attr.PropertyNameOfMaximumValue),
                                                      range.Maximum));
            }

            return actions;
        }

        private SetValueTriggerAction buildSetValueTriggerAction(PropertyDescriptor propertyDesc, object value)
        {
            // Finds the descriptor by its own name, so the action writes the property itself
            // rather than a control.
            return new SetValueTriggerAction(_properties.Find(propertyDesc.Name), value);
        }

        private void buildControlProperty(string name, Type propertyType, object defaultValue)
        {
            // Control properties are hidden and seeded with their initial state as the default.
            // They are marked so they can be told apart from user-facing dynamic properties.
            var attributes = new Attribute[]
                             {
                                 BrowsableAttribute.No,
                                 new DefaultValueAttribute(defaultValue),
                                 DynamicPropertyAttribute.Yes,
                                 DynamicControlPropertyAttribute.Yes
                             };

            buildProperty(name, propertyType, attributes);
        }

        private void buildProperty(string name, Type propertyType, Attribute[] attributes)
        {
            var property = new DynamicPropertyDescriptor(_componentType, name, propertyType, attributes);
            _properties.Add(property);
        }

        private void processUnitType(UnitType unitType, bool defaultBranch)
        {
            foreach (UnitProperty property in unitType.Properties.Values)
            {
                processUnitProperty(property, defaultBranch);

                if (property.Values != null)
                {
                    foreach (PropertyValue value in property.Values)
                    {
                        if (value.DependentUnitType != null)
                        {
                            // Only a selector with more than one value opens a branch. A
                            // single-valued one opens none, so its dependent properties join
                            // whatever branch is already open.
                            if (property.Values.Length > 1)
                            {
                                _stack.Push(new TriggerParameters(property.Name, value.Value));
                            }

                            // The default path continues only through values marked as default.
                            // For example, a property under a non-default value of a default-path
                            // selector is recorded with defaultBranch false.
                            processUnitType(value.DependentUnitType, defaultBranch && value.IsDefaultValue);

                            if (property.Values.Length > 1)
                            {
                                // Popping after the recursion means the branch holds every
                                // property reached beneath it that no deeper branch claimed.
                                TriggerParameters parameters = _stack.Pop();
                                _triggerParametersList.Add(parameters);
                            }
                        }
                    }
                }
            }
        }

        private void processUnitProperty(UnitProperty unitProperty, bool defaultBranch)
        {
            UnitPropertyMerger propertyMerger = null;
            // The first declaration of a name creates the merger; later ones are merged in with
            // their own default-path flag.
            if (!_propertyMergers.TryGetValue(unitProperty.Name, out propertyMerger))
            {
                propertyMerger = new UnitPropertyMerger(unitProperty, defaultBranch);
                _propertyMergers.Add(unitProperty.Name, propertyMerger);

            }
            else
            {
                propertyMerger.Add(unitProperty, defaultBranch);
            }

            // Adding to the open branch or to the default builder throws
            // MultipleDeclarationsException if that name is already there.
            if (_stack.Count > 0)
            {
                var parameters = _stack.Peek();
                parameters.Add(unitProperty);
            }

            if (defaultBranch)
            {
                _defaultTriggerBuilder.Add(unitProperty);
            }
        }
    }
}
