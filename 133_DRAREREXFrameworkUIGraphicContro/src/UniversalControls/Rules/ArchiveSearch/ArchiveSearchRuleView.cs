/*
 * Provides the archive-search rule views for face, face contacts, image, barcode, vehicle and
 * licence-plate searches, each tied to one criterion type through a shared generic base. The base
 * keeps the selected query's criterion in step with its rule. Adding a rule from the menu clones
 * the selected query with a freshly built criterion. Removing the rule with its remove button
 * resets the filter and clones the query with no criterion. Each write goes through the parent
 * ArchiveSearchRulesView, whose IsChangingQuery flag is raised meanwhile so the panel does not
 * rebuild its rules in answer to its own rule's change. Subclasses only list their parameter views
 * and header image, and share the base's header and button layout.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.System.MomentQuest.Model.Criterion.Builder;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using SerializableFaceSearchParameters = DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
    /// <summary>
    /// TCriterion decides which criterion type the rule creates, clears and reads its parameter
    /// views from; header styling, button images and remove-button placement are shared by every
    /// archive-search rule.
    /// </summary>
    public class ArchiveSearchRuleView<TCriterion> : RuleView where TCriterion : SerializableCriterion
    {
        /// <summary>
        /// Set in OnSetDataSource and null when the data source is not an ArchiveDataSource; each
        /// use below either checks it or runs only after such a check.
        /// </summary>
        protected ArchiveDataSource Source;

        /// <summary>
        /// No required parameters are created automatically; subclasses add their own in
        /// FillProperties. A rule built again for a query that holds its criterion (the panel rebuilds its rules when
        /// the search starts anew, e.g. for another period) shows a view for each shown parameter of it.
        /// </summary>
        protected override void CreateRequiredParameters()
        {
            // The type test also skips a criterion of another rule's type, so a rule never shows
            // parameters that belong to a different search.
            if (Source?.SelectedCriterion is TCriterion criterion)
                CreateGenericProperties(criterion.Parameters.Where(p => p.IsVisible).Select(p => p.GetType()));
        }

        /// <summary>
        /// A rule just picked from the add menu puts a new criterion of its type into the selected query, which its
        /// property views then edit and the search reads.
        /// </summary>
        protected override void OnSetDataSource()
        {
            Source = DataSourceObject as ArchiveDataSource;
            // The IsJustCreated check keeps a rule that is rebuilt for an existing criterion from
            // replacing that criterion with a blank one.
            if (IsJustCreated && Source?.SelectedQuery.Value != null)
                setCriterion(new CriteriaBuilder().Build<TCriterion>());
        }

        protected override void Create()
        {
            base.Create();

            HeaderButton.Padding = new Padding(2, 0, 0, 0);
            // Header text is drawn left-aligned in the bold theme font in white, with 8 units of
            // left and 2 of top padding.
            HeaderButton.SetTextStyle(new TextStyle(new FontParams(Styles.Fonts.THEME_DEFAULT_BOLD, Color.White), Alignment.LEFT, new Padding(8, 2, 0, 0)));
            HeaderButton.Text = HeaderButton.Text.ToUpper();
            // The inherit flag is true, so a subclass of a rule type marked MetadataSearch also
            // gets the metadata-search caption.
            if (GetType().IsDefined(typeof(MetadataSearchAttribute), true))
                HeaderButton.SetText(StringResources.Rules_MetadataSearch, 2, new Alignment(StringAlignment.Near, StringAlignment.Near), Styles.Fonts.FEATURE_TEXT, new Padding(9, 2, 0, 0));
        }

        protected override Button CreateAddButton()
        {
            AddPropertyButton = new Button("Rules.ParamBack", false, false, false, true);
            AddPropertyButton.SetIcon("Rules.AddItemMidi", null);
            AddPropertyButton.FixedSize = new Size(0, AddPropertyButton.MinimumSize.Height + 7);
            AddPropertyButton.Padding = new Padding(0, 0, 0, 3);
            return AddPropertyButton;
        }

        protected override int PropertiesRightMargin
        {
            get { return 15; }
        }

        protected override Button CreateRemoveButton()
        {
            RemoveButton = new Button("Rules.RemoveItem2", false, false, false, true);
            return RemoveButton;
        }

        protected override string HeaderImage
        {
            get { return "Rules.MoveInZone"; }
        }

        protected override string HeaderIcon
        {
            // Derived from HeaderImage, so a subclass that overrides only the image gets the
            // matching icon, e.g. "Rules.Comment" gives "Rules.Comment_ICO".
            get { return HeaderImage + "_ICO"; }
        }

        protected override RectangleF RemoveButtonBounds
        {
            get
            {
                // X leaves two remove-button widths plus the header's right margin before the
                // header's right edge; Y centres the button in the header and shifts it by top
                // padding and margin. Example: right 200, width 16, margin 4 gives X = 200 - 32 -
                // 4 = 164; header height 30 and button height 16 give Y = 15 - 8 = 7 plus top
                // padding and margin.
                return new RectangleF(
                    HeaderButton.Bounds.Right - RemoveButton.Width * 2 - HeaderButton.Margin.Right,
                    HeaderButton.Height / 2 - RemoveButton.Height / 2 + HeaderButton.Padding.Top + HeaderButton.Margin.Top,
                    RemoveButton.Width,
                    RemoveButton.Height);
            }
        }

        protected override void OnBeforeRemoved(bool byRemoveButton)
        {
            // Only a removal through the remove button clears the criterion; other removals leave
            // the query as it is, which matters because the panel removes every rule before
            // rebuilding from the query.
            if (byRemoveButton && Source?.SelectedQuery.Value != null)
            {
                Source.ResetFilter();
                // TCriterion is a class, so default is null and the selected query is left with no
                // criterion.
                setCriterion(default(TCriterion));
            }
        }

        void addPropertyView(ViewProperty p)
        {
            AddPropertyView(p.Type, true, -1, false);
        }

        private void setCriterion(TCriterion criterion)
        {
            var parent = ParentView as ArchiveSearchRulesView;
            // A rule not hosted by ArchiveSearchRulesView leaves the query unchanged.
            if (parent == null) return;

            // Raised so the panel's SelectedQueryChanged handler returns early instead of removing
            // and recreating this rule while it is writing the query.
            parent.IsChangingQuery = true;

            // The change is published by assigning a new camera and query pair to
            // QueryManager.SelectedQuery; the clone carries the new criterion, and the previous
            // query object's Criterion stays unchanged.
            IQuery newQuery = Source.SelectedQuery.Value.Clone();
            newQuery.Criterion = criterion;
            Source.QueryManager.SelectedQuery = new global::System.Collections.Generic.KeyValuePair<DRAREREX.BusinessLayer.Contracts.LogicalObjects.ICameraAdapter, IQuery>(Source.QueryManager.Camera, newQuery);

            // Lowered again so later query changes from elsewhere rebuild the rules.
            parent.IsChangingQuery = false;
        }
    }

    [Caption("ArchiveFragmentsSearch_FaceContactsMode")]
    public class FaceContactsSearchRuleView : ArchiveSearchRuleView<FaceContactsCriterion>
    {
        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<FaceContactsPropertyView>(1, 1, false);
        }

        protected override string HeaderImage
        {
            get
            {
                return "Rules.Comment";
            }
        }
    }

    /// <summary>
    /// Image search edits its criterion through FacePropertyView, the same parameter view the face
    /// rule uses.
    /// </summary>
    [Caption("ArchiveFragmentsSearch_ImageMode")]
    public class ImageSearchRuleView : ArchiveSearchRuleView<ImageCriterion>
    {
        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<FacePropertyView>(1, 1, false);
        }

        protected override string HeaderImage
        {
            get
            {
                return "Rules.Comment";
            }
        }
    }

    [Caption("ArchiveFragmentsSearch_FaceMode")]
    public class FaceSearchRuleView : ArchiveSearchRuleView<FaceCriterion>
    {
        protected override void FillProperties()
        {
            base.FillProperties();
            // The biometric-data notice view is registered first, and only when Source is already
            // set and reports biometric data disabled for face detectors.
            if (Source != null && Source.IsBiometricDataDisabledForFaceDetectors)
                AddProperty<Properties.BiometricDataDisabledPropertyView>(1, 1, false);

            AddProperty<FacePropertyView>(1, 1, false);
            AddProperty<GenderPropertyView>(0, 1, false);
            AddProperty<AgeSpanPropertyView>(0, 1, false);
            AddProperty<Properties.FaceLivelinessPropertyView>(0, 1, false);
            AddProperty<Properties.FaceFacialHairPropertyView>(0, 1, false);
            AddProperty<Properties.FaceGlassesPropertyView>(0, 1, false);
            AddProperty<Properties.FaceHairColorPropertyView>(0, 1, false);
            AddProperty<Properties.FaceHairTypePropertyView>(0, 1, false);
            AddProperty<Properties.FaceHeadwearPropertyView>(0, 1, false);
        }

        protected override string HeaderImage
        {
            get
            {
                return "Rules.Comment";
            }
        }

    }

    [Caption("ArchiveFragmentsSearch_BarcodeMode")]
    public class BarcodeSearchRuleView : ArchiveSearchRuleView<BarcodeCriterion>
    {
        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<BarcodePropertyView>(1, 1, false);
        }

        protected override string HeaderImage => "Rules.Comment";
    }

    [Caption("ArchiveFragmentsSearch_VehicleMode")]
    public class VehicleSearchRuleView : ArchiveSearchRuleView<VehicleCriterion>
    {
        protected override void FillProperties()
        {
            base.FillProperties();
            // The detector parameter view is registered with a first argument of 1, while the
            // vehicle attribute views that follow use 0.
            AddProperty<Properties.VehicleDetectorParameterPropertyView>(1, 1, false);
            AddProperty<Properties.VehicleClassPropertyView>(0, 1, false);
            AddProperty<Properties.VehiclePurposePropertyView>(0, 1, false);
            AddProperty<Properties.VehicleModelPropertyView>(0, 1, false);
            AddProperty<Properties.VehicleBrandPropertyView>(0, 1, false);
            AddProperty<Properties.VehicleColorPropertyView>(0, 1, false);
            AddProperty<Properties.VehicleHeadlightsPropertyView>(0, 1, false);
            AddProperty<Properties.VehicleSpeedPropertyView>(0, 1, false);
            AddProperty<Properties.VehicleDirectionPropertyView>(0, 1, false);
            AddProperty<Properties.VehicleAxleCountPropertyView>(0,1,false);
        }

        protected override string HeaderImage
        {
            get
            {
                return "Rules.Comment";
            }
        }
    }

    [Caption("ArchiveFragmentsSearch_LPRMode")]
    public class LPRSearchRuleView : ArchiveSearchRuleView<LPRCriterion>
    {
        protected override void FillProperties()
        {
            base.FillProperties();

            // Besides the plate view, the LPR rule registers the same vehicle attribute views as
            // the vehicle rule, plus country and state views.
            AddProperty<Properties.LPRDetectorParameterPropertyView>(1, 1, false);
            AddProperty<LPRPropertyView>(1, 1, false);
            AddProperty<Properties.VehicleModelPropertyView>(0, 1, false);
            AddProperty<Properties.VehicleBrandPropertyView>(0, 1, false);
            AddProperty<Properties.VehicleColorPropertyView>(0, 1, false);
            AddProperty<Properties.VehicleClassPropertyView>(0, 1, false);
            AddProperty<Properties.VehiclePurposePropertyView>(0, 1, false);
            AddProperty<Properties.VehicleHeadlightsPropertyView>(0, 1, false);
            AddProperty<Properties.VehicleSpeedPropertyView>(0, 1, false);
            AddProperty<Properties.VehicleDirectionPropertyView>(0, 1, false);
            AddProperty<Properties.VehicleCountryPropertyView>(0, 1, false);
            AddProperty<Properties.VehicleStatePropertyView>(0, 1, false);
            AddProperty<Properties.VehicleAxleCountPropertyView>(0, 1, false);
        }

        protected override string HeaderImage
        {
            get
            {
                return "Rules.Comment";
            }
        }

    }
}
