/*
 * Represents a schedule row with a start time and a repeat strategy, stored as a serialized XML
 * string. It owns a set of tasks that stays linked to each Task's ScheduleItem reference through
 * attach and detach callbacks. Every column setter raises changing and changed notifications,
 * which LINQ to SQL uses to track modifications.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using DRAREREX.Reporting.Utility.Serialization;
using DRAREREX.Reporting.Utility;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Models
{
    [Table()]
    public class ScheduleItem : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared argument instance with an empty property name serves every changing
        /// notification.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _ScheduleItemId;
        private System.DateTime _StartDateTime;
        private string _PackedStrategy;
        private EntitySet<Task> _Tasks;

        /// <summary>
        /// Each get deserializes PackedStrategy again. Edits made to a returned strategy reach the
        /// column only when the strategy is assigned back, which re-serializes it into
        /// PackedStrategy.
        /// </summary>
        public RepeatStrategy Strategy
        {
            get { return XmlHelper.DeSerialize<RepeatStrategy>(PackedStrategy); }
            set { PackedStrategy = XmlHelper.Serialize(value); }
        }

        public override string ToString()
        {
            // Deserializes the strategy on every call, since it goes through the Strategy getter.
            return string.Format("{0} {1}", StartDateTime, Strategy);
        }

        #region Extensibility Method Definitions
        public ScheduleItem()
        {
            // Wiring the callbacks means adding a Task to this set also points that task back at
            // this item, and removing it clears the task's reference.
            _Tasks = new EntitySet<Task>(new Action<Task>(this.attach_Tasks), new Action<Task>(this.detach_Tasks));
        }

        [Column(Storage="_ScheduleItemId", IsPrimaryKey=true, IsDbGenerated=true)]
        public int ScheduleItemId
        {
            get
            {
                return this._ScheduleItemId;
            }
            set
            {
                // Notifies only on a real change. The changing event fires before the write so the
                // tracker can keep the old value, and the changed event fires after it.
                if ((this._ScheduleItemId != value))
                {
                    this.SendPropertyChanging();
                    this._ScheduleItemId = value;
                    this.SendPropertyChanged("ScheduleItemId");
                }
            }
        }
        
        [Column(Storage="_StartDateTime")]
        public System.DateTime StartDateTime
        {
            get
            {
                return this._StartDateTime;
            }
            set
            {
                if ((this._StartDateTime != value))
                {
                    this.SendPropertyChanging();
                    this._StartDateTime = value;
                    this.SendPropertyChanged("StartDateTime");
                }
            }
        }
        
        /// <summary>
        /// Not nullable in the mapping, so a strategy must be assigned before the row is inserted.
        /// </summary>
        [Column(Storage="_PackedStrategy", CanBeNull=false)]
        public string PackedStrategy
        {
            get
            {
                return this._PackedStrategy;
            }
            set
            {
                if ((this._PackedStrategy != value))
                {
                    this.SendPropertyChanging();
                    this._PackedStrategy = value;
                    this.SendPropertyChanged("PackedStrategy");
                }
            }
        }
        
        [Association(Name="ScheduleItem_Task", Storage="_Tasks", ThisKey="ScheduleItemId", OtherKey="ScheduleItemId")]
        public EntitySet<Task> Tasks
        {
            get
            {
                return this._Tasks;
            }
            set
            {
                // Assign replaces the contents rather than the set instance, so the callbacks
                // wired in the constructor stay in place.
                this._Tasks.Assign(value);
            }
        }
        #endregion
        
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Keeps the task side in step: the Task.ScheduleItem setter also copies this item's id
        /// into the task's foreign key.
        /// </summary>
        private void attach_Tasks(Task entity)
        {
            this.SendPropertyChanging();
            entity.ScheduleItem = this;
        }
        
        private void detach_Tasks(Task entity)
        {
            this.SendPropertyChanging();
            // Clearing the reference also resets the task's ScheduleItemId to 0 through the Task
            // setter.
            entity.ScheduleItem = null;
        }
    }
}
