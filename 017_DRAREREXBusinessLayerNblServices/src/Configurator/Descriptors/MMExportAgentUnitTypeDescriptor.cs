/*
 * A unit type descriptor for MM export agent units that adds custom grid editing to chosen
 * properties on top of the base attributes. CreateAttributes gives SubtitleCast a mask editor and
 * type converter. It gives Password and PassCode masked text, a plain TypeConverter and the device
 * password editor. All other properties keep only what the base class adds.
 */
using System;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.DevicePassword;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.MaskPropertySelection;
using DRAREREX.Framework.UI.Utility;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class MMExportAgentUnitTypeDescriptor : UnitTypeDescriptor
    {
        public MMExportAgentUnitTypeDescriptor(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode = EUnitDisplayMode.All, IUnitTypeDescriptor parent = null)
            : base(configUnit, domain, displayMode, parent)
        {
        }

        protected override void CreateAttributes(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes)
        {
            // Base attributes are added first, and the ones below are appended after them in the
            // same list.
            base.CreateAttributes(property, attributes);

            if ((PropertyName)property.Id == PropertyName.SubtitleCast)
            {
                // SubtitleCast is edited as a bitmask: MaskPropertyEditor shows the drop-down and
                // MaskPropertyTypeConvertor handles the text form.
                attributes.AddRange(new Attribute[] { new EditorAttribute(typeof(MaskPropertyEditor), typeof(UITypeEditor)),
                                                      new TypeConverterAttribute(typeof(MaskPropertyTypeConvertor))});
            }
            if ((PropertyName)property.Id == PropertyName.Password || (PropertyName)property.Id == PropertyName.PassCode)
            {
                // Marks the value for masked display in the grid, and routes editing through
                // DevicePasswordEditor with the plain TypeConverter attached.
                attributes.Add(PasswordPropertyTextAttribute.Yes);
                attributes.Add(new TypeConverterAttribute(typeof(TypeConverter)));
                attributes.Add(new EditorAttribute(typeof(DevicePasswordEditor), typeof(UITypeEditor)));
            }
        }
    }
}
