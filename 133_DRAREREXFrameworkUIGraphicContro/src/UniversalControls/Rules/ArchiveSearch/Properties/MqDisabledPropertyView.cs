/*
 * Shows a notification only when an MQ prerequisite for the bound archive source is missing: a
 * camera whose HasArchive is true, MQ enabled on the source, and a target detector that is
 * activated and records object tracking. The text is rebuilt when the data source is set, when the
 * source raises SelectedQueryChanged, and on each ValidateLayout. The handler moves from the old
 * source to the new one on every assignment and is detached before removal.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.LocalizableResources;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    public class MqDisabledPropertyView : NotificationPropertyView
    {
        public MqDisabledPropertyView()
        {
            // Hidden until a source is set and found lacking.
            IsVisible = false;
        }

        public override object DataSource
        {
            set
            {
                // Unsubscribing before Source is replaced detaches the handler from the old
                // source; a value that is not an ArchiveDataSource leaves Source null and the view
                // hidden.
                unsubscribe();
                Source = value as ArchiveDataSource;
                base.DataSource = value;

                updateText();

                subscribe();
            }
        }

        protected override void OnBeforeRemoved(bool byRemoveButton)
        {
            unsubscribe();

            base.OnBeforeRemoved(byRemoveButton);
        }

        private void subscribe()
        {
            if (Source != null)
            {
                Source.SelectedQueryChanged += OnSelectedQueryChanged;
            }
        }

        private void unsubscribe()
        {
            if (Source != null)
            {
                Source.SelectedQueryChanged -= OnSelectedQueryChanged;
            }
        }

        private void OnSelectedQueryChanged(object sender, EventArgs e)
        {
            updateText();
        }

        private void updateText()
        {
            if (Source == null)
            {
                IsVisible = false;
                return;
            }

            IDetector targetDetector = getTargetDetector();
            // A null detector passes this check, so when the camera has an archive, MQ is enabled
            // and no single detector is identified, nothing is shown.
            if ((Source.Channel?.Camera?.HasArchive == true)               // this camera can have archive
                && (Source.IsMqEnabled)
                && (targetDetector == null
                    || (targetDetector.IsActivated                         // detector is enabled
                        && targetDetector.IsRecordingObjectsTrackingEnabled)))
            {
                IsVisible = false;
                return;
            }

            IsVisible = true;
            SetText(getNotificationText(targetDetector));
        }

        public override void ValidateLayout()
        {
            // Refreshing first means the base layout sees the current visibility and text.
            updateText();
            base.ValidateLayout();
        }

        private IDetector getTargetDetector()
        {
            // The filter's VMDA source wins; otherwise the camera's VMDA sources are used only
            // when there is exactly one, and zero or several give null.
            IDetector vmdaConfigurationProvider = Source?.Filter?.VmdaSource?.ParentDetector;
            if (vmdaConfigurationProvider != null)
            {
                return vmdaConfigurationProvider;
            }

            var vmdaSources = Source?.Channel?.Camera?.GetVmdaSourcesForAnalytics();
            if (vmdaSources == null || vmdaSources.Count != 1)
            {
                return null;
            }
            return vmdaSources[0].Item2;
        }

        private string getNotificationText(IDetector detector)
        {
            // Checked first: a null channel or archive list, or a list holding only embedded or
            // null archives, gives the no-archive message.
            if (Source.Channel?.SelectedArchives?.Any(archive => archive != null && !(archive is IEmbeddedStorage)) != true)
            {
                return StringResources.MqControlPanel_NotificationMessageNoArchive;
            }

            // With no identified detector, the generic message names both settings.
            if (detector == null)
            {
                return StringResources.MqControlPanel_NotificationMessageGenericFormat(StringResources.Global_Enable,
                    StringResources.MqControlPanel_NotificationField_RecordObjectsTracking);
            }

            // Both settings off give the multiple-fields message; a single missing setting is
            // named on its own below.
            if (!detector.IsActivated && !detector.IsRecordingObjectsTrackingEnabled)
            {
                return StringResources.MqControlPanel_NotificationMessageSpecificMultipleFieldsFormat(detector.DisplayName,
                    StringResources.Global_Enable,
                    StringResources.MqControlPanel_NotificationField_RecordObjectsTracking);
            }

            if (!detector.IsActivated)
            {
                return StringResources.MqControlPanel_NotificationMessageSpecificFormat(detector.DisplayName,
                    StringResources.Global_Enable);
            }

            if (!detector.IsRecordingObjectsTrackingEnabled)
            {
                return StringResources.MqControlPanel_NotificationMessageSpecificFormat(detector.DisplayName,
                    StringResources.MqControlPanel_NotificationField_RecordObjectsTracking);
            }

            // Reached with a fully enabled detector when the camera check or the IsMqEnabled check
            // in updateText failed.
            return StringResources.MqControlPanel_NotificationMessageGenericFormat(StringResources.Global_Enable,
                StringResources.MqControlPanel_NotificationField_RecordObjectsTracking);
        }
    }
}
