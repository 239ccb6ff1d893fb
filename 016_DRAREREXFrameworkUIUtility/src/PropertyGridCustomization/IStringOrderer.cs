/*
 * Contract that maps a string to an integer sort position.
 */
using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public interface IStringOrderer
    {
        int GetOrder(String orderingValue);
    }
}
