/*
 * Editor for a rule that searches a camera's archive with a named query. FillProperties adds a
 * single-camera picker, a query picker, a role picker and an execute-on-initiator control.
 * CreateRequiredParameters picks a default camera, binds each control and loads the query list;
 * the view may be disposed before an await finishes, so it checks IsDisposed after each one.
 * OnModifiedChanged stores the chosen camera before it refreshes the query list, because
 * GetQueryAsync, the query picker's data source, builds that list from Rule.Camera.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption(nameof(StringResources.MacroRulesView_SearchArchiveRuleView))]
	public class SearchArchiveRuleView :
		ActionRuleView<GuiSearchArchiveRule>
	{
		protected override void FillProperties()
		{
			base.FillProperties();
			AddProperty<SingleCameraPropertyView>(1, 1);
			AddProperty<ComponentPropertyView>(1, 1);
			AddProperty<RolePropertyView>(1, 1);
			AddProperty<ExecuteOnInitiatorPropertyView>(1, 1);
		}

		public override string GetStatus()
		{
			return string.Format(StringResources.Rules_OpenCameraLayoutStatus, base.GetStatus());
		}

		/// <summary>
		/// This is declared async void so that it can override a void method, which means callers
		/// cannot await it; any exception is caught below and logged instead of escaping.
		/// </summary>
		protected override async void CreateRequiredParameters()
		{
			try
			{
				base.CreateRequiredParameters();
				if (Source != null)
				{
					if (Rule.Camera.IsNullOrEmpty())
					{
						// An empty camera falls back to the name of the first camera in the
						// domain, or to null when the domain has no cameras.
						Rule.Camera = Source.Root.DomainComponentCollections.Cameras.Items.FirstOrDefault()?.Name;
					}
					var cameraPropertyView = PropertyControls<SingleCameraPropertyView>().First();
					cameraPropertyView.Caption = StringResources.Rules_Camera;
					cameraPropertyView.IsEmptyValueAllowed = false;
					SetPropertyViewValue(cameraPropertyView, ref Rule.Camera);

					var queryPropertyView = PropertyControls<ComponentPropertyView>().First();
					queryPropertyView.Caption = StringResources.Rules_Query;
					try
					{
						// The query list must be loaded before Rule.Query can be applied, and the
						// view may already be disposed when the load finishes.
						await queryPropertyView.EnableNotAllowEmptyValueAsync(async () =>
						{
							await queryPropertyView.UpdateItemsAsync();
							if (IsDisposed)
							{
								return;
							}
							SetPropertyViewValue(queryPropertyView, ref Rule.Query);
						});
					}
					catch (OperationCanceledException)
					{
						// A cancelled load ends setup without an error and leaves the role and
						// execute-on-initiator controls unbound.
						return;
					}

					if (IsDisposed)
					{
						return;
					}
					var rolePropertyView = PropertyControls<RolePropertyView>().First();
					rolePropertyView.Caption = StringResources.UserRolePropertyDescriptor_DisplayName;
					SetPropertyViewValue(rolePropertyView, ref Rule.Role);

					var executeOnInitiatorPropertyView = PropertyControls<ExecuteOnInitiatorPropertyView>().First();
					executeOnInitiatorPropertyView.SetValue(ref Rule.ExecuteOnInitiator);
				}
			}
			catch (Exception e)
			{
				Log.Error($"{e} Can't load Queries for camera: {Rule.Camera}");
			}
		}

		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();
			if (IsDisposed)
			{
				return;
			}
			// The camera picker returns a sequence; its first element becomes the camera, or null
			// when the picker has no value.
			Rule.Camera = PropertyControls<SingleCameraPropertyView>().First().Value?.FirstOrDefault();
			var queryPropertyView = PropertyControls<ComponentPropertyView>().First();
			try
			{
				await queryPropertyView.UpdateItemsAsync();
			}
			catch (OperationCanceledException)
			{
				return;
			}
			if (IsDisposed)
			{
				return;
			}
			Rule.Query = queryPropertyView.Value;
			Rule.Role = PropertyControls<RolePropertyView>().First().Value;
			Rule.ExecuteOnInitiator = PropertyControls<ExecuteOnInitiatorPropertyView>().First().Value;
		}

		protected async Task<IEnumerable<MacroComponentNamedValue<string>>> GetQueryAsync(CancellationToken token)
		{
			if (Rule.Camera.IsNullOrEmpty())
			{
				return Enumerable.Empty<MacroComponentNamedValue<string>>();
			}
			// Root is read before the await. The method returns an empty list when there is no
			// camera name, the token is cancelled, no adapter is found or there is no root.
			var root = Source.Root;
			var camera = await Source.Provider.GetCameraAdapterAsync(Rule.Camera, root, token);
			if (token.IsCancellationRequested)
			{
				return Enumerable.Empty<MacroComponentNamedValue<string>>();
			}

			if (camera.IsNullOrEmpty() || root == null)
			{
				return Enumerable.Empty<MacroComponentNamedValue<string>>();
			}

			// Each available query's name serves as both the label and the stored value, so
			// Rule.Query holds a query name.
			return camera.QueryManager.AvailableQueries.Select(q => new MacroComponentNamedValue<string>
			{
				DisplayName = q.Name,
				Value = q.Name
			});
		}

		protected override object GetChildDataSource(ViewWithProperties view)
		{
			if (Source == null)
			{
				return base.GetChildDataSource(view);
			}

			switch (view)
			{
				case SingleCameraPropertyView _:
					return GetCameraDataSource(false, false, false, false, false, true);

				case RolePropertyView _:
					return new ComponentPropertyView.ComponentDataSource { SelectAsync = GetRolesAsync };

				case ComponentPropertyView _:
					return new ComponentPropertyView.ComponentDataSource { SelectAsync = GetQueryAsync };

				default:
					return base.GetChildDataSource(view);
			}
		}
	}
}
