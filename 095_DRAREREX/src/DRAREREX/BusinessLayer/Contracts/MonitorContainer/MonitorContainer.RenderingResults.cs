/*
 * Holds buffers that native rendering writes into. PinnedArray hands out the address of a fresh
 * pinned managed array. RenderingResults keeps a growable array of result records: a count is set
 * after each render, and enumeration yields only the items the validator accepts. The two structs
 * fix their byte layouts with explicit offsets, and the Params classes carry per-viewport
 * rendering settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer {

	/// <summary>
	/// Represents an array that pinned.
	/// Memory pinning is required when array created in native code, but will be processed in managed code.
	/// 
	/// Returned array is <see cref="Array"/>
	/// </summary>
	/// <typeparam name="T"></typeparam>
	internal sealed class PinnedArray<T> : IDisposable where T : struct {
		GCHandle _handle;
		public T[] Array { get; private set; }

		/// <summary>
		/// Takes the length as an IntPtr and returns the address of a new pinned array of that many
		/// elements. Any earlier array is unpinned first, so only the latest one stays pinned.
		/// </summary>
		public IntPtr CreateArray(IntPtr length) {
			return createArray((int)length);
		}

		public void Dispose() {
			freeHandle();
		}

		IntPtr createArray(int length) {
			freeHandle();

			Array = new T[length];
			// The pin keeps the GC from moving Array until the next CreateArray or Dispose.
			_handle = GCHandle.Alloc(Array, GCHandleType.Pinned);
			return _handle.AddrOfPinnedObject();
		}

		void freeHandle() {
			// A default GCHandle reports not allocated, and Free clears the field. This makes
			// Dispose a no-op both before any CreateArray and when repeated.
			if (_handle.IsAllocated)
				_handle.Free();
		}
	}

	/// <summary>
	/// Contains monitor rendering results, automatically resizes when capacity limit is reached.
	/// Results are less than or equal to the capacity. Enumeration skips invalid results (in case of multithreaded rendering).
	/// </summary>
	public class RenderingResults<T> : IEnumerable<T>, IDisposable {
		readonly ILogger _log;
		/// <summary>
		/// Internal so the whole buffer can be handed to native code. _count, not Length, marks how
		/// many leading entries belong to the latest render.
		/// </summary>
		internal T[] _results = Array.Empty<T>();
		int _count;
		readonly int? _maxCapacity;
		readonly RefFunc _initializer;
		readonly RefFunc _deinitializer;
		readonly ValidationFunc _validator;

		internal RenderingResults(RefFunc initializer, RefFunc deinitializer, int? maxCapacity, ValidationFunc validator) {
			_log = Log.WithContext(typeof(T).Name ?? "");

			_initializer = initializer;
			_deinitializer = deinitializer;
			_maxCapacity = maxCapacity;
			_validator = validator;

			// Starts at 16 slots, or at maxCapacity if that is smaller. The initializer runs on
			// every slot because _count is still 0.
			resize(16);
			_log.Info("Initialized with maxCapacity: " + (maxCapacity?.ToString() ?? "unlimited"));
		}


		public delegate void RefFunc(ref T item);
		public delegate bool ValidationFunc(ref T item);

		public IEnumerator<T> GetEnumerator() {
			// Only the first _count slots are examined. Rejected items stay in the buffer but are
			// skipped.
			for (int i = 0; i < _count; i++)
				if (_validator(ref _results[i]))
					yield return _results[i];
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		/// <summary>
		/// Goes through the validator, so a positive count with no accepted item still reports
		/// empty.
		/// </summary>
		public bool Empty() { return !this.Any(); }

		public void EnsureCount(int count) {
			if (count < 0) {
				_log.Warn($"EnsureCount called with negative count: {count}");
				return;
			}

			var originalCount = count;
			// A null _maxCapacity makes this comparison false, so the cap applies only when a
			// maximum is set. For example, with a maximum of 256 a count of 300 becomes 256.
			if (count > _maxCapacity) {
				count = _maxCapacity.Value;
				_log.Warn($"EnsureCount: count exceeded maxCapacity, capped from {originalCount} to {count}");
			}

			if (count > 0) {
				// count valid elements in the range [0; count)
				var validCount = 0;
				for (var i = 0; i < count; i++)
					if (_validator(ref _results[i]))
						validCount++;
				
				// double the buffer if all the elements are valid

				if (validCount == _results.Length) {
					// Growth happens only when every slot in the buffer holds a valid item. With
					// 16 valid of 16 and a maximum of 256, the buffer becomes 32. At 256, the
					// doubled 512 is clamped back to 256, which equals Length, so the code only
					// warns.
					var newSize = _results.Length * 2;
					if (_maxCapacity.HasValue)
						newSize = Math.Min(newSize, _maxCapacity.Value);
				
					if (newSize > _results.Length) {
						_log.Info($"Valid elements fill capacity, expanding: validCount={validCount}, capacity={_results.Length}");
						resize(newSize);
					}
					else {
						_log.Warn($"Cannot expand: reached maxCapacity={_maxCapacity}, validCount={validCount}");
					}
				}
			}

			// A count of 0 skips the checks above and leaves the buffer untouched.
			_count = count;
		}

		/// <summary>
		/// Marks data as invalid, while keeping buffer
		/// </summary>
		public void Clear() { _count = 0; }

		void resize(int newLength) {
			if (newLength > _maxCapacity) {
				newLength = _maxCapacity.Value;
				_log.Warn($"Resize requested size exceeds maxCapacity, capped to {newLength}");
			}

			if (newLength == _results.Length)
				return;

			var prevLength = _results.Length;
			var oldRes = _results;
			_results = new T[newLength];
			// Entries below _count are copied as they are, including any native pointers they
			// hold. The old array's slots from _count on are then deinitialized, and the new
			// array's slots from _count on are initialized.
			Array.Copy(oldRes, _results, Math.Min(_count, newLength));

			deinitializeRange(oldRes, _count, oldRes.Length);
			initializeRange(_results, _count, _results.Length);

			if (_count > newLength) {
				_log.Warn($"Resize truncated count from {_count} to {newLength}");
				_count = newLength;
			}

			_log.Info($"Resized: {prevLength} -> {newLength} (count: {_count})");
		}

		void deinitializeRange(T[] array, int startIndex, int endIndex) {
			if (_deinitializer == null)
				return;

			for (var i = startIndex; i < endIndex; i++)
				_deinitializer(ref array[i]);
		}

		void initializeRange(T[] array, int startIndex, int endIndex) {
			if (_initializer == null)
				return;

			for (var i = startIndex; i < endIndex; i++)
				_initializer(ref array[i]);
		}

		public void Dispose() {
			_log.Debug($"Disposing: final capacity={_results.Length}, count={_count}");
			// Runs the deinitializer over every slot, counted or not.
			deinitializeRange(_results, 0, _results.Length);
		}
	}

	/// <summary>
	/// Pack = 1 with explicit offsets fixes the native layout. The two flags are 16-bit values that
	/// read as true only when exactly 1. Handle is pointer-sized, so the struct spans 40 bytes in a
	/// 32-bit process and 44 in a 64-bit one.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 1)]
	public struct PortMediaStatistics
	{
		[FieldOffset(0)]  public int Width;
		[FieldOffset(4)]  public int Height;
		[FieldOffset(8)]  public long Bitrate;
		[FieldOffset(16)] public float MediaFps;
		[FieldOffset(20)] public float ReceiveFps;
		[FieldOffset(24)] public float ExpectedReceiveFps;
		[FieldOffset(28)] short _lowBandwidth;
		[FieldOffset(30)] short _lowConsumption;
		[FieldOffset(32)] public int PortIndex;
		[FieldOffset(36)] public IntPtr Handle;

		public bool LowBandwidth => _lowBandwidth == 1;
		public bool LowConsumption => _lowConsumption == 1;
	}

	[StructLayout(LayoutKind.Explicit, Pack = 1)]
	public struct PortEndpointSetting {
		[FieldOffset(0)]
		public int PortIndex;
		[FieldOffset(4)]
		public int Cookie;

		[FieldOffset(8)] //Real startTime offset in the structure "vconn_port_endpoint_setting_t", see cpp interface
		ulong _startTimeInternal;
		[FieldOffset(16)]
		int _startPosInternal;

		/// <summary>
		/// The value is stored as a 64-bit timestamp and exposed as a POSIX time string, converted
		/// through DateTimeExtensions on each get and set.
		/// </summary>
		public string StartTime {
			get => DateTimeExtensions.FromTimestampQword(_startTimeInternal).ToPosixString();
			set => _startTimeInternal = DateTimeExtensions.ParsePosixTime(value).ToTimestampQword();
		}

		public EStartPosition StartPos {
			get => (EStartPosition)_startPosInternal;
			set => _startPosInternal = (int)value;
		}

		/// <summary>
		/// Sets the backing fields directly, using the same conversions as the StartTime and
		/// StartPos setters.
		/// </summary>
		public PortEndpointSetting(int portIndex, int cookie, string startTime, EStartPosition startPos) {
			PortIndex = portIndex;
			Cookie = cookie;
			_startTimeInternal = DateTimeExtensions.ParsePosixTime(startTime).ToTimestampQword();
			_startPosInternal = (int)startPos;
		}
	}

	/// <summary>
	/// WARNING: These are almost simple data classes, however they can't be serialized via regular serializers.
	/// </summary>
	public abstract class Params {
		protected Params() { }
	}

	public class VideoRenderToTextureParams : Params {
		public int Width { get; }
		public int Height { get; }
		public int ScreenWidth { get; }
		public int ScreenHeight { get; }
		public int Texture { get; }
		public bool AllowScaling { get; }
		public EStream Stream { get; }
		public float GreenStreamRatio { get; }

		public VideoRenderToTextureParams(int width, int height, int texture, bool allowScaling, EStream stream, int screenWidth = 0, int screenHeight = 0, float greenStreamRatio = 1.0f) {
			Width = width;
			Height = height;
			Texture = texture;
			AllowScaling = allowScaling;
			Stream = stream;

			ScreenWidth = screenWidth;
			ScreenHeight = screenHeight;
			GreenStreamRatio = greenStreamRatio;
		}
	}
}
