/*
 * Extends the date-time selector dialog so its calendar marks the days that have archive records
 * for a set of cameras. SetSourceAsync clears the marked dates and shows a waiting animation. It
 * then queries each camera's calendar in parallel and marks the union of the returned dates. Each
 * call cancels the token of the previous call, so only the latest call applies its results.
 * Dispose also cancels any pending query.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Calendar;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel
{
    public sealed class ArchivePositionSelectorDialog : DateTimeSelectorDialog, IArchivePositionSelectorDialog
    {
        private readonly IImageBox _animatedWaitingLogo;
        private CancellationTokenSource _allDatesTokenSource;

        public ArchivePositionSelectorDialog(
            string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer)
            : base(skinId, factory, renderer)
        {
            _animatedWaitingLogo = factory.CreateAnimatedImageBox("{577D901A-BD74-4241-820A-D0B4A8E48968}");
            // The waiting animation is centred horizontally and placed 3 units below the top of
            // the content panel. It stays hidden until a query runs.
            ContentPanelLayout.SetConstraint(
                Edge.HorizontalCenter, _animatedWaitingLogo, 0, Edge.HorizontalCenter, ContentPanel);
            ContentPanelLayout.SetConstraint(
                Edge.Top, _animatedWaitingLogo, 3, Edge.Top, ContentPanel);
            _animatedWaitingLogo.IsVisible = false;
            ContentPanel.Controls.Add(_animatedWaitingLogo);
        }

        public async Task SetSourceAsync(IDictionary<ICameraAdapter, IEnumerable<IArchiveDataSource>> sources)
        {
            try
            {
                Log.Info("Set source.");
                _animatedWaitingLogo.IsVisible = true;
                DateControl.SetSelectedDates(Array.Empty<DateTime>());
                // The earlier source is cancelled before a new one replaces it. An older call that
                // is still awaiting then sees its own token cancelled and skips writing its dates,
                // so a slow earlier query cannot overwrite a newer selection.
                _allDatesTokenSource?.Cancel();
                _allDatesTokenSource = new CancellationTokenSource();
                // The range runs from the archive start limit to one day past the current time, so
                // today's records fall inside it.
                var range = new TimeRange(GlobalConsts.ARCHIVE_BEGIN_LIMITER, SystemTime.Now.AddDays(1));
                var token = _allDatesTokenSource.Token;

                // Task.WhenAll runs the per-camera queries at the same time and yields one date
                // sequence per camera. If any query throws, the exception goes to the catch below
                // and no dates are marked.
                var dates = await Task.WhenAll(sources.Select(async pair =>
                {
                    Log.Info($"Query calendar dates started for {pair.Key.Name}");
                    var r = await pair.Key.QueryCalendarAsync(pair.Value, range, token);
                    Log.Info($"Query calendar dates finished for camera '{pair.Key.Name}'. Archive dates count: {r.Count()}");
                    return r;
                }));

                // This is checked after the await. If the dialog was disposed or the call was
                // superseded, the selection stays cleared.
                if (!IsDisposed && !token.IsCancellationRequested)
                {
                    // Dates from all cameras are merged into one sequence, and dates that appear
                    // for several cameras are passed along as they are.
                    DateControl.SetSelectedDates(dates.SelectMany(r => r));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Query archive dates error.");
            }
            finally
            {
                _animatedWaitingLogo.IsVisible = false;
            }
        }

        public override void Dispose()
        {
            // Cancelling here lets an in-flight SetSourceAsync skip updating this control once its
            // queries complete.
            _allDatesTokenSource?.Cancel();
            _allDatesTokenSource = null;
            base.Dispose();
        }
    }
}
