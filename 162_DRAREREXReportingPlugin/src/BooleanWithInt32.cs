/*
 * Serializable pair of a flag and an integer, with a text form and an anonymous-object form.
 */
using System;
using System.ComponentModel.DataAnnotations;
using DRAREREX.Reporting.Plugin.Resources;

namespace DRAREREX.Reporting.Plugin
{
    [Serializable]
    public class BooleanWithInt32
    {
        public bool CheckBox { get; set; }
        public int IntValue { get; set; }

        public BooleanWithInt32()
        {
            // Parameterless construction gives CheckBox false and IntValue 1.
            IntValue = 1;
        }

        public BooleanWithInt32(bool checkBox, int intValue)
        {
            CheckBox = checkBox;
            IntValue = intValue;
        }
        public override string ToString()
        {
            // For example, resource text "X", true and 5 give "X, True - 5". A missing resource
            // gives ", True - 5".
            return String.Format("{0}, {1} - {2}",
                PluginResources.ResourceManager.GetString("BooleanWithInt32") ?? "", CheckBox.ToString(), IntValue.ToString());
        }

        public object ToJson()
        {
            return new {CheckBox, IntValue };
        }
    }
}
