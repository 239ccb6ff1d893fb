using DRAREREX.Intellect.CommonPluginDataSource.Contracts;

namespace DRAREREX.Reporting.CommonPlugin.Code
{
    /// <summary>
    /// Объект, который имеет галочку, связанную с выбором объекта.
    /// </summary>
    public class IntellectObjectWithCheckbox : IntellectObject
    {
        /// <summary>
        /// True when the object already has at least one selected node for the report; set by
        /// SearchableNodeList.GetSelectedObject.
        /// </summary>
        public bool Checked;
    }

    /// <summary>
    /// Событие, которое имеет галочку, связанную с выбором события.
    /// </summary>
    public class EventWithCheckbox : Event
    {
        /// <summary>
        /// True when the event is selected for one of the given object ids; set by
        /// SearchableNodeList.GetEventsByType.
        /// </summary>
        public bool Checked;
    }
}
