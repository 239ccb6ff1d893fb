/*
 * Stands in as a unit that carries no type data. Its identity is the access point string passed to
 * the constructor, and every other member returns a fixed value or ignores what is written to it.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using garvito.ngp.Common;

using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class EmptyUnitType : IUnit
    {
        private string _accessPoint = null;

        public EmptyUnitType(string accessPoint)
        {
            _accessPoint = accessPoint;
        }

        #region IUnit Members

        public string GetUid()
        {
            // Returns the access point exactly as given, including null if null was passed.
            return _accessPoint;
        }

        public void ResetToDefault()
        {
        }

        #endregion

        #region IUnitType Members

        [Browsable(false)]
        public bool Enabled
        {
            get { return true; }
            // The setter discards the value, so Enabled always reads true.
            set { }
        }

        public string DisplayName
        {
            get { return string.Empty; }
            set { }
        }

        public string DisplayId
        {
            // Always the string "0".
            get { return 0.ToString(); }
        }

        /// <summary>
        /// Virtual and based on the runtime type, so a subclass reports its own class name without
        /// overriding this.
        /// </summary>
        public virtual string GetTypeName()
        {
            return GetType().Name;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion
    }
}
