/*
 * Turns objects into a filtered tree of items, using a list of per-type descriptions that say how
 * to name a node, where to find its children and what data it carries. Build picks the first
 * description whose type matches an object and skips objects whose data is already among the
 * items. It then recurses into the children, and only afterwards decides whether the node is
 * visible, from its own filter match and its children's visibility. ProgrammingBuilder is a shared
 * instance that lists macros under a root container, grouped into event and cycle rules. Static
 * helpers supply component display text, sort order and 20x20 icons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.ObjectTree
{
    public class TreeObjectBuilder
    {
        private const int COMPONENT_ICON_WIDTH = 20;
        private const int COMPONENT_ICON_HEIGHT = 20;

        /// <summary>
        /// Order matters, because findDescription takes the first entry whose type matches. The
        /// root container yields two ItemDescription groups whose Data holds the macros. Those
        /// groups list the macros as children through the IEnumerable cast, and SetChildrenRequired
        /// hides a group that ends up empty.
        /// </summary>
        private static readonly List<TreeObjectDescription> _programming = new()
        {
            new TreeObjectDescription<IMacro>(o => o.Name),
            new TreeObjectDescription<ItemDescription>(o => o.Text, o => o.Data as IEnumerable).SetChildrenRequired(),
            new TreeObjectDescription<IRootContainer>(r => r.DomainDisplayName, r => new[]
            {
                new ItemDescription(StringResources.MacroEventRule, MacroExtensions.GetMacros(r, false, false, true), ""),
                new ItemDescription(StringResources.MacroCycleRule, MacroExtensions.GetMacros(r, false, true, false), ""),
            }),
        };

        private static TreeObjectBuilder _programmingBuilder;

        private readonly List<TreeObjectDescription> _descriptions;
        private readonly int _expandLevel;
        public static Color TextColor => OemUiTuning.ObjectTreeActiveTextColor;

        /// <summary>
        /// Created on first access and reused afterwards. With expandLevel 1, only top-level nodes
        /// (level 0) start expanded.
        /// </summary>
        public static TreeObjectBuilder ProgrammingBuilder => _programmingBuilder ?? (_programmingBuilder = new TreeObjectBuilder(_programming, 1));

        private TreeObjectBuilder(List<TreeObjectDescription> descriptions, int expandLevel = 0)
        {
            _descriptions = descriptions;
            _expandLevel = expandLevel;
        }

        public void Build(object obj, string filter, IItemCollection nodes, int level = 0)
        {
            // First throws if no description matches the object's type, so every object reaching
            // the tree must match an entry.
            var description = findDescription(obj);

            var data = description.GetData?.Invoke(obj) ?? obj;

            // The data is compared with ==, which for object is reference equality, so the same
            // data object is added only once to this collection.
            if (nodes.AllItems().Any(item => item.Data == data))
                return;

            var node = new TreeItemDescription
            {
                Text = description.GetName.Invoke(obj),
                Data = data,
                Expanded = _expandLevel > level,
            };

            var match = FilterMatch(node.Text, filter, data);

            var children = description.GetChildren?.Invoke(obj)?.Cast<object>().ToList();
            bool hasChildren = children != null && children.Any();

            // Once a node matches, its children are built with a null filter, so they all pass the
            // text test. For example, filter "door" matching a group "Door rules" shows every
            // macro inside it, apart from disabled components.
            if (hasChildren)
                build(children, match ? null : filter, node.Items, level + 1);

            // Visible if it matches or has visible children; a description marked ChildrenRequired also
            // stays hidden when it has no children, so empty groups vanish.
            node.IsVisible = (match || node.Items.OfType<TreeItemDescription>().Any(item => item.IsVisible)) && (hasChildren || !description.ChildrenRequired);

            nodes.Add(node);
        }

        private void build(IEnumerable objects, string filter, IItemCollection nodes, int level = 0)
        {
            foreach (var obj in objects)
                Build(obj, filter, nodes, level);
        }

        private TreeObjectDescription findDescription(object obj)
        {
            return _descriptions.First(d => d.Type.IsInstanceOfType(obj));
        }

        /// <summary>
        /// A disabled IActivatedComponent never matches, even with a blank filter. Otherwise a
        /// blank filter matches everything, and any other filter is a case-insensitive substring
        /// test under the current culture.
        /// </summary>
        public static bool FilterMatch(string name, string filter, object data)
        {
            var enabled = true;
            if (data is IActivatedComponent component)
            {
                enabled = component.Enabled;
            }
            return enabled && (string.IsNullOrWhiteSpace(filter) || name.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) > -1);
        }

        public static string GetComponentText(IUIOptions uiOptions, IComponentAdapter component)
        {
            // ShowCameraId decides whether the identity's id is shown along with the name.
            if (!uiOptions.ShowCameraId)
            {
                return component.Identity.DisplayName;
            }

            return component.Identity.DisplayIdWithName;
        }

        public static IEnumerable<T> OrderByUIOptions<T>(IEnumerable<T> components, IBusinessLayerProvider businessLayerProvider)
            where T : IComponentAdapter
        {
            if (!businessLayerProvider.MainConfigurationManager.UIOptions.SortDeviceTreeByName)
            {
                // When name sorting is off, components are sorted by identity using
                // ComponentIdentityComparer. OrderBy is stable and runs only when the result is
                // enumerated.
                return components.OrderBy(camera => camera.Identity, new ComponentIdentityComparer());
            }

            return components.OrderBy(camera => camera.DisplayName);
        }

        public static IBitmapWrapper GetIcon(IResourceManager resourceManager, IBaseComponent component)
        {
            // If Type or State cannot be read, the icon falls back to NotComponent and to
            // Activated or Deactivated according to IsActivated. Both values go to the resource
            // manager as the resource keys.
            return getResourceIcon(resourceManager, getComponentProperty(component, "Type", ComponentType.NotComponent),
                getComponentProperty(component, "State", component.IsActivated ? ComponentState.Activated : ComponentState.Deactivated));
        }

        /// <summary>
        /// The contract's IBaseComponent carries no type or state; the business-layer components (017 BaseComponent
        /// and its equipment, 131 adapters) each have their own public Type and most a State, read here by name.
        /// </summary>
        private static T getComponentProperty<T>(IBaseComponent component, string name, T fallback)
        {
            // A missing property, a null value or a value of another type all give the fallback.
            return component.GetType().GetProperty(name)?.GetValue(component) is T value ? value : fallback;
        }

        public static IBitmapWrapper GetIcon(IResourceManager resourceManager, ComponentType type)
        {
            // Only the type is passed, with no state, unlike the component overload above.
            return getResourceIcon(resourceManager, type);
        }

        private static IBitmapWrapper getResourceIcon(IResourceManager resourceManager, params Enum[] resources)
        {
            // Icons are always 20x20 and tinted with the active tree text color, the same color
            // TextColor exposes.
            return resourceManager.GetSvgResource(COMPONENT_ICON_WIDTH, COMPONENT_ICON_HEIGHT, OemUiTuning.ObjectTreeActiveTextColor, null, false, resources);
        }

        private class TreeObjectDescription
        {
            public readonly Type Type;
            /// <summary>
            /// Build invokes GetName without a null check, so every description needs a name
            /// function. GetChildren and GetData may be null, in which case a node has no children
            /// and its data is the object itself.
            /// </summary>
            public readonly Func<object, string> GetName;
            public readonly Func<object, IEnumerable> GetChildren;
            public readonly Func<object, object> GetData;
            public bool ChildrenRequired;

            protected TreeObjectDescription(Type type, Func<object, string> getName, Func<object, IEnumerable> getChildren = null, Func<object, object> getData = null)
            {
                Type = type;
                GetName = getName;
                GetChildren = getChildren;
                GetData = getData;
            }

            /// <summary>
            /// Returns the same instance so the call can be chained inside the collection
            /// initializer.
            /// </summary>
            public TreeObjectDescription SetChildrenRequired()
            {
                ChildrenRequired = true;

                return this;
            }
        }

        private class TreeObjectDescription<T> : TreeObjectDescription
            where T : class
        {
            /// <summary>
            /// Wraps the typed delegates as object delegates using "as T". Because findDescription
            /// only hands over objects of type T, the cast succeeds. Null delegates stay null so
            /// Build's null checks still apply.
            /// </summary>
            public TreeObjectDescription(Func<T, string> getName, Func<T, IEnumerable> getChildren = null, Func<T, object> getData = null)
                : base(typeof(T), getName == null ? null : o => getName(o as T), convert(getChildren), convert(getData))
            {
            }

            private static Func<object, T2> convert<T2>(Func<T, T2> f)
            {
                return f == null ? null : o => f(o as T);
            }
        }
    }
}
