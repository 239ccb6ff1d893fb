/*
 * Creates rendering contexts and passes each one the first still-alive context as the main
 * context. Destroying the main context clears it, so the next one created becomes main. Destroying
 * any other context makes the main context's synchronize context current again.
 */
using System;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.OpenGL;

namespace DRAREREX.Framework.UI.Factories
{
	public static class RenderingContextFactory
	{
		private static RenderingContext _mainRenderingContext;

		public static IRenderingContext CreateRenderingContext(bool supportBuffering)
		{
			// The first context gets null here, because the main context is only assigned after
			// construction.
			var context = new RenderingContext(supportBuffering, _mainRenderingContext);
			context.ContextDestroyed += context_ContextDestroyed;
			if (_mainRenderingContext == null)
				_mainRenderingContext = context;
			return context;
		}

		private static void context_ContextDestroyed(object sender, EventArgs e)
		{
			if (!(sender is IRenderingContext context))
			{
				return;
			}

			context.ContextDestroyed -= context_ContextDestroyed;
			if (context == _mainRenderingContext)
			{
				_mainRenderingContext = null;
				return;
			}
			_mainRenderingContext?.SynchronizeContext.MakeCurrent();
		}
	}
}
