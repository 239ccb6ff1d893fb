using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Google.Protobuf;
using Norvivio.Bl.Events;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility
{
    /// <summary>
    /// The fields of the detector events' details that a people counter can group its counts by (CounterExtensions makes
    /// its tag descriptions of them): the message fields of each detail message of DetectorEvent (the instance fields
    /// protoc backs them with), named by the string resource of the field's name, an enum field's values by those of
    /// the values' names; a field holding the id of a listed item (a face's or a plate's in a recognizer's list) links
    /// a group to that item.
    /// </summary>
    public static class EventMapper
    {
        /// <summary>
        /// The fields of the event type, or of every detail message when it is null.
        /// </summary>
        public static IEnumerable<FieldInfo> GetAllFields(Type eventType)
        {
            var types = eventType != null
                ? new[] { eventType }
                : typeof(DetectorEvent.Types).GetNestedTypes().Where(type => typeof(IMessage).IsAssignableFrom(type));
            return types.SelectMany(type => type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(field => field.Name.EndsWith("_"));
        }

        public static string GetLocalizedName(FieldInfo field)
        {
            return localize(field.Name.TrimEnd('_'));
        }

        /// <summary>
        /// An enum field's values in their order; none for another field.
        /// </summary>
        public static string[] GetLocalizedValues(FieldInfo field)
        {
            return field.FieldType.IsEnum
                ? Enum.GetNames(field.FieldType).Select(localize).ToArray()
                : new string[0];
        }

        public static bool IsLink(FieldInfo field)
        {
            return field.FieldType == typeof(string) && field.Name.EndsWith("Id_");
        }

        /// <summary>
        /// A name the resources do not hold stays as it is.
        /// </summary>
        private static string localize(string name)
        {
            return StringResources.ResourceManager.GetString(name, StringResources.Culture) ?? name;
        }
    }
}
