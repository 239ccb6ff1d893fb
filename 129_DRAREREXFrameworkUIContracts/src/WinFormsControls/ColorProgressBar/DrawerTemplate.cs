/*
 * Base class for progress bar drawers that fixes the drawing order: Draw paints the background
 * first and then the progress area, both supplied by subclasses. It keeps two DrawerColors sets,
 * one for the progress area and one for the remaining space, set at construction.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar
{
  public abstract class DrawerTemplate : IDrawer, IDisposable
  {
    #region ctor

    public DrawerTemplate()
    {
      ProgressAreaColor = new DrawerColors();
      FillSpaceAreaColor = new DrawerColors();
    }

    protected DrawerTemplate(DrawerColors progressAreaColor, DrawerColors fillSpaceAreaColor)
    {
      ProgressAreaColor = progressAreaColor;
      FillSpaceAreaColor = fillSpaceAreaColor;
    }
    #endregion

    #region properties

    public DrawerColors ProgressAreaColor 
    {
      get; 
      private set;
    }

    public DrawerColors FillSpaceAreaColor 
    {
      get; 
      private set;
    }
    #endregion

    #region public members

    /// <summary>
    /// Does nothing here; subclasses that hold resources can override it.
    /// </summary>
    public virtual void Dispose()
    {

    }

    public void Draw(Graphics graphics, IColorProgressBar progressBar)
    {
      DrawBackground(graphics, progressBar);
      DrawProgressArea(graphics, progressBar);
    }
    #endregion

    #region protected members

    protected abstract void DrawProgressArea(Graphics graphics, IColorProgressBar progressBar);
    protected abstract void DrawBackground(Graphics graphics, IColorProgressBar progressBar);
    #endregion
  }
}
