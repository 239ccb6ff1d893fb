/*
 * IDL enum of start positions taken by StorageEndpoint.Seek and sent by position, from
 * spAtKeyFrame as 0 to spStrict as 5; inserting a member shifts every member after it.
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS {
using System;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop;

	[Serializable]
	[IdlEnum()]
	[RepositoryID("IDL:garvito.ru/MMSS/EStartPosition:1.0")]
	public enum EStartPosition : int {
		spAtKeyFrame,
		spExactly,
		spOneFrameBack,
		spNearestKeyFrame,
		spAtKeyFrameOrAtEos,
		spStrict
	}




}
#pragma warning restore 1591
