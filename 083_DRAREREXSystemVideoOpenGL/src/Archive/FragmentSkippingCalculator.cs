using System;
using System.Collections.Generic;
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.GraphicControls.Timeline;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace DRAREREX.System.Video.OpenGL.Archive
{
    /// <summary>
    /// Finds the next or previous seek target for fragments, alerts or detector triggers, depending
    /// on the current time and play speed.
    /// </summary>
    public static class FragmentSkippingCalculator
    {
        public const int POSITIONING_ERROR_INTERVAL_IN_MILLISECONDS = 100;//Значение подобрано на практике
        public const int USER_REACTION_TIME_FOR_SKIPPING_FRAGMENT = 50; //Задержка реакции пользователя, значение подобрано на практике

        /// <summary>
        /// Pause, negative and positive speed each decide differently where inside a fragment to
        /// seek. isLastFragment is passed only to the positive-speed strategy.
        /// </summary>
        private static FragmentSkippingStrategy getArchiveSkippingStrategyBy( PlaySpeed currentPlaySpeed, bool isLastFragment )
        {
            if (currentPlaySpeed.IsPause)
                return new PauseFragmentSkippingStrategy( currentPlaySpeed );
            if (currentPlaySpeed.IsNegative)
                return new NegativeFragmentSkippingStrategy( currentPlaySpeed );
            return new PositiveFragmentSkippingStrategy( currentPlaySpeed, isLastFragment );
        }

        /// <summary>
        /// Возврашает следующую позицию фрагмента после указанного времени для текущей скорости воспроизведения.
        /// </summary>
        /// <param name="currentDateTime">Текущая дата и время.</param>
        /// <param name="fragmentCollection">Коллекция фрагментов для поиска.</param>
        /// <param name="currentPlaySpeed">Текущая скорость воспроизведения.</param>
        /// <param name="filter">Фильтр фрагментов по допустимым позициям в коллекции фрагментов.</param>
        /// <returns>Позиция найденного фрагмента.</returns>
        public static FragmentPosition GetNextFragmentPosition(DateTime currentDateTime, IList<TimeRange> fragmentCollection,
            PlaySpeed currentPlaySpeed, ITrackDataFilter filter)
        {
            // The collection is treated as sorted by time. If the last fragment ends before the
            // current time, nothing lies ahead. An empty collection skips this check and the loop
            // then finds nothing.
            if (fragmentCollection.Count > 0)
            {
                if (fragmentCollection[fragmentCollection.Count - 1].End < currentDateTime)
                {
                    return null;
                }
            }

            // Without a filter, no position can be accepted, so there is no result.
            if (filter == null) return null;

            FragmentPosition result = null;
            // The collection counts as the last fragment when it holds exactly one element.
            var skippingStrategy = getArchiveSkippingStrategyBy( currentPlaySpeed, fragmentCollection.Count == 1 );

            foreach (var fragment in fragmentCollection)
            {
                SeekPosition seekPosition;

                // The first fragment, in order, that both yields a seek position and passes the
                // filter wins. Later fragments are not examined.
                if (skippingStrategy.GetNextFragmentPosition(currentDateTime, fragment, out seekPosition) &&
                    filter.ShouldFragmentPositionBeDisplayed(seekPosition))
                {
                    result = new FragmentPosition( fragment, seekPosition );
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Возврашает предыдущую позицию фрагмента после указанного времени для текущей скорости воспроизведения.
        /// </summary>
        /// <param name="currentDateTime">Текущая дата и время.</param>
        /// <param name="fragmentCollection">Коллекция фрагментов для поиска.</param>
        /// <param name="currentPlaySpeed">Текущая скорость воспроизведения.</param>
        /// <param name="filter">Фильтр фрагментов по допустимым позициям в коллекции фрагментов.</param>
        /// <returns>Позиция найденного фрагмента.</returns>
        public static FragmentPosition GetPreviousFragmentPosition(DateTime currentDateTime, IList<TimeRange> fragmentCollection,
            PlaySpeed currentPlaySpeed, ITrackDataFilter filter)
        {
            if (fragmentCollection.Count > 0)
            {
                // Mirror of the forward check: if the first fragment begins after the current
                // time, nothing lies behind it.
                if (fragmentCollection[ 0 ].Begin > currentDateTime)
                {
                    return null;
                }
            }

            if (filter == null) return null;

            FragmentPosition result = null;
            var skippingStrategy = getArchiveSkippingStrategyBy( currentPlaySpeed, fragmentCollection.Count == 1 );

            // Walks from the latest fragment backward, so the nearest earlier fragment is found
            // first.
            foreach (var fragment in fragmentCollection.CreateReverseIterator())
            {
                SeekPosition seekPosition;

                if (skippingStrategy.GetPreviousFragmentPosition(currentDateTime, fragment, out seekPosition) &&
                    filter.ShouldFragmentPositionBeDisplayed(seekPosition))
                {
                    result = new FragmentPosition( fragment, seekPosition );
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Возвращает следующую позицию для поиска фрагментов для поиска вперед
        /// </summary>
        /// <param name="currentDateTime">текущее время</param>
        /// <param name="eventEnumerator">итератор алертов</param>
        /// <returns>следующая позиция поиска фрагмента</returns>
        public static SearchFragment GetNextFragmentPositionForAlertEvents(DateTime currentDateTime, IEnumerator<ITimelineTrackAlertEventData> eventEnumerator) {
            return getNextFragmentPosition(
                currentDateTime,
                eventEnumerator,
                (data) => data.Range,
                CreateAlertFragmentPosition
            );
        }

        /// <summary>
        /// Возвращает следующую позицию для поиска фрагментов для поиска назад
        /// </summary>
        /// <param name="currentDateTime">текущее время</param>
        /// <param name="eventEnumerator">итератор алертов</param>
        /// <returns>следующая позиция поиска фрагмента</returns>
        public static SearchFragment GetPreviousFragmentPositionForAlertEvents(DateTime currentDateTime, IEnumerator<ITimelineTrackAlertEventData> eventEnumerator) {
            return getPreviousFragmentPosition(
                currentDateTime,
                eventEnumerator,
                (data) => data.Range,
                CreateAlertFragmentPosition
                );
        }

        /// <summary>
        /// Возвращает следующую позицию для поиска фрагментов для поиска вперед
        /// </summary>
        /// <param name="currentDateTime">текущее время</param>
        /// <param name="triggeringEnumerator">итератор триггерных событий</param>
        public static SearchFragment GetNextFragmentPositionForDetectorTriggers(DateTime currentDateTime, IEnumerator<ITimelineTrackDetectorTriggeringData> triggeringEnumerator) {
            return getNextFragmentPosition(
                currentDateTime,
                triggeringEnumerator,
                (data) => data.Range,
                CreateSearchFragment
                );
        }

        /// <summary>
        /// Возвращает следующую позицию для поиска фрагментов для поиска назад
        /// </summary>
        /// <param name="currentDateTime">текущее время</param>
        /// <param name="triggeringEnumerator">итератор триггерных событий</param>
        public static SearchFragment GetPreviousFragmentPositionForDetectorTriggers(DateTime currentDateTime, IEnumerator<ITimelineTrackDetectorTriggeringData> triggeringEnumerator) {
            return getPreviousFragmentPosition(
                currentDateTime,
                triggeringEnumerator,
                (data) => data.Range,
                CreateSearchFragment
                );
        }

        /// <summary>
        /// Создает данные позиции для алерта
        /// </summary>
        /// <param name="alertEventData">данные алерта</param>
        /// <param name="seekPosition">позиция фрагмента</param>
        /// <returns>данные алерта с позицией</returns>
        public static SearchFragment CreateAlertFragmentPosition(ITimelineTrackAlertEventData alertEventData, SeekPosition seekPosition) {
            // A flag without an Alert and a missing flag both give a null alert, so the code below
            // works without one.
            IAlert alert = alertEventData.AlertFlag?.Alert != null ? alertEventData.AlertFlag.Alert : null;

            TimeRange range = alertEventData.Range;
            // With an alert, the fragment becomes a zero-length range at the detector time instead
            // of the event's own range.
            if (alert != null) {
                var alertTime = alert.GetDetectorTime();
                range = new TimeRange(alertTime, alertTime);
            }

            var searchFragment = new SearchFragment(new FragmentPosition(range, seekPosition), alertEventData.EventGuid, alert);
            // Event arguments come from the alert if there is one, otherwise from the flag. They
            // stay null when both are missing.
            if (alert != null) {
                searchFragment.DetectorEventArgs = alert.DetectorEvent;
            } else if (alertEventData.AlertFlag != null) {
                searchFragment.DetectorEventArgs = alertEventData.AlertFlag.DetectorEventArgs;
            }
            // The flag's own texts take priority. Texts built from the event arguments are used
            // only when there is no flag, and that path passes an empty detector name.
            if (alertEventData.AlertFlag != null) {
                searchFragment.Title = alertEventData.AlertFlag.Title;
                searchFragment.ToolTipTitle = alertEventData.AlertFlag.ToolTipTitle;
                searchFragment.ToolTipText = alertEventData.AlertFlag.ToolTipText;
            } else if (searchFragment.DetectorEventArgs != null) {
                searchFragment.Title = ToolTipManager.GetLimitedTitle(searchFragment.DetectorEventArgs.GetEventTitle());
                searchFragment.ToolTipTitle = StringResources.Global_Details;
                searchFragment.ToolTipText = ToolTipManager.GetLimitedTooltipText(searchFragment.DetectorEventArgs.GetEventToolTipText(alertEventData.Camera, ""));
            }

            // An empty bookmark is not copied, so the fragment's bookmark keeps whatever
            // SearchFragment sets by default.
            if (!alertEventData.Bookmark.IsEmpty())
                searchFragment.Bookmark = alertEventData.Bookmark;
            return searchFragment;
        }

        /// <summary>
        /// Создает данные позиции для срабатывания детектора
        /// </summary>
        /// <param name="triggeringData">данные срабатывания детектора</param>
        /// <param name="position">позиция фрагмента</param>
        /// <returns>данные сраб сенсора с позицией</returns>
        public static SearchFragment CreateSearchFragment(ITimelineTrackDetectorTriggeringData triggeringData, SeekPosition position) {
            var searchFragment = new SearchFragment(new FragmentPosition(triggeringData.Range, position), triggeringData.EventGuid, null);

            // Without event arguments, the fragment has a position and guid but no title or
            // tooltip.
            if (triggeringData.DetectorEventArgs == null)
                return searchFragment;

            searchFragment.DetectorEventArgs = triggeringData.DetectorEventArgs;
            searchFragment.Title = ToolTipManager.GetLimitedTitle(triggeringData.DetectorEventArgs.GetEventTitle());
            searchFragment.ToolTipTitle = StringResources.Global_Details;
            searchFragment.ToolTipText = ToolTipManager.GetLimitedTooltipText(
                triggeringData.DetectorEventArgs.GetEventToolTipText(triggeringData.Camera, triggeringData.DetectorDisplayName));
            return searchFragment;
        }

        /// <summary>
        /// Универсальный метод для поиска следующего фрагмента 
        /// </summary>
        /// <typeparam name="T">тип данных для поиска фрагмента</typeparam>
        /// <param name="currentDateTime">текущая дата и время</param>
        /// <param name="enumerator">итератор</param>
        /// <param name="getRange">лямбда для получения интервала</param>
        /// <param name="createFragment">лямбда для создания фрагмента</param>
        /// <returns>данные фрагмента</returns>
        private static SearchFragment getNextFragmentPosition<T>(
            DateTime currentDateTime,
            IEnumerator<T> enumerator,
            Func<T, TimeRange> getRange,
            global::System.Func<T, SeekPosition, SearchFragment> createFragment) {

            return findFragment(
                currentDateTime,
                enumerator,
                getRange,
                createFragment,
                true
                );
        }

        /// <summary>
        /// Универсальный метод для поиска предыдущего фрагмента 
        /// </summary>
        /// <typeparam name="T">тип данных для поиска фрагмента</typeparam>
        /// <param name="currentDateTime">текущая дата и время</param>
        /// <param name="enumerator">итератор</param>
        /// <param name="getRange">лямбда для получения интервала</param>
        /// <param name="createFragment">лямбда для создания фрагмента</param>
        /// <returns>данные фрагмента</returns>
        private static SearchFragment getPreviousFragmentPosition<T>(
            DateTime currentDateTime,
            IEnumerator<T> enumerator,
            Func<T, TimeRange> getRange,
            global::System.Func<T, SeekPosition, SearchFragment> createFragment) {

            return findFragment(
                currentDateTime,
                enumerator,
                getRange,
                createFragment,
                false
                );
        }

        /// <summary>
        /// Универсальный метод для поиска фрагмента при перемотке назад и вперед
        /// </summary>
        /// <typeparam name="T">тип данных для поиска фрагмента</typeparam>
        /// <param name="currentDateTime">текущая дата и время</param>
        /// <param name="enumerator">итератор</param>
        /// <param name="getRange">лямбда для получения интервала</param>
        /// <param name="createFragment">лямбда для создания фрагмента</param>
        /// <param name="isNext">нужно ли найти следующий или предыдущий фрагмент</param>
        /// <returns>данные фрагмента</returns>
        private static SearchFragment findFragment<T>(
            DateTime currentDateTime,
            IEnumerator<T> enumerator,
            Func<T, TimeRange> getRange,
            global::System.Func<T, SeekPosition, SearchFragment> createFragment,
            bool isNext
            ) {

            // Stays null if the enumerator runs out without a match.
            SearchFragment searchFragment = null;

            // The enumerator is advanced from its current state and never reset, so the caller
            // controls the starting point and the direction of travel. Items it passes over are
            // consumed.
            while (enumerator.MoveNext()) {
                T data = enumerator.Current;
                // Null items and items whose Begin equals DateTime.MaxValue are skipped, not
                // treated as matches.
                if (data == null) continue;

                var range = getRange(data);
                if (range.Begin == DateTime.MaxValue) continue;

                // Only Begin is compared, and strictly: an event beginning exactly at
                // currentDateTime is skipped in both directions. The first item that qualifies is
                // taken, so the enumerator order decides which one is nearest.
                if (!(isNext ? currentDateTime < range.Begin : currentDateTime > range.Begin)) continue;

                // Every event match seeks to SeekPosition.Mid, whatever the play speed.
                searchFragment = createFragment(data, SeekPosition.Mid);
                break;
            }

            return searchFragment;
        }
    }
}
