/*
 * Holds the settings for a prompt-based object search: a text prompt, a similarity value starting
 * at 60 and a flag for sorting by similarity. All three are tagged for serialization under the
 * ENTRY_ names. Each setter stores a new value and calls OnPropertyChanged with a lambda naming
 * its property, and skips the call when nothing changes. Equality and hashing use the same three
 * values, while ToString also reports the inherited Enabled flag.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Represents parameter of the object search in MVK.
    /// </summary>
    [Serializable]
    public class BlipParameter : SerializableParameter
    {
        public BlipParameter()
        {
        }

        public BlipParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #region Serializable fields

        private const string ENTRY_SIMILARITY = "Similarity";
        
        private const string ENTRY_PROMPT = "Prompt";

        private const string ENTRY_SORT = "Sort";

        /// <summary>
        /// The value 60 applies to new instances; the Similarity setter accepts any int without
        /// range checks.
        /// </summary>
        [Serialize(ENTRY_SIMILARITY)]
        private int _similarity = 60;

        [Serialize(ENTRY_PROMPT)]
        private string _prompt = String.Empty;

        [Serialize(ENTRY_SORT)]
        private bool _sortBySimilarity = true;

        #endregion // /Serializable fields

        #region Public properties
        
        /// <summary>
        /// Similarity.
        /// </summary>
        public int Similarity
        {
            get { return _similarity; }
            set
            {
                if (_similarity != value)
                {
                    _similarity = value;
                    OnPropertyChanged(() => Similarity);
                }
            }
        }

        /// <summary>
        /// Text prompt expression
        /// </summary>
        public string Prompt
        {
            get { return _prompt; }
            set
            {
                if (_prompt != value)
                {
                    _prompt = value;
                    OnPropertyChanged(() => Prompt);
                }
            }
        }

        /// <summary>
        /// Use sort by similarity.
        /// </summary>
        public bool SortBySimilarity
        {
            get { return _sortBySimilarity; }
            set
            {
                if (_sortBySimilarity != value)
                {
                    _sortBySimilarity = value;
                    OnPropertyChanged(() => SortBySimilarity);
                }
            }
        }

        #endregion // /Public properties

        #region Overrides

        /// <summary>
        /// Enabled is not compared, so two parameters that differ only in being switched on or off
        /// count as equal; Prompt uses string value equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as BlipParameter;

            return (other != null) &&
                   other.Prompt == Prompt &&
                   other.Similarity == Similarity &&
                   other.SortBySimilarity == SortBySimilarity;
        }

        public override int GetHashCode()
        {
            // Hashes the same three values that Equals compares, so equal instances get equal hash
            // codes; keep the two in step when adding a field.
            return HashCodeUtility.GetHashForObjects(_prompt, _similarity, SortBySimilarity);
        }

        public override string ToString()
        {
            return String.Format("Enabled - {0}, Prompt - {1}, Similarity - {2}, SortBySimilarity - {3}",
                Enabled, Prompt, Similarity, SortBySimilarity);
        }
        #endregion // /Overrides

    }
}
