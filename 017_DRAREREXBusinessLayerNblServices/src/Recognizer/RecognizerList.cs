/*
 * Immutable description of a recognizer list: its ID, name and list type, all set once in the
 * constructor.
 */
using DRAREREX.BusinessLayer.Contracts.Recognizer;

namespace DRAREREX.BusinessLayer.NblServices.Recognizer
{
    public class RecognizerList : IRecognizerList
    {
        public RecognizerListType Type { get; }

        public string Id { get; }

        public string Name { get; }

        public RecognizerList(string id, string name, RecognizerListType type)
        {
            Id = id;
            Name = name;
            Type = type;
        }
    }
}
