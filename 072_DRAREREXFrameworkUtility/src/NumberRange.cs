namespace DRAREREX.Framework.Utility
{
	/// <summary>
	/// Range of integer positions from Begin to End (a text selection, the cameras of a page).
	/// A range made from one number starts and ends there and is empty.
	/// </summary>
	public struct NumberRange
	{
		public static readonly NumberRange Empty = new NumberRange();

		public NumberRange(int value) : this(value, value)
		{
		}

		public NumberRange(int begin, int end)
		{
			Begin = begin;
			End = end;
		}

		public int Begin { get; }

		public int End { get; }

		/// <summary>
		/// End minus Begin: range 3..5 has length 2.
		/// </summary>
		public int Length
		{
			get { return End - Begin; }
		}

		public bool IsEmpty
		{
			get { return Begin == End; }
		}

		public override string ToString()
		{
			return $"{Begin}..{End}";
		}
	}
}
