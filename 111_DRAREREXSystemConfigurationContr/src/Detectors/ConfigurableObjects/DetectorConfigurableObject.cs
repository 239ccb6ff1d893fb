/*
 * Configuration-tree node for a detector unit that keeps its child-creation availability in step
 * with a DetectorBuilder. The builder's CreationAvailableChanged stream drives
 * SetChildCreationAvailability. The builder is told to Update when the unit reports an update, or
 * when the node becomes selected, expanded or asked to load children. The builder and all
 * subscriptions go into Cleanup. Cancelling changes removes children still being created and
 * resets the rest before the base cancel runs.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects
{
    public class DetectorConfigurableObject : BaseConfigurableObjectWithAutomaticRule<IDetectorUnitTypeDescriptor>
    {
        #region Fields

        private readonly DetectorBuilder _detectorBuilder;
        
        /// <summary>
        /// Embedded units use the on-board detector type in DefaultImageKey instead of the node's
        /// own Type.
        /// </summary>
        private readonly bool _isEmbedded;

        #endregion

        #region Constructor

        public DetectorConfigurableObject(IDetectorUnitTypeDescriptor detectorUnit)
            : base(detectorUnit, DisplayableObjectType.Detector)
        {
            _detectorBuilder = new DetectorBuilder(this, detectorUnit);
            _isEmbedded = detectorUnit is EmbeddedDetectorUnitTypeDescriptor;

            ImageListSubKey = detectorUnit.TypeName;

            Cleanup.Add(_detectorBuilder);
            Cleanup.Add(_detectorBuilder.CreationAvailableChanged.Subscribe(onCreationAvailabilityUpdated));

            Cleanup.Add(detectorUnit.Updated.Subscribe(_ => _detectorBuilder.Update()));

            // Fires on a change to any of the three properties, but updates only when at least one
            // is true. Deselecting or collapsing alone triggers no update.
            Cleanup.Add(this
                .WhenAnyPropertyChanged(nameof(IsSelected), nameof(IsExpanded), nameof(ShouldLoadChildren))
                .Where(v => v.IsSelected || v.IsExpanded || v.ShouldLoadChildren)
                .Subscribe(property => _detectorBuilder.Update()));
        }

        #endregion

        #region Properties

        public IDetectorUnitTypeDescriptor ParentDetector => (Parent as DetectorConfigurableObject)?.BusinessObject;

        public override string FullDisplayName => DisplayName;

        public override string ImageKeyPrefix => ImageListSubKey;

        /// <summary>
        /// The key is the type name followed by IsStarted as text. For example, a started embedded
        /// detector gives OnBoardTrue.
        /// </summary>
        public override string DefaultImageKey => string.Format("{0}{1}", _isEmbedded ? DetectorTypes.OnBoard.ToString() : Type.ToString(), IsStarted);

        #endregion

        #region Methods

        public override void UpdateChildCreationAvailability() => _detectorBuilder.Update();

        public override Task<ContextMenuStrip> BuildCreationMenuAsync(CancellationToken token) => _detectorBuilder.BuildCreationMenuAsync(token);

        private void onCreationAvailabilityUpdated(bool isCreationAvailable)
        {
            // Ignores availability notifications that arrive after the node is disposed.
            if (IsDisposed)
                return;

            SetChildCreationAvailability(DisplayableObjectType.Detector, isCreationAvailable);
        }

        public override void CancelChanges()
        {
            // The list is materialized first, so removing children does not alter the collection
            // being filtered.
            var units = BusinessObject.Units.OfType<IVisualElementUnitTypeDescriptor>().ToList();
            
            BusinessObject.RemoveChildren(units.Where(unit => unit.IsCreating));

            units.Where(unit => !unit.IsCreating).ForEach(unit =>
            {
                unit.ResetProperties();
                unit.IsRemoving = false;
            });
            base.CancelChanges();
        }
        #endregion
    }
}
