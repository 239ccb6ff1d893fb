/*
 * Static helpers for native logging setup and shutdown, plus a callback registry built on
 * GCHandle. pushCallback keeps a CallbackListEntry alive behind a handle and returns the handle's
 * IntPtr to use as a key. popCallback turns the key back into the callback and object.
 * freeCallback, or a pop of a non-kept entry, releases the handle.
 */
using System;
using System.Runtime.InteropServices ;

namespace Britetec.RcpPlus {

public class RcpSystem { 

	public RcpSystem() {
	}

	/// <summary>
	/// The ANSI copy of path lives only for the native call. The method returns 0 regardless of
	/// what the native call does.
	/// </summary>
	unsafe public static int setLoggingDirectory(System.String path) {
		SByte *b = (SByte *)Marshal.StringToHGlobalAnsi(path).ToPointer();
		rcpplus.RcpSystem.setLoggingDirectory(b) ;
		System.IntPtr p = new IntPtr(b);
		Marshal.FreeHGlobal(p);
		return 0;
	}  // setLoggingDirectory


	public static int setLoggingRetentionTime(int days) 
	{
		rcpplus.RcpSystem.setLoggingRetentionTime(days) ;
		return 0 ;
	}


	unsafe public static int setLoggingFilter(System.String path) 
	{
		SByte *b = (SByte *)Marshal.StringToHGlobalAnsi(path).ToPointer();
		rcpplus.RcpSystem.setLoggingFilter(b) ;
		System.IntPtr p = new IntPtr(b);
		Marshal.FreeHGlobal(p);
		return 0 ;
	}


	public static void terminate() {
		rcpplus.RcpSystem.terminate() ;
	}


	public static IntPtr pushCallback(RcpCallback cb,System.Object @object,bool keep) {
		return GCHandle.ToIntPtr(GCHandle.Alloc(new Detail.CallbackListEntry(cb,@object,keep)));
	}


	public static void popCallback(IntPtr key,ref RcpCallback cb,ref System.Object @object) {
		unsafe {
			GCHandle handle = GCHandle.FromIntPtr(key);
			Detail.CallbackListEntry entry = (Detail.CallbackListEntry)handle.Target;

			// If the handle's target is null, cb and object keep the values the caller passed in.
			if(entry != null)
			{
				cb = entry.callback;
				@object = entry.@object;
				// Entries with keep false are one-shot: the first pop frees the handle, so the key
				// must not be used again. Kept entries stay until freeCallback.
				if(!entry.keep)
					handle.Free();
			}
		}
	}

	public static void freeCallback(IntPtr key)
	{
		GCHandle handle = GCHandle.FromIntPtr(key);
		handle.Free();
	}
}

} // namespace Britetec.RcpPlus
