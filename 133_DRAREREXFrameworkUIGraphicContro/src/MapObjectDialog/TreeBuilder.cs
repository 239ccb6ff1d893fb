/*
 * Turns domain objects into a filtered tree of display items, using an ordered list of type
 * descriptions that supply each node's name, stored data and children. The single-object Build
 * picks a description for the object's runtime type and level, creates the item, and recursively
 * fills the item's Items from the children. It adds the item to the target collection only if the
 * item's text or some descendant passes the filter. The collection overload feeds each element to
 * the single-object Build and stops once the token is cancelled. The static descriptions chain
 * together: a layout yields its cameras in UI-option order, and a camera yields its enabled rays
 * and relays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.GraphicControls.MapObjectDialog
{
    public class TreeBuilder
    {
        private readonly List<TreeObjectDescription> _descriptions;
        private readonly IObjectNamingService _namingService;

        /// <summary>
        /// Items at a level below this value start expanded; for example, 2 expands levels 0 and 1,
        /// and the default 0 expands none.
        /// </summary>
        private readonly int _expandLevel;
        /// <summary>
        /// Checked after each sibling in the collection overload, and that overload is also used
        /// for children, so cancellation stops every level once its current object finishes.
        /// </summary>
        private readonly CancellationToken _token;
        public TreeBuilder(List<TreeObjectDescription> descriptions, CancellationToken token, int expandLevel = 0)
        {
            _descriptions = descriptions;
            _namingService = ServiceLocator.GetInstance<IObjectNamingService>();
            _token = token;
            _expandLevel = expandLevel;
        }
        // obj can be a domain
        public void Build(object obj, string filter, IItemCollection nodes, int level = 0)
        {
            // Throws InvalidOperationException when no description matches, because
            // findDescription uses First.
            TreeObjectDescription desc = findDescription(obj, level);

            // The item stores the mapped data when GetData exists and returns non-null, and
            // otherwise the object itself.
            object data = desc.GetData?.Invoke(obj) ?? obj;

            // With UniqueChildren, the object is skipped if any item already in the collection
            // (AllItems) holds the same data by reference.
            if (!desc.UniqueChildren || !nodes.AllItems().Any(item => ReferenceEquals(item.Data, data)))
            {
                TreeItemDescription item = new TreeItemDescription
                {
                    Text = desc.GetName(obj, _namingService),
                    Data = data,
                    TextColor = (obj as ICameraAdapter)?.IsActivated ?? true
                        ? OemUiTuning.ObjectTreeActiveTextColor
                        : OemUiTuning.ObjectTreeInactiveTextColor,
                    Expanded = _expandLevel > level
                };

                // Once an item's own text matches, its children are built with a null filter so
                // all of them are kept; for example, filter "cam" on "Camera 1" keeps every ray
                // under it.
                bool filterPassed = CheckFilter(item.Text, filter);

                var childrenRaw = desc.GetChildren?.Invoke(obj)?.Cast<object>().ToList();

                // False when there is no child delegate, the delegate returns null, or the list is
                // empty.
                bool hasChildren = childrenRaw?.Any() == true;

                if (hasChildren)
                {
                    Build(childrenRaw, filterPassed ? null : filter, item.Items, level + 1);
                }

                // An item that fails the filter survives only if a descendant passed and was added
                // to its Items.
                if (filterPassed || item.Items.Any()) // at least one item passed the filter or no filter
                    {
                    // hasChildren counts the raw children, so with ChildrenRequired an item is
                    // dropped only when it had no children at all.
                    if(hasChildren || !desc.ChildrenRequired) // at least one child passed the filter
                    {
                        nodes.Add(item);

                    }
                }
            }
        }

        // objs can be a collection of cameras
        public void Build(global::System.Collections.IEnumerable objs, string filter, IItemCollection nodes, int level = 0)
        {
            foreach (object obj in objs)
            {
                Build(obj, filter, nodes, level);

                if (_token.IsCancellationRequested)
                {
                    break; // Cancellation of tree building
                }
            }
        }

        private TreeObjectDescription findDescription(object obj, int level)
        {
            // Root descriptions match only at level 0, and when several types fit, the one
            // earliest in the list wins.
            return _descriptions.First(d => d.Type.IsAssignableFrom(obj.GetType()) && (!d.Root || level == 0));
        }

        public static bool CheckFilter(string name, string filter)
        {
            // An empty or whitespace filter passes everything; otherwise this is a
            // case-insensitive substring test in the current culture, so "cam" passes "Front
            // Camera".
            return string.IsNullOrWhiteSpace(filter) || name.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) > -1;
        }

        public static string GetName(object obj, IObjectNamingService ns)
        {
            // Objects that are not INamedComponent reach the naming service as null.
            return ns.GetDisplayName(obj as INamedComponent);
        }

        public static string GetCameraName(object obj, IObjectNamingService ns)
        {
            ICameraAdapter c = obj as ICameraAdapter;
            // The ShowCameraId UI option chooses between the name with its id and the plain
            // display name.
            return ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.ShowCameraId
                ? c.DisplayIdWithName
                : c.DisplayName;
        }

        private static IEnumerable<T> orderByUIOptions<T> (IEnumerable<T> components)
            where T : IComponentAdapter
        {
            return OrderByUIOptions(components, ServiceLocator.GetInstance<IBusinessLayerProvider>());
        }

        public static IEnumerable<T> OrderByUIOptions<T>(IEnumerable<T> components, IBusinessLayerProvider businessLayerProvider)
            where T : IComponentAdapter
        {
            // When sorting by name is off, components are ordered by Identity with
            // ComponentIdentityComparer; when it is on, they are ordered by DisplayName with the
            // default string ordering.
            return !businessLayerProvider.MainConfigurationManager.UIOptions.SortDeviceTreeByName
                ? components.OrderBy(camera => camera.Identity, new ComponentIdentityComparer())
                : components.OrderBy(camera => camera.DisplayName);
        }

        // Map
        public static TreeObjectDescription CAMERA = new TreeObjectDescription<ICameraAdapter>(GetCameraName, o =>
            o.Rays.OfType<IEquipmentComponent>().Concat(o.Relays.OfType<IEquipmentComponent>())
                                           .Where(c => c.Enabled));

        /// <summary>
        /// This description has no children delegate, so sensors and relays always end up as
        /// leaves.
        /// </summary>
        public static TreeObjectDescription SENSOR_OR_RELAY = new TreeObjectDescription<IEquipmentComponent>(GetName);

        // Programming
        public static List<TreeObjectDescription> PROGRAMMING = new List<TreeObjectDescription>
        {
            new TreeObjectDescription<Norvivio.Bl.Logic.CounterConfig>((o, ns) => o.Name),
            new TreeObjectDescription<IMacro>((o, ns) => o.Name),
            new TreeObjectDescription<ItemDescription>((o, ns) => o.Text, o => o.Data as global::System.Collections.IEnumerable)
                .SetChildrenRequired(), // to avoid empty macro categories
            new TreeObjectDescription<IRootContainer>(
                (r, ns) => r.DomainDisplayName,
                r => new[]
                {
                    new ItemDescription(StringResources.MacroEventRule, MacroExtensions.GetMacros(r, false, false, true), ""),
                    new ItemDescription(StringResources.MacroCycleRule, MacroExtensions.GetMacros(r, false, true, false), "")
                })
        };

        // Layouts
        public static List<TreeObjectDescription> LAYOUTS = new List<TreeObjectDescription>
        {
            CAMERA,
            SENSOR_OR_RELAY,
            new TreeObjectDescription<ILayout>((o, ns) => o.DisplayName.Split('\\').Last(),
                                                o => orderByUIOptions(o.ContainedCameras))
        };
    }
}
