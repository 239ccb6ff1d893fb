/*
 * Connects an address text box to a suggestion popup and to map navigation. Text changes are
 * trimmed, pushed into a subject and throttled by 350 ms. They are then moved to the main
 * scheduler and turned into suggestion lookups, which Concat runs one at a time, and the
 * provider's suggestions fill the popup. Choosing a suggestion or pressing Enter resolves a
 * position and zoom and raises MoveToMapPlace. An empty query, a failed lookup or no result raises
 * RemoveMapPlace. Each provider request takes a fresh token from a shared serial slot, so starting
 * one cancels the one before it.
 */
using GMap.NET;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Map;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using System;
using System.Drawing;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TextBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.TextBox;
using PointLatLng = DRAREREX.Framework.UI.Utility.Map.PointLatLng;
using RectLatLng = DRAREREX.Framework.UI.Utility.Map.RectLatLng;

namespace DRAREREX.System.Map
{
    public class MapGeocodingController : IMapGeocodingController
    {
        /// <summary>
        /// The editor displayed in Geographical Map's toolbar to help input the address.
        /// </summary>
        private TextBox _addressTextBox;

        /// <summary>
        /// Popup listing the suggestions. Each item's data is the MapPlace it came from.
        /// </summary>
        private readonly PopupMenu _addressSuggestionMenu;

        /// <summary>
        /// Owns everything released in Dispose: the cancellation slot, the popup, both
        /// subscriptions and the handler detachment.
        /// </summary>
        private readonly CompositeDisposable _cleanup;

        /// <summary>
        /// Get the items displayed in the suggestion menu.
        /// </summary>
        private ItemListView items => _addressSuggestionMenu.Items;

        private readonly IMapSurface _mapSurface;

        /// <summary>
        /// Alignment used when the popup is shown against the text box.
        /// </summary>
        private readonly ContentAlignment _menuPosition;

        /// <summary>
        /// Carries trimmed search text from TextChanged and GotFocus into the throttled suggestion
        /// pipeline.
        /// </summary>
        private readonly Subject<string> _addressChanged = new Subject<string>();

        /// <summary>
        /// Holds the current request's cancellation. Assigning a new one disposes, and so cancels,
        /// the previous one.
        /// </summary>
        private readonly SerialDisposable _searchCancellation = new SerialDisposable();

        /// <summary>
        /// Throttle the updating to the Popup, so that we don't need to make a http request each time the user inputs a letter.
        /// 350ms seems OK for a person normal input speed, usually that is less than 100ms, no matching observable is playing in this case.
        /// </summary>
        private const int SEARCH_QUERY_THROTTLING_MS = 350;

        public event EventHandler<MoveToMapPlaceEventArgs> MoveToMapPlace;
        public event EventHandler RemoveMapPlace;

        private ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        public MapGeocodingController(IGraphicControl addressTextBox, IMapSurface mapSurface, ContentAlignment menuPosition = ContentAlignment.TopLeft)
        {
            // Only the concrete TextBox is accepted. Any other control, or null, throws
            // ArgumentException.
            _addressTextBox = addressTextBox as TextBox ?? throw new ArgumentException(nameof(addressTextBox));
            _mapSurface = mapSurface;
            _menuPosition = menuPosition;

            _addressTextBox.KeyDown += addressTextBox_KeyDown;
            _addressTextBox.GotFocus += addressTextBox_GotFocus;

            _addressSuggestionMenu = new PopupMenu { AutoSize = true, BackgroundImage = new WidgetResourceImage("ComboBox.Popup", false, false) };
            _addressSuggestionMenu.FocusEventReceivers.Add(items);
            items.ItemClick += items_ItemClick;

            _cleanup = new CompositeDisposable(_searchCancellation, _addressSuggestionMenu);

            // Throttle waits until 350 ms pass without new text, so typing 'Main' quickly sends
            // one query rather than four. Concat keeps popup fills from overlapping.
            _cleanup.Add(_addressChanged.Throttle(TimeSpan.FromMilliseconds(SEARCH_QUERY_THROTTLING_MS)).ObserveOnMain().Select(searchText =>
                Observable.FromAsync(() => fillContextMenuAsync(searchText), CallHelper.MainScheduler)).Concat().Subscribe());

            // Each text change forwards the trimmed visible text. An empty string is forwarded
            // too, so the popup can be cleared.
            _cleanup.Add(Observable.FromEventPattern(ev => _addressTextBox.TextChanged += ev, ev => _addressTextBox.TextChanged -= ev)
                 .Subscribe(_ => _addressChanged.OnNext(_addressTextBox.VisibleText.Trim())));

            // Runs on Dispose to detach the handlers attached above and drop the text box
            // reference.
            _cleanup.Add(Disposable.Create(() =>
            {
                items.ItemClick -= items_ItemClick;
                _addressTextBox.KeyDown -= addressTextBox_KeyDown;
                _addressTextBox.GotFocus -= addressTextBox_GotFocus;
                _addressTextBox = null;
            }));
        }

        private void addressTextBox_GotFocus(object sender, EventArgs e)
        {
            var query = _addressTextBox.VisibleText.Trim();
            // Refocusing with text but no visible popup brings the suggestions back without
            // retyping.
            if (!query.IsNullOrEmpty() && !_addressSuggestionMenu.IsVisible)
            {
                _addressChanged.OnNext(query);
            }
        }

        public void Dispose() => _cleanup.Dispose();

        private async Task fillContextMenuAsync(string searchQuery)
        {
            try
            {
                //This may be called multiple times before the http request returns
                //stop the previous request if we are going to start a new one
                if (searchQuery.IsNullOrEmpty())
                {
                    _addressSuggestionMenu.Hide();
                    // An emptied box also clears the place marked on the map.
                    CallHelper.Call(this, RemoveMapPlace);
                    return;
                }

                searchQuery = appendKeywordsIfAvailable(searchQuery);

                // Replacing the slot cancels whichever request ran before, whether it was a
                // suggestion or a position lookup.
                var cancelToken = createCancellationToken();

                GeocodingResponse response = await _mapSurface.MapProvider.SuggestAddressByKeywordsAsync(searchQuery, cancelToken.Token);

                //The provider does not always honour the cancel token, so check it once the request returns
                if (cancelToken.IsDisposed)
                {
                    return;
                }

                fillContextMenu(response);
                if (_addressSuggestionMenu.Items.Any())
                {
                    showMenu();
                }
                else
                {
                    _addressSuggestionMenu.Hide();
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Call for suggestion address is failed for search query '{searchQuery}'.");
            }
        }

        private string appendKeywordsIfAvailable(string searchQuery)
        {
            if (_mapSurface.CurrentMap is IGeoMap geoMap && geoMap.Keywords != null)
            {
                // Example: the query 'Main St' with map keywords 'Springfield' becomes 'Main St
                // Springfield'.
                searchQuery += $" {geoMap.Keywords}";
            }

            return searchQuery;
        }

        private CancellationDisposable createCancellationToken()
        {
            var cancellationToken = new CancellationDisposable();
            _searchCancellation.Disposable = cancellationToken;
            return cancellationToken;
        }

        private void fillContextMenu(GeocodingResponse response)
        {
            items.BeginUpdate();
            try
            {
                // Items are cleared even on a non-OK response, so an error leaves an empty list
                // and the caller hides the menu.
                items.Clear();
                if (response.Code == StatusCodes.OK)
                {
                    foreach (var place in response.Places)
                    {
                        items.Add(place.DisplayName, place);
                    }
                }
            }
            finally
            {
                // EndUpdate in finally keeps the list from staying in update mode if adding an
                // item throws.
                items.EndUpdate();
            }

            _addressSuggestionMenu.Invalidate();
        }

        private void findMapPositionByKeyWords(string keywords) =>
            findMapPositionByAddress(keywords,
                async (input, token) =>
                {
                    // Uses the captured keywords, with the map's keywords appended, rather than
                    // the lambda's input.
                    keywords = appendKeywordsIfAvailable(keywords);
                    var response = await _mapSurface.MapProvider.FindPositionByKeywordsAsync(keywords, token);
                    return response.Code == StatusCodes.OK ? response.Places.FirstOrDefault() : null;
                });

        private void findMapPositionByPlaceId(string placeId) =>
            findMapPositionByAddress(placeId,
                async (input, token) =>
                {
                    var response = await _mapSurface.MapProvider.FindPositionByPlaceIdAsync(input, token);
                    return response.Code == StatusCodes.OK ? response.Places.FirstOrDefault() : null;
                });

        /// <summary>
        /// Shared by both lookups. It is async void, so every failure is caught here. A null place
        /// or an error ends by raising RemoveMapPlace, while cancellation returns without raising
        /// anything.
        /// </summary>
        private async void findMapPositionByAddress(string address, global::System.Func<string, CancellationToken, Task<MapPlace>> executeRequest)
        {
            try
            {
                var cancellationToken = createCancellationToken();
                var mapPlace = await executeRequest.Invoke(address, cancellationToken.Token);
                if (mapPlace != null)
                {
                    convertToMapZoomAndPosition(_mapSurface.MapProvider, mapPlace.Position, mapPlace.BoundingBox, out var position, out var zoom);
                    moveToMapPlace(mapPlace.DisplayName, position, zoom);
                    return;
                }
            }
            catch (OperationCanceledException) { return; }
            catch (Exception ex)
            {
                Log.Error(ex, $"Search location is failed for query '{address}'");
            }

            CallHelper.Call(this, RemoveMapPlace);
        }

        private void showMenu()
        {
            _addressSuggestionMenu.ToggleShow(_addressTextBox, _menuPosition);
            // Focus goes back to the text box so typing continues after the popup opens.
            _addressTextBox.RequestFocus();
        }

        private void moveToMapPlace(string address, PointF position, int zoom) => CallHelper.Call(this, MoveToMapPlace, new MoveToMapPlaceEventArgs(address, position, zoom));

        private void items_ItemClick(object sender, EventArgs e)
        {
            var address = items.Selected?.Text;
            // Ignores clicks with no selection, an empty label, or data that is not a MapPlace.
            if (!(items.Selected?.Data is MapPlace mapPlace) || address.IsNullOrEmpty())
            {
                return;
            }

            // A suggestion without coordinates needs a second lookup: by place id when one exists,
            // otherwise by its label text.
            if (!mapPlace.HasPosition)
            {
                if (!mapPlace.PlaceId.IsNullOrEmpty())
                {
                    findMapPositionByPlaceId(mapPlace.PlaceId);
                }
                else
                {
                    findMapPositionByKeyWords(address);
                }

                return;
            }

            convertToMapZoomAndPosition(_mapSurface.MapProvider, mapPlace.Position, mapPlace.BoundingBox, out var position, out var zoom);
            moveToMapPlace(mapPlace.DisplayName, position, zoom);
        }

        private void addressTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }

            // Marks Enter as handled and hides the popup, then searches the typed text directly
            // instead of using a suggestion.
            e.Handled = true;

            _addressSuggestionMenu.Hide();

            var address = _addressTextBox.VisibleText.Trim();
            if (!address.IsNullOrEmpty())
            {
                findMapPositionByKeyWords(address);
            }
        }

        private static void convertToMapZoomAndPosition(IMapProvider mapProvider, PointLatLng point, RectLatLng boundingBox, out PointF position, out int zoom)
        {
            // Zoom is the largest level that still fits the place's bounding box. The point is
            // passed through the provider's GetValidPosition.
            zoom = mapProvider.GetMaxZoomToFitRect(boundingBox);
            position = mapProvider.GetValidPosition(point.ToPointF());
        }
    }
}
