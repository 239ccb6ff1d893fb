/*
 * Pulls optional login, password and port values out of a unit type's property defaults and
 * exposes them as read-only properties. Each property is looked up by name. A missing one leaves
 * its member at null or zero, while a present one of the wrong declared type raises
 * InvalidCastException.
 */
using System;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class Credentials
    {
        public Credentials(UnitType unitType)
        {
            GuardBl.ArgumentNotNull(unitType, "unitType");

            // Login and password must be declared as string. Any other declared type stops
            // construction rather than being converted.
            UnitProperty up = unitType.FindProperty("login");
            if (up is not null)
            {
                if (up.PropertyType != typeof(string))
                {
                    throw new InvalidCastException("Invalid credential.login property type.");
                }
                Login = (string)((UnitProperty)up).DefaultValue;
            }

            up = unitType.FindProperty("password");
            if (up is not null)
            {
                if (up.PropertyType != typeof(string))
                {
                    throw new InvalidCastException("Invalid credential.password property type.");
                }
                Password = (string)((UnitProperty)up).DefaultValue;
            }

            up = unitType.FindProperty("port");
            if (up is not null)
            {
                // The port accepts two declared types: an int default is narrowed to ushort, and a
                // string default is parsed. So "8080" gives 8080, while "70000" or "abc" fail
                // TryParse and throw.
                if (up.PropertyType == typeof(int))
                {
                    Port = (ushort)(int)up.DefaultValue;
                    return;
                }
                else if(up.PropertyType == typeof(string))
                {
                    ushort port;
                    if(!ushort.TryParse((string)up.DefaultValue, out port))
                        throw new InvalidCastException("Invalid credential.port property type.");
                    Port = port;
                    return;
                }
                else
                    throw new InvalidCastException("Invalid credential.port property type.");
            }
        }

        public string Login { get; private set; }
        public string Password { get; private set; }
        public ushort Port { get; private set; }
    }

}
