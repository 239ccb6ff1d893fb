/*
 * Holds the login and DN of the LDAP account chosen in the search window; both are set once, at
 * construction. Two instances are equal only when both strings match under ordinal ==. ToString
 * shows only the login, so entries with the same login but different DNs look alike yet are not
 * equal.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security
{
    // Используется при редактивровании логина LDAP пользователя. В нем содержится информация об аккаунте LDAP, который выбрал администратор в окне поиска. 
    public class LdapLoginInput
    {
        #region Constructors

        public LdapLoginInput(string login, string dn)
        {
            Login = login;
            Dn = dn;
        }

        #endregion

        #region Public Properties

        public string Login { get; private set; }
        public string Dn { get; private set; }
        
        #endregion

        #region Overrides
        public override string ToString()
        {
            return Login;
        }

        public override bool Equals(object obj)
        {
            var castedObj = obj as LdapLoginInput;

            return castedObj != null &&
                   castedObj.Login == Login &&
                   castedObj.Dn == Dn;
        }

        /// <summary>
        /// The hash is built from the same two fields that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(Login, Dn);
        }

        #endregion
    }
}
