/*
 * Parameter holding a maximum object count as a uint. It starts enabled with a count of 3 and
 * raises PropertyChanged only when the count changes.
 */
using DRAREREX.Framework.Utility;
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
	[Serializable]
	public class MaxObjectCountParameter : SerializableParameter
	{
		private const string ENTRY_OBJECT_COUNT = "object_count";

		[Serialize(ENTRY_OBJECT_COUNT)]
		private uint _objectCount;

		public uint ObjectCount
		{
			get
			{
				return _objectCount;
			}
			set
			{
				if (_objectCount != value)
				{
					_objectCount = value;
					OnPropertyChanged(() => ObjectCount);
				}
			}

		}

		public MaxObjectCountParameter()
		{
			// The field is written directly, so no event fires; Enabled true overrides the base
			// default of false.
			_objectCount = 3;
			Enabled = true;
		}

		/// <summary>
		/// The constructor fills in nothing itself; the count and flags come from the base
		/// serialization constructor.
		/// </summary>
		protected MaxObjectCountParameter(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{

		}

		public override string ToString()
		{
			return String.Format("Enabled - {0}, Count of objects - {1}", Enabled, ObjectCount);
		}
	}
}
