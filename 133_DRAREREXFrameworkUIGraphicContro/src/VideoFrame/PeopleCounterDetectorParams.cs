/*
 * Immutable holder for a people counter detector's settings and its out, in and indoor counts. The
 * copy constructor snapshots the values of any IPeopleCounterDetectorParams.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
	public class PeopleCounterDetectorParams : IPeopleCounterDetectorParams
	{
		public PeopleCounterDetectorParams(byte enablePeopleIndoorCount, uint thresholdPeopleIndoor, UInt32 peopleNumOut, UInt32 peopleNumIn, UInt32 peopleNumIndoor)
		{
			EnablePeopleIndoorCount = enablePeopleIndoorCount;
			ThresholdPeopleIndoor = thresholdPeopleIndoor;
			PeopleNumOut = peopleNumOut;
			PeopleNumIn = peopleNumIn;
			PeopleNumIndoor = peopleNumIndoor;
		}

		/// <summary>
		/// Reads each value once from the source and forwards it to the main constructor.
		/// </summary>
		public PeopleCounterDetectorParams(IPeopleCounterDetectorParams pcdp)
			: this(pcdp.EnablePeopleIndoorCount, pcdp.ThresholdPeopleIndoor, pcdp.PeopleNumOut, pcdp.PeopleNumIn, pcdp.PeopleNumIndoor)
		{
		}

		/// <summary>
		/// Stored as a byte flag without any range check. Private setters fix every value after
		/// construction.
		/// </summary>
		public byte EnablePeopleIndoorCount { get; private set; }

		public uint ThresholdPeopleIndoor { get; private set; }

		public UInt32 PeopleNumOut { get; private set; }

		public UInt32 PeopleNumIn { get; private set; }

		public UInt32 PeopleNumIndoor { get; private set; }
	}
}
