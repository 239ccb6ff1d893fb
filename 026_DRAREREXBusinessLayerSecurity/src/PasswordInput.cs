/*
 * Holds a password and shows only a mask of it. ToString returns one asterisk per character, so
 * "abc" displays as "***", while equality and hashing use the real text.
 */
using System.Text;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security
{
    public class PasswordInput
    {
        private string _password = string.Empty;
        private string _inputAsterisks = string.Empty;

        public PasswordInput(string password)
        {
            Password = password;
        }

        public string Password
        {
            get { return _password; }
            set
            {
                // The mask is recomputed only when the password actually changes.
                if (_password == value)
                    return;

                _password = value;
                _inputAsterisks = toAsterisks(value);
            }
        }

        public override string ToString()
        {
            return _inputAsterisks;
        }

        private string toAsterisks(string value)
        {
            // A null or empty password gives an empty mask.
            return value.IsNullOrEmpty() ? "" : new StringBuilder().Append('*', value.Length).ToString();
        }

        public override bool Equals(object obj)
        {
            var o = obj as PasswordInput;
            if (o == null) return false;
            return string.Equals(Password, o.Password);
        }

        public override int GetHashCode()
        {
            return _password != null ? _password.GetHashCode() : 0;
        }
    }
}
