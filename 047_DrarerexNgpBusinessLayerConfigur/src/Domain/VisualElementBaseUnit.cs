/*
 * Common base for the geometric elements attached to an application unit, such as rectangles,
 * polylines, masks and zone pairs. It keeps the element's VisualElementType, a per-instance GUID
 * uid and an order number, and exposes read-only facts taken from the type (group, name, geometry,
 * embedded). Derived classes supply SetState, State and SetToDefault; the three-argument
 * constructor calls SetState once the base is built. Configure applies a saved VisualElementConfig
 * by setting dynamic properties, then the state string, then marking the unit dirty.
 */
using System;
using System.ComponentModel;

using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel;

using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Domain
{

    internal abstract class VisualElementBaseUnit: BaseUnit, IVisualElement
    {
        //
        // abstract virtual methods
        //
        protected abstract void SetState(string state);
        public abstract void SetToDefault();

        //
        // Private fields
        //
        protected VisualElementType _unitType;
        /// <summary>
        /// Unique per instance unless ResetUid replaces it; Configure requires a configuration's
        /// Uid to match this value.
        /// </summary>
        private string _uid = Guid.NewGuid().ToString();
        private string _orderNum = string.Empty;

        //
        // Constructors
        //
        public VisualElementBaseUnit(NgpApplicationUnit parent, VisualElementType unitType, string state)
            : this(parent, unitType)
        {
            //состояние выставляется вне конструктора базового класса, 
            //так как метод SetState - виртуальный, который (при переопределении) 
            //может испольовать поля производного класса, которые будут
            //равны значению по умолчанию, т.к. конструкторы базовых классов выполняются раньше производных
            //(методы объявленные в абстрактном базовом классе VisualElementBaseUnit и переопределнные в дочерних)
            this.SetState(state);
        }

        /// <summary>
        /// Applies the state only when the caller passes this element's own application; any other
        /// application is silently ignored.
        /// </summary>
        public void SetStateExternally(NgpApplicationUnit parent, string state)
        {
            if (parent == this.NgpApplication)
            {
                this.SetState(state);
            }
        }
        
        public VisualElementBaseUnit(NgpApplicationUnit parent, VisualElementType unitType)
            : base( parent , unitType )
        {
            _unitType = unitType;
        }

        internal void ResetUid(string newValue)
        {
            _uid = newValue;
        }

        public override string GetUid()
        {
            return _uid;
        }

        //
        // Проперти
        //
        
        [Browsable(false)]
        public bool IsEmbedded 
        {
            get { return _unitType.IsEmbeded; }
        }

        [Browsable(false)]
        public bool IsValid 
        {
            // An embedded element is valid even without geometry; otherwise IsEmpty must be false.
            get { return IsEmbedded||!IsEmpty(); }
        }

        [Browsable(false)]
        public string GroupName
        {
            get 
            { 
                return _unitType.GroupName; 
            }
        }

        [Browsable(false)]
        public string ElementName
        {
            get 
            {
                return _unitType.Id; 
            }
        }

        [Browsable(false)]
        public string GeometryElement
        {
            get
            {
                return _unitType.GeometryElement;
            }
        }

        [Browsable(false)]
        public virtual string State
        {
            get { return String.Empty; }
        }

        [Browsable(false)]
        public string OrderNum
        {
            get { return _orderNum; }
            set { _orderNum = value; }
        }

        /// <summary>
        /// These overrides only add Browsable(false), hiding the names from property grids without
        /// changing behaviour.
        /// </summary>
        [Browsable(false)]
        public override string DisplayName
        {
            get
            {
                return base.DisplayName;
            }
            set
            {
                base.DisplayName = value;
            }
        }

        [Browsable(false)]
        public override string DisplayNameShort
        {
            get
            {
                return base.DisplayNameShort;
            }
            set
            {
                base.DisplayNameShort = value;
            }
        }

        [Browsable(false)]
        public override bool Enabled
        {
            // Always reports enabled and discards assignments.
            get
            {
                return true;
            }
            set
            {
            }
        }

        //
        // Методы
        // 
        protected virtual bool IsEmpty()
        {
            // The default emptiness test is an empty State string; RectangleElementUnit replaces
            // it with an area check.
            return String.IsNullOrEmpty(this.State);
        }

        // Общий метод настройки
        internal void Configure(VisualElementConfig cfg)
        {
            // The uid and element name must match the stored configuration before anything is
            // applied.
            GuardBl.Verify(_uid == cfg.Uid, "Uid can't be modified.");
            GuardBl.Verify(this.ElementName == cfg.Value.Name, "ElementName can't be modified.");
            var dynamicProperties = DynamicPropertiesTypeDescription.GetDynamicProperties(this);
            // Each stored parameter is matched by name to a dynamic property and written through
            // the serialize helper before the state string is applied.
            foreach (DetectorParams param in cfg.Properties.Data)
            {
                DynamicPropertiesSerializeHelper.SetValue(this, SafeTypeDescriptor.Find(dynamicProperties, param.Name), param);
            }
            SetState(cfg.Value.Value);

            // Marked dirty explicitly even when neither the properties nor the state changed.
            SetDirty();
        }
    }
}
