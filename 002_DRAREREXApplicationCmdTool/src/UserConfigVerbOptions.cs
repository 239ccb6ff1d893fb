/*
 * Defines the userconfig verb, bound by position: a get or set command, a property name, and an
 * optional value. Program acts only on CultureName and rejects a set that has no value.
 */
using CommandLine;

namespace DRAREREX.Application.CmdTool
{
    [Verb("userconfig", HelpText = "User Config")]
    public class UserConfigVerbOptions
    {
        [Value(0, Required = true, MetaName = "Command", MetaValue = "get|set")]
        public UserConfigCommand Command { get; set; }

        [Value(1, Required = true, MetaName = "PropertyName", MetaValue = "<str>", HelpText = "See 'user.config'.\nNOTE: Only 'CultureName' is available at the present time.")]
        public string PropertyName { get; set; }

        [Value(2, Required = false, MetaName = "PropertyValue", MetaValue = "<str>", HelpText = "Applicable in case of UserConfigCommand='set')")]
        public string PropertyValue { get; set; }
    }
    public enum UserConfigCommand { Get, Set }
}
