/*
 * Shows bookmarks as a sortable, resizable table in which each row is one bookmark and row 0 holds
 * the column headers. Bind takes the data source, sets the default sort and resizes the table when
 * the collection changes. The table asks for cell content and tooltips through callbacks, and only
 * rows currently in view get content. Action buttons in the rows raise the ShowArchive and Export
 * events, open edit or remove dialogs whose results go to the bookmark observer, or load
 * per-camera protection status into a popup. Subscriptions, dialogs and pending loads all go into
 * one CompositeDisposable that Dispose releases.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DynamicData.Binding;
using Norvivio.Bl.Bookmarks;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.Framework.Utility.Iterator;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using DRAREREX.Framework.UI.Layouts.Springs;
using Norvivio.Bl.Domain;

namespace DRAREREX.Framework.UI.GraphicControls.BookmarkList.Views
{
	using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;
	using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
	using ArchiveBinding = Norvivio.Bl.Bookmarks.ArchiveBinding;
	public class BookmarkDataGridView : Widget.Widget
	{
		#region Fields

		/// <summary>
		/// Set by Bind; header clicks pass sort requests back to it.
		/// </summary>
		private IBookmarkListDataSource _dataSource;
		/// <summary>
		/// Live view of the data source. Bookmark i is shown at table row i + 1 because row 0 is
		/// the header.
		/// </summary>
		private ReadOnlyObservableCollection<BookmarkProxy> _bookmarks;
		private const int DEFAULT_MINIMUM_HEIGHT = 80;

		/// <summary>
		/// Holds the data binding, the collection-change subscription, dialog disposal, the
		/// protection-load cancellation and each per-bookmark action subscription, so that Dispose
		/// releases all of them.
		/// </summary>
		private readonly CompositeDisposable _cleanup = new CompositeDisposable();

		private readonly TableView _view;
		private Popup _protectionDetailsPopup;

		private IBookmarkEditDialog _editDialog;
		private IBookmarkDialog _removeDialog;

		/// <summary>
		/// Column that shows the sort arrow in its header, or -1 before Bind.
		/// </summary>
		private int _sortColumn = -1;
		/// <summary>
		/// Last direction used for each column that has been sorted. A column sorts in its
		/// remembered direction when it becomes the sort column again.
		/// </summary>
		private readonly Dictionary<int, SortDirection> _sortDirections = new Dictionary<int, SortDirection>();
		/// <summary>
		/// Holds the cancellation for the protection-status load in progress. Assigning a new value
		/// disposes the old one, which cancels an earlier load.
		/// </summary>
		private readonly SerialDisposable _protectionDetailsDisposable = new SerialDisposable();
		/// <summary>
		/// One serial subscription per bookmark, so re-rendering its Actions cell replaces the
		/// previous IsSuspend subscription instead of adding another.
		/// </summary>
		private readonly Dictionary<BookmarkProxy, SerialDisposable> _actionsSubscriptions = new Dictionary<BookmarkProxy, SerialDisposable>();

		private readonly IGraphicControlsFactory _controlsFactory;
		private readonly IBusinessLayerProvider _blProvider;

		#endregion

		#region Static Members

		/// <summary>
		/// Each value is both the position in _columnDefinitions and the column (X) index in the
		/// table, so its order must match the array built in the static constructor.
		/// </summary>
		private enum ColumnIndex : int
		{
			ShowArchive,
			Start,
			End,
			Comment,
			Category,
			User,
			Created,
			ProtectionStatus,
			ProtectionExpires,
			ExportedTime,
			Actions,
		}

		/// <summary>
		/// Static, so column widths changed by user resizing in one instance are shared by every
		/// instance.
		/// </summary>
		private static readonly ColumnDefinition[] _columnDefinitions;

		/// <summary>
		/// Width the columns can share: the client width minus the vertical scroll bar.
		/// </summary>
		private int columnsBaseWidth => _view.ClientSize.Width - _view.VerticalScrollBar.Width;

		static BookmarkDataGridView()
		{
			// Width fractions add up to 1.00 across all eleven columns. Each fraction is scaled by
			// columnsBaseWidth and never goes below the column's minimum width.
			_columnDefinitions = new[]
			{
				createColumnDefinition(
					ColumnIndex.ShowArchive,
					new WidgetResourceMultiStateImage("Bookmark.Archive", null),
					0.03f, 40, false,
					StringResources.Bookmark_ShowArchive_Action_ToolTip,
					false),

				createColumnDefinition(
					ColumnIndex.Start,
					StringResources.Bookmark_Start_Column_Text,
					0.1f, 130, true,
					sortExpression: b => b.LocalTimeRange.Begin),

				createColumnDefinition(
					ColumnIndex.End,
					StringResources.Bookmark_End_Column_Text,
					0.1f, 130, true,
					sortExpression: b => b.LocalTimeRange.End),

				createColumnDefinition(
					ColumnIndex.Comment,
					StringResources.Bookmark_Comment_Column_Text,
					0.12f, 145, true,
					sortExpression: b => b.Message,
					defaultSortDirection: SortDirection.Ascending),

				createColumnDefinition(
					ColumnIndex.Category,
					StringResources.Bookmark_Category_Column_Text,
					0.12f, 145, true,
					sortExpression: b => b.Categories,
					defaultSortDirection: SortDirection.Ascending),

				createColumnDefinition(
					ColumnIndex.User,
					StringResources.Bookmark_User_Column_Text,
					0.1f, 100, true,
					sortExpression: b => b.User,
					defaultSortDirection: SortDirection.Ascending),

				createColumnDefinition(
					ColumnIndex.Created,
					StringResources.Bookmark_Created_Column_Text,
					0.1f, 130, true,
					sortExpression: b => b.Created),

				createColumnDefinition(
					ColumnIndex.ProtectionStatus,
					new WidgetResourceMultiStateImage("Bookmark.Protected", null),
					0.03f, 40, false,
					StringResources.Bookmark_ProtectionStatus_Column_Text,
					true,
					sortExpression: b => b.ProtectionStatus),

				createColumnDefinition(
					ColumnIndex.ProtectionExpires,
					StringResources.Bookmark_ProtectionExpires_Column_Text,
					0.11f, 120, true,
					sortExpression: b => b.ExpiresDate),

				createColumnDefinition(
					ColumnIndex.ExportedTime,
					StringResources.Bookmark_ExportedTime_Column_Text,
					0.1f, 130, true,
					sortExpression: b => b.ExportedDateTime),

				createColumnDefinition(
					ColumnIndex.Actions,
					StringResources.Bookmark_Actions_Column_Text,
					0.09f, 120, false,
					null, false),
			};

			// Without storage volume protection both protection columns are hidden. The remaining
			// fractions are then divided by what is left, so they still add up to 1. Example:
			// coeff = 1 - 0.03 - 0.11 = 0.86, so Comment becomes 0.12 / 0.86 ≈ 0.14.
			if (!ServiceLocator.GetInstance<ILicenseTypeService>().IsStorageVolumeProtectionAvailable)
			{
				int protectionStatusIndex = (int)ColumnIndex.ProtectionStatus;
				int protectionExpiresIndex = (int)ColumnIndex.ProtectionExpires;
				// Read before hideColumn sets these widths to zero.
				float coeff = 1.0f - _columnDefinitions[protectionStatusIndex].Width - _columnDefinitions[protectionExpiresIndex].Width;

				hideColumn(protectionStatusIndex);
				hideColumn(protectionExpiresIndex);

				_columnDefinitions
					.Where(cd => cd.IsVisible)
					.ForEach(def => def.Width /= coeff);
			}
		}

		#endregion

		public BookmarkDataGridView(IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory)
			: base("", renderer, controlsFactory.LayerFactory)
		{
			_controlsFactory = controlsFactory;
			_blProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();

			// HeadersCount (0, 1) gives one header row and no header column. This is why getItem
			// and isItemVisible shift rows by one.
			_view = new TableView
			{
				GetCellTooltip = getCellTooltip,
				HeaderCellClick = view_HeaderCellClick,
				BandWidthChanged = view_BandWidthChanged,
				CellSize = new Int2(100, 32),
				HeadersCount = new Int2(0, 1),
				Margin = new Padding(0, 0, 10, 0),
			};
			_view.OnContentInvalidated += view_OnContentInvalidated;

			// Column widths are fractions of the view width, so every resize recomputes the header
			// widths.
			_view.SizeChanged += (sender, args) => updateHeaders();
			_view.VisibleChanged += view_VisibleChanged;

			Controls.Add(_view);

			// Closing any open dialog becomes part of Dispose.
			_cleanup.Add(Disposable.Create(disposeDialogs));
			_cleanup.Add(_protectionDetailsDisposable);
		}

		public event DataEventHandler<Bookmark> ShowArchive, Export;


		#region Appearance

		public string HoveredBackgroundImage { get; set; }

		public string OddBackgroundImage { get; set; }

		protected override void OnClientSizeChanged()
		{
			// The table always fills the widget's client area.
			_view.Size = ClientSize;

			base.OnClientSizeChanged();
		}

		#endregion

		#region Private Methods

		#region Event Handlers

		private void view_VisibleChanged(object sender, EventArgs e)
		{
			// Row count changes made while hidden are applied when the view becomes visible again.
			if(_view.IsVisible)
			{
				updateTableSize();
			}
		}

		#endregion

		#region Presentation
		/// <summary>
		/// Call once before the table is shown; updateTableSize and getItem use _bookmarks and fail
		/// without it.
		/// </summary>
		public void Bind(IBookmarkListDataSource dataSource)
		{
			_dataSource = dataSource;

			// The returned disposable ends the binding when the widget is disposed.
			_cleanup.Add(_dataSource.Bind(out _bookmarks));

			// Sets only the header state to Created descending; no SortBy call is made here.
			_sortColumn = (int) ColumnIndex.Created;
			_sortDirections[_sortColumn] = SortDirection.Descending;

			updateHeaders();

			var notifyCollectionChanged = (INotifyCollectionChanged)_bookmarks;
			// Sample allows at most one table resize per 100 ms during bursts of changes, and
			// ObserveOnMain moves the resize onto the main thread.
			_cleanup.Add(Observable.FromEventPattern<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
					ev => notifyCollectionChanged.CollectionChanged += ev,
					ev => notifyCollectionChanged.CollectionChanged -= ev)
				.Sample(TimeSpan.FromMilliseconds(100))
				.ObserveOnMain()
				.Subscribe(_ => updateTableSize()));

			MinimumSize = new Size(0, DEFAULT_MINIMUM_HEIGHT);
		}

		/// <summary>
		/// Only called from the static constructor. A hidden column keeps its slot but gets zero
		/// width and no minimum.
		/// </summary>
		private static void hideColumn(int index)
		{
			_columnDefinitions[index].MinimumWidth = 0;
			_columnDefinitions[index].Width = 0f;
			_columnDefinitions[index].IsVisible = false;
		}
		#endregion

		/// <summary>
		/// Preferred size is the table's preferred size plus padding, clipped to the proposed size
		/// but never smaller than MinimumSize.
		/// </summary>
		protected override Size GetPreferredSize(Size proposedSize)
		{
			proposedSize = ApplySizeConstraints(proposedSize);

			return LayoutUtils.UnionSizes(
				LayoutUtils.IntersectSizes(_view.PreferredSize + Padding.Size, proposedSize), MinimumSize);
		}

		protected override void PerformLayout()
		{
			// Keeps the current width and takes the preferred height, so the widget grows or
			// shrinks with the row count.
			Size = new Size(Width, PreferredSize.Height);

			base.PerformLayout();
		}

		/// <summary>
		/// The skin images are copied to the table before the base class applies the rest of the
		/// skin.
		/// </summary>
		protected override void OnSkinApplied()
		{
			_view.HoveredBackgroundImage = HoveredBackgroundImage;
			_view.OddBackgroundImage = OddBackgroundImage;

			base.OnSkinApplied();
		}

		private void updateTableSize()
		{
			// One extra row for the header. The column count includes hidden columns.
			_view.SetTableSize(new Int2(_columnDefinitions.Length, _bookmarks.Count + 1), true);
		}

		public override void Dispose()
		{
			_cleanup.Dispose();
			base.Dispose();
		}

		/// <summary>
		/// Returns null for the header row (Y = 0) and for rows past the end. Example: with 5
		/// bookmarks, row 5 gives _bookmarks[4] and row 6 gives null.
		/// </summary>
		private BookmarkProxy getItem(Int2 index)
		{
			if(index.Y <= 0 || index.Y > _bookmarks.Count) return null;

			var result = _bookmarks[index.Y - 1];

			return result;
		}

		/// <summary>
		/// Each tuple holds the cell, its (column, row) index and a header flag. Header cells and
		/// rows outside the visible range are skipped, so only rows in view get content built.
		/// </summary>
		private void view_OnContentInvalidated(object sender, DataEventArgs<IEnumerable<(TableViewCell, Int2, bool)>> e)
		{
			e.Data.ForEach(cellItem =>
			{
				var item = getItem(cellItem.Item2);

				if(item == null || !isItemVisible(item)) return;

				var cell = cellItem.Item1;
				bool isHeader = cellItem.Item3;
				switch((ColumnIndex) cellItem.Item2.X)
				{
					case ColumnIndex.ShowArchive:
						setShowArchivesContent(item, cell, isHeader);
						break;
					case ColumnIndex.Start:
						cell.SetContent(item.LocalTimeRange.Begin.GetShortDateLongTimePreview(), isHeader);
						break;
					case ColumnIndex.End:
						cell.SetContent(item.LocalTimeRange.End.GetShortDateLongTimePreview(), isHeader);
						break;
					case ColumnIndex.Comment:
						cell.SetContent(item.Message, isHeader);
						break;
					case ColumnIndex.Category:
						cell.SetContent(item.Categories, isHeader);
						break;
					case ColumnIndex.User:
						cell.SetContent(item.User, isHeader);
						break;
					case ColumnIndex.Created:
						cell.SetContent(item.Created.GetShortDateLongTimePreview(), isHeader);
						break;
					case ColumnIndex.ProtectionStatus:
						updateProtectionStatusCellContent(item, cell, isHeader);
						break;
					case ColumnIndex.ProtectionExpires:
						updateProtectionExpiresCellContent(item, cell, isHeader);
						break;
					case ColumnIndex.ExportedTime:
						cell.SetContent(item.GetExportedTimePreview(), isHeader);
						break;
					case ColumnIndex.Actions:
						setActionsContent(item, cell, isHeader);
						break;
				}
			});
		}

		/// <summary>
		/// Returns null when not protected. Otherwise the order is: indefinite, then Today if the
		/// expiry date is today, then Tomorrow, then days plus hours. Hours is the hours part (0 to
		/// 23) of the time left, not total hours. Example: 3 days 5 hours left gives
		/// "&lt;ExpiresDays&gt; &lt;day suffix&gt; 5 &lt;hour suffix&gt;". The hours part is blank
		/// when under 1 or when ExpiresDate is empty.
		/// </summary>
		private static string getProtectionExpiresDaysText(BookmarkProxy bookmark)
		{
			if(!bookmark.Protected)
			{
				return null;
			}

			if(bookmark.IsProtectedIndefinitely)
			{
				return StringResources.BookmarkDialog_Protect_Indefinitely;
			}

			var remainingHours = (bookmark.ExpiresDate - DateTime.Now).Hours;
			var hoursText = bookmark.ExpiresDate.IsEmpty() || remainingHours < 1
				? string.Empty
				: $"{remainingHours} {remainingHours.GetHourSuffix()}";

			if(bookmark.ExpiresDate.Date == DateTime.Now.Date)
			{
				return StringResources.BookmarkDialog_Protect_Today;
			}

			return bookmark.ExpiresDate.Date != DateTime.Now.Date.AddDays(1)
				? $"{bookmark.ExpiresDays} {bookmark.ExpiresDays.Value.GetDaySuffix()} {hoursText}"
				: StringResources.BookmarkDialog_Protect_Tomorrow;
		}

		/// <summary>
		/// Returns (title, text) for a cell. For the header row or rows past the end, only the
		/// column title is given, or null when the column has none. Actions falls to default and
		/// returns null.
		/// </summary>
		private Tuple<string, string> getCellTooltip(Int2 index)
		{
			var title = _columnDefinitions[index.X].TooltipTitle;
			var item = getItem(index);
			if(item == null)
			{
				return title != null
					? new Tuple<string, string>(title, "")
					: null;
			}

			switch((ColumnIndex) index.X)
			{
				case ColumnIndex.ShowArchive:
					return new Tuple<string, string>(title, "");
				case ColumnIndex.Start:
					return new Tuple<string, string>(title, item.LocalTimeRange.Begin.GetShortDateLongTimePreview());
				case ColumnIndex.End:
					return new Tuple<string, string>(title, item.LocalTimeRange.End.GetShortDateLongTimePreview());
				case ColumnIndex.Comment:
					return new Tuple<string, string>(title, item.Message);
				case ColumnIndex.Category:
					return new Tuple<string, string>(title, item.Categories);
				case ColumnIndex.User:
					return new Tuple<string, string>(title, item.User);
				case ColumnIndex.Created:
					return new Tuple<string, string>(title, item.Created.GetShortDateLongTimePreview());
				case ColumnIndex.ProtectionStatus:
					return new Tuple<string, string>(title, item.ProtectionStatus.ToString());
				case ColumnIndex.ProtectionExpires:
					return new Tuple<string, string>(title, item.Protected ? getProtectionExpiresDaysText(item) : StringResources.RemoveBookmarkDialog_Protection_Off);
				case ColumnIndex.ExportedTime:
					return new Tuple<string, string>(title, item.GetExportedTimePreview());
				default:
					return null;
			}
		}

		/// <summary>
		/// Only header cells of sortable columns react. The condition compares (clicked column is
		/// current) with (direction is Ascending). Clicking the current column flips its direction.
		/// Clicking another column reuses its remembered direction, or Ascending the first time.
		/// Example: current Created descending, click Created: true == false is false, giving
		/// Ascending.
		/// </summary>
		private void view_HeaderCellClick(Int2 index)
		{
			if(index.Y != 0 || index.X >= _columnDefinitions.Length) return;
			if(!_columnDefinitions[index.X].SortingEnabled) return;

			if(!_sortDirections.TryGetValue(index.X, out var direction))
			{
				direction = SortDirection.Ascending;
				_sortDirections[index.X] = direction;
			}

			direction = index.X == _sortColumn == (direction == SortDirection.Ascending)
				? SortDirection.Descending
				: SortDirection.Ascending;

			_sortDirections[index.X] = direction;
			_sortColumn = index.X;
			// The sort expression is stored in the column definition's Data. Columns without one
			// only move the header arrow.
			if(_columnDefinitions[_sortColumn].Data is Func<BookmarkProxy, IComparable> sortExpression)
			{
				_dataSource.SortParameters.SortBy(sortExpression, direction);
			}
			updateHeaders();
		}

		/// <summary>
		/// Dimension 0 holds columns. The width the user dragged to becomes both the column's
		/// minimum and its new fraction. Example: 200 px of a 1000 px base gives 0.2.
		/// </summary>
		private void view_BandWidthChanged(int dimension, int index, int width)
		{
			if(dimension == 0 && index < _columnDefinitions.Length)
			{
				_columnDefinitions[index].MinimumWidth = width;
				_columnDefinitions[index].Width = (float)width / columnsBaseWidth;
			}
		}

		#region Cell contents

		private bool isItemVisible(BookmarkProxy item)
		{
			return isItemVisible(item, _view.VisibleCells);
		}

		/// <summary>
		/// Converts the list position to a table row by adding 1 for the header. Bottom is
		/// exclusive, and a missing item (IndexOf -1) maps to row 0, which is never in range when
		/// the visible area starts below the header.
		/// </summary>
		private bool isItemVisible(BookmarkProxy item, Rectangle visibleCells)
		{
			int itemIndex = _bookmarks.IndexOf(item) + 1;

			return itemIndex >= visibleCells.Top && itemIndex < visibleCells.Bottom;
		}

		/// <summary>
		/// A status with no image gets a null entry in the content, so the cell shows nothing.
		/// Otherwise a hand-cursor button toggles the per-camera details popup.
		/// </summary>
		private void updateProtectionStatusCellContent(BookmarkProxy bookmark, TableViewCell cell, bool isHeader)
		{
			UniversalWidget protectionStateIcon = null;
			string resourceName = getProtectionStatusImageName(bookmark.ProtectionStatus);

			if (resourceName != null)
			{
				var button = new Button(resourceName, false, false, false, true);
				button.Click += (s, e) => onProtectionStatusButtonClick(button, bookmark);
				button.ToolTipInfo.Title = bookmark.ProtectionStatus.ToString();
				button.Cursor = Cursors.Hand;

				protectionStateIcon = button;
			}

			cell.SetContent(new object[] {protectionStateIcon}, isHeader);
		}

		/// <summary>
		/// Partial protection takes priority over the overall status. Any other status, such as no
		/// status, returns null and shows no icon.
		/// </summary>
		private static string getProtectionStatusImageName(BookmarkProtectionStatus status)
		{
			if(status.IsPartial)
			{
				return "Bookmark.PartlyProtected";
			}

			return status.Status switch
			{
				EProtectionStatus.PsInProgress => "Bookmark.ProtectInProgress",
				EProtectionStatus.PsProtected => "Bookmark.Protected",
				EProtectionStatus.PsFailed => "Bookmark.ProtectError",
				_ => null,
			};
		}

		/// <summary>
		/// The check runs before the popup is hidden. A second click on the same button only closes
		/// the popup. Any other click closes the current popup, cancels a load in progress and
		/// starts a new one.
		/// </summary>
		private void onProtectionStatusButtonClick(Button button, BookmarkProxy bookmark)
		{
			bool isCurrentlyShown = _protectionDetailsPopup?.IsVisible == true
			                        && _protectionDetailsPopup.OwnsControl(button);

			hideProtectionStatusPopup();
			_protectionDetailsDisposable.Disposable = null;

			if(isCurrentlyShown) return;

			showProtectionStatusPopupAsync(button, bookmark);
		}

		private void updateProtectionExpiresCellContent(BookmarkProxy bookmark, TableViewCell cell, bool isHeader)
		{
			string text = getProtectionExpiresDaysText(bookmark);

			cell.SetContent(new object[] {text}, isHeader);
		}

		/// <summary>
		/// A new button is created on each cell render; it raises ShowArchive for this row's
		/// bookmark.
		/// </summary>
		private void setShowArchivesContent(BookmarkProxy bookmark, TableViewCell cell, bool isHeader)
		{
			var button = new Button("Bookmark.Archive", false, false, false, true);
			button.Click += (s, e) => showArchive(bookmark);

			button.ToolTipInfo.Title = StringResources.Bookmark_ShowArchive_Action_ToolTip;

			cell.SetContent(button, isHeader);
		}

		/// <summary>
		/// Only the buttons the current user is permitted to use are added. The list can be empty.
		/// </summary>
		private void setActionsContent(BookmarkProxy bookmark, TableViewCell cell, bool isHeader)
		{
			var buttons = new List<Button>();
			if (SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.Edit))
			{
				var editButton = new Button("Bookmark.Edit", false, false, false, true);
				editButton.ToolTipInfo.Title = StringResources.Bookmark_Actions_Column_Text;
				editButton.ToolTipInfo.Text = StringResources.BookmarkView_EditAction_Text;
				editButton.Click += (s, e) => editBookmark(bookmark);

				buttons.Add(editButton);
			}

			if (SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.Edit))
			{
				var deleteButton = new Button("Bookmark.Delete", false, false, false, true);
				deleteButton.ToolTipInfo.Title = StringResources.Bookmark_Actions_Column_Text;
				deleteButton.ToolTipInfo.Text = StringResources.BookmarkView_RemoveAction_Text;
				deleteButton.Click += (s, e) => deleteBookmark(bookmark);

				buttons.Add(deleteButton);
			}

			if (SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.FeatureAccessExport))
			{
				var exportButton = new Button("Bookmark.Export", false, false, false, true);
				exportButton.ToolTipInfo.Title = StringResources.Bookmark_Actions_Column_Text;
				exportButton.ToolTipInfo.Text = StringResources.BookmarkView_ExportAction_Text;
				exportButton.Click += (s, e) => exportBookmark(bookmark);

				buttons.Add(exportButton);
			}

			// Buttons are disabled while the bookmark is suspended. Each cell render replaces the
			// bookmark's previous subscription, and the last one is released with the widget.
			if(!_actionsSubscriptions.TryGetValue(bookmark, out var subscription))
			{
				subscription = new SerialDisposable();
				_actionsSubscriptions[bookmark] = subscription;
				_cleanup.Add(subscription);
			}
			// The closure captures this render's buttons, so only the latest buttons follow
			// IsSuspend.
			subscription.Disposable = bookmark.Origin.IsSuspend.Subscribe(isSuspend => buttons.ForEach(b => b.IsEnabled = !isSuspend));

			cell.SetContent(buttons, isHeader);
		}

		#endregion

		private void showArchive(BookmarkProxy bookmark)
		{
			// Subscribers receive the underlying bookmark, not the proxy.
			this.Call(ShowArchive, bookmark.Origin);
		}

		/// <summary>
		/// Does nothing when the widget has no root pane to show the dialog in.
		/// </summary>
		private void editBookmark(BookmarkProxy bookmark)
		{
			if(GetRootPane() is not { } rootPane)
			{
				return;
			}

			// Only one dialog exists at a time; any earlier edit or remove dialog is closed first.
			disposeDialogs();

			// Reset to false in editDialog_Closed.
			bookmark.Origin.IsEdit = true;
			_editDialog = _controlsFactory.CreateBookmarkDialog(bookmark.Origin, false);
			_editDialog.Caption = StringResources.BookmarkDialog_EditBookmark;
			// Protection controls appear only with Protect access, and properties are read-only
			// without Edit access.
			_editDialog.IsProtectVisible = SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.Protect);
			_editDialog.IsPropertiesReadonly = !SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.Edit);
			_editDialog.Settings = _blProvider.MainConfigurationManager.BookmarkSettings;
			_editDialog.ShowMiddleCenter(rootPane);
			_editDialog.SetFocusOnText();
			// Subscribed after showing. disposeDialogs removes this handler again.
			_editDialog.Closed += editDialog_Closed;
		}

		private void exportBookmark(BookmarkProxy bookmark)
		{
			this.Call(Export, bookmark.Origin);
		}

		/// <summary>
		/// Like editBookmark: needs a root pane and replaces any open dialog. The observer is
		/// called only when the dialog closes with OK.
		/// </summary>
		private void deleteBookmark(BookmarkProxy bookmark)
		{
			if(GetRootPane() is not { } rootPane)
			{
				return;
			}

			disposeDialogs();

			_removeDialog = _controlsFactory.CreateRemoveBookmarkDialog(bookmark.Origin);
			_removeDialog.Closed += removeDialog_Closed;
			_removeDialog.ShowMiddleCenter(rootPane);
		}

		/// <summary>
		/// Builds a spring per column with its minimum width as the lower bound and its scaled
		/// width, raised to at least the minimum, as both preferred and maximum. Summing them and
		/// setting the total to the available width gives each spring its share, which setHeader
		/// reads back. Example: width 1000, Start is 0.1 × 1000 = 100, raised to its 130 minimum.
		/// </summary>
		private void updateHeaders()
		{
			int width = columnsBaseWidth;
			var springs = _columnDefinitions
				.Select(def =>
				{
					int min = def.MinimumWidth;
					int preferred = (int) Math.Round(def.Width * width);
					preferred = Math.Max(preferred, min);

					return Spring.Constant(min, preferred, preferred);
				})
				.ToList();

			var springSum = Spring.Constant(0);
			springs.ForEach(sp => springSum = Spring.Sum(sp, springSum));
			springSum.SetValue(width);

			for(int i = 0; i < _columnDefinitions.Length; i++)
			{
				setHeader(i, _columnDefinitions[i].Header, springs[i], _columnDefinitions[i].UserCanResize);
			}
		}

		/// <summary>
		/// The sort column's header becomes a pair of the header and an arrow: down for descending,
		/// up for ascending. It relies on _sortDirections having an entry for _sortColumn, which
		/// Bind and header clicks both ensure.
		/// </summary>
		private void setHeader(int index, object header, Spring constraint, bool userCanResize)
		{
			object headerData = header;

			if(index == _sortColumn)
			{
				var direction = _sortDirections[index];
				bool isDescending = direction == SortDirection.Descending;

				headerData = new[]
				{
					headerData,
					new WidgetResourceImage(isDescending ? "Menu.ArrowDown" : "Menu.ArrowUp", false, false),
				};
			}

			var band = _view.GetHeader(0, index);

			band.Content = headerData;
			band.MinimumWidth = constraint.GetMinimumValue();
			// The band never gets narrower than its minimum, even when the spring got less.
			band.Width = Math.Max(band.MinimumWidth, constraint.GetValue());
			band.UserCanResize = userCanResize;
			_view.SetHeader(0, index, band);
		}

		private static ColumnDefinition createColumnDefinition(
			ColumnIndex index, object header,
			float width, int minimumWidth = 30, bool userCanResize = true,
			string toolTipTitle = null, bool sortingEnabled = true,
			SortDirection defaultSortDirection = SortDirection.Descending,
			Func<BookmarkProxy, IComparable> sortExpression = null)
		{
			return new ColumnDefinition((int) index, header, width, minimumWidth, userCanResize, toolTipTitle, sortingEnabled, defaultSortDirection, sortExpression);
		}

		#region Dispose

		/// <summary>
		/// Safe to call repeatedly. The Closed handlers are removed before Dispose so a close
		/// raised while disposing cannot reach them. Only the edit dialog is removed from a root
		/// pane parent.
		/// </summary>
		private void disposeDialogs()
		{
			if(_editDialog != null)
			{
				if(_editDialog.Parent is IRootPane parent)
				{
					parent.Controls.Remove(_editDialog);
				}

				_editDialog.Closed -= editDialog_Closed;
				_editDialog.Dispose();
				_editDialog = null;
			}

			if(_removeDialog != null)
			{
				_removeDialog.Closed -= removeDialog_Closed;
				_removeDialog.Dispose();
				_removeDialog = null;
			}
		}

		#region Event handlers

		/// <summary>
		/// Returns early when the dialog was already disposed. On OK it builds a copy of the
		/// bookmark with the dialog's values and passes it to the observer; on every close it
		/// disposes the dialogs.
		/// </summary>
		private void editDialog_Closed(object sender, EventArgs e)
		{
			if(_editDialog == null) return;

			_editDialog.Bookmark.IsEdit = false;

			// forced to save categories due to _editDialog might be disposed before the popup hides
			var categories = _editDialog.Categories;

			if(_editDialog.DialogResult == DialogResult.OK)
			{
				var editedBookmark = new Bookmark(_editDialog.Bookmark)
				{
					Domain = _editDialog.Bookmark.Domain,
					Message = _editDialog.Notes.Trim(),
					Access = _editDialog.IsConfidentially
						? EAccess.Confidential
						: EAccess.Public,
				};

				if(SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.Protect))
				{
					// Protection is changed only when the user has Protect access. Otherwise the
					// copy keeps the original setting.
					editedBookmark.Protection = _editDialog.IsProtect
						? EProtection.Protected
						: EProtection.NotProtected;
				}

				editedBookmark.Categories.Clear();
				editedBookmark.Categories.Add(categories);

				if(_editDialog.IsProtect)
				{
					if(_editDialog.IsRetentionIndefinitely)
					{
						editedBookmark.StoragePeriod = null;
					}
					else
					{
						// Storage days become a protobuf Duration in seconds. Example: 7 days
						// gives 604800 seconds.
						editedBookmark.StoragePeriod = new Duration{Seconds = (long)TimeSpan.FromDays(_editDialog.StorageDays).TotalSeconds};
					}
				}

				editedBookmark.LocalTimeRange = _editDialog.TimeRange;

				// Matches cameras by access point only. Example: bookmark cameras A and B with
				// dialog cameras B and C adds C and removes A. B keeps its existing description
				// and area type.
				var currentDescriptions = _editDialog
					.Cameras
					.Select(camera => new CameraDescription
					{
						CameraAccessPoint = camera,
						AreaType = EAreaType.None
					})
					.ToList();
				var comparer = new ExpressionEqualityComparer<CameraDescription>(
					(x, y) => x.CameraAccessPoint == y.CameraAccessPoint);

				var descriptionsToAdd = currentDescriptions
					.Where(cd => !editedBookmark.CameraDescriptions.Descriptions.Any(bd => comparer.Equals(cd, bd)))
					.Distinct(comparer)
					.ToList();

				var descriptionsToRemove = editedBookmark.CameraDescriptions.Descriptions
					.Where(bd => !currentDescriptions.Any(cd => comparer.Equals(bd, cd)))
					.Distinct(comparer)
					.ToList();

				editedBookmark.CameraDescriptions.Descriptions.AddRange(descriptionsToAdd);
				descriptionsToRemove.ForEach(r => editedBookmark.CameraDescriptions.Descriptions.Remove(r));

				var bookmarkObserver = ServiceLocator.GetInstance<IBookmarkObserver>();
				// The observer is looked up when needed; when none is registered, the edit is
				// dropped.
				bookmarkObserver?.UpdateBookmark(editedBookmark);
			}

			disposeDialogs();
		}

		public override void InvalidateLayout()
		{
			base.InvalidateLayout();

			// An open protection popup is laid out again along with the widget.
			_protectionDetailsPopup?.InvalidateLayout();
		}

		private void removeDialog_Closed(object sender, EventArgs e)
		{
			if(_removeDialog == null) return;

			if(_removeDialog.DialogResult == DialogResult.OK)
			{
				var bookmarkObserver = ServiceLocator.GetInstance<IBookmarkObserver>();
				bookmarkObserver?.RemoveBookmark(_removeDialog.Bookmark);
			}

			disposeDialogs();
		}

		/// <summary>
		/// An unprotected bookmark returns an empty list without a lookup. Otherwise the bookmark's
		/// cameras are fetched in one batch from its domain root. Each is paired with the status
		/// from its own description's bindings, then sorted by camera identity and turned into
		/// (display name, status). The token applies to the ToListAsync step.
		/// </summary>
		private async ValueTask<IReadOnlyCollection<(string, BookmarkProtectionStatus)>> getProtectionStatusByCameraAsync(BookmarkProxy bookmark, CancellationToken token)
		{
			if(!bookmark.Protected)
			{
				return Array.Empty<(string, BookmarkProtectionStatus)>();
			}

			var rootContainer = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(bookmark.Origin.Domain);
			var accessPoints = bookmark.Origin.CameraDescriptions.Descriptions.Select(d => d.CameraAccessPoint).ToList();

			await using var iterator = CameraDiscovery.BatchGetCameras(rootContainer, accessPoints, default);
			var list = await iterator
				.Traverse()
				.Select(camera =>
				{
					var cameraIdentity = new CameraIdentity(camera);
					var protectionStatus = getBookmarkProtectionStatus(bookmark.Origin.CameraDescriptions.Descriptions.First(d => d.CameraAccessPoint == camera.AccessPoint).Bindings);

					return (cameraIdentity, protectionStatus);
				})
				.OrderBy(item => item.cameraIdentity, new ComponentIdentityComparer())
				.Select(item => (item.cameraIdentity.DisplayIdWithName, item.protectionStatus))
				.ToListAsync(token)
				.ConfigureAwait(false);

			return list;
		}

		/// <summary>
		/// The first binding's status becomes the result. Any later binding with a different status
		/// marks it partial and stops the loop. Example: Protected, Protected, Failed gives
		/// Protected with IsPartial set. With no bindings, Status stays null.
		/// </summary>
		private static BookmarkProtectionStatus getBookmarkProtectionStatus(IEnumerable<ArchiveBinding> bindings)
		{
			var status = new BookmarkProtectionStatus();

			foreach(var binding in bindings)
			{
				if(status.Status == null)
				{
					status.Status = binding.Status;
				}
				else if(status.Status != binding.Status)
				{
					status.IsPartial = true;
					break;
				}
			}

			return status;
		}

		/// <summary>
		/// async void, so exceptions must not escape. A Loading popup is shown at once. Its
		/// cancellation is stored so another click, or Dispose, can cancel the load. When results
		/// arrive, the loading popup is replaced by one row per camera: name, an icon when the
		/// status has one, and status text.
		/// </summary>
		private async void showProtectionStatusPopupAsync(Button button, BookmarkProxy bookmark)
		{
			var content = new TableLayout
			{
				Margin = UniversalControls.Dialog.FullPadding,
				Padding = UniversalControls.Dialog.InnerPadding
			};
			content.Add(new Label(StringResources.Global_Loading), 0, 0);

			showProtectionStatusPopup(button, content);

			// Disposing this cancels its token. That happens when another value is assigned to
			// _protectionDetailsDisposable or when _cleanup is disposed.
			var cancellationSource = new CancellationDisposable();

			_protectionDetailsDisposable.Disposable = cancellationSource;
			try
			{
				var getStatusTask = getProtectionStatusByCameraAsync(bookmark, cancellationSource.Token);
				var protections = await getStatusTask;

				// Disposes the loading popup before the results popup replaces it in
				// _protectionDetailsPopup.
				hideProtectionStatusPopup();
				content = new TableLayout{ Margin = UniversalControls.Dialog.FullPadding, Padding = UniversalControls.Dialog.InnerPadding };

				int rowIndex = 0;
				foreach((string cameraId, var status) in protections)
				{
					content.Add(new Label(cameraId + ": "), 0, rowIndex);

					string resourceName = getProtectionStatusImageName(status);

					if(resourceName != null)
					{
						var icon = new UniversalWidget
						{
							BackgroundImage = new WidgetResourceMultiStateImage(resourceName, null)
						};
						var iconSize = icon.BackgroundImage.MinSize;
						icon.Size = iconSize;
						icon.MinimumSize = iconSize;

						content.Add(icon, 1, rowIndex);
					}

					content.Add(new Label(status.ToString()), 2, rowIndex);

					rowIndex++;
				}

				showProtectionStatusPopup(button, content);
			}
			catch(OperationCanceledException) { }
			catch(Exception ex)
			{
				// gRPC reports cancellation as an RpcException with status Cancelled. It is
				// treated like OperationCanceledException and not logged.
				if(ex is RpcException { StatusCode: StatusCode.Cancelled })
				{
					return;
				}
				Log.Error(ex);
			}
		}

		/// <summary>
		/// A new popup is created on every call and replaces the stored reference without hiding
		/// the old one, so callers hide any open popup first. It is placed at the button's
		/// bottom-left.
		/// </summary>
		private void showProtectionStatusPopup(Button button, ILayoutItem content)
		{
			_protectionDetailsPopup = createProtectionDetailsPopup();
			_protectionDetailsPopup.Layout = content;
			_protectionDetailsPopup.ToggleShow(button, ContentAlignment.BottomLeft);
		}

		private Popup createProtectionDetailsPopup()
		{
			return new Popup
			{
				BackgroundImage = UniversalControls.Dialog.CreateBackgroundImage()
			};
		}

		/// <summary>
		/// Does nothing when no popup is open. Otherwise it hides and disposes the popup and clears
		/// the reference, so the IsVisible check in onProtectionStatusButtonClick sees no popup.
		/// </summary>
		private void hideProtectionStatusPopup()
		{
			if(_protectionDetailsPopup == null) return;

			_protectionDetailsPopup.Hide();
			_protectionDetailsPopup.Dispose();
			_protectionDetailsPopup = null;
		}
		#endregion

		#endregion

		#endregion
	}
}
