/*
 * A layout save command that also takes a map collection, plus map images as streams keyed by
 * string.
 */
using DRAREREX.BusinessLayer.Contracts.Map;
using System.Collections.Generic;
using System.IO;

namespace DRAREREX.BusinessLayer.Contracts.Save
{
    public interface ISaveMapAndLayoutCommand : ISaveLayoutCommand
    {
        void SetMapCollectionForSave(IMapCollection mapCollection, IDictionary<string, Stream> mapImagesToSave);
    }
}
