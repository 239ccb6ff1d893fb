/*
 * A plain holder for one settable string, Data, with an empty public constructor so the type can
 * be created without arguments.
 */
using System.Linq.Expressions;
using System.Web.Mvc;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Localization;
using DRAREREX.Reporting.IncidentManager.Models;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Utility;
using DRAREREX.Reporting.SharedFunctionality;

namespace DRAREREX.Reporting.IncidentManager.ViewModels
{
    public class ManageUsersGrid
    {
        public string Data { get; set; }

        public ManageUsersGrid() 
        { 
            
        }
    }

   

}
