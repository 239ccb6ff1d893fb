/*
 * Holds a password string whose text form hides one fixed literal value.
 */
using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public class PasswordInput
    {
        private String _password = String.Empty;

        public PasswordInput(String password)
        {
            _password = password;
        }

        public String Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        public override string ToString()
        {
            // Returns an empty string when the password equals this fixed literal, otherwise the
            // password itself, including null if null was stored.
            return _password != "LvF&54#1$:5Dt#@@h2b3" ? _password : String.Empty;
        }

    }
}
