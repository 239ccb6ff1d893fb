/*
 * Disposable wrapper around a Bitmap with its name, size and emptiness; Capture returns a
 * disposable handle.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts
{
	public interface IBitmapWrapper : IDisposable {
		bool IsEmpty { get; }
		string Name { get; }
		Bitmap Bitmap { get; }
		int Width { get; }
		int Height { get; }
		Size Size { get; }
		IDisposable Capture();
	}
}
