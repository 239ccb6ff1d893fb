using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Reporting.AutoPlugin.Models
{
    /// <summary>
    /// Представляет отчет по въездам ТС на территорию без регистрации
    /// </summary>
    [AllowRole( Name = "AutoOperator" )]
    public class NoRegisteredEntrance : ReportBase
    {
        /// <summary>
        /// Представляет название отчета
        /// В форме: Plugin ID/Resource Key
        /// </summary>
        public const string REPORT_NAME = "Auto/NoRegisteredEntrance";

        #region locals
        /// <summary>
        /// Хранилище аналитики
        /// </summary>
        protected IAnalyticsStorage _storage;
        #endregion

        /// <summary>
        /// Internal, so the report is only created from inside this assembly, always with an
        /// analytics storage.
        /// </summary>
        internal NoRegisteredEntrance( IAnalyticsStorage storage )
        {
            // Keeps the storage as returned by ArgumentNotNull; "storage" names the parameter for
            // that check.
            _storage = storage.ArgumentNotNull( "storage" );
        }
    }
}
