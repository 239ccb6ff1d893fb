/*
 * Extends Protocol with four settable string properties, FirServerId, FirServerPage, FirServerName
 * and SimLevel, and adds no logic of its own.
 */
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.PeopleCounter.classes;
using DRAREREX.Localization;
using System.Web;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Classes
{
    public class ProtocolWithFir : Protocol
    {
        public string FirServerId { get; set; }
        public string FirServerPage { get; set; }
        public string FirServerName { get; set; }
        public string SimLevel { get; set; }

    }
}
