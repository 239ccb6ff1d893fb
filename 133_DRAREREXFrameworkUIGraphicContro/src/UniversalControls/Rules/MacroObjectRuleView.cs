/*
 * Binds one entry of the parent view's rule list to this view's property controls, and supplies
 * those controls with values to pick from. The rule is found by subtracting the parent's start
 * index from this view's own index, so Rule, RuleIndex and removal only work when the parent
 * implements IMacroRules. Parameter creation runs with a loading flag set, and while it is set,
 * requests to mark the view modified are ignored, so filling controls from the rule does not count
 * as an edit. Lookup helpers query the source's provider, domain service and security manager, and
 * turn the results into named values or tree items.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using garvito.ngp.Common;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public partial class MacroObjectRuleView<T> : MacroRuleView where T : GuiMacroRule
	{
		#region Private Fields

		/// <summary>
		/// Resolved lazily in getMacroComponent, only when a component without a display name is
		/// first met, and reused after that.
		/// </summary>
		private IObjectNamingService _namingService;
		/// <summary>
		/// True only while CreateRequiredParameters runs; the IsModified setter reads it.
		/// </summary>
		private bool _isLoading;

		#endregion

		#region Protected Properties

		/// <summary>
		/// Null when the parent is not an IMacroRules; otherwise it is the parent's own list, so
		/// removals here change the parent's rules.
		/// </summary>
		protected List<GuiMacroRule> Rules => (ParentView as IMacroRules)?.Rules;

		#endregion

		#region Public Properties

		/// <summary>
		///   Текущее правило.
		/// </summary>
		public T Rule
		{
			get
			{
				// Example: StartIndex 3 and Index 2 give RuleIndex -1, so this returns null
				// instead of throwing.
				if (Rules == null || RuleIndex < 0 || RuleIndex >= Rules.Count)
				{
					return default;
				}

				// The as-cast yields null when the entry at this position is a different
				// GuiMacroRule subtype.
				return Rules[RuleIndex] as T;
			}
		}

		/// <summary> Индекс правила в списке. </summary>
		protected int RuleIndex
		{
			get
			{
				int startIndex;
				if (ParentView is IMacroRules macroRules)
				{
					startIndex = macroRules.StartIndex;
				}
				else
				{
					return -1;
				}

				// Example: Index 5 with StartIndex 3 gives 2, the third rule in the list.
				return Index - startIndex;
			}
		}

		protected bool IsLoading => _isLoading;

		public override bool IsModified
		{
			set
			{
				// Only setting true is swallowed during loading; clearing the flag still reaches
				// the base.
				if (value && _isLoading)
				{
					return;
				}

				base.IsModified = value;
			}
		}
		#endregion

		#region Public Methods
		protected override void CreateRequiredParameters()
		{
			// Set before the base call so that controls created by the base and filled by
			// LoadFromRule do not flag a change; the finally resets the flag even when loading
			// throws.
			_isLoading = true;
			try
			{
				base.CreateRequiredParameters();
				LoadFromRule();
			}
			finally
			{
				_isLoading = false;
			}
		}

		#endregion

		#region Protected Methods
		/// <summary>
		/// Derived views override this to copy rule values into controls; it runs after base
		/// parameter creation, inside the loading window.
		/// </summary>
		protected virtual void LoadFromRule() { }

		protected override void OnBeforeRemoved(bool byRemoveButton)
		{
			base.OnBeforeRemoved(byRemoveButton);
			// The rule leaves the shared list only when the user pressed the remove button; other
			// removal paths keep it, and out-of-range positions are ignored.
			if (byRemoveButton
				&& Rules != null
				&& RuleIndex >= 0 && RuleIndex < Rules.Count)
			{
				Rules.RemoveAt(RuleIndex);
			}
		}


		#endregion

		#region Overrides of MacroRuleView

		/// <summary>
		/// Reports the first property control's status, or an empty string when there are no
		/// controls.
		/// </summary>
		public override string GetStatus() => PropertyControls().Any() ? PropertyControls().First().GetStatus() : string.Empty;

		protected override object GetChildDataSource(ViewWithProperties view)
		{
			// Component-type property views get a source that loads components of the view's type
			// on demand; every other view, or a missing Source, falls back to the base.
			if (Source != null && view is ComponentTypePropertyView ecPropertyView)
			{
				return new ComponentPropertyView.ComponentDataSource
				{
					SelectAsync = token => GetComponentsAsync(ecPropertyView.Type, token)
				};
			}

			return base.GetChildDataSource(view);
		}

		protected override bool IsMovable => true;

		#endregion

		#region Protected Methods

		/// <summary>
		/// Two-way sync for a single value: a non-null value is pushed into the view and replaced
		/// by what the view kept, while null pulls the view's current first value. Example: a value
		/// equal to EmptyItem.Value is sent as a null array, and if the view keeps null it comes
		/// back as EmptyItem.Value.
		/// </summary>
		protected void SetPropertyViewValue(GroupComponentPropertyView view, ref string value)
		{
			if (!view.EmptyItem.IsEmpty)
			{
				if (value != null)
				{
					var values = value != view.EmptyItem.Value ? new[] { value } : null;
					view.SetValue(ref values);
					value = values?.FirstOrDefault() ?? view.EmptyItem.Value;
				}
				else if (view.Value != null)
				{
					value = view.Value?.FirstOrDefault() ?? view.EmptyItem.Value;
				}
			}
			else
			{
				// With no usable empty item, the string is wrapped in a one-element array and
				// handled by the plain string[] overload.
				var values = value != null ? new[] { value } : null;
				SetPropertyViewValue(view.As<ValuePropertyView<string[]>>(), ref values);
				value = values?.FirstOrDefault();
			}
		}

		protected void SetPropertyViewValue(GroupComponentPropertyView view, ref string[] value)
		{
			if (!view.EmptyItem.IsEmpty)
			{
				if (value != null)
				{
					// An empty array, or one holding only the empty item's value, collapses to
					// null before it is set. Example: [EmptyItem.Value] becomes null.
					if (value.Length == 0 || value.Length == 1 && value[0] == view.EmptyItem.Value)
					{
						value = null;
					}

					view.SetValue(ref value);
				}
				else if (view.Value != null)
				{
					value = view.Value;
				}
			}
			else
			{
				SetPropertyViewValue(view.As<ValuePropertyView<string[]>>(), ref value);
			}
		}

		/// <summary>
		/// A non-empty value is pushed into the view; a null or empty one takes the view's value
		/// when it has one, and otherwise stays unchanged.
		/// </summary>
		protected void SetPropertyViewValue(ValuePropertyView<string> view, ref string value)
		{
			if (!value.IsNullOrEmpty())
			{
				view.SetValue(ref value);
			}
			else if (!((IEnumerable<char>)view.Value).IsNullOrEmpty())
			{
				value = view.Value;
			}
		}

		/// <summary>
		/// Same rule for arrays: an empty array counts as absent and is replaced by the view's
		/// non-empty value.
		/// </summary>
		protected void SetPropertyViewValue(ValuePropertyView<string[]> view, ref string[] value)
		{
			if (!value.IsNullOrEmpty())
			{
				view.SetValue(ref value);
			}
			else if (!view.Value.IsNullOrEmpty())
			{
				value = view.Value;
			}
		}

		/// <summary>
		/// Cameras together with their child components and with devices that have no cameras.
		/// </summary>
		protected virtual GroupComponentPropertyView.ComponentDataSource GetCameraComponentDataSource()
			=> GetCameraDataSource(withChildComponents: true, devicesWithoutCameras: true);

		protected virtual GroupComponentPropertyView.ComponentDataSource GetCamerasWithArchivesOnlyDataSource()
			=> GetCameraDataSource(camerasWithArchivesOnly: true);

		/// <summary>
		/// Every filter is off by default; the result wraps the source's group component data
		/// source with the chosen flags.
		/// </summary>
		protected virtual GroupComponentPropertyView.ComponentDataSource GetCameraDataSource(
			bool camerasWithArchivesOnly = false,
			bool withChildComponents = false,
			bool devicesWithoutCameras = false,
			bool withRelayOnly = false,
			bool withOnDemandReplicas = false,
			bool camerasOnly = false)
			=> new(Source.GroupComponentDataSource,
				camerasWithArchivesOnly,
				withChildComponents,
				devicesWithoutCameras,
				withRelayOnly: withRelayOnly,
				withOnDemandReplicas: withOnDemandReplicas,
				camerasOnly: camerasOnly);

		protected async Task<IEnumerable<MacroComponentNamedValue<string>>> GetArchivesWithReplicasAsync(string cameraName, CancellationToken token = default)
			=> await getCameraArchives(cameraName, true).ConfigureAwait(false);

		protected async Task<IEnumerable<MacroComponentNamedValue<string>>> GetArchivesAsync(string cameraName, CancellationToken token = default)
			=> await getCameraArchives(cameraName).ConfigureAwait(false);

		/// <summary>
		/// An empty name, a cancelled token or an unknown camera all give an empty list. Without
		/// replicas, an archive is kept only when it has a storage archive binding for this camera.
		/// The projection is lazy and runs when the caller enumerates it.
		/// </summary>
		private async Task<IEnumerable<MacroComponentNamedValue<string>>> getCameraArchives(string cameraName,
			bool withReplicas = false, CancellationToken token = default)
		{
			if (cameraName.IsNullOrEmpty())
			{
				return [];
			}

			var cam = await Source.Provider.GetCameraAdapterAsync(cameraName, Source.Root, token).ConfigureAwait(false);
			if (token.IsCancellationRequested)
			{
				return [];
			}
			if (cam is null)
			{
				return [];
			}

			var namingService = ServiceLocator.GetInstance<IObjectNamingService>();
			return cam.Camera.Archives
				.Where(archive => withReplicas || archive.GetBindings<IStorageArchiveBinding>(cameraName).Any())
				.Select(archive => new MacroComponentNamedValue<string>
				{
					DisplayName = namingService.GetDisplayName(archive),
					Value = archive.Name
				});
		}

		/// <summary>
		/// Lists on-demand replications sorted by archive display name; only null short-circuits,
		/// so an empty name still goes to the adapter lookup.
		/// </summary>
		protected async Task<IEnumerable<MacroComponentNamedValue<string>>> GetReplicasAsync(string? camera, CancellationToken token = default)
		{
			if (camera == null)
			{
				return [];
			}
			var cam = await Source.Provider.GetCameraAdapterAsync(camera, Source.Root, token).ConfigureAwait(false);
			if (token.IsCancellationRequested)
			{
				return [];
			}
			if (cam is null)
			{
				return [];
			}

			var namingService = ServiceLocator.GetInstance<IObjectNamingService>();
			return cam.GetOnDemandReplications().Select(rep =>
				new MacroComponentNamedValue<string>
				{
					DisplayName = namingService.GetDisplayName(rep.Archive),
					Value = rep.Archive.Name
				}).OrderBy(component => component.DisplayName);

		}

		protected async Task<string?> GetCameraDefaultArchiveAsync(string camera)
		{
			if (camera.IsNullOrEmpty())
			{
				return null;
			}
			var cam = await Source.Provider.GetCameraAdapterAsync(camera, Source.Root).ConfigureAwait(false);
			// Null when the camera is not found or has no archive.
			return cam?.DefaultOrFirstArchive?.Name;
		}

		protected async Task<IEnumerable<MacroComponentNamedValue<string>>> GetComponentsAsync(ComponentType type, CancellationToken token = default)
		{
			var components = await getComponentsAsync(type, token: token).ConfigureAwait(false);
			if (token.IsCancellationRequested)
			{
				return [];
			}

			// ToArray materialises the lazy projection so the components are converted once.
			return components.ToArray();
		}

		/// <summary>
		/// Runs synchronously; the role name is used as both the label and the value.
		/// </summary>
		protected async Task<IEnumerable<MacroComponentNamedValue<string>>> GetRolesAsync(CancellationToken token = default)
		{
			return Source.Root.SecurityManager.Roles.Select(role => new MacroComponentNamedValue<string>
			{
				DisplayName = role.Name,
				Value = role.Name
			});
		}

		protected async Task<IEnumerable<MacroComponentNamedValue<string>>> GetRolesWithId()
		{
			// Same as GetRolesAsync, but the value is the role's Sid as text.
			return Source.Root.SecurityManager.Roles.Select(role => new MacroComponentNamedValue<string>
			{
				DisplayName = role.Name,
				Value = role.Sid.ToString()
			});
		}

		protected async Task<IEnumerable<MacroComponentNamedValue<string>>> GetSpeakersAsync(bool selectDeviceSpeakers,
			CancellationToken token = default, PlayMode? playMode = null)
		{
			// Host speakers are always requested and device speakers only on request; both queries
			// run concurrently, and the results are concatenated with host speakers first.
			var tasks = new List<Task<IEnumerable<MacroComponentNamedValue<string>>>> { getHostSpeakersAsync(playMode, token) };
			if (selectDeviceSpeakers)
			{
				tasks.Add(getComponentsAsync(ComponentType.Speaker, token: token));
			}

			if (token.IsCancellationRequested)
			{
				return [];
			}

			var task = await Task.WhenAll(tasks).ConfigureAwait(false);
			if (token.IsCancellationRequested)
			{
				return [];
			}

			return task.SelectMany(r => r).ToArray();
		}

		private async Task<IEnumerable<MacroComponentNamedValue<string>>> getHostSpeakersAsync(PlayMode? playMode, CancellationToken token = default)
		{
			// With a play mode set, components from all views are fetched and then narrowed to
			// host speakers with that mode; otherwise only the Own view is queried.
			var components = await getComponentsAsync(ComponentType.SoftwareSpeaker, playMode.HasValue ? EViewMode.All : EViewMode.Own, token).ConfigureAwait(false);
			if (token.IsCancellationRequested)
			{
				return [];
			}

			if (playMode.HasValue)
			{
				return components.Where(speaker => speaker.DetailCase == Norvivio.Bl.Domain.Component.DetailOneofCase.HostSpeaker
					&& speaker.DetailValue.As<HostSpeaker>().PlayMode == playMode);
			}

			return components;
		}

		/// <summary>
		/// Cancellation after the fetch gives an empty list; each component is converted lazily by
		/// getMacroComponent.
		/// </summary>
		private async Task<IEnumerable<MacroComponentNamedValue<string>>> getComponentsAsync(ComponentType type, EViewMode view = EViewMode.Own, CancellationToken token = default)
		{
			var components = await Source.Root.DomainService.GetComponentsAsync(type, view, token).ConfigureAwait(false);
			if (token.IsCancellationRequested)
			{
				return [];
			}

			return components.Select(component => getMacroComponent(type, component));
		}

		private MacroComponentNamedValue<string> getMacroComponent(ComponentType type, Norvivio.Bl.Domain.Component component)
		{
			// The display id joins object id and access point id with a dot; for software speakers
			// the access point part is an empty string.
			var name = ObjectName.Parse(component.AccessPoint);
			var displayId = new DisplayId(new[] { name.ObjectId, type == ComponentType.SoftwareSpeaker ? "" : name.AccessPointId }.JoinToString(".", false));
			var displayName = component.DisplayName;
			if (displayName.IsNullOrEmpty())
			{
				// A component with an empty display name falls back to the naming service's
				// default name for its type.
				_namingService ??= ServiceLocator.GetInstance<IObjectNamingService>();
				displayName = _namingService.GetDefaultName(type);
			}

			// Layout values point to the ExportService access point, while other types keep the
			// raw access point. DetailValue is filled only for host speakers, and
			// getHostSpeakersAsync reads it.
			return new MacroComponentNamedValue<string>
			{
				DisplayId = displayId,
				DisplayName = displayName,
				HostName = name.ObjectParent,
				DetailCase = component.DetailCase,
				DetailValue = component.DetailCase == Norvivio.Bl.Domain.Component.DetailOneofCase.HostSpeaker ? component.HostSpeaker : null,
				Value = type == ComponentType.Layout ? name.ReplaceAccessPoint("ExportService").ToString() : component.AccessPoint,
			};
		}

		/// <summary>
		/// Standard alarm and favorite layouts are appended after the manager's layouts only when
		/// found; each value is the layout GUID as text.
		/// </summary>
		protected async Task<IEnumerable<MacroComponentNamedValue<string>>> GetLayoutsAsync(CancellationToken token = default)
		{
			var layouts = Source.Provider.LayoutManager.Layouts;
			var list = new List<ILayoutStrippedInfo>();
			if (Source.Provider.LayoutManager.TryGetLayout(StandardLayoutId.ALARM_GUID, out var alarm))
			{
				list.Add(new LayoutStrippedInfo(alarm));
			}
			if (Source.Provider.LayoutManager.TryGetLayout(StandardLayoutId.FAVORITE_GUID, out var favorite))
			{
				list.Add(new LayoutStrippedInfo(favorite));
			}
			return layouts.Concat(list).Select(layout => new MacroComponentNamedValue<string>
			{
				DisplayId = layout.DisplayId,
				DisplayName = layout.DisplayName,
				Value = layout.LayoutGuid.ToString()
			});
		}

		/// <summary>
		/// Any failure is logged and replaced by an empty collection, so the telemetry tree comes
		/// out empty instead of throwing.
		/// </summary>
		private async Task<IReadOnlyCollection<ICameraAdapter>> GetCamerasByComponentsAsync(IEnumerable<string> componentNames, CancellationToken token = default)
		{
			IReadOnlyCollection<ICameraAdapter> cameras;
			try
			{
				cameras = await Source.Root.DomainComponentCollections.GetCamerasByComponentsAsync(componentNames, token).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				Log.Error(e, "Error in GetCamerasByComponentsAsync. Camera adapters skipped");
				cameras = new List<ICameraAdapter>();
			}
			return cameras;
		}

		protected async Task<IEnumerable<TreeItemDescription>> GetTelemetriesAsync()
		{
			// PTZ components from all views are matched to cameras by comparing each component's
			// value with the cameras' PTZ access points.
			var components = await getComponentsAsync(ComponentType.NblPtz, EViewMode.All).ConfigureAwait(false);
			var cameras = await GetCamerasByComponentsAsync(components.Select(x => x.Value)).ConfigureAwait(false);

			var cd = components
				.Select(component =>
				{
					// Takes the first camera that lists this PTZ access point; components with no
					// matching camera are dropped by the Where below.
					ICameraAdapter? cam = cameras.FirstOrDefault(cam => cam.Camera.NblPtzs.Any(ptz => ptz.AccessPoint == component.Value));
					return new
					{
						HostName = component.HostName,
						Camera = cam,
						Component = component
					};
				})
				.Where(x => x.Camera != null)
				.GroupBy(x => x.HostName)
				.OrderBy(g => g.Key)
				.ToList();

			// Builds a three-level tree of host, then camera, then component. Only component
			// leaves are selectable, and their Data holds the access point.
			var tree = new List<TreeItemDescription>();
			foreach (var hosts in cd)
			{
				var hostNode = new TreeItemDescription
				{
					Text = hosts.Key,
					IsSelectable = false,
				};
				foreach (var node in hosts
					.GroupBy(x => x.Camera.Camera.Name)
					.OrderBy(g => g.First().Camera.DisplayIdWithName)
					.ToList())
				{
					var camera = node.First().Camera;
					var cameraNode = new TreeItemDescription
					{
						Text = camera.DisplayIdWithName,
						IsSelectable = false,
					};
					foreach (var component in node.OrderBy(t => t.Component.DisplayName))
					{
						var componentNode = new TreeItemDescription
						{
							Text = $"{component.Component.DisplayId}.{component.Component.DisplayName}",
							Data = component.Component.Value,
							IsSelectable = true,
						};

						cameraNode.Items.Add(componentNode);
					}

					hostNode.Items.Add(cameraNode);
				}

				tree.Add(hostNode);
			}

			// A lone host node is expanded so its cameras are visible at once.
			if (tree.Count == 1)
			{
				tree.First().Expanded = true;
			}

			return tree;
		}

		protected async Task<IEnumerable<MacroComponentNamedValue<string>>> GetDomainNodes(CancellationToken token = default)
		{

			// Nodes are sorted by display name, and the node name is the value.
			return Source.Root.DomainComponentCollections.Nodes.Items
				.OrderBy(node => node.DisplayName)
				.Select(node => new MacroComponentNamedValue<string>
				{
					DisplayName = node.DisplayName,
					Value = node.Name
				});
		}

		protected async Task<IEnumerable<MacroComponentNamedValue<string>>> GetUserScriptsAsync(string nodeId, CancellationToken token = default)
		{
			var userScripts = await Source.Root.DomainService.GetUserScriptsAsync(nodeId, token).ConfigureAwait(false);
			if (token.IsCancellationRequested)
			{
				return [];
			}

			// Scripts are sorted, and each script name is both label and value.
			return userScripts.OrderBy(script => script)
				.Select(script => new MacroComponentNamedValue<string>
				{
					DisplayName = script,
					Value = script
				});
		}

		#endregion
	}
}
