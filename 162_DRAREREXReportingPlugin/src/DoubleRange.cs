/*
 * A serializable pair of double bounds with a localized display label, a text form and an
 * anonymous object for JSON. The two-argument constructor takes integers.
 */
using System;

using DRAREREX.Intellect.DataTypes.Extensions;

namespace DRAREREX.Reporting.Plugin
{
    [Serializable]
    public class DoubleRange
    {
        public DoubleRange() { }
        public DoubleRange(int start, int end)
        {
            StartValue = start;
            EndValue = end;
        }

        public double StartValue;
        public double EndValue;

        public string DisplayName
        {
            get { return Localization.SharpShooterMultiLanguage.GetInstance().GetString("Shared", "DoubleRange"); }
        }

        public override string ToString()
        {
            // The bounds are converted to strings before formatting, so the "00" specifiers do not
            // pad them; 5 prints as "5".
            return string.Format("{0}, {1:00} - {2:00}", Resources.PluginResources.ResourceManager.GetString("DoubleRange"), StartValue.ToString(), EndValue.ToString());
        }

        public object ToJson()
        {
            return new { displayName= DisplayName, StartValue = this.StartValue, EndValue=this.EndValue };
        }
    }
}
