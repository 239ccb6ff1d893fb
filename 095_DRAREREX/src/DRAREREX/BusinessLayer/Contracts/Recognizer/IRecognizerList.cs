/*
 * Identifies a recognizer list by string id, name and list type.
 */
using Norvivio.Bl.Realtimerecognizer;

namespace DRAREREX.BusinessLayer.Contracts.Recognizer
{
    public interface IRecognizerList
    {
        RecognizerListType Type { get; }
        string Id { get; }        
        string Name { get; }     

    }
}
