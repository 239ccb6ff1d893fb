/*
 * Base for configuration units that form a tree through Children and belong to an application
 * unit. It tracks whether a unit is modified with a small state machine (Uninitialized, Loading,
 * Clean, Dirty, Saving). Property setters and dynamic-property callbacks call SetDirty. Save and
 * Load drive the machine around the parent application's own Save and Load. Transitions that
 * change IsModified raise PropertyChanged("IsModified") and IsModifiedChanged. It also adds
 * dynamic properties described by a UnitType, resets properties to defaults recursively, and
 * splits or joins the short and long parts of display names around a separator character.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;
using ConfiguratorInterface;
using System.Xml;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    /// <summary>
    /// Makes component-model consumers see the dynamic properties; ResetToDefault asks this same
    /// provider for the property list.
    /// </summary>
    [System.ComponentModel.TypeDescriptionProvider(typeof(ComponentModel.DynamicPropertiesTypeDescriptionProvider))]
    public abstract class BaseUnit : IUnit, ISupportDynamicProperties, IPersistent
    {
        public const string PROPERTY_NAME_DISPLAY_NAME = "DisplayName";
        public const string PROPERTY_NAME_DISPLAY_NAME_SHORT = "DisplayNameShort";

        /// <summary>
        /// Null when the type-less constructor is used; then no dynamic properties are created and
        /// localizedName falls back to the stored name.
        /// </summary>
        protected Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo.UnitType BaseUnitType { get; set; }

        /// <summary>
        /// While true, dynamic property changes raise no PropertyChanged and do not mark the unit
        /// dirty.
        /// </summary>
        protected bool UpdatePropertiesInProgress { get; set; }
        
        /// <summary>
        /// Объект, используемый для синхронизации (обеспечения потокобезопасности)
        /// </summary>
        protected object UpdatePropertiesLocker { get; set; }

        public delegate void LoadCompletionDelegate();

        private readonly NgpApplicationUnit _ngpApplication;
        /// <summary>
        /// Current state of the modification state machine; change it through setUptodateStatus,
        /// except where WithLoadingUptodateStatus restores it directly.
        /// </summary>
        private UptodateStatus _uptodate;
        private ComponentModel.DynamicPropertiesContainer _dynamicProperiesContainer;
        private bool _disposed;
        private readonly string _unitTypeName;
        /// <summary>
        /// Set between BeginInit and FinishInit; while true, SetDirty does nothing.
        /// </summary>
        private bool _isInitializationInProgress = false;
        private PermissionsHolder _permissions;

        [Browsable(false)]
        public NgpApplicationUnit NgpApplication
        {
            get
            {
                return _ngpApplication;
            }
        }

        [Browsable(false)]
        /// <summary>
        /// Добавляет в объект возможность работы с разрешениями. Подробнее в комментариях к PermissionsHolder 
        /// </summary>
        public PermissionsHolder Permissions
        {
            get
            {
                // Created on first access from the UID at that moment; later UID changes do not
                // reach the cached holder.
                if (_permissions == null)
                {
                    _permissions = new PermissionsHolder(GetUid());
                }
                return _permissions;
            }
        }

        private bool _enabled = true;
        public virtual bool Enabled
        {
            get { return _enabled; }
            set
            {
                // Assigning the current value raises no event and does not mark the unit dirty.
                if (_enabled == value)
                    return;

                _enabled = value;

                OnPropertyChanged("Enabled");
                SetDirty();
            }
        }

        internal UnitChildren Children = new UnitChildren();
        private string _displayName = string.Empty;
        private string _displayNameShort = string.Empty;

        /// <summary>
        /// Contains '%', so ParseFriendlyName turns a name built from this format back into an
        /// empty name.
        /// </summary>
        internal const string APP_SHORT_FRIENDLY_NAME_FORMAT = "%r [%i]";

        protected BaseUnit(NgpApplicationUnit ngpApplication, Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo.UnitType unitType)
        {
            UpdatePropertiesLocker = new object();
            _ngpApplication = ngpApplication;
            BaseUnitType = unitType;
            if (BaseUnitType != null)
            {
                _unitTypeName = BaseUnitType.Id;
            }
            else
            {
                // Without a unit type, the runtime class name serves as the type name returned by
                // GetTypeName.
                _unitTypeName = this.GetType().Name;
            }

            if (ngpApplication != null)
            {
                // The initial modification state is taken from the application unit; without one,
                // the field keeps its default value.
                _uptodate = ngpApplication._uptodate;
            }

            if (BaseUnitType != null)
            {
                this.InitializeDynamicPropertyContainer(unitType);
            }
        }

        protected BaseUnit(NgpApplicationUnit ngpApplication)
            : this(ngpApplication, null)
        {
        }

        IDynamicPropertiesContainer ISupportDynamicProperties.DynamicPropertiesContainer
        {
            get { return _dynamicProperiesContainer; }
        }

        protected bool IsDynamicPropertiesInitialized
        {
            get { return _dynamicProperiesContainer != null; }
        }

        protected void InitializeDynamicPropertyContainer(Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo.UnitType unitType)
        {
            _dynamicProperiesContainer = new ComponentModel.DynamicPropertiesContainer(this.GetType(), unitType, GetAdditionalAttributes(unitType), dynamicPropertyChanged);
            // Defaults are applied right away, while the unit is still being constructed.
            _dynamicProperiesContainer.ResetToDefault(this);
        }

        private void dynamicPropertyChanged(string propertyName)
        {
            if (!UpdatePropertiesInProgress)
            {
                OnPropertyChanged(propertyName);
                SetDirty();
            }
        }

        protected virtual IDictionary<string, IEnumerable<Attribute>> GetAdditionalAttributes(Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo.UnitType unitType)
        {
            Dictionary<string, IEnumerable<Attribute>> result = new Dictionary<string, IEnumerable<Attribute>>();
            // Group properties list their members by name in Values; each member gets the group's
            // localized category and its position within the group.
            foreach (var prop in unitType.Properties.Values.Where(p => p.IsGroup))
            {
                var attrLocalizedCategory = new Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization.DynamicLocalizedCategoryAttribute(unitType.Driver, prop.LocalizationKey);
                for (int order = 0; order < prop.Values.Length; order++)
                {
                    Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo.UnitProperty unitProperty;
                    if (unitType.Properties.TryGetValue(prop.Values[order].DisplayValue, out unitProperty))
                    {
                        // Example: a group whose values are "A" then "B" gives A order 0 and B
                        // order 1. Add throws if one member's localization key appears in two
                        // groups.
                        result.Add(unitProperty.LocalizationKey, new List<Attribute> { attrLocalizedCategory, new PropertyOrderAttribute(order) });
                    }
                }
            }

            return result;
        }

        public virtual string GetUid()
        {
            OfferBase[] offers = this.GetOffers();
            // Only the first offer is used: its access point is built with the application UID.
            // With no offers, the result is an empty string.
            foreach (var offer in offers)
            {
                return OfferBase.ConstructAccessPoint(offer, NgpApplication.GetUid());
            }

            return String.Empty;
        }

        public virtual string GetTypeName()
        {
            return _unitTypeName;
        }

        protected bool checkIfToReset(PropertyDescriptor pd)
        {
            // Свойство только для чтения не сбрасываем
            // IPAddress и IPPort сбрасывать нельзя - иначе сбросится адрес сервера-владельца,
            // вместо которого пропишется фейковый адрес текущего драйвера
            if (!pd.IsBrowsable || pd.IsReadOnly || pd.Name.Equals("IPPort") || pd.Name.Equals("IPAddress"))
                return false;

            // Эти свойства не сбрасываем
            if (pd.Name == "IsModified" || pd.Name == "Enabled")
                return false;

            // только эти свойства должны будут СБРОШЕНЫ
            return true;
        }

        public void ResetToDefault()
        {
            //Traverse tree
            foreach (IUnit child in Children)
            {
                child.ResetToDefault();
            }

            // Uses the BaseUnit provider so that the dynamic properties are included along with
            // the declared ones.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProvider(typeof(BaseUnit)).GetTypeDescriptor(this).GetProperties();
            foreach (PropertyDescriptor src_pd in properties)
            {
                if (checkIfToReset(src_pd) && src_pd.CanResetValue(this))
                {
                    src_pd.ResetValue(this);
                    this.SetDirty();
                }

                // Expandable settings are visited even when the property itself was not reset.
                resetExpandableProperty(src_pd);
            }
        }

        private void resetExpandableProperty(PropertyDescriptor pd)
        {
            // The attribute names another property of this unit that holds an ISettings object;
            // each of its values is reset on its own component.
            VariableExpandedPropertiesAttribute attr = pd.Attributes[typeof(VariableExpandedPropertiesAttribute)] as VariableExpandedPropertiesAttribute;
            if (attr != null)
            {
                ISettings settings = (ISettings)TypeDescriptor.GetProperties(this)[attr.PropertyName].GetValue(this);
                if (settings != null)
                {
                    foreach (ISettingsPropertyValue settingspropval in settings.PropertiesValue.Values)
                    {
                        // The casts require the concrete SettingsPropertyValue and
                        // SettingsProperty types; any other implementation throws
                        // InvalidCastException.
                        SettingsPropertyValue settingsPropVal = (SettingsPropertyValue)settingspropval;
                        var instance = settingsPropVal.Component;

                        
                        SettingsProperty settingsprop = (SettingsProperty)settingsPropVal.SettingsProperty;
                        PropertyDescriptor src_pd = settingsprop.PropertyDesc;
                        
                        if (checkIfToReset(src_pd) && src_pd.CanResetValue(instance))
                        {
                            src_pd.ResetValue(instance);
                            this.SetDirty();
                        }

                        // Recurses so that nested expandable settings are reset too.
                        resetExpandableProperty(src_pd);
                    }
                }
            }
        }

        public virtual string DisplayNameShort
        {
            get { return _displayNameShort; }
            set
            {
                if (value == _displayNameShort)
                    return;
                _displayNameShort = value;
                OnPropertyChanged(PROPERTY_NAME_DISPLAY_NAME_SHORT);
                SetDirty();
            }
        }

        public virtual string DisplayName
        {
            get
            {
                // "-" is also treated as empty, the same placeholder BoostConfigHelper uses.
                if (string.IsNullOrEmpty(_displayName) || _displayName == "-")
                {
                    return localizedName();
                }

                return _displayName;
            }

            set
            {
                string newDisplayName = string.Empty;

                try
                {
                    // Throws XmlException on characters invalid in XML, which is rethrown as
                    // ArgumentException. A null value throws ArgumentNullException, which is
                    // swallowed, so newDisplayName stays empty.
                    newDisplayName = XmlConvert.VerifyXmlChars(value);
                }
                catch (System.Xml.XmlException xe)
                {
                    throw new ArgumentException("Invalid camera name: " + xe.Message);
                }
                catch (ArgumentNullException)
                {
                }
                
                // Example: with no unit type, the stored name "Cam1" and a new value of "" give
                // localizedName() = "Cam1", so nothing changes and no event fires.
                if (string.IsNullOrEmpty(newDisplayName) || newDisplayName == "-")
                {
                    newDisplayName = localizedName();
                }

                // The event and dirty mark happen only on an actual change.
                if (_displayName != newDisplayName)
                {
                    _displayName = newDisplayName;
                    OnPropertyChanged(PROPERTY_NAME_DISPLAY_NAME);
                    SetDirty();
                }
            }
        }

        private string localizedName()
        {
            Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization.DynamicLocalizationManager loc = Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization.DynamicLocalizationManager.Instance;
            Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo.UnitType unitType = BaseUnitType;
            if (loc != null && unitType != null)
            {
                // Needs both the localization manager and a unit type; otherwise the current
                // stored name is returned.
                return loc.GetLocalizationText(unitType.Driver, unitType.LocalizationKey);
            }

            return _displayName;
        }

        public virtual void Save()
        {
            IPersistent parent = _ngpApplication;
            // From Dirty this goes to Saving. From Clean the Saving request is silently ignored,
            // and the final Clean is then a no-op. If parent.Save throws, the state stays Saving
            // and IsModified stays true.
            setUptodateStatus(UptodateStatus.Saving);
            if (parent != null)
            {
                parent.Save();
            }
            setUptodateStatus(UptodateStatus.Clean);
        }

        public virtual void Load()
        {
            IPersistent parent = _ngpApplication;
            setUptodateStatus(UptodateStatus.Loading);
            // The parent is not loaded when it is a GrpcDeviceUnit; the state still goes through
            // Loading and Clean.
            if (parent != null && !(parent is GrpcDeviceUnit))
            {
                parent.Load();
            }

            // Loaded fires only after the state is Clean. A Load started while Saving throws on
            // the first transition.
            setUptodateStatus(UptodateStatus.Clean);
            OnLoaded();
        }

        public event System.EventHandler Loaded;
        public event System.EventHandler Saved;
        public virtual event System.EventHandler IsModifiedChanged;

        [Browsable(false)]
        public virtual bool IsModified
        {
            // Saving counts as modified, so IsModified turns false only when Save reaches Clean.
            get { return (_uptodate == UptodateStatus.Dirty || _uptodate == UptodateStatus.Saving); }
        }

        protected bool GetIsModifiedRecursively()
        {
            if (IsModified)
                return true;
            // Stops at the first modified unit; children that are not BaseUnit are skipped.
            foreach (IUnit childNode in Children)
            {
                var baseUnit = childNode as BaseUnit;
                if (baseUnit != null && baseUnit.GetIsModifiedRecursively())
                {
                    return true;
                }
            }

            return false;
        }

        public void SetDirty()
        {
            // Changes made while loading or between BeginInit and FinishInit do not mark the unit
            // dirty.
            if (_uptodate == UptodateStatus.Loading || _isInitializationInProgress) return;

            setUptodateStatus(UptodateStatus.Dirty);
        }

        protected void setUptodateStatus(UptodateStatus s)
        {
            // Requesting the current state is a no-op. This is why repeated SetDirty calls raise
            // no repeated events.
            if (_uptodate == s)
                return;

            bool valid = false;
            bool notify = false;
            // Notifying transitions change IsModified: Uninitialized/Clean to Dirty, Dirty to
            // Loading, and Saving to Clean. Loading to Dirty and Clean to Saving are ignored
            // silently. Any pair not listed throws, for example Dirty to Clean, which must pass
            // through Saving.
            switch (_uptodate)
            {
                case UptodateStatus.Uninitialized:
                    if (s == UptodateStatus.Loading || s == UptodateStatus.Saving)
                    {
                        valid = true;
                    }
                    if (s == UptodateStatus.Dirty)
                    {
                        valid = true;
                        notify = true;
                    }

                    break;
                case UptodateStatus.Loading:
                    if (s == UptodateStatus.Dirty)
                    {
                        return;
                    }

                    if (s == UptodateStatus.Clean)
                    {
                        valid = true;
                    }

                    break;
                case UptodateStatus.Clean:
                    if (s == UptodateStatus.Saving)
                    {
                        return;
                    }

                    if (s == UptodateStatus.Loading)
                    {
                        valid = true;
                    }

                    if (s == UptodateStatus.Dirty)
                    {
                        valid = true;
                        notify = true;
                    }

                    break;
                case UptodateStatus.Dirty:
                    if (s == UptodateStatus.Saving)
                    {
                        valid = true;
                    }

                    if (s == UptodateStatus.Loading)
                    {
                        valid = true;
                        notify = true;
                    }

                    break;
                case UptodateStatus.Saving:
                    if (s == UptodateStatus.Dirty)
                    {
                        valid = true;
                    }

                    if (s == UptodateStatus.Clean)
                    {
                        valid = true;
                        notify = true;
                    }

                    break;
            }

            if (!valid)
            {
                // Reached for transitions such as Uninitialized to Clean or Loading to Saving.
                throw new ApplicationException(string.Format("Invalid UptodateStatus transition {0} -> {1}", _uptodate, s));
            }

            _uptodate = s;

            if (notify)
            {
                this.OnPropertyChanged("IsModified");
                onIsModifiedChanged();
            }
        }

        protected void setUptodateStatusRecursively(UptodateStatus s)
        {
            // The parent is switched before its children. If a child's transition throws, the
            // units already switched keep their new state.
            setUptodateStatus(s);
            foreach (IUnit childNode in Children)
            {
                var baseUnit = childNode as BaseUnit;
                if (baseUnit != null)
                {
                    baseUnit.setUptodateStatusRecursively(s);
                }
            }
        }

        public void WithLoadingUptodateStatus(LoadCompletionDelegate lcd)
        {
            // Entering Loading can throw, for example from Saving; the delegate then never runs.
            var currentUptodateStatus = _uptodate;
            this.setUptodateStatus(UptodateStatus.Loading);
            try
            {
                // SetDirty calls made by the delegate are ignored because the state is Loading.
                lcd();
            }
            finally
            {
                bool wasModified = IsModified;
                // Restores the previous state directly, bypassing the transition rules. Example:
                // from Dirty, entering Loading notified IsModified=false, and restoring Dirty
                // notifies again because the value becomes true.
                _uptodate = currentUptodateStatus;
                if (wasModified != IsModified)
                {
                    this.OnPropertyChanged("IsModified");
                    onIsModifiedChanged();
                }
            }
        }

        protected void OnLoaded()
        {
            EventHandler handler = this.Loaded;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void OnSaved()
        {
            EventHandler handler = this.Saved;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Children are disposed only on the first call; later calls do nothing.
            this.dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        protected virtual void dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Children.Dispose();
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Строит имя для продукта согласно формату
        /// </summary>
        /// <param name="defaultNameFormat">Строка, используемая вместо пустого displayName</param>
        public static string BuildFriendlyName(string displayNameShort, string displayName, string defaultNameFormat)
        {
            // Example: ("", "", APP_SHORT_FRIENDLY_NAME_FORMAT) returns "%r [%i]". ("A", "Cam", x)
            // returns "A.Cam" with the default separator.
            if (string.IsNullOrEmpty(displayName))
            {
                displayName = defaultNameFormat;
            }

            if (string.IsNullOrEmpty(displayNameShort))
            {
                return displayName;
            }

            return string.Format("{0}{2}{1}", displayNameShort, displayName, DISPLAY_NAME_PART_SEPARATOR);
        }
        /// <summary>
        /// Mutable and shared by BuildFriendlyName and ParseFriendlyName; changing it affects both.
        /// </summary>
        public static char DISPLAY_NAME_PART_SEPARATOR = '.';

        internal string DisplayNameLong
        {
            get { return DisplayName; }
            set
            {
                string longName = string.Empty;
                string shortName = string.Empty;

                // DisplayName is set before DisplayNameShort, and each setter raises its own
                // change event.
                ParseFriendlyName(value, out shortName, out longName);
                DisplayName = longName;
                DisplayNameShort = shortName;
            }
        }
        
        public static void ParseFriendlyName(string friendlyNameLong, out string friendlyNameShort, out string friendlyName)
        {
            friendlyNameShort = string.Empty;

            // Splits at the first separator only, and the input must not be null. Example:
            // "A.Cam.1" gives short "A" and name "Cam.1"; without a separator the short part is
            // empty.
            int firstPartSeparatorIndex = friendlyNameLong.IndexOf(DISPLAY_NAME_PART_SEPARATOR);

            if (firstPartSeparatorIndex != -1)
            {
                try
                {
                    friendlyNameShort = friendlyNameLong.Substring(0, firstPartSeparatorIndex);
                }
                catch (FormatException fe)
                {
                    Log.Error(fe, "Friendly name {0} had invalid format.", friendlyNameLong);
                }

                friendlyName = friendlyNameLong.Substring(firstPartSeparatorIndex + 1);
            }
            else
            {
                friendlyName = friendlyNameLong;
            }

            if (!string.IsNullOrEmpty(friendlyName))
            {
                // A name that still holds '%' or "$access_point" is cleared. For example, "A.%r
                // [%i]" gives short "A" and an empty name, which the DisplayName setter then
                // replaces with the localized name.
                if (friendlyName.Contains("%") || friendlyName.Contains("$access_point"))
                {
                    friendlyName = string.Empty;
                }
            }
        }

        public virtual OfferBase[] GetOffers()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual IEnumerable<string> GetReadOnlyPropertiesDeclaredInRepository()
        {
            return Enumerable.Empty<string>();
        }

        public virtual void BeginInit()
        {
            // This is a flag, not a counter: one FinishInit ends suppression even after nested
            // BeginInit calls.
            _isInitializationInProgress = true;
        }

        public virtual void FinishInit()
        {
            _isInitializationInProgress = false;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        private void onIsModifiedChanged()
        {
            EventHandler handler = this.IsModifiedChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
