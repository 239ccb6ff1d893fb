namespace Norvivio.Bl.Acfa
{
  // Untyped access to the value oneof, as the ACFA device (131 AcfaDevice) reads event parameters and fills in
  // operation inputs; setting it picks the oneof alternative from the value's runtime type.
  public sealed partial class PropertyDescriptor
  {
    public object Value
    {
      get { return value_; }
      set
      {
        switch (value)
        {
          case string s: ValueString = s; break;
          case int i: ValueInt32 = i; break;
          case double d: ValueDouble = d; break;
          case bool b: ValueBool = b; break;
          case long l: ValueInt64 = l; break;
          case ulong u: ValueUint64 = u; break;
          case PropertyDescriptorGroup g: ValueProperties = g; break;
          default: ClearValue(); break;
        }
      }
    }
  }
}
