/*
 * Pairs an extra XML node with the place it was given for, before or after the generated content.
 * LocationIs answers location queries, and Any matches both places.
 */
using System.Xml.Linq;

namespace WixBuilderT4Lib.WixSources
{
  public class AdditionalXNode
  {
    public readonly XNode XNode;
    private readonly GivenAdditionalTextLocation _givenLocation;

    internal AdditionalXNode(GivenAdditionalTextLocation givenLocation, XNode xNode)
    {
      _givenLocation = givenLocation;
      XNode = xNode;
    }

    public bool LocationIs(AdditionalTextLocation location)
    {
      switch (location)
      {
        case AdditionalTextLocation.Any:
          return true;
        case AdditionalTextLocation.AfterAutogen:
          return _givenLocation == GivenAdditionalTextLocation.AfterAutogen;
        case AdditionalTextLocation.BeforeAutogen:
          return _givenLocation == GivenAdditionalTextLocation.BeforeAutogen;
        default:
          // Any enum value other than the three handled ones is treated as an internal error.
          throw new System.Exception($"INTERNAL Unexpected location='{location}'");
      }
    }
  }
}
