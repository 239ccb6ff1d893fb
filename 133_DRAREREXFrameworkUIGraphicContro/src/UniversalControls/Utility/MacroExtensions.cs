/*
 * Finds, filters, orders, names and runs the macros of a domain's root container, and wraps them
 * as menu items. The business-layer provider is looked up from the service locator on every use.
 * Running a continuous macro toggles its Enabled flag and saves the change; any other macro is
 * launched by its Guid.
 */
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility.DependencyInjector;
using Norvivio.Bl.Logic;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility
{
	public static class MacroExtensions
	{
		#region private properties

		private static IBusinessLayerProvider bl => ServiceLocator.GetInstance<IBusinessLayerProvider>();

		#endregion

		#region public methods

		public static IRootContainer GetRoot(this string domain) => bl.RootCollection.GetRoot(domain);

		/// <summary>
		/// Returns null when the domain has no root, the id is unknown, or the stored macro isn't a
		/// MacroConfig.
		/// </summary>
		public static MacroConfig GetMacro(string id,string domain)
		{
			var root = GetRoot(domain);
			if (root != null)
			{
				Optional<IMacro> value=root.DomainService.Macros.Lookup(id);
				if (value.HasValue)
				return value.Value as MacroConfig;
			}
			return null;
		}

		/// <summary>
		/// An empty role matches anyone; otherwise the current user needs a role whose Sid string
		/// equals it.
		/// </summary>
		private static bool isRoleEmptyOrEqual(string sid)
			=> string.IsNullOrEmpty(sid) || bl.MainSecurityManager.CurrentUser.Roles.Any(r => r.Sid.ToString() == sid);

		/// <summary>
		/// Autorules never pass. With addedToMenu set, the macro must be marked for the menu;
		/// continuous macros need the continuous flag and all others need nonContinuous.
		/// </summary>
		public static bool Filter(this IMacro macro, bool addedToMenu, bool continuous, bool nonContinuous)
		{
			var mode = macro.Mode;
			if (!mode.IsAutorule &&
				(!addedToMenu || mode.IsAddToMenu) &&
				(mode.IsContinious ? continuous : nonContinuous) &&
				isRoleEmptyOrEqual(mode.UserRole))
				return true;
			return false;
		}

		/// <summary>
		/// Sorting on !IsContinious puts continuous macros (key false) first, and each group is
		/// then sorted by name.
		/// </summary>
		public static global::System.Collections.Generic.IEnumerable<MacroConfig> Order(this global::System.Collections.Generic.IEnumerable<IMacro> macros)
		=> macros.Cast<MacroConfig>().OrderBy(macro => !macro.Mode.IsContinious).ThenBy(macro => macro.Name);


		public static MacroConfig[] GetMacros(IRootContainer root, bool onlyAddedToMenu, bool continuous, bool nonContinuous)
		{
			return root.DomainService.Macros.Items.Where(m => Filter(m, onlyAddedToMenu, continuous, nonContinuous))
				 .Order().ToArray();
		}

		/// <summary>
		/// For example, a continuous, enabled macro named Night gets the localized filter-on text
		/// appended in parentheses.
		/// </summary>
		public static string GetName(this IMacro macro)
			=> macro.Name + ((macro.Mode.IsContinious && macro.Mode.Enabled) ? $" ({StringResources.MenuItem_FilterOn})" : string.Empty);

		/// <summary>
		/// Being async void, this can't be awaited by callers, so failures surface only through the
		/// log.
		/// </summary>
		public static async void Run(this MacroConfig macro)
		{
			try
			{
				var root = GetRoot(macro.Domain);
				if (root != null)
				{
					if (macro.Mode.IsContinious)
					{
						macro.Mode.Enabled = !macro.Mode.Enabled;
						await root.DomainService.ChangeMacrosAsync(new[] { macro}).ConfigureAwait(false);
					}
					else
					{
						await root.DomainService.LaunchMacroAsync(macro.Guid).ConfigureAwait(false);
					}
				}
			}
			catch (Exception ex) 
			{ 
				Log.Error(ex, ""); 
			}
		}

		public static IMenuItem CreateMenuItem(this MacroConfig macro, IGraphicControlsFactory factory, IMenuItem parentItem = null)
		{
			// The factory gets the fixed id string and the macro Guid, and the macro is kept in
			// Tag for later lookup.
			var result = factory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", macro.Guid, parentItem, GetName(macro));
			result.Tag = macro;
			result.Click += (o, e) =>
			{
				Run(macro);
			};
			return result;
		}

		/// <summary>
		/// The object tree's menu for a macro: one item that runs it (or switches a continuous one), named as in the
		/// macro menus.
		/// </summary>
		public static global::System.Collections.Generic.IEnumerable<DRAREREX.Framework.UI.Contracts.IItem> GetPopupMenu(this MacroConfig macro, GraphicControl control)
		{
			return new[] { new ItemDescription(GetName(macro), (global::System.Action)macro.Run) };
		}

		#endregion
	}

}
