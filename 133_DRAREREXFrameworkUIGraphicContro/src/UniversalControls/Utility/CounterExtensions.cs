/*
 * Fetches counter configurations through a domain's root container and lazily builds a table of
 * tag descriptions per type from the fields EventMapper returns. Each field is filed under its
 * declaring type, and each type's table then also takes the tags of the types its fields hold.
 * ValuesGroup formats a caption with a count suffix.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Reflection;
using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer.Impl;
using DRAREREX.Framework.UI.Contracts;
using System.Threading.Tasks;


namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility
{
    public static class CounterExtensions
    {
        /// <summary>
        /// Returns null without calling the service when the domain resolves to no root.
        /// </summary>
        public static async Task<CounterConfig> GetCounter(string id, string domain)
        {
            var root = domain.GetRoot();
            return root != null ? await root.DomainService.GetCounter(id) : null;
        }
        private static void action(IRootContainer root, string id, CounterAction.Types.EOperation action)
        {
            // Starts the counter action and returns without waiting for it to complete.
            root.DomainService.CounterAction(id, action).ConfigureAwait(false);
        }
        public static async Task<IEnumerable<IItem>> GetPopupMenu(this CounterConfig counter, GraphicControl control)
        {
            return new List<IItem>();
        }

        #region Event Configuration
        /// <summary>
        /// Built on the first GetTagDescription call and reused by every later call.
        /// </summary>
        private static Lazy<Dictionary<Type, Dictionary<string, TagDescription>>> _tagDescription = new Lazy<Dictionary<Type, Dictionary<string, TagDescription>>>(getTagDescription);
        /// <summary>
        /// Returns false and a null result for a type with no described fields.
        /// </summary>
        public static bool GetTagDescription(Type eventType, out Dictionary<string, TagDescription> result)
        {
            return _tagDescription.Value.TryGetValue(eventType, out result);
        }

        private static Type simpleFieldType(FieldInfo field)
        {
            // For a list field, the first generic argument is used as the element type, so a List
            // of B maps to B.
            if (typeof(IList).IsAssignableFrom(field.FieldType))
                return field.FieldType.GetGenericArguments()[0];
            return field.FieldType;
        }
        private static Dictionary<Type, Dictionary<string, TagDescription>> getTagDescription()
        {
            Dictionary<Type, Dictionary<string, TagDescription>> result = new Dictionary<Type, Dictionary<string, TagDescription>>();

            EventMapper.GetAllFields(null)
                .ForEach(field =>
                    {
                        Dictionary<string, TagDescription> dict;
                        var t = field.DeclaringType;
                        if (!result.TryGetValue(t, out dict))
                        {
                            result.Add(t, dict = new Dictionary<string, TagDescription>());
                        }
                        dict.Add(field.Name, new TagDescription()
                        {
                            Tag = field.Name,
                            Name = EventMapper.GetLocalizedName(field),
                            ValuesNames = EventMapper.GetLocalizedValues(field),
                            IsLink = EventMapper.IsLink(field),
                            Field = field,
                        });
                    });

            // ToArray collects the field types before any tags are merged, so the table isn't
            // changed while it is being enumerated. For example, a type with a field of type B
            // gains B's tags. Add throws if a merged tag name is already in the table.
            foreach (var dict in result.Values)
                dict.Values.Select(tag => simpleFieldType(tag.Field)).Distinct().ToArray()
                    .ForEach(fieldType =>
                            {
                                Dictionary<string, TagDescription> dict2;
                                if (result.TryGetValue(fieldType, out dict2))
                                    dict2.ForEach(pair => dict.Add(pair.Key, pair.Value));
                            });

            return result;
        }

        #endregion
    }

    /// <summary>
    /// Describes one event field: its tag, localized name and value names, whether it is a link,
    /// and the reflected field.
    /// </summary>
    public class TagDescription
    {
        public string Tag;
        public string Name;
        public string[] ValuesNames;
        public bool IsLink;
        public FieldInfo Field;
    }

    public class ValuesGroup
    {
        public string[] Values;
        public int Count;
        public string Caption;
        public global::System.Drawing.Bitmap Image;
        public global::System.Drawing.Bitmap Preview;
        public bool IncorrectValue;
        /// <summary>
        /// For example, Caption "Red" with Count 3 gives "Red - 3", with Count 1 gives "Red", and
        /// with IncorrectValue gives "Red - ?".
        /// </summary>
        public string Text => Caption + ((Count > 1 || IncorrectValue) ? " - " + CountText : string.Empty);
        /// <summary>
        /// Text appends this only for counts above one or incorrect values, so the blank branch
        /// shows only when CountText is read directly.
        /// </summary>
        public string CountText =>
            IncorrectValue ? "?" :
            Count > 1 ? Count.ToString() :
            " ";
    }
}
