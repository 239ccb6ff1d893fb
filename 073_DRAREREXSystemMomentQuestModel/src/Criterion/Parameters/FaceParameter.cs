/*
 * Holds the inputs of a face search. A face string, a similarity value starting at 75, an IsFace
 * flag and a contact duration are tagged for serialization, while the face id, image, rectangle,
 * image ratio and the two SearchFace properties carry no Serialize attribute. Each backed setter
 * calls OnPropertyChanged only when the value changes. Equals compares all ten values, GetHashCode
 * hashes four of them, and the class reports serialization version 1, which ContactDuration
 * requires.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

using DRAREREX.Framework.Utility;


using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Represents parameter of face search criterion.
    /// </summary>
    [Serializable]
    public class FaceParameter : SerializableParameter
    {
        /// <summary>
        /// These are plain auto-properties, so assigning them calls no OnPropertyChanged, though
        /// both take part in Equals and GetHashCode.
        /// </summary>
        public string         SearchFaceRect { get; set; }

        public DateTime SearchFaceTime { get; set; }

        #region Serializable fields

        [Serialize("Face")]
        private string _face = String.Empty;

        /// <summary>
        /// New instances start at 75; the setter accepts any int without range checks.
        /// </summary>
        [Serialize("Similarity")]
        private int _similarity = 75;

        #endregion // /Serializable fields

        #region Constructors and initializers
        
        public FaceParameter()
        {   
        }

        /// <summary>
        /// Constructor is used for deserilization
        /// </summary>
        public FaceParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {   
        }

        #endregion // /Constructors and initializers

        #region Public properties
        
        /// <summary>
        /// Similarity with face for search.
        /// </summary>
        public int Similarity
        {
            get { return _similarity; }
            set
            {
                if (_similarity != value)
                {
                    _similarity = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The attribute applies to the field declared after the blank line.
        /// </summary>
        [Serialize("IsFace")]

        private bool _isFace;

        public string Face
        {
            get { return _face; }
            set
            {
                if (_face != value)
                {
                    _face = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsFace
        {
            get { return _isFace; }
            set
            {
                if (_isFace != value)
                {
                    _isFace = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Has no Serialize attribute, unlike _face and _similarity; the same holds for _faceImage,
        /// _rect and _imageRatio below.
        /// </summary>
        FaceId _faceId;

        public FaceId FaceID
        {
            get { return _faceId; }
            set
            {
                if (_faceId != value)
                {
                    _faceId = value;
                    OnPropertyChanged();
                }
            }
        }

        
        Image _faceImage;
        /// <summary>
        /// Property path to {EventSpecial}/Face/Headshot from MomentQuest
        /// </summary>
        public Image FaceImage
        {
            get { return _faceImage; }
            set
            {
                // Image is compared by reference here, so only assigning a different object counts
                // as a change, and Equals compares images the same way.
                if (_faceImage != value)
                {
                    _faceImage = value;
                    OnPropertyChanged();
                }

            }
        }

        RectangleF _rect;
        /// <summary>
        /// Property path to {EventSpecial}/Face/Rect from MomentQuest
        /// </summary>
        public RectangleF Rectangle
        {
            get { return _rect; }
            set
            {
                if (_rect != value)
                {
                    _rect = value;
                    OnPropertyChanged();
                }
            }
        }

        float _imageRatio;
        /// <summary>
        /// Property path to {EventSpecial}/Face/ImageRatio from MomentQuest
        /// </summary>
        public float ImageRatio
        {
            get { return _imageRatio; }
            set
            {
                // Uses an exact float comparison, so even a tiny difference triggers a change
                // call.
                if (_imageRatio != value)
                {
                    _imageRatio = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// MinVersion 1 matches SERIALIZATION_VERSION, the value that GetSerializationVersion
        /// returns.
        /// </summary>
        [Serialize("ContactDuration", MinVersion = 1)]
        private TimeSpan _contactDuration;

        public TimeSpan ContactDuration
        {
            get { return _contactDuration; }
            set
            {
                if (_contactDuration != value)
                {
                    _contactDuration = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region Overrides

        public override bool Equals(object obj)
        {
            var other = obj as FaceParameter;

            // Compares every value, including the ones without a Serialize attribute; Enabled is
            // not compared.
            return (other != null) &&
                   other.Face == Face &&
                   other.Similarity == Similarity &&
                   other.SearchFaceRect == SearchFaceRect &&
                   other.SearchFaceTime == SearchFaceTime &&
                   other.IsFace == IsFace &&
                   other.Rectangle == Rectangle &&
                   other.FaceImage == FaceImage &&
                   other.FaceID == FaceID &&
                   other.ImageRatio == ImageRatio &&
                   other.ContactDuration == ContactDuration;
        }

        public override int GetHashCode()
        {
            // Hashes four of the values that Equals compares, so equal instances still share a
            // hash; any field added here must also be compared in Equals.
            return HashCodeUtility.GetHashForObjects(_face, _similarity, SearchFaceRect, SearchFaceTime);
        }

        #endregion // Overrides

        protected override int GetSerializationVersion()
        {
            return SERIALIZATION_VERSION;
        }

        const int SERIALIZATION_VERSION = 1;
    }
}
