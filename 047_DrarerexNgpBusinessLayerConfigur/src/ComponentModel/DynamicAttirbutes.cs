/*
 * Two property-level marker attributes, each holding one boolean flag, with shared Yes and No
 * instances and Default set to No. Equality and hash codes compare only the flag, so any two
 * instances with the same value match. That is what attribute filtering in TypeDescriptor and
 * AttributeCollection relies on. DynamicPropertiesTypeDescription filters with these instances to
 * pick out dynamic properties, with or without control properties.
 */
using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false )]
    class DynamicControlPropertyAttribute : Attribute
    {
        private bool _isControl;

        public static readonly DynamicControlPropertyAttribute Yes;
        public static readonly DynamicControlPropertyAttribute No;
        /// <summary>
        /// AttributeCollection looks for a public static field named Default when a property lacks
        /// this attribute. A property with no DynamicControlPropertyAttribute is therefore treated
        /// as carrying No, and it matches a filter for No.
        /// </summary>
        public static readonly DynamicControlPropertyAttribute Default;

        /// <summary>
        /// No must be constructed before Default can point at it, so the assignments run in this
        /// order.
        /// </summary>
        static DynamicControlPropertyAttribute()
        {
            Yes = new DynamicControlPropertyAttribute(true);
            No = new DynamicControlPropertyAttribute(false);
            Default = No;
        }

        /// <summary>
        /// Private, so Yes and No are the only instances the code can create.
        /// </summary>
        private DynamicControlPropertyAttribute(bool isDynamic)
        {
            _isControl = isDynamic;
        }

        public bool IsControl
        {
            get { return _isControl; }
            set { _isControl = value; }
        }

        /// <summary>
        /// The reference check is a shortcut only; different instances with equal flags are still
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }

            var other = obj as DynamicControlPropertyAttribute;

            return (other != null) && (other.IsControl == _isControl);
        }

        /// <summary>
        /// Hashes the same flag Equals compares, so equal attributes always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return _isControl.GetHashCode();
        }

        /// <summary>
        /// True only for a false flag. A filter for No then also matches properties without the
        /// attribute.
        /// </summary>
        public override bool IsDefaultAttribute()
        {
            return Equals(Default);
        }

    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    class DynamicPropertyAttribute : Attribute 
    {
        private bool _isDynamic;

        public static readonly DynamicPropertyAttribute Yes ;
        public static readonly DynamicPropertyAttribute No ;
        public static readonly DynamicPropertyAttribute Default ;

        static DynamicPropertyAttribute()
        {
            Yes = new DynamicPropertyAttribute(true);
            No = new DynamicPropertyAttribute(false);
            Default = No;
        }

        private DynamicPropertyAttribute(bool isDynamic)
        {
            _isDynamic = isDynamic;
        }

        public bool IsDynamic
        {
            get { return _isDynamic; }
            set { _isDynamic = value; }
        }

        /// <summary>
        /// Matches any DynamicPropertyAttribute with the same IsDynamic value; a null or foreign
        /// object gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }

            DynamicPropertyAttribute other = obj as DynamicPropertyAttribute;

            return (other != null) && (other.IsDynamic == _isDynamic);
        }

        public override int GetHashCode()
        {
            return _isDynamic.GetHashCode();
        }

        /// <summary>
        /// A false IsDynamic counts as default. Filtering for Yes therefore excludes properties
        /// that lack this attribute.
        /// </summary>
        public override bool IsDefaultAttribute()
        {
            return Equals(Default);
        
        }
    }
}
