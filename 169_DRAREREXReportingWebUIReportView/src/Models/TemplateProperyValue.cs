/*
 * Represents one named template property value that belongs to a Rule. It is keyed by the pair of
 * name and rule id, and it stores string Type and Value columns. The localized accessors are
 * read-only wrappers used for display. The Rule association setter keeps the reference, the rule's
 * TemplateProperyValues collection and the RuleId key in step, using the same ordering as
 * Task.ScheduleItem.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using DRAREREX.Reporting.WebUI.ReportViewerResources;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Models
{
    [Table()]
    public class TemplateProperyValue : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private string _Name;

        private int _RuleId;

        private string _Type;

        private string _Value;

        private EntityRef<Rule> _Rule;

        /// <summary>
        /// Returns Value unchanged; no translation is applied to values.
        /// </summary>
        public string LocalizedValue
        {
            get { return Value; }
        }

        public string LocalizedName
        {
            // The display name comes from LocalizationHelper, looked up by the raw Name.
            get { return LocalizationHelper.GetLocalizedName(Name); }
        }

        #region Extensibility Method Definitions
        public TemplateProperyValue()
        {
            this._Rule = default(EntityRef<Rule>);
        }

        /// <summary>
        /// Name and RuleId together form the primary key, so one name may appear once per rule but
        /// under many rules.
        /// </summary>
        [Column(Storage="_Name", CanBeNull=false, IsPrimaryKey=true)]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                if ((this._Name != value))
                {
                    this.SendPropertyChanging();
                    this._Name = value;
                    this.SendPropertyChanged("Name");
                }
            }
        }
        
        [Column(Storage="_RuleId", IsPrimaryKey=true)]
        public int RuleId
        {
            get
            {
                return this._RuleId;
            }
            set
            {
                if ((this._RuleId != value))
                {
                    // Once the Rule reference is loaded or assigned, RuleId can only change
                    // through the Rule property, which keeps the key and the reference consistent.
                    if (this._Rule.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._RuleId = value;
                    this.SendPropertyChanged("RuleId");
                }
            }
        }
        
        [Column(Storage="_Type", CanBeNull=false)]
        public string Type
        {
            get
            {
                return this._Type;
            }
            set
            {
                if ((this._Type != value))
                {
                    this.SendPropertyChanging();
                    this._Type = value;
                    this.SendPropertyChanged("Type");
                }
            }
        }
        
        /// <summary>
        /// Stored as a string and not nullable in the mapping, so a value must be set before
        /// insert.
        /// </summary>
        [Column(Storage="_Value", CanBeNull=false)]
        public string Value
        {
            get
            {
                return this._Value;
            }
            set
            {
                if ((this._Value != value))
                {
                    this.SendPropertyChanging();
                    this._Value = value;
                    this.SendPropertyChanged("Value");
                }
            }
        }
        
        [Association(Name="Rule_TemplateProperyValue", Storage="_Rule", ThisKey="RuleId", OtherKey="RuleId", IsForeignKey=true)]
        public Rule Rule
        {
            get
            {
                return this._Rule.Entity;
            }
            set
            {
                Rule previousValue = this._Rule.Entity;
                // Also runs on the first assignment of null, so that the reference is marked as
                // assigned.
                if (((previousValue != value) 
                            || (this._Rule.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before this value is removed from the old
                        // rule's collection, and the new reference is set before it is added to
                        // the new rule's collection. RuleId is then copied from the new rule, or
                        // reset to 0 when the rule is cleared.
                        this._Rule.Entity = null;
                        previousValue.TemplateProperyValues.Remove(this);
                    }
                    this._Rule.Entity = value;
                    if ((value != null))
                    {
                        value.TemplateProperyValues.Add(this);
                        this._RuleId = value.RuleId;
                    }
                    else
                    {
                        this._RuleId = default(int);
                    }
                    this.SendPropertyChanged("Rule");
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
                // Every changing notification carries the shared empty-name arguments, while
                // changed notifications name the property.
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
    }
}
