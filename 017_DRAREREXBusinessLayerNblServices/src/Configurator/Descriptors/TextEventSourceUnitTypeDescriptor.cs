/*
 * Describes a text event source unit. It fills in defaults for font and begin/end word properties
 * before they are turned into property descriptors. Saving and change tracking also cover its
 * camera-to-text-source link children. Once ShouldLoadChildren becomes true, it watches format
 * link children so that their editing status changes trigger a status update on this unit. Every
 * subscription is added to Cleanup.
 */
namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;

using global::System;
using global::System.Collections.Generic;
using global::System.ComponentModel;
using global::System.Drawing;
using global::System.Linq;
using global::System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;

public class TextEventSourceUnitTypeDescriptor : UnitTypeDescriptor, ITextEventSourceUnitTypeDescriptor
{
    #region Fileds

    /// <summary>
    /// This default is used when a font property has no value or an empty name. It is cloned for
    /// each use, so editing one property's font never changes the shared default.
    /// </summary>
    private static readonly Norvivio.Bl.Primitive.Font _defaultFont = new()
    {
        Name = PortabilityUtils.IsRunUnderUnix ? "Liberation Mono" : "Courier New",
        Size = 12,
        Style = Norvivio.Bl.Primitive.Font.Types.EStyle.Regular,
        Color = new Norvivio.Bl.Primitive.Color(Color.White)
    };
    #endregion

    #region ITextEventSourceUnitTypeDescriptor realization

    public TextEventSourceUnitTypeDescriptor(IConfigUnit configUnit, string domain, Norvivio.Bl.Config.EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        : base(configUnit, domain, displayMode, parent)
    {
        Cleanup.Add(
            this.WhenValueChanged(x => x.ShouldLoadChildren)
                .Where(value => value)
                .Subscribe(_ => subscribeToCameraLinks()));
    }

    #endregion

    #region UnitTypeDescriptor overrides

    public override PropertyDescriptor CreatePropertyDescriptor(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes = null)
    {
        if ((PropertyType)property.Type == PropertyType.Font)
        {
            if (property.ValueFont == null || property.ValueFont.Name.IsNullOrEmpty())
            {
                property.ValueFont = _defaultFont.Clone();
            }
        }
        if (property.Id == PropertyName.BeginWords || property.Id == PropertyName.EndWords)
        {
            // A lone dash stored in begin or end words is shown as an empty string in the editor.
            if (property.ValueString == "-")
            {
                property.ValueString = "";
            }
        }

        return base.CreatePropertyDescriptor(property, attributes);
    }

    public override void Save()
    {
        base.Save();

        // Save all links
        Units.OfType<ICameraToTextSourceLinkUnitTypeDescriptor>()
                  .ForEach(_ => _.Save());
    }

    #endregion

    #region Overrides of UnitTypeDescriptor

    protected override EditingStatus HasChanges()
    {
        var status = base.HasChanges();
        // An invalid base status is returned at once. Otherwise the status of every link child is
        // OR-ed into it, so a change flag on any child also shows on the parent.
        if (status == EditingStatus.Invalid)
        {
            return status;
        }

        return Units.OfType<ICameraToTextSourceLinkUnitTypeDescriptor>()
             .Aggregate(status, (current, unit) => current | unit.EditingStatus);
    }

    #endregion

    #region Private methods

    private void subscribeToCameraLinks()
    {
        Cleanup.Add(
            WhenUnitsChanged(child => child.Type == UnitType.FormatLink)
                .SubscribeMany(child => child
                    .WhenPropertyChanged(x => x.EditingStatus, true)
                    .Subscribe(_ => base.UpdateEditingStatus()))
                .Subscribe());
    }

    #endregion
}
