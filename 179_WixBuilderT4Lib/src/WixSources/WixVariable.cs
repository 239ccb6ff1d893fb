/*
 * Turns a build property into a WiX preprocessor define, refusing the names WiX already defines
 * itself.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using WixBuilderT4Lib.BuildProperties;

namespace WixBuilderT4Lib.WixSources
{
  public class WixVariable : WixItem
  {
    public static readonly string[] WixPredefinedVariables = {"SolutionDir", "ProjectDir", "Platform", "Configuration"};

    public readonly string Name;
    public readonly string Value;

    public WixVariable(IProperty property) : base(null, null)
    {
      // The name check is exact and case-sensitive, and a clash throws.
      if (WixPredefinedVariables.Contains(property.PropertyName))
        throw new Exception(
          $"You should not create 'WixVariable(\"{property.PropertyName}\")': this is predefined Wix variable.");
      Name = property.PropertyName;
      Value = property.StrValue;
    }

    /// <summary>
    /// Yields &lt;?define Name = "Value"?&gt;, with the value placed inside quotes as is.
    /// </summary>
    public XProcessingInstruction ToWxsDefine() 
      => new XProcessingInstruction("define", Name + " = \"" + Value + "\"");
  }
}
