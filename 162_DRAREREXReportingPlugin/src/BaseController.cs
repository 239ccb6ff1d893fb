/*
 * MVC controller base that exposes a shared localization delegate and gives each instance its own
 * SharedFunctions object.
 */
using System;
using System.Web.Mvc;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Utility;
using DRAREREX.Localization;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;
using System.Data.Common;

namespace DRAREREX.Reporting.Plugin
{
    public class BaseController : Controller
    {
        /// <summary>
        /// Static delegate bound once to the lookup singleton's GetString; it is called with the
        /// same arguments as that method.
        /// </summary>
        public static Func T = SharpShooterMultiLanguage.GetInstance().GetString;

        #region Properties

        protected SharedFunctions _functionality;
        #endregion

        #region Construction

        /// <summary>
        /// Default контструктор
        /// </summary>
        public BaseController()
        {
            _functionality = new SharedFunctions();
        }

        #endregion
    }
}
