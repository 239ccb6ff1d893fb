/*
 * Narrows enumerated vendor or model choices using include and exclude lists, made by splitting
 * the given strings at semicolons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using Norvivio.Bl.Config;

namespace DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices
{
    public static class DevicesFilter
    {
        static private IEnumerable<EnumerationConstraintsItem> Filter(IEnumerable<EnumerationConstraintsItem> collection, string[] include, string[] exclude)
        {
            // An empty include list keeps everything not excluded. A non-empty include list keeps
            // only the listed items and ignores exclude. For example, include [] with exclude
            // ["A"] turns A, B into B.
            if (include.Length == 0)
                return collection.Where(item => !exclude.Contains(item.ValueString));

            return collection.Where(item => include.Contains(item.ValueString));
        }

        static public IEnumerable<EnumerationConstraintsItem> FilterVendor(IEnumerable<EnumerationConstraintsItem> vendors)
        {
            return Filter(vendors, SplitBySemicolon("@DRAREREXVendorSupportFilter"), SplitBySemicolon("@DRAREREXVendorExceptionFilter"));
        }

        static public IEnumerable<EnumerationConstraintsItem> FilterModel(IEnumerable<EnumerationConstraintsItem> models)
        {
            return Filter(models, SplitBySemicolon("@DRAREREXModelSupportFilter"), SplitBySemicolon("@DRAREREXModelExceptionFilter"));
        }

        static private string[] SplitBySemicolon(string str)
        {
            // Empty pieces are dropped, so "a;;b;" gives "a" and "b", and an empty string gives an
            // empty array.
            return str.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
