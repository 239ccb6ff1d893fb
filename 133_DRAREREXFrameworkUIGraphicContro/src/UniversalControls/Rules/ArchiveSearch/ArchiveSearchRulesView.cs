/*
 * Runs the archive-search rule panel for one ArchiveDataSource, building its rule from the
 * selected query's criterion. Setting DataSource unbinds the old source, subscribes to
 * SelectedQueryChanged and builds the rule. Later query changes rebuild it unless a rule view is
 * writing the query itself, which it signals through IsChangingQuery. FillProperties picks which
 * rule types can be added from license flags, personal-data permission checks and a UI option.
 * Adding or removing a rule switches which detector tracks the bound video channel shows and
 * whether it shows only faces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility.DependencyInjector;
using IVideoChannel = DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.IVideoChannel;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
    public class ArchiveSearchRulesView : RulesView
    {
        /// <summary>
        /// These type fields are compared with the added item's type in OnAddParameter to choose
        /// how the channel shows tracks.
        /// </summary>
        readonly Type _faceSearchType = typeof(FaceSearchRuleView);
        readonly Type _faceContactsSearchType = typeof(FaceContactsSearchRuleView);
        readonly Type _lprSearchType = typeof(LPRSearchRuleView);
        readonly Type _vehicleSearchType = typeof(VehicleSearchRuleView);
        readonly Type _imageSearchType = typeof(ImageSearchRuleView);
        /// <summary>
        /// Adding one of these VMDA rule types leaves the channel's current track display as it is;
        /// any other type first disables it.
        /// </summary>
        readonly Type[] _vmdaSearchRuleTypes = 
        {
            typeof(LineIntersectionRuleView), typeof(ZoneMovementRuleView), typeof(LongStayRuleView), typeof(MaxObjectsRuleView), typeof(ZoneTransferRuleView)
        };

        private ArchiveDataSource _source;

        protected override void FillProperties()
        {
            // The license service is read once and decides below which rule types are offered.
            var license = ServiceLocator.GetInstance<ILicenseTypeService>();
            base.FillProperties();
            AddProperty<TimeSearchRuleView>(0, 1, false);

            // Without a bound source only the time rule is offered.
            if (_source == null) return;
            AddProperty<EventSearchRuleView>(0, 1, false);

            if (license.IsVMDASearchAvailable)
            {
                // Line intersection needs its own license flag on top of VMDA search.
                if (license.IsCrossOneLineAvailable)
                    AddProperty<LineIntersectionRuleView>(0, 1, false);
                AddProperty<ZoneMovementRuleView>(0, 1, false);
                AddProperty<LongStayRuleView>(0, 1, false);
                AddProperty<MaxObjectsRuleView>(0, 1, false);
                AddProperty<ZoneTransferRuleView>(0, 1, false);
            }
            AddProperty<BookmarkRuleView>(0, 1, false);

            AddProperty<TitleSearchRuleView>(0, 1, false);
            AddProperty<TemperatureSearchRuleView>(0, 1, false);

            if (license.IsFaceAndLPRSearchAvailable)
            {
                // Each personal-data rule is offered only when the license allows face and LPR
                // search and the user passes the matching permission check; face and face-contacts
                // rules share one check.
                if (SecurityPermissionChecker.CheckAccessToLicensePlateRecognitionPersonalData())
                    AddProperty<LPRSearchRuleView>(0, 1, false);
                if (SecurityPermissionChecker.CheckAccessToVehicleRecognitionPersonalData())
                    AddProperty<VehicleSearchRuleView>(0, 1, false);
                if (SecurityPermissionChecker.CheckAccessToFaceRecognitionPersonalData())
                {
                    AddProperty<FaceSearchRuleView>(0, 1, false);
                    AddProperty<FaceContactsSearchRuleView>(0, 1, false);
                }
                if (SecurityPermissionChecker.CheckAccessToSimilaritySearchPersonalData())
                    AddProperty<ImageSearchRuleView>(0, 1, false);
            }

            AddProperty<BarcodeSearchRuleView>(0, 1, false);

            // PAR search needs both the similarity-search permission and the ShowPARSearch UI
            // option.
            if (SecurityPermissionChecker.CheckAccessToSimilaritySearchPersonalData() && ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.ShowPARSearch)
                AddProperty<PARSearchRuleView>(0, 1, false);

            AddProperty<TamperingSearchRuleView>(0, 1, false);
            AddProperty<BlipSearchRuleView>(0, 1, false);
        }

        protected override PopupMenu CreateMenu()
        {
            var res = new PopupMenu { AutoSize = true };
            res.SetItemConstructor(item =>
                                   {
                                       var result = new LabeledListItem();

                                       // Menu items whose rule type carries MetadataSearch,
                                       // inherited or not, get the metadata-search label text.
                                       if (((Type)item.Data).IsDefined(typeof(MetadataSearchAttribute), true))
                                           result.LabelText = StringResources.Rules_MetadataSearch;

                                       return result;
                                   });
            return res;
        }

        public bool CanSave
        {
            get
            {
                // True once at least one rule control exists.
                return PropertyControls().Any();
            }
        }

        public bool IsChangingQuery { get; set; }

        protected override IEnumerable<ViewProperty> CanCreateProperties
        {
            get
            {
                // While any rule exists no rule types are returned to offer, so a second rule is
                // not offered.
                return PropertyControls().Any() ? Array.Empty<ViewProperty>() : base.CanCreateProperties;
            }
        }

        private bool isValid
        {
            // A source counts as bound only when its channel has a view; the channel calls below
            // rely on this.
            get { return _source?.Channel?.View != null;}
        }

        public override object DataSource
        {
            set
            {
                // Assigning the same source again keeps the existing rule and subscription.
                if (value == _source) return;

                if (isValid)
                {
                    // Clearing the source switches the old channel back from showing only faces.
                    if (value == null)
                        _source.Channel.ShowOnlyFaces = false;
                    if (_source.QueryManager != null)
                        _source.QueryManager.SelectedQueryChanged -= onSelectedQueryChanged;
                }
                // Rule controls are removed before rebinding so no rule remains tied to the
                // previous source's query.
                RemoveParametersControls();

                _source = value as ArchiveDataSource;
                base.DataSource = value;

                // Rules are built only for a bound source with a query manager; otherwise the
                // panel stays empty and unsubscribed.
                if (isValid && _source.QueryManager != null)
                {
                    _source.QueryManager.SelectedQueryChanged += onSelectedQueryChanged;
                    createRules();
                }
            }
        }

        private bool hasFaceSearch
        {
            get { return this.PropertyControls<FaceSearchRuleView>().Any() || this.PropertyControls<FaceContactsSearchRuleView>().Any(); }
        }

        private bool hasLprOrVehicleSearch
        {
            get { return this.PropertyControls<LPRSearchRuleView>().Any() || this.PropertyControls<VehicleSearchRuleView>().Any(); }
        }

        protected override void OnAddParameter(object sender, EventArgs e)
        {
            base.OnAddParameter(sender, e);
            if (_source == null) return;

            var type = (sender as IItem).Data as Type;
            // The fixed identifier passed here disables track display for every non-VMDA rule
            // before its own detectors are enabled.
            if (!_vmdaSearchRuleTypes.Contains(type))
                _source.Channel.SetShowTracksEnabled(new[]{"ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]"}, false);

            if (type == _faceSearchType || type == _faceContactsSearchType)
            {
                // Tracks are enabled for every face detector on the camera; with none found, only
                // the face-only mode is set.
                var names = _source.Channel.Camera.Camera.Detectors.Where(d => d.IsFaceDetector()).Select(d => d.Name).ToArray();
                if (names.Any())
                    _source.Channel.SetShowTracksEnabled(names, true);
                _source.Channel.ShowOnlyFaces = true;
            }
            else if (type == _imageSearchType)
            {
                // Only the first object-descriptor detector is enabled, and nothing when none
                // exists or its name is empty.
                var name = _source.Channel.Camera.Camera.Detectors.FirstOrDefault(d => d.IsObjectDescriptor())?.Name;
                if (!name.IsNullOrEmpty())
                    _source.Channel.SetShowTracksEnabled(new[] { name }, true);
            }
            else if (type == _lprSearchType || type == _vehicleSearchType)
                _source.ApplySelectedDetectorTracks();
        }

        protected override void OnRemoveParameter(object sender, EventArgs e)
        {
            base.OnRemoveParameter(sender, e);
            if (_source == null) return;
            // Tracking and face-only mode are turned off only when no face, face-contacts, LPR or
            // vehicle rule remains.
            if (!hasFaceSearch && !hasLprOrVehicleSearch)
            {
                _source.Channel.IsShowTrackingEnabled = false;
                _source.Channel.ShowOnlyFaces = false;
            }
        }

        private void createRules()
        {
            RemoveParametersControls();
            // With no selected query or no criterion the panel is left empty.
            if (_source?.SelectedQuery.Value?.Criterion == null)
                return;

            // One property is created for the criterion's runtime type, so the rebuilt rule
            // matches the stored search.
            CreateGenericProperties(new[] { _source.SelectedQuery.Value.Criterion.GetType() });
            _source.Channel.IsShowTrackingEnabled = false;
            // Tracking is reset first; face-only mode and LPR or vehicle detector tracks then
            // follow the rule just created.
            _source.Channel.ShowOnlyFaces = hasFaceSearch;
            if (hasLprOrVehicleSearch)
                _source.ApplySelectedDetectorTracks();
        }

        private void onSelectedQueryChanged(object sender, EventArgs e)
        {
            // Skipped while a rule view writes the query through its own setCriterion, so that
            // rule is not torn down mid-edit.
            if (IsChangingQuery) return;
            createRules();
        }
    }
}
