using System;
using System.Runtime.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// The text a comment (or bookmark) search looks for.
    /// </summary>
    [Serializable]
    public class CommentParameter : SerializableParameter
    {
        public CommentParameter()
        {
        }

        public CommentParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        [Serialize("Comment")]
        private string _comment = String.Empty;

        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment != value)
                {
                    _comment = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
