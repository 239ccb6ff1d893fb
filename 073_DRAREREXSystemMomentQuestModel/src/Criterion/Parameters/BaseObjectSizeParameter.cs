/*
 * Abstract size parameter that serializes one RectangleF under the "rectangle" entry and raises
 * PropertyChanged when it changes. MinObjectSizeParameter and MaxObjectSizeParameter differ only
 * in their default rectangle.
 */
using DRAREREX.Framework.Utility;
using System;
using System.Drawing;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    [Serializable]
    public abstract class BaseObjectSizeParameter : SerializableParameter
    {
        private const string ENTRY_RECTANGLE = "rectangle";

        [Serialize(ENTRY_RECTANGLE)]
        private RectangleF _rectangle;

        public RectangleF Rectangle
        {
            get
            {
                return _rectangle;
            }
            set
            {
                // Assigning an equal rectangle is a no-op, so listeners only hear about real
                // changes.
                if (_rectangle != value)
                {
                    _rectangle = value;
                    OnPropertyChanged(() => Rectangle);
                }
            }
        }
        protected BaseObjectSizeParameter()
        {
        }

        protected BaseObjectSizeParameter(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override String GetVersionEntry()
        {
            // This key names the version entry for this class's serialized data.
            return "BaseObjectSizeParameter.version";
        }

        public override string ToString()
        {
            // Height is printed before Width; the maximum default gives "H x W - 0.8 x 0.8".
            return string.Format("Enabled - {0}, H x W - {1} x {2}", Enabled, _rectangle.Height, _rectangle.Width);
        }
    }
}
