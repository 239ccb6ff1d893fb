/*
 * Tags a property with the Name that MetaParametersSerializer uses as its parameter key, both when
 * writing and when reading.
 */
using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class MetaParameterAttribute : Attribute
    {
        public MetaParameterAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }
}
