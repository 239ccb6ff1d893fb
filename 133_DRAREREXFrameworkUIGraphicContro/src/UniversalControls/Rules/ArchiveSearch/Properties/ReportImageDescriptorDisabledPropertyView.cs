/*
 * Reuses the notification view with the report-image-descriptor message in place of the default
 * biometric text.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    public class ReportImageDescriptorDisabledPropertyView : NotificationPropertyView
    {
        public ReportImageDescriptorDisabledPropertyView()
        {
            SetText(StringResources.BlipSearch_NotificationMessageReportImageDescriptor);
        }
    }
}
