/*
 * Reads polymorphic JSON for T. The Type field is matched by simple class name against the
 * non-abstract subclasses of T in this assembly, and the chosen class is created and filled from
 * the same object. Writing is left to the default serialiser, which emits Type from the getter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Drarerex.Analytics.DataContract.Code
{
    class TypeNameConvertor<T> : JsonConverter where T : class
    {
        private static IDictionary<String, Type> _types = getTypes();

        private static IDictionary<String, Type> getTypes()
        {
            var t = typeof(T);
            return Assembly.GetExecutingAssembly().GetTypes()
                .Where(type => t.IsAssignableFrom(type)&&!type.IsAbstract)
                .ToDictionary(d => d.Name, d => d);
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(T).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jObject = (JObject)JToken.Load(reader);
            var typeName = (String)jObject["Type"];
            Type type = null;
            T obj=null;

            // An unknown type name yields null instead of an error. The matched class needs a
            // public parameterless constructor for Activator.
            if (_types.TryGetValue(typeName,out type))
            {
                obj = (T)Activator.CreateInstance(type);
                serializer.Populate(jObject.CreateReader(),obj);
            }
            return obj;
        }

        public override bool CanRead { get { return true; } }
        public override bool CanWrite { get { return false; } }
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
