/*
 * Holds one snapshot of a fragment search for the history list: a camera and query pair, the
 * cameras searched, the archive range, selection and position, and whether alert-object zoom is
 * offered and chosen. The query-based constructor fills the query and cameras and leaves the time
 * values at empty defaults, which the caller sets later. The other constructor records only a
 * switcher mode and the zoom flags, leaving Query and Cameras unset.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;

namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
    public class FragmentSearchHistoryBaseStep
    {
        private bool _useZoomOnAlertObject;
        public TimeRange Range
        {
            get; set;
        }

        public TimeRange Selection
        {
            get; set;
        }

        public DateTime Position
        {
            get; set;
        }

        public bool IsObjectZoomAvailable
        {
            get;
        }

        public bool UseZoomOnAlertObject
        {
            get => _useZoomOnAlertObject;
            // The stored value is the requested one ANDed with IsObjectZoomAvailable, so zoom is
            // on only where it is offered; for example, available false and requested true stores
            // false.
            private set => _useZoomOnAlertObject = IsObjectZoomAvailable && value;
        }

        public KeyValuePair<ICameraAdapter, IQuery> Query
        {
            get;
        }

        public ICameraAdapter[] Cameras
        {
            get;
        }

        public FragmentSearchHistoryBaseStep(KeyValuePair<ICameraAdapter, IQuery> query, ICameraAdapter[] cameras, bool isObjectZoomAvailable = false, bool useZoomOnAlertObject = false)
        {
            // Keeps the result of the query's Clone() with the same camera key, not the caller's
            // query object; query.Value must not be null here.
            Query = new KeyValuePair<ICameraAdapter, IQuery>(query.Key, query.Value.Clone());

            // Range and Position stay at these empty values until the history manager copies the
            // archive's current state in.
            Range = TimeRange.Empty;
            Position = DateTime.MinValue;
            // This must be assigned before UseZoomOnAlertObject, because that setter reads it; in
            // the other order the zoom choice would always be stored as false.
            IsObjectZoomAvailable = isObjectZoomAvailable;
            UseZoomOnAlertObject = useZoomOnAlertObject;
            Cameras = cameras;
        }

        /// <summary>
        /// The search mode of a step of the older mode switchers (ArchiveSearchMode*Switcher); the steps made with
        /// a query hold Alerts.
        /// </summary>
        public SearchFragmentSwitcherType CurrentSwitcher
        {
            get;
        }

        /// <summary>
        /// A step of the older mode switchers: its mode and zoom choice, no query or cameras.
        /// </summary>
        public FragmentSearchHistoryBaseStep(SearchFragmentSwitcherType currentSwitcher, bool isObjectZoomAvailable, bool useZoomOnAlertObject)
        {
            CurrentSwitcher = currentSwitcher;
            Range = TimeRange.Empty;
            Position = DateTime.MinValue;
            IsObjectZoomAvailable = isObjectZoomAvailable;
            UseZoomOnAlertObject = useZoomOnAlertObject;
        }

        public void Release()
        {
        }
    }
}
