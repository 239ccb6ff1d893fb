/*
 * Holds an archive time filter for a serializable criterion parameter: a whole-archive flag plus
 * start and end times, all three under Serialize keys. A new instance covers the whole archive and
 * has a range from midnight today to the moment of construction. These defaults are assigned
 * through the setters, so each one raises a notification during construction.
 */
namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    using global::System;
    using global::System.Runtime.Serialization;
    using Framework.Utility;

    [Serializable]
    public class TimeFilterParameter : SerializableParameter
    {
        [Serialize("AllArchive")]
        private bool _allArchive;
        [Serialize("Start")]
        private DateTime _start;
        [Serialize("End")]
        private DateTime _end;

        public bool AllArchive
        {
            get => _allArchive;
            set
            {
                if (_allArchive != value)
                {
                    _allArchive = value;
                    OnPropertyChanged();
                }
            }
        }

        public DateTime Start
        {
            get => _start;
            set
            {
                if (_start != value)
                {
                    _start = value;
                    OnPropertyChanged();
                }
            }
        }

        public DateTime End
        {
            get => _end;
            set
            {
                if (_end != value)
                {
                    _end = value;
                    OnPropertyChanged();
                }
            }
        }

        public TimeFilterParameter()
        {
            // Example: created at 14:30, Start becomes 00:00 today and End becomes 14:30. Both are
            // stored even though AllArchive is true.
            AllArchive = true;
            Start = DateTime.Today;
            End = DateTime.Now;
        }

        public TimeFilterParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
