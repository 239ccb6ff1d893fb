/*
 * The central layout store. It holds the known layouts and slideshows, the favorite, alarm and
 * dynamic layouts with their enable flags, the current layout and domain, and the editing mode.
 * Callers create layouts from cameras, templates or other layouts. They save them singly,
 * asynchronously, or inside a save transaction opened with Begin and closed by End or Cancel.
 * Layouts can also be deleted, reordered, renamed, shared and upgraded. Changes are reported
 * through events for the current layout, replaced layouts, editing mode, configuration and order.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Layout;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.Save;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.Utility;
using EquipmentInfo = DRAREREX.BusinessLayer.Contracts.LogicalObjects.EquipmentInfo;

namespace DRAREREX.BusinessLayer.Contracts
{
	public partial interface ILayoutManager : IDisposable
	{
		List<Slideshow> SlideshowLayouts { get; }
		/// <summary>
		/// Layouts returns only stripped info entries, while SelectLayouts yields full ILayout
		/// objects; its predicate defaults to null.
		/// </summary>
		ILayoutStrippedInfo[] Layouts { get; }
		IEnumerable<ILayout> SelectLayouts(Func<ILayout, bool> predicate = null);

		ILayoutConfigurationProvider LayoutConfiguration { get; }

		/// <summary>
		/// generateUniqueName defaults to false and saveCommand to null, so a plain call passes no
		/// save command.
		/// </summary>
		void AddOrUpdateLayout(ILayout layout, bool generateUniqueName = false, ISaveLayoutCommand saveCommand = null);

        bool BeforeLayoutEditing { get; set; }
		bool IsFavoriteLayoutEnabled { get; set; }
		bool IsAlarmLayoutEnabled { get; set; }
		bool IsDynamicLayoutEnabled { get; set; }

	    ILayout FavoriteLayout { get; }
		ILayout DynamicLayout { get; }
		ILayout AlarmLayout { get; }

        ILayout AlarmLayoutTemplate { get; set; }

		Guid FavoriteLayoutGuid { get; set; }
		Guid AlarmLayoutGuid { get; set; }
        Guid DefaultLayoutGuid { get; set; }
        
		/// <summary>
		/// The payload is a nullable Guid, so subscribers must handle null.
		/// </summary>
		event DataEventHandler<Guid?> CurrentLayoutChanged;

        bool IsEditingMode { get; set; }
	    ILayout CurrentLayout { get; set; }
        bool HasTemporaryLayouts { get; set; }

	    IRootContainer CurrentDomain { get; }
		/// <summary>
		/// Changing the domain returns a Task, while CurrentDomain is read through a plain getter.
		/// </summary>
		Task SetCurrentDomainAsync(IRootContainer root);

		void UpdateCurrentLayoutValue(ILayout layout);
		/// <summary>
		/// Takes pairs of a camera and its equipment info; the out flag reports whether the search
		/// layout was recreated.
		/// </summary>
		ILayout GetSearchLayout(IEnumerable<(ICameraAdapter camera, EquipmentInfo info)> camerasInfo, out bool recreated);
        ILayout GetAlarmReviewLayout(IFullBoardSettings alarmBoardSettings, ICameraAdapter camera);
        bool IsSearchLayoutActive { get; }

        event DataEventHandler<ILayout> LayoutReplaced;
        event DataEventHandler<bool> SwitchCurrentLayoutToOnEditingMode;
		event EventHandler LayoutConfigurationChanged;
		event EventHandler LayoutsOrderChanged;
        
        Task<bool> InitLayoutsAsync();

        ILayout GetLayout(Guid layoutId);
        ILayoutStrippedInfo GetLayoutStrippedInfo(Guid layoutId);
        bool ContainsLayout(Guid layoutId);
        /// <summary>
        /// One overload takes an optional camera adapter that defaults to null; the other takes a
        /// name string.
        /// </summary>
        ILayout CreateOneKratorLayoutForCamera(ICameraAdapter camera = null);
        ILayout CreateOneKratorLayoutForCamera(string name);
        ILayout GetLayoutFor(ICameraAdapter adapter);
        /// <summary>
        /// Reports success through the bool and hands the layout back through the out parameter.
        /// </summary>
        bool TryGetLayout(Guid layoutId, out ILayout layout);
        ILayout CreateLayout(ILayout sourceLayout);
		ILayout CreateLayout(IEnumerable<ICameraAdapter> cameraAdapters);

        ILayout CreateLayout(Guid template, IEnumerable<ICameraAdapter> cameraAdapters);

        ILayout CreateEmptyDynamicLayout();
        ILayout CreateDynamicLayout(Guid template, IEnumerable<ICameraAdapter> cameraAdapters);

        /// <summary>
        /// useAsDefault is a nullable bool that defaults to null, a third state besides true and
        /// false.
        /// </summary>
        void SaveCurrentLayout(ILayout currentLayout, bool? useAsDefault = null);
        Task SaveLayoutsAsync(UpdateRequest updateRequest, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// A transaction opened here is closed either by EndSaveTransaction, which takes an
        /// UpdateRequest, or by CancelSaveTransaction.
        /// </summary>
        void BeginSaveTransaction();
        void EndSaveTransaction(UpdateRequest updateRequest);
		void CancelSaveTransaction();

		/// <summary>
		/// Takes the layouts, the new order as Guids and the slideshows in one call, and returns a
		/// bool result.
		/// </summary>
		bool DeleteAndOrderLayouts(IEnumerable<ILayout> layouts, IEnumerable<Guid> newOrder, IEnumerable<Slideshow> slideShows);

		/// <summary>
		/// Writes upgraded layouts of the users at once: their descriptions, the layouts, each user's layout order and
		/// each user's current layout (user id first in each pair).
		/// </summary>
		void UpgradeUserLayouts(IList<LayoutDescription> layoutDescriptions, IEnumerable<ILayout> layouts, IEnumerable<Pair<Guid, IList<Guid>>> layoutOrders, IEnumerable<Pair<Guid, Guid>> currentLayouts);

		void RenameLayout(Guid layoutId, string displayName);
		void ChangeLayoutID(Guid layoutId, string displayId);
		void ReplaceLayout(ILayout layout);
		void ApplyLayout(Guid layoutId);
		Task RestoreCameraAdaptersForLayoutAsync(ILayout layout);
		/// <summary>
		/// The order is a list of layout ids; the result is a bool.
		/// </summary>
		bool RestoreLayoutsOrder(List<Guid> layoutsOrder);

		void AddOrUpdateNonPersistentLayout(ILayout layout);
        void SwitchToOffEditingMode(ILayout layout);
        void SwitchToOnEditingMode(ILayout layout);

        /// <summary>
        /// Gives the role's share settings back through the out parameter together with the bool
        /// answer.
        /// </summary>
        bool IsLayoutSharedForRole(ILayout layout, Guid roleSid, out SharedRolesSettings settings);
        void SetLayoutShare(ILayout layout, IEnumerable<ILayoutShare> layoutShares, ISaveLayoutCommand saveCommand);
        bool IsSharedLayout(ILayout layout);
        bool IsOwnedByCurrentUser(ILayout layout);
        bool HasWriteAccess(ILayout layout);
        string GetOwnerNameForLayout(ILayout layout);
        ISelectedArchivesCollection SelectedArchives { get; set; }
        bool IsLayoutAllowedByTZ(ILayout layout);
        bool TrySwitchToEditingMode();
        bool AppliedToAlarmLayout(string cameraName);
    }
}
