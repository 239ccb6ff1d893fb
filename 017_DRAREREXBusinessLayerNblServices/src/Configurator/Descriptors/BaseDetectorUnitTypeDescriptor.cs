/*
 * Builds property-grid rows for a detector unit: one row per visual-element child, kept in step
 * with those children along with each row's error state. The constructor subscribes to changes of
 * visual-element units and rebuilds the rows through updateVisualElementProperties. That method
 * removes the visual-element category from PropertiesCache and reruns BuildExtraProperties inside
 * one cache edit, and a reentrancy flag stops a rebuild from starting another. Each row copies its
 * element's editing status whenever the element raises PropertyChanged. Update ignores incoming
 * configuration while hasLocalUnsavedDraft reports local changes.
 */
namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;
    using Norvivio.Bl.Config;
    using DynamicData;
    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.BusinessLayer.Contracts.Configurator;
    using DRAREREX.Framework.BaseUtils.Extensions;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
    using PropertyDescriptor = global::System.ComponentModel.PropertyDescriptor;

    public abstract class BaseDetectorUnitTypeDescriptor : UnitTypeDescriptor, IDetectorUnitTypeDescriptor
    {
        /// <summary>
        /// Set while updateVisualElementProperties runs; both the subscription and the method check
        /// it, so cache edits made during a rebuild do not start a second rebuild.
        /// </summary>
        private bool _isUpdatingVisualElementProperties;

        protected BaseDetectorUnitTypeDescriptor( IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode = default, IUnitTypeDescriptor parent = null ) : base( configUnit, domain, displayMode, parent )
        {
            // Reacts only to visual-element units, and rebuilds only once the property collection
            // is initialized and no rebuild is already in progress.
            this.Cleanup.Add( this.WhenUnitsChanged( unit => unit.Type == UnitType.VisualElement ).Subscribe( _ =>
                 {
                     if ( IsPropertyCollectionInitialized && !_isUpdatingVisualElementProperties )
                     {
                         this.updateVisualElementProperties();
                     }
                 } ) );
        }

        public abstract string CameraRef { get; }

        public abstract string StreamingId { get; }

        public abstract DetectorMediaType MediaType { get; }

        public abstract string TypeName { get; }

        public override void Update( IConfigUnit configUnit, EUnitDisplayMode displayMode = default )
        {
            // When a local draft exists the incoming unit is dropped entirely and the descriptor
            // keeps its current state.
            if ( this.hasLocalUnsavedDraft( configUnit.ConfigEtag ) )
                return;

            base.Update( configUnit, displayMode );
        }

        protected override void BuildExtraProperties( List<PropertyDescriptor> properties )
        {
            base.BuildExtraProperties( properties );

            // The loop index i is passed to each row descriptor, so the first visual-element child
            // gets 0, the next 1, in child order.
            var visualElements = Units.OfType<VisualElementUnitTypeDescriptor>().ToList();
            for ( var i = 0; i < visualElements.Count; i++ )
            {
                var visualElement = visualElements[i];
                // Uses the description of the element's own property whose display name equals the
                // element's; if there is no such property, or its description is null, the display
                // name itself is used.
                var description = visualElement.Properties.FirstOrDefault( p => p.DisplayName == visualElement.DisplayName )?.Description ?? visualElement.DisplayName;
                // The fourth argument is true when the element has no ElementName property.
                var visualElementDescriptor = new VisualElementPropertyDescriptor( visualElement.AccessPoint, description, visualElement, !visualElement.HasProperty( ( string )PropertyName.ElementName ), i );
                // Each element change refreshes this row's error and editing status.
                visualElement.PropertyChanged += ( sender, args ) => this.updateEditingStatusOfVisualElementProperty( visualElementDescriptor );
                properties.Add( visualElementDescriptor );
            }
        }

        public void AddVisualElement( IVisualElementUnitTypeDescriptor visualElement )
        {
            // The child is added or replaced before the rebuild so the new rows include it;
            // afterwards every row whose value is a visual element gets its status refreshed.
            this.UpdateChildren( updater => updater.AddOrUpdate( visualElement ) );
            this.updateVisualElementProperties();

            foreach ( var visualElementDecriptor in Properties.Where( p => p.Value is VisualElementUnitTypeDescriptor ) )
            {
                this.updateEditingStatusOfVisualElementProperty( visualElementDecriptor );
            }
        }

        private void updateVisualElementProperties()
        {
            if ( this._isUpdatingVisualElementProperties )
                return;

            try
            {
                this._isUpdatingVisualElementProperties = true;

                // ToList snapshots the matching rows first, so removing them does not alter the
                // sequence being enumerated.
                foreach ( var item in this.PropertiesCache.Items.Where( item => item.Category == StringResources.VisualElementComponent_CategoryAttribute ).ToList() )
                {
                    this.PropertiesCache.Remove( item );
                }

                // Fresh rows come from rerunning BuildExtraProperties into an empty list, and all
                // of them are added in a single cache edit.
                this.PropertiesCache.Edit( updater =>
                {
                    var newProperties = new List<PropertyDescriptor>();
                    this.BuildExtraProperties( newProperties );

                    foreach ( var newProperty in newProperties )
                    {
                        this.AddObjectProperty( updater, newProperty );
                    }
                } );
            }

            finally
            {
                // Cleared in finally, so an exception during a rebuild does not leave later
                // rebuilds permanently blocked.
                this._isUpdatingVisualElementProperties = false;
            }
        }

        private void updateEditingStatusOfVisualElementProperty( PropertyDescriptor propertyDescriptor )
        {
            // Rows not found as wrapped properties are ignored.
            if ( !this.TryGetPropertyWrapper( propertyDescriptor, out var property ) )
                return;

            var wrappedVisualElementProperty = ( VisualElementPropertyDescriptor )property.WrappedProperty;
            // The row takes the element's editing status; other values keep the row's current
            // status. The error follows that new status.
            var editingStatus = wrappedVisualElementProperty.Value is VisualElementUnitTypeDescriptor visualElementTypeDecriptor
                                    ? visualElementTypeDecriptor.EditingStatus
                                    : property.EditingStatus;

            if ( editingStatus == EditingStatus.Invalid )
            {
                // The error records the row's current value alongside the localized message.
                property.SetError( StringResources.VisualElementConfigurableObject_ErrorText, property.GetValue( null ) );
            }
            else
            {
                property.ResetError();
            }

            property.EditingStatus = editingStatus;
        }

        /// <summary>
        /// When the descriptor is Unchanged and either properties are uninitialized or none is
        /// modified, there is no draft. Otherwise a draft is reported only if the incoming etag is
        /// null/empty or ordinally equal to Etag. Example: status Modified, Etag "a": incoming "a"
        /// gives true and the update is skipped; incoming "b" gives false and it is applied.
        /// </summary>
        private bool hasLocalUnsavedDraft( string incomingEtag )
        {
            if ( EditingStatus == EditingStatus.Unchanged )
            {
                // если не инициализировано PropertiesCache, то и редактирования нет, даже если по кэшу пробегать
                if ( !this.IsPropertyCollectionInitialized || this.Properties.All( p => !p.IsModified() ) )
                    return false;
            }

            return incomingEtag.IsNullOrEmpty() || incomingEtag.Equals( this.Etag, StringComparison.Ordinal );
        }

        /// <summary>
        /// Visual-element rows are excluded from property capture; every other wrapped property is
        /// captured.
        /// </summary>
        protected override bool ShouldCaptureProperty( PropertyDescriptorWrapper property ) => property.WrappedProperty is not VisualElementPropertyDescriptor;
    }
}
