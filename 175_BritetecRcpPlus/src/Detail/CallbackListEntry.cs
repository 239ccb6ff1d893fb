/*
 * Bundles a callback, its user object and a keep flag, which RcpSystem stores behind a GCHandle.
 */
using System;

namespace Britetec.RcpPlus.Detail {

public class CallbackListEntry {
	public CallbackListEntry(RcpCallback cb,System.Object o,bool k) {
		callback = cb ;
		@object = o;
		keep = k ;
	}
	public RcpCallback callback ;
	public System.Object @object ;
	/// <summary>
	/// When false, RcpSystem.popCallback frees the handle on the first lookup.
	/// </summary>
	public bool keep ;
} // class CallbackListEntry

} // namespace Britetec.RcpPlus.Detail
