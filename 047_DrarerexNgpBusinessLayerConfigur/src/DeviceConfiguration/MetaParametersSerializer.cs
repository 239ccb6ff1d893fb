/*
 * Converts between an object's MetaParameter-tagged properties and a BoostVector of DetectorParams
 * using reflection. Serialize turns each tagged public property into a parameter named after its
 * attribute. Deserialize goes the other way: it finds the matching property for each parameter,
 * maps the parameter's type tag to a CLR type, and parses the value with a TypeConverter. No state
 * is kept between calls.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using garvito.ngp.Common.Config;
using garvito.ngp.Common.Logging;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public static class MetaParametersSerializer
    {
        // Сериализует проперти объекта с атрибутом Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration.MetaParameterAttribute 
        public static BoostVector<DetectorParams> Serialize(object obj)
        {
            List<DetectorParams> data = new List<DetectorParams>();

            Type type = obj.GetType();
            PropertyInfo[] props = type.GetProperties();
            foreach (var prop in props)
            {
                // Properties without the attribute are skipped. Entries appear in whatever order
                // GetProperties returns.
                MetaParameterAttribute attr = prop.GetCustomAttributes(typeof(MetaParameterAttribute), true).FirstOrDefault() as MetaParameterAttribute;
                if (attr != null)
                {
                    object param = prop.GetValue(obj, null);
                    data.Add(new DetectorParams(attr.Name, DetectorParams.ConvertToEnum(prop.PropertyType), param, false));
                }
            }

            return new BoostVector<DetectorParams>(data.ToArray());
        }

        // десериализует meta параметры и запихивает в объект если находит соответствие по имени проперти
        public static void Deserialize(BoostVector<DetectorParams> parameters, object destination)
        {
            // A null list is a no-op. Destination, however, must not be null, because GetType is
            // called on it.
            if (parameters == null)
            {
                return;
            }

            Type type = destination.GetType();
            PropertyInfo[] props = type.GetProperties();
            foreach (var parameter in parameters.Data)
            {
                // Matching uses the attribute's Name with an ordinal, case-sensitive comparison,
                // not the property's own name. If two parameters share a name, the later one wins,
                // because each write overwrites the previous one.
                PropertyInfo prop = findProperty(parameter.Name, props);
                if (prop != null)
                {
                    Type valueType = getType(parameter.Type);
                    if (valueType == null)
                    {
                        Log.Error("Can't set value '{0}', unknown type '{1}'", parameter.Value, parameter.Type);
                        continue;
                    }
                    TypeConverter converter = TypeDescriptor.GetConverter(valueType);
                    // Parsing is culture-independent, so a DOUBLE parameter with value "2.5"
                    // becomes 2.5 on any machine. The converted object must fit the property's
                    // type, or SetValue throws.
                    prop.SetValue(destination, converter.ConvertFromInvariantString(parameter.Value), null);
                }
                else
                {
                    Log.Warn("Can't set '{0}' property. Object '{1}' doesn't contains it", parameter.Name, destination.ToString());
                }
            }
        }

        private static PropertyInfo findProperty(string name, IEnumerable<PropertyInfo> props)
        {
            foreach (var prop in props)
            {
                MetaParameterAttribute attr = prop.GetCustomAttributes(typeof(MetaParameterAttribute), true).FirstOrDefault() as MetaParameterAttribute;
                if (attr != null && attr.Name.Equals(name, StringComparison.Ordinal))
                {
                    return prop;
                }
            }

            return null;
        }

        /// <summary>
        /// Only BOOL, INT, DOUBLE and STRING map to a CLR type. Any other tag returns null, which
        /// makes Deserialize log an error and skip that parameter.
        /// </summary>
        private static Type getType(DetectorParams.typeEnum value)
        {
            switch (value)
            {
                case DetectorParams.typeEnum.BOOL:
                    return typeof(bool);
                case DetectorParams.typeEnum.INT:
                    return typeof(int);
                case DetectorParams.typeEnum.DOUBLE:
                    return typeof(double);
                case DetectorParams.typeEnum.STRING:
                    return typeof(string);
            }
            return null;
        }
    }
}
