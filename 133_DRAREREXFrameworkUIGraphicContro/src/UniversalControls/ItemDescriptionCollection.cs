/*
 * A plain list of IItem that also meets the IItemCollection contract.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

public class ItemDescriptionCollection : List<IItem>, IItemCollection
{
}
