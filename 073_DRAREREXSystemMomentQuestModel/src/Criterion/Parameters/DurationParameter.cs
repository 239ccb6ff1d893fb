/*
 * Parameter holding one TimeSpan duration. It starts enabled with one second and raises
 * PropertyChanged when the duration changes.
 */
using DRAREREX.Framework.Utility;
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
	[Serializable]
	public class DurationParameter : SerializableParameter
	{
		private const string ENTRY_DURATION = "duration";

		[Serialize(ENTRY_DURATION)]
		private TimeSpan _duration;

		public TimeSpan Duration
		{
			get
			{
				return _duration;
			}
			set
			{
				if (_duration != value)
				{
					_duration = value;
					OnPropertyChanged(() => Duration);
				}
			}
		}

		public DurationParameter()
		{
			// No handler can be attached during construction, so going through the setter only
			// stores the one-second default.
			Duration = new TimeSpan(0, 0, 1);
			// This overrides the base default of false, so a new duration parameter starts
			// enabled.
			Enabled = true;
		}

		/// <summary>
		/// No defaults are applied here; duration and flags come from the base serialization
		/// constructor.
		/// </summary>
		protected DurationParameter(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{

		}

		public override string ToString()
		{
			return string.Format("Enabled - {0}, Duration - {1}", Enabled, Duration);
		}

	}
}
