/*
 * Maps each filter that has an icon to the skin id of that icon, filled once when the class is
 * first used; the event filter view makes one image box per entry and links it to that filter's
 * checkbox.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.EventFilterDialog
{
    public static class EventFilterResources
    {
        /// <summary>
        /// The field itself is readonly, but the dictionary it holds is an ordinary Dictionary, so
        /// entries could still be changed.
        /// </summary>
        public static readonly IDictionary<EventFilter, string> FilterIconsSkinCollection;

        static EventFilterResources()
        {
            // EventFilter.All gets no entry, so the select-all checkbox is placed without an icon.
            FilterIconsSkinCollection = new Dictionary<EventFilter, string>();
            FilterIconsSkinCollection[EventFilter.ClassificationAlarm] = "EventFilterStatusPane_RedLevelAlertIcon";
            FilterIconsSkinCollection[EventFilter.ClassificationWarning] = "EventFilterStatusPane_YellowLevelAlertIcon";
            FilterIconsSkinCollection[EventFilter.ClassificationFalse] = "EventFilterStatusPane_GreenLevelAlertIcon";
            FilterIconsSkinCollection[EventFilter.ClassificationUnclassified] = "EventFilterStatusPane_UnclassifiedLevelAlertIcon";
            FilterIconsSkinCollection[EventFilter.Comment] = "EventFilterStatusPane_CommentIcon";
            FilterIconsSkinCollection[EventFilter.EventObjectType_Operator] = "EventFilterStatusPane_ByOperatorIcon";
            FilterIconsSkinCollection[EventFilter.EventObjectType_VideoDetector] = "EventFilterStatusPane_ByVideodetectorIcon";
            FilterIconsSkinCollection[EventFilter.EventObjectType_AudioDetector] = "EventFilterStatusPane_ByAudiodetectorIcon";
            FilterIconsSkinCollection[EventFilter.EventObjectType_Sensor] = "EventFilterStatusPane_BySensorIcon";
        }
    }
}
