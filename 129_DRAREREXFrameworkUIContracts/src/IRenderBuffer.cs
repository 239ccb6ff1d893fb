/*
 * Renders between BeginRender, which returns a success flag, and EndRender; Draw places a texture
 * in given bounds.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts
{
	public interface IRenderBuffer : IDisposable
	{
		Size Size { get; set; }

		bool BeginRender(object bufferTexture, Size bufferSize);

		void EndRender();

		void Draw(object bufferTexture, Rectangle bounds);
	}
}
