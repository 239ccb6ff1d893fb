/*
 * Wraps a trading offer and writes its name, interface name and properties separately, wrapping
 * each property in PropertyConfigWrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using omg.org.CosTrading;
using garvito.ru.InfraServer._New;

namespace GuiClient.Backup.Wrappers
{
    [Serializable]
    public class OfferPartConfigWrapper : ObjectConfigPartWrapperBase<SOffer>
    {
        private const string KEY_INTERFACE_NAME = "InterfaceName";
        private const string KEY_NAME = "Name";
        private const string KEY_PROPERTIES = "Properties";

        public OfferPartConfigWrapper(SOffer offer) : base(offer) {}

        public OfferPartConfigWrapper(SerializationInfo info, StreamingContext context)
        {
            // Properties are unwrapped back to _Property and passed to SOffer with the name before
            // the interface name. Keys are looked up by name, so the order in which they were
            // written does not matter.
            var properties = info.GetValue(KEY_PROPERTIES, typeof(List<PropertyConfigWrapper>)) as List<PropertyConfigWrapper>;
            this.Value = new SOffer(
                info.GetString(KEY_NAME),
                info.GetString(KEY_INTERFACE_NAME),
                properties.Select(prop => (_Property)prop.Value).ToArray());
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Null names become empty strings, and null or empty properties become an empty list,
            // so the restore constructor always finds every key.
            info.AddValue(KEY_INTERFACE_NAME, Value.InterfaceName ?? "");
            info.AddValue(KEY_NAME, Value.Name ?? "");
            List<PropertyConfigWrapper> wrappedProps = new List<PropertyConfigWrapper>();
            if (Value.Properties != null && Value.Properties.Any())
            {
                wrappedProps = 
                    new List<PropertyConfigWrapper>(Value.Properties
                        .Select(property => new PropertyConfigWrapper(property)));
            }
            info.AddValue(KEY_PROPERTIES, wrappedProps);
        }
    }
}
