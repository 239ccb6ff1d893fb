/*
 * Represents a scheduled task row. It holds an active flag, three run or activation timestamps,
 * two string columns, a link to one ScheduleItem and a set of TaskRules. StartDateTime combines
 * the linked schedule with the task's own timestamps to compute the next activation. The
 * association setters keep both ends of each link and the foreign key consistent. The timestamp
 * columns are left out of optimistic concurrency checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Models
{
    [Table()]
    public class Task : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _TaskId;

        private int _ScheduleItemId;

        private bool _Active;

        private System.Nullable<System.DateTime> _LastRunTime;

        private System.Nullable<System.DateTime> _LastSystemRunTime;

        private System.Nullable<System.DateTime> _LastActivationTime;

        private string _EmailAddresses;

        private string _Folders;

        private EntitySet<TaskRule> _TaskRules;

        private EntityRef<ScheduleItem> _ScheduleItem;

        /// <summary>
        /// Needs ScheduleItem to be set; a null schedule throws here. The base date is the
        /// schedule's start date, or DateTimeHelper.Max of that date and the last activation date
        /// once LastActivationTime is set. The schedule's time of day is then added. For example,
        /// with no activation yet and a schedule starting at 08:30, the schedule's own date at
        /// 08:30 goes to the strategy together with LastRunTime.
        /// </summary>
        public System.DateTime StartDateTime
        {
            get
            {
                // Only the date parts are compared, so the time of day always comes from the
                // schedule start and never from the last activation.
                var resultDateTime = (LastActivationTime == null)
                    ? ScheduleItem.StartDateTime.Date
                    : DateTimeHelper.Max(ScheduleItem.StartDateTime.Date, LastActivationTime.Value.Date);
                resultDateTime = resultDateTime.Add(ScheduleItem.StartDateTime.TimeOfDay);

                return ScheduleItem.Strategy.GetNextActivationDate(
                    resultDateTime,
                    LastRunTime);
            }
        }

        #region Extensibility Method Definitions
        public Task()
        {
            this._TaskRules = new EntitySet<TaskRule>(new Action<TaskRule>(this.attach_TaskRules), new Action<TaskRule>(this.detach_TaskRules));
            // Starts with no loaded or assigned value, which the ScheduleItem setter and the
            // ScheduleItemId guard both test.
            this._ScheduleItem = default(EntityRef<ScheduleItem>);
        }

        [Column(Storage = "_TaskId", IsPrimaryKey = true, IsDbGenerated = true)]
        public int TaskId
        {
            get
            {
                return this._TaskId;
            }
            set
            {
                if ((this._TaskId != value))
                {
                    this.SendPropertyChanging();
                    this._TaskId = value;
                    this.SendPropertyChanged("TaskId");
                }
            }
        }

        [Column(Storage = "_ScheduleItemId")]
        public int ScheduleItemId
        {
            get
            {
                return this._ScheduleItemId;
            }
            set
            {
                if ((this._ScheduleItemId != value))
                {
                    // Once the ScheduleItem reference is loaded or assigned, the key may only
                    // change through the ScheduleItem property, so the two cannot disagree.
                    if (this._ScheduleItem.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._ScheduleItemId = value;
                    this.SendPropertyChanged("ScheduleItemId");
                }
            }
        }

        [Column(Storage = "_Active")]
        public bool Active
        {
            get
            {
                return this._Active;
            }
            set
            {
                if ((this._Active != value))
                {
                    this.SendPropertyChanging();
                    this._Active = value;
                    this.SendPropertyChanged("Active");
                }
            }
        }

        /// <summary>
        /// UpdateCheck.Never keeps the three timestamp columns out of the concurrency check, so
        /// differing stored values for them do not make an update conflict. Changes to LastRunTime
        /// alone also do not raise the context's TasksChanged event.
        /// </summary>
        [Column(Storage = "_LastRunTime", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<System.DateTime> LastRunTime
        {
            get
            {
                return this._LastRunTime;
            }
            set
            {
                if ((this._LastRunTime != value))
                {
                    this.SendPropertyChanging();
                    this._LastRunTime = value;
                    this.SendPropertyChanged("LastRunTime");
                }
            }
        }

        [Column(Storage = "_LastSystemRunTime", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<System.DateTime> LastSystemRunTime
        {
            get
            {
                return this._LastSystemRunTime;
            }
            set
            {
                if ((this._LastSystemRunTime != value))
                {
                    this.SendPropertyChanging();
                    this._LastSystemRunTime = value;
                    this.SendPropertyChanged("LastSystemRunTime");
                }
            }
        }

        [Column(Storage = "_LastActivationTime", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<System.DateTime> LastActivationTime
        {
            get
            {
                return this._LastActivationTime;
            }
            set
            {
                if ((this._LastActivationTime != value))
                {
                    this.SendPropertyChanging();
                    this._LastActivationTime = value;
                    this.SendPropertyChanged("LastActivationTime");
                }
            }
        }

        [Column(Storage = "_EmailAddresses", CanBeNull = false)]
        public string EmailAddresses
        {
            get
            {
                return this._EmailAddresses;
            }
            set
            {
                if ((this._EmailAddresses != value))
                {
                    this.SendPropertyChanging();
                    this._EmailAddresses = value;
                    this.SendPropertyChanged("EmailAddresses");
                }
            }
        }

        [Column(Storage = "_Folders", CanBeNull = false)]
        public string Folders
        {
            get
            {
                return this._Folders;
            }
            set
            {
                if ((this._Folders != value))
                {
                    this.SendPropertyChanging();
                    this._Folders = value;
                    this.SendPropertyChanged("Folders");
                }
            }
        }

        /// <summary>
        /// Rules belonging to this task, joined on TaskId.
        /// </summary>
        [Association(Name = "Task_TaskRule", Storage = "_TaskRules", ThisKey = "TaskId", OtherKey = "TaskId")]
        public EntitySet<TaskRule> TaskRules
        {
            get
            {
                return this._TaskRules;
            }
            set
            {
                this._TaskRules.Assign(value);
            }
        }

        [Association(Name = "ScheduleItem_Task", Storage = "_ScheduleItem", ThisKey = "ScheduleItemId", OtherKey = "ScheduleItemId", IsForeignKey = true)]
        public ScheduleItem ScheduleItem
        {
            get
            {
                return this._ScheduleItem.Entity;
            }
            set
            {
                ScheduleItem previousValue = this._ScheduleItem.Entity;
                // The second condition makes the first assignment run even when it is null, so
                // that the reference is marked as assigned.
                if (((previousValue != value)
                            || (this._ScheduleItem.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before removing from the old item's Tasks. When
                        // the old item's detach callback sets this property to null, it then finds
                        // nothing to change and does not re-enter.
                        this._ScheduleItem.Entity = null;
                        previousValue.Tasks.Remove(this);
                    }
                    // Set before adding to the new item's Tasks, so that the attach callback sees
                    // the same value and does nothing further.
                    this._ScheduleItem.Entity = value;
                    if ((value != null))
                    {
                        value.Tasks.Add(this);
                        // Copies the item's current id. For a schedule item not yet inserted, that
                        // id is still 0 here.
                        this._ScheduleItemId = value.ScheduleItemId;
                    }
                    else
                    {
                        // Detaching resets the foreign key to 0.
                        this._ScheduleItemId = default(int);
                    }
                    this.SendPropertyChanged("ScheduleItem");
                }
            }
        }
        #endregion

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                // Uses the shared empty-name arguments, so listeners learn only that something is
                // about to change.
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

        private void attach_TaskRules(TaskRule entity)
        {
            this.SendPropertyChanging();
            // Points the rule back at this task when it is added to TaskRules. Removal clears the
            // rule's reference.
            entity.Task = this;
        }

        private void detach_TaskRules(TaskRule entity)
        {
            this.SendPropertyChanging();
            entity.Task = null;
        }
    }
}
