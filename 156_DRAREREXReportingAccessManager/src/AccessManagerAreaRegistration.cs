/*
 * Registers the AccessManager area with the plugin base class, reporting NAME as the area name and
 * AccessManagerPluginImpl as the plugin type.
 */
using System;
using System.Web;
using System.Web.Mvc;
using DRAREREX.Reporting.Plugin;

namespace DRAREREX.Reporting.AccessManager
{
    /// <summary>
    /// Регистратор области
    /// </summary>
    public class AccessManagerAreaRegistration : PluginRegistration
    {
        /// <summary>
        /// Имя региона
        /// </summary>
        internal const string NAME = "AccessManager";

        /// <summary>
        /// Отображаемое имя
        /// </summary>
        public override string AreaName
        {
            // Returns the internal NAME constant, so the area name and code that uses NAME stay in
            // step.
            get {  return NAME; }
        }

        protected override Type PluginType
        {
            get { return typeof(AccessManagerPluginImpl); }
        }
    }
}
