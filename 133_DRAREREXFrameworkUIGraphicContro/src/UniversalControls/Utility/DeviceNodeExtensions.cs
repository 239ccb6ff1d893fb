/*
 * Turns a device's state icon into a named material in the resource manager, and loads the icon
 * stream when that material isn't registered yet. Also builds a device's popup menu from its
 * show-on-map entry and its operations. Operations with parameters get a submenu popup whose
 * editors come from CreateEditor. The entered values are read only when the operation runs, and
 * they pass through OperationsParametersCache, so the next editor for a parameter of the same name
 * starts from them.
 */
using System;
using JetBrains.Annotations;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Visualization;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility
{
	public static class DeviceNodeExtensions
	{
		#region public methods

		/// <summary>
		/// The icons come from node.GetIcons(null), and the icon that is found is discarded.
		/// </summary>
		public static bool TryGetMaterial([NotNull] this IDevice node, IStateInfo info, out string materialName)
		{
			return tryGetMaterial(node, info, node.GetIcons(null), out materialName, out _);
		}

		public static bool TryGetMaterial([NotNull] this IDevice node, IStateInfo info, [NotNull] IVisualization<IIconVisualization> visualization, out string materialName, out IIconVisualization icon)
		{
			return tryGetMaterial(node, info, visualization, out materialName, out icon);
		}

		public static Task<string> LoadMaterialAsync([NotNull] this IDevice node, IStateInfo info, CancellationToken token)
		{
			return LoadMaterialAsync(node, info, node.GetIcons(null), token);
		}

		/// <summary>
		/// Returns the material name when that resource already exists; otherwise it fetches the
		/// icon stream and registers it under that name. Returns null when no named icon was found,
		/// the stream is null or empty, or fetching throws (the exception is logged).
		/// </summary>
		public static async Task<string> LoadMaterialAsync([NotNull] this IDevice node, IStateInfo info, [NotNull] IVisualization<IIconVisualization> visualization, CancellationToken token = default)
		{
			if (tryGetMaterial(node, info, visualization, out string materialName, out IIconVisualization icon))
				return materialName;

			// tryGetMaterial leaves materialName empty when it finds no named icon, so no stream
			// is ever registered under an empty name.
			if (!materialName.IsNullOrEmpty() && icon != null)
			{
				try
				{
					Stream stream = await icon.GetIconAsync(token).ConfigureAwait(false);
					// A zero-length stream counts as no icon; a stream whose Length can't be read
					// throws and ends in the catch below.
					if (stream != null && stream.Length > 0)
					{
						var resources = ServiceLocator.GetInstance<IResourceManager>();
						resources.AddStream(materialName, stream);
						return materialName;
					}
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
				}
			}

			return null;
		}

		#endregion

		#region private methods

		/// <summary>
		/// With state info, the icon is the visualization's event icon keyed by the state name;
		/// without it, the node's default icon is used and the passed visualization is not
		/// consulted. Returns true only when the material is already registered, but materialName
		/// is still filled for any named icon, which LoadMaterialAsync relies on when it gets
		/// false.
		/// </summary>
		private static bool tryGetMaterial([NotNull] IDevice node, IStateInfo info, [NotNull] IVisualization<IIconVisualization> visualization, out string materialName, out IIconVisualization icon)
		{
			materialName = "";
			icon = (info != null ? getStateVisualization(visualization, info) : node.GetIcons(null)?.Default);

			if (icon != null && !icon.Name.IsNullOrEmpty())
			{
				materialName = getMaterialName(node, icon);
				var resources = ServiceLocator.GetInstance<IResourceManager>();
				return resources.ContainResource(materialName);
			}

			return false;
		}

		private static string getMaterialName(IDevice node, IIconVisualization icon)
		{
			// For example, internal type Camera and icon alarm give device_material_Camera_alarm.
			return "device_material_" + node.Component.InternalType.Name + '_' + icon.Name;
		}

		private static IIconVisualization getStateVisualization(IVisualization<IIconVisualization> visualization, IStateInfo state)
		{
			IIconVisualization result = null;
			// Yields null when the visualization is null or has no event for this state name.
			visualization?.Events.TryGetValue(state.Name, out result); // carefully, result may be null
			return result;
		}

		#endregion

		#region public methods

		public static bool IsOnMap(this IDevice node, IEnumerable<IMap> maps)
		{
			return MapHelper.IsOnMap<IDeviceNodeMarker>(node.Identity.Name, maps);
		}

		/// <summary>
		/// The operations are awaited before any entry is built; the show-on-map entry, when there
		/// is one, comes before all operation entries.
		/// </summary>
		public static async Task<IEnumerable<IItem>> GetPopupMenuAsync(this IDevice node, GraphicControl control, CancellationToken token)
		{
			var result = new List<IItem>();
			IEnumerable<IDeviceOperation> operations = await node.GetOperationsAsync(token).ConfigureAwait(false);

			if (MapHelper.TryCreateShowOnMapMenuItem(node.Identity.Name, control, out ItemDescription item))
				 result.Add(item);

			var menus = operations.Select(operation => getMenuItemDescription(node, operation)).ToList();

			if (menus.Any())
			{
				// The entry with no text and no action goes between the two groups only when both
				// are present.
				if (result.Any()) result.Add(new ItemDescription(null, null, ""));
				result.AddRange(menus);
			}

			return result;
		}

		#endregion

		#region private methods

		/// <summary>
		/// The submenu constructor and Action share the parameters dictionary: the popup fills it
		/// with one value getter per parameter, and Action calls each getter when the operation
		/// runs. Without parameters the dictionary stays null and null is passed; if the popup was
		/// never built, an empty dictionary is passed.
		/// </summary>
		private static ItemDescription getMenuItemDescription(IDevice node, IDeviceOperation operation)
		{
			var description = new MenuDescription();
			Dictionary<string, Func<object>> parameters = null;
			if (operation.Parameters?.Any() == true)
			{
				parameters = new Dictionary<string, Func<object>>();
				description.SubmenuConstructor = () =>
				{
					var popup = new Popup();
					popup.BackgroundImage = Dialog.CreateBackgroundImage();
					var table = new Layouts.TableLayout() { Margin = Dialog.FullPadding, Padding = Dialog.InnerPadding };
					table.Add(new Label(operation.DisplayName), 0, 0, 2, 1);
					// Row 0 holds the title across both columns, so parameter i goes in row i + 1,
					// with its label in column 0 and its editor in column 1.
					operation.Parameters.ForEach(
						(parameter, index) =>
						{
							Tuple<UniversalWidget, Func<object>> editor = DeviceNodeExtensions.CreateEditor(parameter);
							parameters[parameter.Name] = editor.Item2;

							table.Add(new Label(parameter.DisplayName), 0, index + 1, Layouts.Alignment.LEFT);
							table.Add(editor.Item1, 1, index + 1);

						});

					Button button = new Button("Button.Color.grayBTN", false, false, false, true) { Text = LocalizableResources.StringResources.Global_Ok, FixedSize = new global::System.Drawing.Size(60,0) };
					button.Click += (o, e) =>
					{
						// The popups are hidden before the operation starts; Action is async and
						// its task is not awaited here.
						popup.HideWithParents();
						description.Action();
					};
					table.Add(button, 0, operation.Parameters.Count() + 1, 2, 1);
					popup.Layout = table;

					return popup;
				};
			}
			description.Action = async () =>
			{
				// Each getter writes the editor's current value into OperationsParametersCache and
				// returns it, so the entered values are both sent and remembered.
				await node.ExecuteOperationAsync(operation.Name, parameters?.ToDictionary(pair => pair.Key, pair => pair.Value())).ConfigureAwait(false);
			};

			return new ItemDescription(operation.DisplayName, description, "");
		}

		/// <summary>
		/// Chooses the editor in this order: enumeration, integer range with an integer default,
		/// plain int type, otherwise free text. The start value comes from the cache when a value
		/// of the matching type was stored before.
		/// </summary>
		public static Tuple<UniversalWidget, Func<object>> CreateEditor(IDeviceOperationParameter parameter, int size = 100)
		{
			if (parameter.EnumConstraint != null)
			{
				ComboBox comboBox = new ComboBox() { ReadOnly=true, NeedSelection = true };
				var strings = parameter.EnumConstraint.Items.Select(item =>
				{
					// Takes whichever oneof member is set; for example, an item holding ValueInt32
					// 5 gets data "5", and an item with none of these cases gets "".
					var enumValue =
						item.ValueCase == Norvivio.Bl.Acfa.EnumerationConstraintsItem.ValueOneofCase.ValueInt32 ? (object)item.ValueInt32 :
						item.ValueCase == Norvivio.Bl.Acfa.EnumerationConstraintsItem.ValueOneofCase.ValueInt64 ? item.ValueInt64 :
						item.ValueCase == Norvivio.Bl.Acfa.EnumerationConstraintsItem.ValueOneofCase.ValueDouble ? item.ValueDouble :
						item.ValueCase == Norvivio.Bl.Acfa.EnumerationConstraintsItem.ValueOneofCase.ValueBool ? item.ValueBool :
						item.ValueCase == Norvivio.Bl.Acfa.EnumerationConstraintsItem.ValueOneofCase.ValueUint64 ? item.ValueUint64 :
						item.ValueCase == Norvivio.Bl.Acfa.EnumerationConstraintsItem.ValueOneofCase.ValueString ? item.ValueString : "";
					return new ItemDescription(item.Name, enumValue.ToString());
				});
				comboBox.CreateItems(strings);
				// Combo data are strings, so only a cached string can preselect an item.
				comboBox.SelectedData = OperationsParametersCache.GetValue(parameter) as string;

				return new Tuple<UniversalWidget, Func<object>>(comboBox, () => OperationsParametersCache.SetValue(parameter, comboBox.SelectedData as string));
			}
			else if (parameter.RangeConstraint != null && parameter.RangeConstraint.DefaultCase == Norvivio.Bl.Acfa.RangeConstraint.DefaultOneofCase.DefaultInt)
			{
				// A cached int takes precedence over the constraint's default int.
				SpinEdit edit = new SpinEdit(size) { Min = parameter.RangeConstraint.MinInt, Max = parameter.RangeConstraint.MaxInt, Value = OperationsParametersCache.GetValue(parameter) as int? ?? parameter.RangeConstraint.DefaultInt };
				return new Tuple<UniversalWidget, Func<object>>(edit, () => OperationsParametersCache.SetValue(parameter, edit.Value));
			}
			else if (parameter.Type == typeof(int))
			{
				// With no range given, the editor is bounded to ±1,000,000 and starts at 0 unless
				// an int is cached.
				SpinEdit edit = new SpinEdit(size) { Min = -1000000, Max = 1000000, Value = OperationsParametersCache.GetValue(parameter) as int? ?? 0 };
				return new Tuple<UniversalWidget, Func<object>>(edit, () => OperationsParametersCache.SetValue(parameter, edit.Value));
			}
			else
			{
				TextBox box = new TextBox() { FixedSize = new global::System.Drawing.Size(size, 0), Text = OperationsParametersCache.GetValue(parameter) as string };
				return new Tuple<UniversalWidget, Func<object>>(box, () => OperationsParametersCache.SetValue(parameter, box.Text));
			}
		}
		#endregion
	}
}
