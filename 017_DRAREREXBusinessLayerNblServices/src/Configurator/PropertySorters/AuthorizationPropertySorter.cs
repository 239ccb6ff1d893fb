/*
 * Orders authorization properties with User or UserName first and Password second. Unlisted
 * properties get no order attribute, because the base is built with createOrderForAbsentMembers
 * false.
 */
using DRAREREX.Framework.UI.Utility;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.PropertySorters
{
    public class AuthorizationPropertySorter : BasePropertySorter
    {
        #region Constructors

        public AuthorizationPropertySorter()
            : base(false)
        {

        }

        #endregion Constructors

        protected override Dictionary<PropertyName, int> CreateOrdererDictionary()
        {
            return new Dictionary<PropertyName, int>
            {
                {PropertyName.User, 0},
                {PropertyName.UserName, 0},
                {PropertyName.Password, 1}
            };
        }
    }
}
